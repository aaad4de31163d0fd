/*
 * Runs the shared character check on three text fields, then the date check, which depends on the
 * current format identifier.
 */
using FeatureOemTraceability;

internal class LuminaireDataValidator : ValidatorBase, IAdditionalInfoValidator
{
    public void Validate(OemTraceabilityViewModelData model)
    {
        ValidateCharacters(model.AdditionalInfo);
        ValidateCharacters(model.LuminaireColor);
        ValidateCharacters(model.LuminaireIdentification);
        ValidateDateOfManufacture(model.LuminaireDateOfManufacture, model.FormatIdentifier.Value);
    }
}
