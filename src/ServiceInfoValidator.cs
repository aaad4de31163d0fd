using FeatureOemTraceability;

internal class ServiceInfoValidator : ValidatorBase, IAdditionalInfoValidator
{
	/// <summary>
	/// Only validates the service-info text fields. The maker, style and date fields are not
	/// checked here.
	/// </summary>
	public void Validate(OemTraceabilityViewModelData model)
	{
		ValidateDigits(model.AdditionalInfo);
		ValidateDigits(model.ServiceTag);
		ValidateDigits(model.LuminaireDesignation);
	}
}
