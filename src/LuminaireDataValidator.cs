using FeatureOemTraceability;

internal class LuminaireDataValidator : ValidatorBase, IAdditionalInfoValidator
{
    public void Validate(OemTraceabilityViewModelData model)
    {
        ValidateDigits(model.AdditionalInfo);
        ValidateDigits(model.LuminaireColor);
        ValidateDigits(model.LuminaireIdentification);
        // Only the date gets a range check; the three text fields are checked for allowed
        // characters only.
        ValidateDateOfManufacture(model.LuminaireDateOfManufacture, model.FormatIdentifier.Value);
    }
}
