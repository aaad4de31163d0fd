/// <summary>
/// Chooses a codec for a format identifier and returns a new instance on every call. 1 gives
/// OemTraceabilityCodec, 3 gives BinaryPayloadCodec, and a value from NumericConstants gives
/// ServiceInfoCodec. 0, 2 and any other value give AsciiAdditionalInfoConverter.
/// </summary>
internal static class FormatFactory
{
    internal static ViewModelCodec CreateFormat(ushort formatIdentifier)
    {
        switch (formatIdentifier)
        {
            case 1:
                return new OemTraceabilityCodec();
            case 3:
                return new BinaryPayloadCodec();
            case 0:
            case 2:
                return new AsciiAdditionalInfoConverter();
            default:
                if (formatIdentifier == NumericConstants.fm(35))
                {
                    return new ServiceInfoCodec();
                }

                return new AsciiAdditionalInfoConverter();
        }
    }
}
