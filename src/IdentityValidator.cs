using FeatureOemTraceability;

internal class IdentityValidator : ValidatorBase, IAdditionalInfoValidator
{
	/// <summary>
	/// Only validates the identity fields and the date for the format identifier. Nothing is
	/// written to the model here.
	/// </summary>
	public void Validate(OemTraceabilityViewModelData model)
	{
		ValidateDigits(model.LuminaireIdentification);
		ValidateDigits(model.LuminaireManufacturerName);
		ValidateDigits(model.LuminaireStyle);
		ValidateDateOfManufacture(model.LuminaireDateOfManufacture, (int)model.FormatIdentifier.Value);
	}
}
