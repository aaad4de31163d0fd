/*
 * Keeps the numeric fields and flags from ReadFields and WriteFields but stores ServiceTag and
 * LuminaireDesignation in place of the luminaire attributes, plus an optional AdditionalInfo area.
 * The four overrides repeat the base bodies because the helpers they call are private and
 * non-virtual in each class. Without these overrides, calls on this codec would run the base
 * helpers and use the base layout.
 */
using System;
using System.Linq;
using System.Text;
using FeatureOemTraceability;
using Utility;

internal class ServiceInfoCodec : OemTraceabilityCodec
{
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

	public override byte[] GetValueBytes(OemTraceabilityViewModelData model)
	{
		return GetLuminaireIdentificationNumberByteArray(model);
	}

	#region Service info specific methods
	/// <summary>
	/// Reads the shared fields first, then the two service-info strings with NUL trimming as in
	/// DecodeTrimmedAscii. It returns before AdditionalInfo when AdditionalInfo.Max is at or below
	/// the threshold, leaving AdditionalInfo.Value unchanged.
	/// </summary>
	private static void ConvertByteArrayToLuminaireIdentificationNumber(byte[] input, OemTraceabilityViewModelData model)
	{
		ReadFields(input, model);

		//ServiceTag
		model.ServiceTag.Value = Encoding.ASCII.GetString(input.Skip(NumericConstants.fm(19)).Take(NumericConstants.fm(22)).ToArray()).Trim(new char[NumericConstants.fm(3)]);

		//LuminaireDesignation
		model.LuminaireDesignation.Value = Encoding.ASCII.GetString(input.Skip(NumericConstants.fm(23)).Take(NumericConstants.fm(24)).ToArray()).Trim(new char[NumericConstants.fm(3)]);

		//AdditionalInfo
		if (Convert.ToInt32(model.AdditionalInfo.Max) <= NumericConstants.fm(2))
			return;
		// Takes every remaining byte from its offset to the end of input.
		model.AdditionalInfo.Value = DecodeTrimmedAscii(input.Skip(NumericConstants.fm(25)).ToArray());
	}

	/// <summary>
	/// Allocates the buffer the same way as the base codec; when AdditionalInfo is skipped, its
	/// bytes stay zero.
	/// </summary>
	private byte[] GetLuminaireIdentificationNumberByteArray(OemTraceabilityViewModelData model)
	{
		var outputBytes = new byte[model.AdditionalInfoLength];

		WriteFields(ref outputBytes, model);

		//ServiceTag
		WriteFieldBytes(Encoding.ASCII.GetBytes(model.ServiceTag.Value), NumericConstants.fm(19), ref outputBytes, NumericConstants.fm(2) != 0);

		//LuminaireDesignation
		WriteFieldBytes(Encoding.ASCII.GetBytes(model.LuminaireDesignation.Value), NumericConstants.fm(23), ref outputBytes, NumericConstants.fm(2) != 0);

		//AdditionalInfo
		if (Convert.ToInt32(model.AdditionalInfo.Max) <= NumericConstants.fm(2))
			return outputBytes;
		WriteFieldBytes(Encoding.ASCII.GetBytes(model.AdditionalInfo.Value), NumericConstants.fm(25), ref outputBytes, NumericConstants.fm(2) != 0);

		return outputBytes;
	}
	#endregion
}
