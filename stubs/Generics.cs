// Stand-in for the tool's Generics library: the feature versions and content format identifiers
// of the luminaire info feature.
namespace Generics
{
    public enum eSmartDaliLuminaireInfoFormat
    {
        SmartDaliUsingRfpd = 1,
        SmartDaliPart251ParentPower = 2,
        SmartDaliPart251ParentDriverPower = 3,
        SmartDaliPart251ParentPowerUid = 4,
        SmartDaliPart251ParentDriverPowerUid = 5
    }

    public enum eDDFormatIdentifier
    {
        NoFormat = 0,
        LuminaireInfoVersion3 = 1,
        LuminaireDriverPowerVersion200 = 3,
        OemFormatVersion200 = 200
    }
}
