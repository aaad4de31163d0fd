/*
 * Contract for format codecs that convert a traceability value both ways between a view model and
 * either text or raw bytes; the padding character is NUL.
 */
using FeatureOemTraceability;

internal abstract class ViewModelCodec
{
    protected const char PADDING_CHARACTER = '\0';

    public abstract void SetValueFromText(string input, OemTraceabilityViewModelData model);

    public abstract string GetValueText(OemTraceabilityViewModelData model);

    public abstract void SetValueFromBytes(byte[] input, OemTraceabilityViewModelData model);

    public abstract byte[] GetValueBytes(OemTraceabilityViewModelData model);
}
