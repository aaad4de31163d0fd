// Stand-in for the tool's Utility library: user privileges, hex text conversion and the item names
// of the OEM traceability feature.
using System;

namespace Utility
{
    public class PrivilegesData
    {
    }

    public static class Conversion
    {
        public static byte[] ParseHexStringToByteArray(string input)
        {
            return Convert.FromHexString(input);
        }

        public static string ParseByteArrayToHexString(byte[] input)
        {
            return Convert.ToHexString(input);
        }
    }
}

namespace Utility.FeatureSet
{
    public static class OemTraceability
    {
        public const string FeatureId = "OemTraceability";
        public const string ShortName = "OEM traceability";

        public const string OemGtin = "OemGtin";
        public const string OemIdentificationNumber = "OemIdentificationNumber";
        public const string FormatIdentifier = "FormatIdentifier";
        public const string AdditionalInfo = "AdditionalInfo";
        public const string UseDeviceUid = "UseDeviceUid";
        public const string LuminaireColor = "LuminaireColor";
        public const string LuminaireDateOfManufacture = "LuminaireDateOfManufacture";
        public const string LuminaireManufacturerName = "LuminaireManufacturerName";
        public const string LuminaireStyle = "LuminaireStyle";
        public const string NominalInputPower = "NominalInputPower";
        public const string MinAcMainsVoltage = "MinAcMainsVoltage";
        public const string MaxAcMainsVoltage = "MaxAcMainsVoltage";
        public const string PowerMinDimLevel = "PowerMinDimLevel";
        public const string InputPowerAtNominalInputPower = "InputPowerAtNominalInputPower";
        public const string InputPowerAtPhysicalMinLevel = "InputPowerAtPhysicalMinLevel";
        public const string DaliDimLevelPfZeroDotNine = "DaliDimLevelPfZeroDotNine";
        public const string DaliDimLevelPfZeroDotEight = "DaliDimLevelPfZeroDotEight";
        public const string DaliDimLevelPfZeroDotSeven = "DaliDimLevelPfZeroDotSeven";
        public const string LuminaireLightSource = "LuminaireLightSource";
        public const string LuminaireColorCode = "LuminaireColorCode";
        public const string NominalLightOutput = "NominalLightOutput";
        public const string Cct = "Cct";
        public const string Cri = "Cri";
        public const string DistributionType = "DistributionType";
        public const string IndependentOccupancySensorPresent = "IndependentOccupancySensorPresent";
        public const string LsiDevicePresent = "LsiDevicePresent";
        public const string ServiceTag = "ServiceTag";
        public const string LuminaireDesignation = "LuminaireDesignation";
        public const string LuminaireIdentification = "LuminaireIdentification";
    }
}
