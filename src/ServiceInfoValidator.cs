/*
 * Runs ValidateCharacters from ValidatorBase over the three service-info text fields.
 */
using FeatureOemTraceability;

internal class ServiceInfoValidator : ValidatorBase, IAdditionalInfoValidator
{
	public void Validate(OemTraceabilityViewModelData model)
	{
		ValidateCharacters(model.AdditionalInfo);
		ValidateCharacters(model.ServiceTag);
		ValidateCharacters(model.LuminaireDesignation);
	}
}
