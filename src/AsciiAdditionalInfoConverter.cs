using FeatureOemTraceability;
using NetworkLayout;
using System.Text;

/// <summary>
/// Converts the additional info of the view model from and to ASCII bytes.
/// </summary>
internal class AsciiAdditionalInfoConverter : ViewModelCodec
{
    /// <summary>
    /// Format version that is currently implemented.
    /// </summary>
    private const ushort CURRENT_FORMAT = 0;
    /// <summary>
    /// Sets the additional info from a text.
    /// </summary>
    /// <param name="input">input</param>
    /// <param name="model">model</param>
    public override void SetValueFromText(string input, OemTraceabilityViewModelData model)
    {
        // Characters outside ASCII become '?' in the bytes, so the stored text may differ from the
        // input.
        byte[] bytes = Encoding.ASCII.GetBytes(input);
        SetAdditionalInfo(bytes, model);
    }

    /// <summary>
    /// Gets the additional info as text.
    /// </summary>
    /// <param name="model">model</param>
    /// <returns>AdditionalInfo.Value</returns>
    public override string GetValueText(OemTraceabilityViewModelData model)
    {
        // Text is returned unpadded; padding is added only for the device bytes.
        return model.AdditionalInfo.Value;
    }

    /// <summary>
    /// Sets the additional info from bytes.
    /// </summary>
    /// <param name="input">input</param>
    /// <param name="model">model</param>
    public override void SetValueFromBytes(byte[] input, OemTraceabilityViewModelData model)
    {
        SetAdditionalInfo(input, model);
    }

    /// <summary>
    /// Gets the additional info as bytes.
    /// </summary>
    /// <param name="model">model</param>
    /// <returns></returns>
    public override byte[] GetValueBytes(OemTraceabilityViewModelData model)
    {
        //pads null on additional info
        return Encoding.ASCII.GetBytes(model.AdditionalInfo.Value.PadRight(model.AdditionalInfoLength, '\0'));
    }

    private static void SetAdditionalInfo(byte[] input, OemTraceabilityViewModelData model)
    {
        // Setting the additional info always resets the format identifier to 0, the only format
        // this codec handles.
        model.FormatIdentifier.Value = 0;
        // Trailing and leading NUL padding from the device is removed, reversing the padding in
        // GetValueBytes.
        model.AdditionalInfo.Value = Encoding.ASCII.GetString(input).Trim('\0');
    }
}
