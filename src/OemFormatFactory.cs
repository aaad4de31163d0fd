/// <summary>
/// Provides the correct object according to the formatIdentifier that was provided.
/// </summary>
internal static class OemFormatFactory
{
	internal static IAdditionalInfoValidator GetFormatHandler(int formatIdentifier)
	{
		// Any identifier without its own case gets the additional-info checker, so the factory
		// never returns null.
		switch (formatIdentifier)
		{
			case -1: return new IdentificationValidator();
			case 1: return new IdentityValidator();
			case 3: return new LuminaireDataValidator();
			case 0:
			case 2: return new AdditionalInfoValidator();
			default:
				// This value is computed at run time, so it cannot be a case label and is tested
				// here instead.
				if (formatIdentifier == NumericConstants.fm(35))
				{
					return new ServiceInfoValidator();
				}
				return new AdditionalInfoValidator();
		}
	}
}
