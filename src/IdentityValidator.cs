/*
 * Checks the three identity text fields with ValidateCharacters and checks the manufacture date
 * with ValidateDateOfManufacture, passing the format identifier as an int.
 */
using FeatureOemTraceability;

internal class IdentityValidator : ValidatorBase, IAdditionalInfoValidator
{
	public void Validate(OemTraceabilityViewModelData model)
	{
		ValidateCharacters(model.LuminaireIdentification);
		ValidateCharacters(model.LuminaireManufacturerName);
		ValidateCharacters(model.LuminaireStyle);
		ValidateDateOfManufacture(model.LuminaireDateOfManufacture, (int)model.FormatIdentifier.Value);
	}
}
