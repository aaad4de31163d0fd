using FeatureGenerics;
using FeatureGenerics.ViewModel;
using FeatureOemTraceability;
using NetworkLayout;

/// <summary>
/// Validates the additional info of the ASCII format.
/// </summary>
internal class AdditionalInfoValidator : ValidatorBase, IAdditionalInfoValidator
{
    /// <summary>
    /// Validates the Additional info.
    /// </summary>
    /// <param name="model">Model</param>
    public void Validate(OemTraceabilityViewModelData model)
    {
        // The false argument is passed to CheckCharacters unchanged; its meaning is defined by
        // ValidatorBase.
        if (CheckCharacters(model.AdditionalInfo.Value, false))
        {
            // The message is cleared on success so that an earlier error does not remain shown.
            model.AdditionalInfo.Status = ParameterStatus.Normal;
            model.AdditionalInfo.StatusMessage = string.Empty;
        }
        else
        {
            model.AdditionalInfo.Status = ParameterStatus.Invalid;
            model.AdditionalInfo.StatusMessage = FeatureGenericStrings.Validator_InvalidInputCharacter;
        }
    }
}
