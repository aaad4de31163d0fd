using FeatureGenerics;
using FeatureGenerics.ViewModel;
using FeatureOemTraceability;
using System;
using System.Globalization;

/// <summary>
/// This class contains data validation and verification. This is because the user can edit the register contents from the UI's Textbox
/// and this class helps to verify the validity of those entries and provide information for the same.
/// </summary>
internal static class OemTraceabilityValidator
{
	private const string MAX_GTIN_VALUE = "9999999999999";
	private const int GENERAL_FIELDS_FORMAT = -1;
	/// <summary>
	/// This method will verify the validity of a given entry - in this case all fields are validated
	/// </summary>
	/// <param name="viewModel"></param>
	internal static void Submit(FeatureViewModel viewModel)
	{
		OemTraceabilityViewModelData model = viewModel as OemTraceabilityViewModelData;
		if (model == null) { throw new ArgumentException(string.Format(FeatureGenericStrings.Validator_IncorrectModelProvided, nameof(OemTraceabilityViewModelData))); }
		if (!model.IsValid)
		{
			return;
		}
		// The general-fields checker (-1) always runs before the checker for the chosen format.
		OemFormatFactory.GetFormatHandler(GENERAL_FIELDS_FORMAT).Validate(model);
		OemFormatFactory.GetFormatHandler(model.FormatIdentifier.Value).Validate(model);
	}
	/// <summary>
	/// This method will verify the validity of a given entry and apply modifications to the model where applicable 
	/// </summary>
	/// <param name="viewModel"></param>
	internal static void PrepareModel(FeatureViewModel viewModel)
	{
		OemTraceabilityViewModelData model = viewModel as OemTraceabilityViewModelData;
		if (model == null) { throw new ArgumentException(string.Format(FeatureGenericStrings.Validator_IncorrectModelProvided, nameof(OemTraceabilityViewModelData))); }
		if (!model.IsValid)
		{
			return;
		}
		// The character count is one less than the number held in the Gtin maximum. For example, a
		// maximum of "14" pads the value to 13 digits, so "123" becomes "0000000000123".
		int maxGtinCharCount = int.Parse(model.Gtin.Max, CultureInfo.InvariantCulture) - 1;
		// A value longer than the allowed width is replaced by the all-nines constant rather than
		// truncated.
		model.Gtin.Value = model.Gtin.Value.Length > maxGtinCharCount ? MAX_GTIN_VALUE : model.Gtin.Value.PadLeft(maxGtinCharCount, '0');
		model.Gtin.StatusMessage = string.Empty;
		model.Gtin.Status = ParameterStatus.Valid;
		if (model.HasUseDeviceUid)
		{
			// With device UID mode off, an empty identification number is accepted as it is. A
			// non-empty one must parse as an unsigned number.
			if (model.UseDeviceUid.Value == false)
			{
				if (string.IsNullOrEmpty(model.IdentificationNumber.Value))
				{
					model.IdentificationNumber.Status = ParameterStatus.Valid;
					model.IdentificationNumber.StatusMessage = string.Empty;
				}
				else
				{
					ClearInvalidIdentificationNumber(model);
				}
			}
			else
			{
				// With device UID mode on, any typed identification number is discarded.
				model.IdentificationNumber.Value = string.Empty;
				model.IdentificationNumber.Status = ParameterStatus.Valid;
				model.IdentificationNumber.StatusMessage = string.Empty;
			}
		}
		else
		{
			ClearInvalidIdentificationNumber(model);
		}
		// Submit runs last, so the format checks see the padded Gtin and the cleared or kept
		// identification number.
		Submit(model);
	}
	/// <summary>
	/// Clears an identification number that is not a valid unsigned number.
	/// </summary>
	/// <param name="model"></param>
	private static void ClearInvalidIdentificationNumber(OemTraceabilityViewModelData model)
	{
		// An unparsable identification number is cleared and marked valid instead of being
		// reported as an error. Empty input is left untouched.
		bool isEmpty = string.IsNullOrEmpty(model.IdentificationNumber.Value);
		if (!isEmpty)
		{
			bool isValidUlong = ulong.TryParse(model.IdentificationNumber.Value, out _);
			if (!isValidUlong)
			{
				model.IdentificationNumber.Value = string.Empty;
				model.IdentificationNumber.Status = ParameterStatus.Valid;
				model.IdentificationNumber.StatusMessage = string.Empty;
			}
		}
	}
}
