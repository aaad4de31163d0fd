/*
 * Chooses, from the feature version held in an OEM traceability view model, which content format
 * identifiers can be selected and how long the additional info may be. ConfigureContentFormats
 * casts the view model and fills SupportedContentFormat with identifier-to-label pairs. It also
 * sets AdditionalInfoLength, and sets HasUseDeviceUid for SmartDaliPart251ParentDriverPowerUid and
 * for any unmatched version. The range and starting value of FormatIdentifier are then derived
 * from the dictionary keys, and the length is copied as text into the maximum of AdditionalInfo,
 * so those steps must run after the switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeviceLayerInterface;
using FeatureGenerics.ViewModel;
using FeatureOemTraceability;
using Generics;

/// <summary>
/// Hand coded part of the OEM traceability feature
/// </summary>
internal static class LuminaireInfoFormatConfigurator
{
    #region Constants

    /// <summary>
    /// Each switch branch reads its own constant even where the numbers match: VERSION_3 and
    /// VERSION_5 both hold 101, and VERSION_4 and VERSION_6 both hold 236.
    /// </summary>
    private const int VERSION_1_ADDITIONAL_INFO_LENGTH = 42;
    private const int VERSION_2_ADDITIONAL_INFO_LENGTH = 81;
    private const int VERSION_3_ADDITIONAL_INFO_LENGTH = 101;
    private const int VERSION_4_ADDITIONAL_INFO_LENGTH = 236;
    private const int VERSION_5_ADDITIONAL_INFO_LENGTH = 101;
    private const int VERSION_6_ADDITIONAL_INFO_LENGTH = 236;

    /// <summary>
    /// These labels become dictionary values, and the format 1 label is paired with the
    /// LuminaireDriverPowerVersion200 identifier in the switch below.
    /// </summary>
    private const string CONTENT_FORMAT_STRING_UNFORMATTED = "Unformatted content";
    private const string CONTENT_FORMAT_STRING_FORMAT_1 = "Luminaire info - version 1";
    private const string CONTENT_FORMAT_STRING_FORMAT_3 = "Luminaire info - version 3 (DALI part 251)";
    private const string CONTENT_FORMAT_STRING_FORMAT_200 = "Luminaire info - version 200";

    #endregion Constants
    #region Methods

    /// <summary>
    /// Rewrites the format settings of the given view model in place. Each call assigns a new
    /// dictionary to SupportedContentFormat, so entries from an earlier call do not carry over.
    /// </summary>
    internal static void ConfigureContentFormats(
        IDeviceProperties properties,
        FeatureViewModel viewModel)
    {
        // The as cast yields null instead of throwing for another view model type, and the check
        // below turns that into an InvalidCastException that names the feature id.
        OemTraceabilityViewModelData viewModelData = viewModel as OemTraceabilityViewModelData;

        if (viewModelData is null)
        {
            throw new System.InvalidCastException(
                string.Format(
                    FeatureGenerics.FeatureGenericStrings.Validator_ViewModelTypeIncorrect,
                    viewModel.FeatureId));
        }


        // Each case compares FeatureVersion with an enum member converted to int. A version
        // matching none of them falls to default and gets the full four-format set.
        switch (viewModelData.FeatureVersion)
        {
            case (int)eSmartDaliLuminaireInfoFormat.SmartDaliUsingRfpd:
                // Add throws if two identifiers share a numeric value, so the enum members used as
                // keys must stay distinct. NoFormat is added in every branch, which keeps the
                // dictionary non-empty for Max and Min below.
                Dictionary<ushort, string> dictionary = new Dictionary<ushort, string>();
                dictionary.Add((ushort)eDDFormatIdentifier.NoFormat, CONTENT_FORMAT_STRING_UNFORMATTED);
                dictionary.Add((ushort)eDDFormatIdentifier.LuminaireInfoVersion3, CONTENT_FORMAT_STRING_FORMAT_3);
                viewModelData.SupportedContentFormat = dictionary;
                viewModelData.AdditionalInfoLength = VERSION_1_ADDITIONAL_INFO_LENGTH;
                break;

            case (int)eSmartDaliLuminaireInfoFormat.SmartDaliPart251ParentPower:
                Dictionary<ushort, string> dictionary2 = new Dictionary<ushort, string>();
                dictionary2.Add((ushort)eDDFormatIdentifier.NoFormat, CONTENT_FORMAT_STRING_UNFORMATTED);
                dictionary2.Add((ushort)eDDFormatIdentifier.LuminaireInfoVersion3, CONTENT_FORMAT_STRING_FORMAT_3);
                dictionary2.Add((ushort)eDDFormatIdentifier.OemFormatVersion200, CONTENT_FORMAT_STRING_FORMAT_200);
                viewModelData.SupportedContentFormat = dictionary2;
                viewModelData.AdditionalInfoLength = VERSION_2_ADDITIONAL_INFO_LENGTH;
                break;

            case (int)eSmartDaliLuminaireInfoFormat.SmartDaliPart251ParentDriverPower:
                Dictionary<ushort, string> dictionary3 = new Dictionary<ushort, string>();
                dictionary3.Add((ushort)eDDFormatIdentifier.NoFormat, CONTENT_FORMAT_STRING_UNFORMATTED);
                dictionary3.Add((ushort)eDDFormatIdentifier.LuminaireInfoVersion3, CONTENT_FORMAT_STRING_FORMAT_3);
                dictionary3.Add((ushort)eDDFormatIdentifier.LuminaireDriverPowerVersion200, CONTENT_FORMAT_STRING_FORMAT_1);
                dictionary3.Add((ushort)eDDFormatIdentifier.OemFormatVersion200, CONTENT_FORMAT_STRING_FORMAT_200);
                viewModelData.SupportedContentFormat = dictionary3;
                viewModelData.AdditionalInfoLength = VERSION_3_ADDITIONAL_INFO_LENGTH;
                break;

            case (int)eSmartDaliLuminaireInfoFormat.SmartDaliPart251ParentPowerUid:
                Dictionary<ushort, string> dictionary4 = new Dictionary<ushort, string>();
                dictionary4.Add((ushort)eDDFormatIdentifier.NoFormat, CONTENT_FORMAT_STRING_UNFORMATTED);
                dictionary4.Add((ushort)eDDFormatIdentifier.LuminaireInfoVersion3, CONTENT_FORMAT_STRING_FORMAT_3);
                dictionary4.Add((ushort)eDDFormatIdentifier.LuminaireDriverPowerVersion200, CONTENT_FORMAT_STRING_FORMAT_1);
                dictionary4.Add((ushort)eDDFormatIdentifier.OemFormatVersion200,CONTENT_FORMAT_STRING_FORMAT_200);
                viewModelData.SupportedContentFormat = dictionary4;
                viewModelData.AdditionalInfoLength = VERSION_4_ADDITIONAL_INFO_LENGTH;
                break;

            case (int)eSmartDaliLuminaireInfoFormat.SmartDaliPart251ParentDriverPowerUid:
                Dictionary<ushort, string> dictionary5 = new Dictionary<ushort, string>();
                dictionary5.Add((ushort)eDDFormatIdentifier.NoFormat, CONTENT_FORMAT_STRING_UNFORMATTED);
                dictionary5.Add((ushort)eDDFormatIdentifier.LuminaireInfoVersion3, CONTENT_FORMAT_STRING_FORMAT_3);
                dictionary5.Add((ushort)eDDFormatIdentifier.LuminaireDriverPowerVersion200, CONTENT_FORMAT_STRING_FORMAT_1);
                dictionary5.Add((ushort)eDDFormatIdentifier.OemFormatVersion200, CONTENT_FORMAT_STRING_FORMAT_200);
                viewModelData.SupportedContentFormat = dictionary5;
                viewModelData.AdditionalInfoLength = VERSION_5_ADDITIONAL_INFO_LENGTH;
                // HasUseDeviceUid is set to true only here and in default, and the other branches
                // leave whatever value the view model already held.
                viewModelData.HasUseDeviceUid = true;
                break;

            default:
                viewModelData.SupportedContentFormat = new Dictionary<ushort, string>()
            {
                { (ushort)eDDFormatIdentifier.NoFormat, CONTENT_FORMAT_STRING_UNFORMATTED },
                { (ushort)eDDFormatIdentifier.LuminaireInfoVersion3, CONTENT_FORMAT_STRING_FORMAT_3 },
                { (ushort)eDDFormatIdentifier.LuminaireDriverPowerVersion200, CONTENT_FORMAT_STRING_FORMAT_1 },
                { (ushort)eDDFormatIdentifier.OemFormatVersion200, CONTENT_FORMAT_STRING_FORMAT_200 },
            };
                viewModelData.AdditionalInfoLength = VERSION_6_ADDITIONAL_INFO_LENGTH;
                viewModelData.HasUseDeviceUid = true;
                break;
        }

        // Max and Min throw on an empty key set, which cannot happen here. The bounds follow
        // numeric key values, not insertion order: keys 5, 9 and 2 would give a range of 2 to 9.
        viewModelData.FormatIdentifier.Max = viewModelData.SupportedContentFormat.Keys.Max();
        viewModelData.FormatIdentifier.Min = viewModelData.SupportedContentFormat.Keys.Min();
        // The initial selection is the smallest identifier, so the numerically lowest supported
        // format is preselected whatever order the branch added them in.
        viewModelData.FormatIdentifier.Value = viewModelData.SupportedContentFormat.Keys.Min();

        // AdditionalInfo keeps its maximum as a string, so a length of 101 is stored as "101".
        viewModelData.AdditionalInfo.Max = viewModelData.AdditionalInfoLength.ToString();
    }

    #endregion Methods
}
