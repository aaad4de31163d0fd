/*
 * Provides the shared checks that set a parameter to `Warning` with a message, or back to `Normal`
 * with an empty message. The date check runs the character filter first and then the numeric range
 * rules.
 */
using FeatureGenerics;
using FeatureGenerics.ViewModel;
using FeatureOemTraceability;
using System.Linq;

internal class ValidatorBase
{
    /// <summary>
    /// Only the first four characters matter: two for the "day" and two for the "year". Anything
    /// beyond them is ignored.
    /// </summary>
    private bool IsValidDateOfManufacture(string completeDate, int formatIdentifier)
    {
        var length = completeDate.Length;

        if (length < 4)
        {
            return false;
        }
        string YearOfManufacture = completeDate.Substring(2, 2);
        string DayOfManufacture = completeDate.Substring(0, 2);

        byte Day, Year;

        if ((!byte.TryParse(DayOfManufacture, out Day)) || (!byte.TryParse(YearOfManufacture, out Year)))
        {
            return false;
        }

        // Format 1 also accepts 0 in the second pair. For example, "3100" passes only with format
        // 1, and "3213" always fails.
        if (formatIdentifier == 1)
        {
            return Day <= 31 && Year <= 12;
        }

        return Day <= 31 && Year > 0 && Year <= 12;
    }

    protected void ValidateDateOfManufacture(FeatureGenerics.ViewModel.Parameter<string> dateOfManufacture, int formatIdentifier)
    {
        // The character check comes first, so a value with bad characters gets the character
        // message rather than the format message.
        bool charactersAreValid = CheckCharacters(dateOfManufacture.Value, false);

        if (!charactersAreValid)
        {
            dateOfManufacture.Status = ParameterStatus.Warning;
            dateOfManufacture.StatusMessage = FeatureGenericStrings.Validator_InvalidInputCharacter;
            return;
        }

        bool isValid = IsValidDateOfManufacture(dateOfManufacture.Value, formatIdentifier);

        if (!isValid )
        {
            dateOfManufacture.Status = ParameterStatus.Warning;
            dateOfManufacture.StatusMessage = Strings.ContentFormatIdentifierLabelNoFormat;
            return;
        }

        dateOfManufacture.Status = ParameterStatus.Normal;
        dateOfManufacture.StatusMessage = string.Empty;
    }
    protected void ValidateCharacters(FeatureGenerics.ViewModel.Parameter<string> parameter)
    {
        bool charactersAreValid = CheckCharacters(parameter.Value, false);

        if (!charactersAreValid)
        {
            parameter.Status = ParameterStatus.Warning;
            parameter.StatusMessage = FeatureGenericStrings.Validator_InvalidInputCharacter;
            return;
        }

        parameter.Status = ParameterStatus.Normal;
        parameter.StatusMessage = string.Empty;
    }
    protected bool CheckCharacters(string inputStr, bool allDigits = false)
    {
        // Codes 48–57 are '0'–'9', and codes 8–126 cover backspace through '~'. An empty string
        // passes because `All` on no characters is true, and a null string throws.
        return allDigits ? inputStr.All(c => c >= 48 && c <= 57) : inputStr.All(c => c >= 8 && c <= 126);
    }
}
