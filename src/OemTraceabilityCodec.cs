/*
 * Converts OemTraceabilityViewModelData to and from a fixed byte layout, either as raw bytes or as
 * a hex string through Conversion. Reading runs ReadFields for the numeric fields and flags, then
 * the luminaire attributes, then AdditionalInfo from its offset to the end of the input. Writing
 * allocates a buffer sized by model.AdditionalInfoLength and fills the fields in the same order.
 * All offsets and widths come from NumericConstants.fm, so each read window must match its write
 * call for a value to survive a round trip.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using FeatureOemTraceability;
using Utility;

internal class OemTraceabilityCodec : ViewModelCodec
{
	#region Public

	/// <summary>
	/// Parses the hex string into bytes and then decodes them exactly as SetValueFromBytes does, so
	/// both entry points fill the model the same way.
	/// </summary>
	public override void SetValueFromText(string input, OemTraceabilityViewModelData model)
	{
		var hexArray = Conversion.ParseHexStringToByteArray(input);
		ConvertByteArrayToLuminaireIdentificationNumber(hexArray, model);
	}

	public override string GetValueText(OemTraceabilityViewModelData model)
	{
		return Conversion.ParseByteArrayToHexString(GetLuminaireIdentificationNumberByteArray(model));
	}

	public override void SetValueFromBytes(byte[] input, OemTraceabilityViewModelData model)
	{
		ConvertByteArrayToLuminaireIdentificationNumber(input, model);
	}

	/// <summary>
	/// Each call builds a new array through GetLuminaireIdentificationNumberByteArray.
	/// </summary>
	public override byte[] GetValueBytes(OemTraceabilityViewModelData model)
	{
		return GetLuminaireIdentificationNumberByteArray(model);
	}
	#endregion

	#region Protected

	/// <summary>
	/// Copies the given bytes into the output array, starting at the given location.
	/// </summary>
	/// <param name="input"></param>
	/// <param name="location"></param>
	/// <param name="output"></param>
	/// <param name="reverse">
	/// Since the application specifications define the parameters in big endian
	/// They need to be reversed if application is not running in big endian - litle endian.
	/// </param>
	internal static void WriteFieldBytes(byte[] input, int location, ref byte[] output, bool reverse = true)
	{
		// Array.Reverse below reverses the caller's array in place. Callers here pass fresh arrays
		// from GetBytes or GetBytes-like calls, so nothing else sees the change.
		if (BitConverter.IsLittleEndian && reverse)
			Array.Reverse(input);                        //Reversing the byte[] from little to big endian

		// Copies input[i] to output[location + i] for each i the loop visits; output must reach
		// far enough past location, or the indexer throws IndexOutOfRangeException, and any bytes
		// the loop skips keep what output already held.
		for (int i = NumericConstants.fm(2); i < input.Length; i = i + NumericConstants.fm(3))
			output[location + i] = input[i];
	}

	/// <summary>
	/// Static and shared with ServiceInfoCodec; each field is decoded from its own Skip/Take
	/// window, and the Take count decides which DecodeUnsigned branch runs for it.
	/// </summary>
	internal static void ReadFields(byte[] input, OemTraceabilityViewModelData model)
	{
		//nominalinputpower
		model.NominalInputPower.Value = DecodeUnsigned(input.Take(NumericConstants.fm(6)).ToArray());

		//minacmainsvoltage
		model.MinAcMainsVoltage.Value = DecodeUnsigned(input.Skip(NumericConstants.fm(6)).Take(NumericConstants.fm(6)).ToArray());

		//maxacmainsvoltage
		model.MaxAcMainsVoltage.Value = DecodeUnsigned(input.Skip(NumericConstants.fm(0)).Take(NumericConstants.fm(6)).ToArray());

		//inputpoweratnominalinputpower
		model.InputPowerAtNominalInputPower.Value = DecodeUnsigned(input.Skip(NumericConstants.fm(4)).Take(NumericConstants.fm(3)).ToArray());

		//inputpoweratphysicalminlevel
		model.InputPowerAtPhysicalMinLevel.Value = DecodeUnsigned(input.Skip(NumericConstants.fm(9)).Take(NumericConstants.fm(3)).ToArray());

		//dalidimlevelpf0.9
		model.DaliDimLevelPfZeroDotNine.Value = DecodeUnsigned(input.Skip(NumericConstants.fm(10)).Take(NumericConstants.fm(3)).ToArray());

		//dalidimlevelpf0.8
		model.DaliDimLevelPfZeroDotEight.Value = DecodeUnsigned(input.Skip(NumericConstants.fm(11)).Take(NumericConstants.fm(3)).ToArray());

		//dalidimlevelpf0.7
		model.DaliDimLevelPfZeroDotSeven.Value = DecodeUnsigned(input.Skip(NumericConstants.fm(12)).Take(NumericConstants.fm(3)).ToArray());

		//independentoccupancysensorpresent
		var bitArray = new BitArray(input.Skip(NumericConstants.fm(13)).Take(NumericConstants.fm(3)).ToArray());
		// Both flags come from one BitArray built over the flag bytes; BitArray numbers bits
		// least-significant first within each byte, which matches how WriteFields packs them with
		// CopyTo.
		model.IndependentOccupancySensorPresent.Value = bitArray.Get(NumericConstants.fm(2));

		//lsidevicepresent
		model.LsiDevicePresent.Value = bitArray.Get(NumericConstants.fm(3));

		//nominallightoutput
		model.NominalLightOutput.Value = DecodeUnsigned(input.Skip(NumericConstants.fm(14)).Take(NumericConstants.fm(6)).ToArray());

		//cct
		model.Cct.Value = DecodeUnsigned(input.Skip(NumericConstants.fm(15)).Take(NumericConstants.fm(6)).ToArray());

		//distributiontype
		model.DistributionType.Value = DecodeUnsigned(input.Skip(NumericConstants.fm(16)).Take(NumericConstants.fm(3)).ToArray());
	}

	/// <summary>
	/// Writes the same fields as ReadFields, at the same offsets, into a buffer the caller
	/// allocated; Convert.ToUInt16 and Convert.ToByte throw OverflowException when a model value
	/// does not fit, so encoding stops instead of wrapping the value.
	/// </summary>
	internal void WriteFields(ref byte[] outputBytes, OemTraceabilityViewModelData model)
	{
		//nominalinputpower
		WriteFieldBytes(BitConverter.GetBytes(Convert.ToUInt16(model.NominalInputPower.Value)), NumericConstants.fm(2), ref outputBytes, NumericConstants.fm(3) != 0);

		//minacmainsvoltage
		WriteFieldBytes(BitConverter.GetBytes(Convert.ToUInt16(model.MinAcMainsVoltage.Value)), NumericConstants.fm(6), ref outputBytes, NumericConstants.fm(3) != 0);

		//maxacmainsvoltage
		WriteFieldBytes(BitConverter.GetBytes(Convert.ToUInt16(model.MaxAcMainsVoltage.Value)), NumericConstants.fm(0), ref outputBytes, NumericConstants.fm(3) != 0);

		//inputpoweratnominalinputpower
		WriteByte(Convert.ToByte(model.InputPowerAtNominalInputPower.Value), NumericConstants.fm(4), ref outputBytes);

		//inputpoweratphysicalminlevel
		WriteByte(Convert.ToByte(model.InputPowerAtPhysicalMinLevel.Value), NumericConstants.fm(9), ref outputBytes);

		//dalidimlevelpf0.9
		WriteByte(Convert.ToByte(model.DaliDimLevelPfZeroDotNine.Value), NumericConstants.fm(10), ref outputBytes);

		//dalidimlevelpf0.8
		WriteByte(Convert.ToByte(model.DaliDimLevelPfZeroDotEight.Value), NumericConstants.fm(11), ref outputBytes);

		//dalidimlevelpf0.7
		WriteByte(Convert.ToByte(model.DaliDimLevelPfZeroDotSeven.Value), NumericConstants.fm(12), ref outputBytes);

		//independentoccupancysensorpresent
		var bitArray = new BitArray(NumericConstants.fm(10));
		// A new BitArray starts with all bits false, so every bit except the two flags is written
		// as zero.
		bitArray.Set(NumericConstants.fm(2), model.IndependentOccupancySensorPresent.Value);

		//lsidevicepresent
		bitArray.Set(NumericConstants.fm(3), model.LsiDevicePresent.Value);
		// CopyTo packs the bits into whole bytes starting at the flag offset, replacing those
		// bytes rather than merging with earlier contents.
		bitArray.CopyTo(outputBytes, NumericConstants.fm(13));

		//nominallightoutput
		WriteFieldBytes(BitConverter.GetBytes(Convert.ToUInt16(model.NominalLightOutput.Value)), NumericConstants.fm(14), ref outputBytes, NumericConstants.fm(3) != 0);

		//cct
		WriteFieldBytes(BitConverter.GetBytes(Convert.ToUInt16(model.Cct.Value)), NumericConstants.fm(15), ref outputBytes, NumericConstants.fm(3) != 0);

		//distributiontype
		WriteByte(Convert.ToByte(model.DistributionType.Value), NumericConstants.fm(16), ref outputBytes);
	}

	/// <summary>
	/// Picks the decoding from the slice length: one length combines two bytes and another combines
	/// three, with input[NumericConstants.fm(2)] shifted highest; any other length returns a single
	/// byte, so the Take counts in ReadFields must equal these lengths for the wider branches to
	/// run.
	/// </summary>
	protected static int DecodeUnsigned(byte[] input)
	{
		if (input.Length == NumericConstants.fm(6))
			return (input[NumericConstants.fm(2)] << NumericConstants.fm(10)) + input[NumericConstants.fm(3)];

		if (input.Length == NumericConstants.fm(5))
			return input[NumericConstants.fm(2)] << NumericConstants.fm(15) | input[NumericConstants.fm(3)] << NumericConstants.fm(10) | input[NumericConstants.fm(6)];

		// Fallback for every other length returns one byte without any shifting.
		return input[NumericConstants.fm(2)];
	}

	protected static string DecodeTrimmedAscii(byte[] input)
	{
		// Encoding.ASCII decodes bytes above 0x7F as '?'; Trim is given an array of default char
		// values, so when that array is not empty it strips NUL padding from both ends.
		return Encoding.ASCII.GetString(input).Trim(new char[NumericConstants.fm(3)]);
	}

	/// <summary>
	/// Encoding.ASCII writes characters outside ASCII as '?' bytes.
	/// </summary>
	protected static byte[] EncodeAscii(string input)
	{
		return Encoding.ASCII.GetBytes(input);
	}

	/// <summary>
	/// The date is saved as a big endian unsigned 16 bit number
	/// </summary>
	protected static byte[] ConvertStringDateToByteArray(string input)
	{
		ushort date;
		// Text of the wrong length, or text that is not a valid ushort (letters, or a number above
		// 65535), gives a new zero-filled array instead of throwing.
		if (input.Length != NumericConstants.fm(0) || !ushort.TryParse(input, out date))
			return new byte[NumericConstants.fm(2)];

		var dateBytes = BitConverter.GetBytes(date);
		// On little-endian hosts this reversal puts the high byte first, the order the summary
		// describes.
		Array.Reverse(dateBytes);
		return dateBytes;
	}

	protected static string ConvertByteArrayToStringDate(byte[] input)
	{
		// Rebuilds the ushort with input[NumericConstants.fm(2)] as the high byte, which reverses
		// what ConvertStringDateToByteArray produces.
		var date = (ushort)(input[NumericConstants.fm(3)] | input[NumericConstants.fm(2)] << NumericConstants.fm(10));
		// Left padding restores the characters that the numeric round trip drops, so the text
		// length again equals the length ConvertStringDateToByteArray accepts.
		return date.ToString().PadLeft(NumericConstants.fm(0), (char)NumericConstants.fm(8));
	}

	/// <summary>
	/// Throws IndexOutOfRangeException when location falls outside output.
	/// </summary>
	protected static void WriteByte(byte input, int location, ref byte[] output)
	{
		output[location] = input;
	}
	#endregion

	#region privates

	/// <summary>
	/// Read order: the shared fields, then the luminaire attributes, then AdditionalInfo, which
	/// takes every byte from its offset to the end of input, so its text length follows the input
	/// length.
	/// </summary>
	private static void ConvertByteArrayToLuminaireIdentificationNumber(byte[] input, OemTraceabilityViewModelData model)
	{
		ReadFields(input, model);

		ConvertByteArrayToLedLuminaireAttribute(input, model);

		//AdditionalInfo
		model.AdditionalInfo.Value = DecodeTrimmedAscii(input.Skip(NumericConstants.fm(17)).ToArray());
	}

	/// <summary>
	/// Reads each attribute from its own window; First throws InvalidOperationException when input
	/// ends before the offset of a single-byte field.
	/// </summary>
	private static void ConvertByteArrayToLedLuminaireAttribute(byte[] input, OemTraceabilityViewModelData model)
	{
		//luminairelightsource
		model.LuminaireLightSource.Value = input.Skip(NumericConstants.fm(18)).First();

		//luminairecolorcode
		model.LuminaireColorCode.Value = input.Skip(NumericConstants.fm(7)).First();

		//luminairedateofmanufacture
		model.LuminaireDateOfManufacture.Value = ConvertByteArrayToStringDate(input.Skip(NumericConstants.fm(19)).Take(NumericConstants.fm(6)).ToArray());

		//luminairemanufacturername
		model.LuminaireManufacturerName.Value = DecodeTrimmedAscii(input.Skip(NumericConstants.fm(20)).Take(NumericConstants.fm(9)).ToArray());

		//luminairestyle
		model.LuminaireStyle.Value = DecodeTrimmedAscii(input.Skip(NumericConstants.fm(21)).Take(NumericConstants.fm(5)).ToArray());
	}

	/// <summary>
	/// Writes the attributes at the same offsets ConvertByteArrayToLedLuminaireAttribute reads them
	/// from, so a value written here is read back into the same model property.
	/// </summary>
	private static void ConvertLedLuminaireAttributeToByteArray(ref byte[] outputBytes, OemTraceabilityViewModelData model)
	{
		//luminairelightsource
		WriteByte(Convert.ToByte(model.LuminaireLightSource.Value), NumericConstants.fm(18), ref outputBytes);

		//luminairecolorcode
		WriteByte(Convert.ToByte(model.LuminaireColorCode.Value), NumericConstants.fm(7), ref outputBytes);

		//luminairedateofmanufacture
		WriteFieldBytes(ConvertStringDateToByteArray(model.LuminaireDateOfManufacture.Value), NumericConstants.fm(19), ref outputBytes, NumericConstants.fm(2) != 0);

		//luminairemanufacturername
		WriteFieldBytes(EncodeAscii(model.LuminaireManufacturerName.Value), NumericConstants.fm(20), ref outputBytes, NumericConstants.fm(2) != 0);

		//luminairestyle
		WriteFieldBytes(EncodeAscii(model.LuminaireStyle.Value), NumericConstants.fm(21), ref outputBytes, NumericConstants.fm(2) != 0);
	}

	/// <summary>
	/// The model sets the total size through AdditionalInfoLength; new arrays start zeroed, so any
	/// byte that no field writes stays 0.
	/// </summary>
	private byte[] GetLuminaireIdentificationNumberByteArray(OemTraceabilityViewModelData model)
	{
		var outputBytes = new byte[model.AdditionalInfoLength];

		WriteFields(ref outputBytes, model);

		ConvertLedLuminaireAttributeToByteArray(ref outputBytes, model);

		//AdditionalInfo
		WriteFieldBytes(Encoding.ASCII.GetBytes(model.AdditionalInfo.Value), NumericConstants.fm(17), ref outputBytes, NumericConstants.fm(2) != 0);

		return outputBytes;
	}
	#endregion
}
