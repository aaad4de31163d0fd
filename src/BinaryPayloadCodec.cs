/*
 * Converts the traceability view model to and from a fixed-layout byte block, or a hex string of
 * that block. Decoding slices the input at each field's `Index` for `Size` bytes and stores the
 * numeric or trimmed text result in the model. Encoding goes the other way: `Serialize` allocates
 * a zeroed buffer, `EncodeFields` writes each field at its offset, and the additional-info text is
 * written last. The text and byte overrides differ only in the hex conversion around the same
 * decode and serialize paths.
 */
using FeatureOemTraceability;
using System;
using System.Linq;
using System.Text;
using Utility;

#region Backward Compatibility Handler
internal class BinaryPayloadCodec : OemTraceabilityCodec
{
    #region Overridden Methods
    public override void SetValueFromText(string input, OemTraceabilityViewModelData model)
    {
        // The hex text is turned into bytes first, so text input follows exactly the same decoding
        // as raw bytes.
        var dataArray = Conversion.ParseHexStringToByteArray(input);
        DecodeFields(dataArray, model);
    }

    public override string GetValueText(OemTraceabilityViewModelData model)
    {
        return Conversion.ParseByteArrayToHexString(this.Serialize(model));
    }

    public override void SetValueFromBytes(byte[] input, OemTraceabilityViewModelData model)
    {
        DecodeFields(input, model);
    }

    public override byte[] GetValueBytes(OemTraceabilityViewModelData model)
    {
        return this.Serialize(model);
    }
    #endregion

    #region Method
    /// <summary>
    /// Static and stateless. Skip/Take on an array shorter than a field's offset plus size yields a
    /// shorter or empty slice rather than throwing, so what a short input produces depends on the
    /// decode helpers.
    /// </summary>
    internal static void DecodeFields(byte[] input, OemTraceabilityViewModelData model)
    {
        #region Date of Manufacture

        ReadDateOfManufacture(input, model);

        #endregion

        #region Nominal input power

        // 5.2.2.2 Nominal input power   	
        model.NominalInputPower.Value = DecodeUnsigned(input.Skip((int)Index.NominalInputPower).Take((int)Size.NominalInputPower).ToArray());

        #endregion

        #region Minimum dimming level

        // 5.2.2.1 Power Min Dim Level       	
        model.PowerMinDimLevel.Value = DecodeUnsigned(input.Skip((int)Index.PowerMinDimLevel).Take((int)Size.PowerMinDimLevel).ToArray());

        #endregion

        #region Minimum acmains voltage

        // 5.2.2.4 nominal input voltage min 
        model.MinAcMainsVoltage.Value = DecodeUnsigned(input.Skip((int)Index.NominalAcMainsVoltageMin).Take((int)Size.NominalAcMainsVoltageMin).ToArray());

        #endregion

        #region Maximum acmains voltage

        // 5.2.2.4 nominal input voltage max 
        model.MaxAcMainsVoltage.Value = DecodeUnsigned(input.Skip((int)Index.NominalAcMainsVoltageMax).Take((int)Size.NominalAcMainsVoltageMax).ToArray());

        #endregion

        #region Nominal light output

        // 5.2.2.1 Nominal light output
        model.NominalLightOutput.Value = DecodeUnsigned(input.Skip((int)Index.NominalLumOutput).Take((int)Size.NominalLumOutput).ToArray());

        #endregion

        #region Cri

        // 5.2.3.1 Cri
        model.Cri.Value = DecodeUnsigned(input.Skip((int)Index.Cri).Take((int)Size.Cri).ToArray());

        #endregion

        #region Cct

        // 5.2.3.2 Cct  
        model.Cct.Value = DecodeUnsigned(input.Skip((int)Index.Cct).Take((int)Size.Cct).ToArray());

        #endregion

        #region Distribution type

        // 5.2.2.3 Distribution type   
        model.DistributionType.Value = DecodeUnsigned(input.Skip((int)Index.DistributionType).Take((int)Size.DistributionType).ToArray());

        #endregion

        #region Luminaire color

        // 5.2.3.3 Luminaire colour 
        model.LuminaireColor.Value = DecodeTrimmedAscii(input.Skip((int)Index.LuminaireColour).Take((int)Size.LuminaireColour).ToArray());

        #endregion

        #region Luminaire Identification

        // 5.2.4 Luminaire Identifier  	
        model.LuminaireIdentification.Value = DecodeTrimmedAscii(input.Skip((int)Index.NameWhenPlugged).Take((int)Size.NameWhenPlugged).ToArray());

        #endregion

        #region String content

        // 5.3.3 Additional Info
        if (Convert.ToInt32(model.AdditionalInfo.Max) > 0)
        {
            // No `Take` here: every byte from the additional-info offset to the end of the input
            // is decoded as text, so the input length sets this field's extent.
            model.AdditionalInfo.Value = DecodeTrimmedAscii(input.Skip((int)Index.AdditionalInfo).ToArray());
        }
        #endregion
    }

    /// <summary>
    /// Callers must pass a buffer long enough for every field offset; `Serialize` sizes it from
    /// `AdditionalInfoLength`. The numeric `Convert` calls throw `OverflowException` when a value
    /// is out of range, for example 70000 for a UInt16 field or 300 for a byte field.
    /// </summary>
    internal void EncodeFields(ref byte[] outputBytes, OemTraceabilityViewModelData model)
    {
        #region Date of Manufacture

        this.WriteDateOfManufacture(ref outputBytes, model);

        #endregion

        #region Nominal input power

        // 5.2.2.2 Nominal input power   	
        WriteFieldBytes(BitConverter.GetBytes(Convert.ToUInt16(model.NominalInputPower.Value)), (int)Index.NominalInputPower, ref outputBytes, true);

        #endregion

        #region Minimum dimming level

        // 5.2.2.1 Power Min Dim Level       	
        WriteFieldBytes(BitConverter.GetBytes(Convert.ToUInt16(model.PowerMinDimLevel.Value)), (int)Index.PowerMinDimLevel, ref outputBytes, true);

        #endregion

        #region Minimum acmains voltage

        // 5.2.2.4 nominal input voltage min 
        WriteFieldBytes(BitConverter.GetBytes(Convert.ToUInt16(model.MinAcMainsVoltage.Value)), (int)Index.NominalAcMainsVoltageMin, ref outputBytes, true);

        #endregion

        #region Maximum acmains voltage

        // 5.2.2.4 nominal input voltage max 
        WriteFieldBytes(BitConverter.GetBytes(Convert.ToUInt16(model.MaxAcMainsVoltage.Value)), (int)Index.NominalAcMainsVoltageMax, ref outputBytes, true);

        #endregion

        #region Nominal light output

        // 5.2.2.1 Nominal light output
        byte[] nominalLightOutput = BitConverter.GetBytes(Convert.ToUInt32(model.NominalLightOutput.Value)).Take((int)Size.NominalLumOutput).ToArray();
        // `BitConverter` gives four bytes in platform byte order, and only the first
        // `Size.NominalLumOutput` of them are kept. On a little-endian machine these are the
        // low-order bytes, so any higher bytes are dropped.
        WriteFieldBytes(nominalLightOutput, (int)Index.NominalLumOutput, ref outputBytes, true);

        #endregion

        #region Cri

        // 5.2.3.1 Cri
        WriteByte(Convert.ToByte(model.Cri.Value), (int)Index.Cri, ref outputBytes);

        #endregion

        #region Cct

        // 5.2.3.2 Cct  
        WriteFieldBytes(BitConverter.GetBytes(Convert.ToUInt16(model.Cct.Value)), (int)Index.Cct, ref outputBytes, true);

        #endregion

        #region Distribution type

        // 5.2.2.3 Distribution type   
        WriteByte(Convert.ToByte(model.DistributionType.Value), (int)Index.DistributionType, ref outputBytes);

        #endregion

        #region Luminaire color

        // 5.2.3.3 Luminaire colour 
        WriteFieldBytes(EncodeAscii(model.LuminaireColor.Value), (int)Index.LuminaireColour, ref outputBytes, false);

        #endregion

        #region Luminaire Identification

        // 5.2.4 Luminaire Identifier  	
        WriteFieldBytes(Encoding.ASCII.GetBytes(model.LuminaireIdentification.Value), (int)Index.NameWhenPlugged, ref outputBytes, false);

        #endregion
    }

    /// <summary>
    /// The date string must have at least four digit characters. Fewer characters make `Substring`
    /// throw, and non-digits make `Convert.ToByte` throw. For example, "0523" writes 5 to the day
    /// byte and 23 to the year byte.
    /// </summary>
    private void WriteDateOfManufacture(ref byte[] outputBytes, OemTraceabilityViewModelData model)
    {
        // 5.2 Luminaire date of manufacture  
        byte dayOfManufacture = Convert.ToByte(model.LuminaireDateOfManufacture.Value.Substring(0, 2));
        // Characters 2–3 are converted on their own, so anything after the fourth character is
        // ignored.
        byte yearOfManufacture = Convert.ToByte(model.LuminaireDateOfManufacture.Value.Substring(2, 2));
        // Each part is written as a single binary byte, not as ASCII digits.
        WriteByte(dayOfManufacture, (int)Index.DayOfManufacture, ref outputBytes);
        WriteByte(yearOfManufacture, (int)Index.YearOfManufacture, ref outputBytes);
    }

    /// <summary>
    /// The inverse of `WriteDateOfManufacture`. For example, day byte 5 and year byte 23 give
    /// "0523".
    /// </summary>
    private static void ReadDateOfManufacture(byte[] input, OemTraceabilityViewModelData model)
    {
        // 5.2 Luminaire date of manufacture  
        int dayOfManufacture = DecodeUnsigned(input.Skip((int)Index.DayOfManufacture).Take((int)Size.DayOfManufacture).ToArray());
        int yearOfManufacture = DecodeUnsigned(input.Skip((int)Index.YearOfManufacture).Take((int)Size.YearOfManufacture).ToArray());
        // Each part is zero-padded to two digits, so single-digit values round-trip. A value above
        // 99 makes the string longer than four characters.
        model.LuminaireDateOfManufacture.Value = dayOfManufacture.ToString().PadLeft(2, '0') + yearOfManufacture.ToString().PadLeft(2, '0');
    }

    /// <summary>
    /// Bytes that no field writes stay zero, because the buffer comes fresh from `new`.
    /// </summary>
    private byte[] Serialize(OemTraceabilityViewModelData model)
    {
        // `AdditionalInfoLength` is used as the size of the whole payload, not just the text part.
        byte[] outputBytes = new byte[model.AdditionalInfoLength];

        this.EncodeFields(ref outputBytes, model);

        // String content
        if (Convert.ToInt32(model.AdditionalInfo.Max) > 0)
        {
            // This runs after `EncodeFields`, so the text starts at its own offset. It is written
            // only when the field's `Max` is positive, which is the same condition decoding
            // checks.
            WriteFieldBytes(Encoding.ASCII.GetBytes(model.AdditionalInfo.Value), (int)Index.AdditionalInfo, ref outputBytes, false);
        }

        return outputBytes;
    }

    #endregion Method
}
#endregion
