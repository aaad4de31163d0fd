/// <summary>
/// Byte offsets of the fields of content format 3 (DALI part 251), counted from the start of the
/// additional info.
/// </summary>
internal enum Index
{
    DayOfManufacture = 0,
    YearOfManufacture = 1,
    NominalInputPower = 2,
    PowerMinDimLevel = 4,
    NominalAcMainsVoltageMin = 6,
    NominalAcMainsVoltageMax = 8,
    NominalLumOutput = 10,
    Cri = 13,
    Cct = 14,
    DistributionType = 16,
    LuminaireColour = 17,
    NameWhenPlugged = 41,
    AdditionalInfo = 101
}
