/*
 * Normalizes and flags the identification fields of the model: the content format identifier, the
 * GTIN length, and the optional numeric identification number. It sets `Status`/`StatusMessage` on
 * each, and may rewrite `FormatIdentifier` and `IdentificationNumber`.
 */
using FeatureGenerics.ViewModel;
using FeatureOemTraceability;
using System.Linq;

internal class IdentificationValidator : ValidatorBase, IAdditionalInfoValidator
{
    public void Validate(OemTraceabilityViewModelData model)
    {
        if (!model.SupportedContentFormat.ContainsKey(model.FormatIdentifier.Value))
        {
            // An unsupported format falls back to the smallest supported key. `Min` throws if
            // `SupportedContentFormat` is empty.
            model.FormatIdentifier.Value = model.SupportedContentFormat.Keys.Min();
            model.FormatIdentifier.Status = ParameterStatus.Normal;
            model.FormatIdentifier.StatusMessage = string.Empty;
        }

        // `Max` is stored as text and `int.Parse` throws if it is not numeric. For example, `Max`
        // "14" requires a GTIN of exactly 13 characters.
        var length = int.Parse(model.Gtin.Max) - 1;
        if (model.Gtin.Value.Length == length)
        {
            model.Gtin.Status = ParameterStatus.Normal;
            model.Gtin.StatusMessage = string.Empty;
        }
        else
        {
            model.Gtin.Status = ParameterStatus.Warning;
            model.Gtin.StatusMessage = Strings.ContentFormatIdentifierLabelText;
        }

        // No check is needed when the device UID is used or no number was entered.
        if (model.UseDeviceUid.Value || string.IsNullOrEmpty(model.IdentificationNumber.Value))
        {
            model.IdentificationNumber.Status = ParameterStatus.Normal;
            model.IdentificationNumber.StatusMessage = string.Empty;
            return;
        }

        ulong input;
        if (!ulong.TryParse(model.IdentificationNumber.Value, out input))
        {
            model.IdentificationNumber.Status = ParameterStatus.Warning;
            model.IdentificationNumber.StatusMessage = Strings.ContentFormatIdentifierLabelText;
            return;
        }

        // The value parsed as `ulong`, so only leading zeros are stripped. "00042" becomes "42",
        // and "000" becomes an empty string.
        model.IdentificationNumber.Value = model.IdentificationNumber.Value.TrimStart('0');

        model.IdentificationNumber.Status = ParameterStatus.Normal;
        model.IdentificationNumber.StatusMessage = string.Empty;
    }
}
