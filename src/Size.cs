/// <summary>
/// Byte lengths of the fields of content format 3 (DALI part 251).
/// </summary>
internal enum Size
{
    DayOfManufacture = 1,
    YearOfManufacture = 1,
    NominalInputPower = 2,
    PowerMinDimLevel = 2,
    NominalAcMainsVoltageMin = 2,
    NominalAcMainsVoltageMax = 2,
    NominalLumOutput = 3,
    Cri = 1,
    Cct = 2,
    DistributionType = 1,
    LuminaireColour = 24,
    NameWhenPlugged = 60
}
