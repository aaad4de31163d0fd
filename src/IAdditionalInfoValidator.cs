using FeatureOemTraceability;

/// <summary>
/// Checks the fields of one content format; OemFormatFactory gives the one for a format identifier.
/// </summary>
internal interface IAdditionalInfoValidator
{
    void Validate(OemTraceabilityViewModelData model);
}
