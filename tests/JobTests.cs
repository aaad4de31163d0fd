/*
 * Drives the OEM traceability plug-in through the jobs a tool performs, each on a fresh
 * ToolSession. The jobs are building the model for a version, switching content formats,
 * correcting and validating input, writing and reading memory banks, comparing, copying and
 * cloning models, and saving and loading file data. Writes and reads go through the handler's
 * script against an in-memory driver, and reads land in the handler's TempModel, seen as ReadBack.
 * FileData at the end builds the file data that both this class and ConversionTests load.
 */
using System;
using System.Data;
using System.Linq;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using FeatureOemTraceability;
using Xunit;
using Items = Utility.FeatureSet.OemTraceability;

/// <summary>
/// One test for each job the tool drives the plug-in through.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Each row gives the additional-info length, whether the device-UID option exists and the
    /// supported formats. Version 5 matches version 3's length and formats, and version 6 matches
    /// version 4's, so only the option sets them apart.
    /// </summary>
    [Theory]
    [InlineData(1, 42, false, new ushort[] { 0, 1 })]
    [InlineData(2, 81, false, new ushort[] { 0, 1, 200 })]
    [InlineData(3, 101, false, new ushort[] { 0, 1, 3, 200 })]
    [InlineData(4, 236, false, new ushort[] { 0, 1, 3, 200 })]
    [InlineData(5, 101, true, new ushort[] { 0, 1, 3, 200 })]
    [InlineData(6, 236, true, new ushort[] { 0, 1, 3, 200 })]
    public void BuildsTheModelOfEachFeatureVersion(int version, int length, bool hasUseDeviceUid, ushort[] formats)
    {
        OemTraceabilityViewModel model = new ToolSession(version).Model;

        Assert.Equal(formats, model.SupportedContentFormat.Keys.OrderBy(f => f));
        // The format maximum is the highest supported format, 1 for version 1 and 200 from version
        // 2 on, while the value always starts at format 0.
        Assert.Equal(formats.Max(), model.FormatIdentifier.Max);
        Assert.Equal(0, model.FormatIdentifier.Value);
        Assert.Equal(length, model.AdditionalInfoLength);
        // The additional-info Max holds the length as text, so 236 becomes "236".
        Assert.Equal(length.ToString(), model.AdditionalInfo.Max);
        Assert.Equal(hasUseDeviceUid, model.HasUseDeviceUid);
    }

    [Fact]
    public void ChangingTheFormatMovesTheLimits()
    {
        OemTraceabilityViewModel model = new ToolSession(6).Model;

        // Format 3 sets Cct.Max to 17000 and NominalLightOutput.Max to 16777215, and format 1 then
        // sets 10000 and 65535. Going from 3 to 1 shows the limits are replaced, not only widened,
        // and each format also swaps the additional-info Max for its own lookup text.
        model.FormatIdentifier.Value = 3;
        Assert.Equal(17000, model.Cct.Max);
        Assert.Equal(16777215, model.NominalLightOutput.Max);
        Assert.Equal(ScriptIdLookup.fj(17111), model.AdditionalInfo.Max);

        model.FormatIdentifier.Value = 1;
        Assert.Equal(10000, model.Cct.Max);
        Assert.Equal(65535, model.NominalLightOutput.Max);
        Assert.Equal(ScriptIdLookup.fj(17115), model.AdditionalInfo.Max);

        // For formats 200 and 0 only the additional-info limit is checked.
        model.FormatIdentifier.Value = 200;
        Assert.Equal(ScriptIdLookup.fj(17104), model.AdditionalInfo.Max);

        model.FormatIdentifier.Value = 0;
        Assert.Equal(ScriptIdLookup.fj(16936), model.AdditionalInfo.Max);
    }

    [Fact]
    public void CorrectingPadsTheGtinAndValidatingFlagsBadInput()
    {
        OemTraceabilityViewModel model = new ToolSession(6).Model;
        model.Gtin.Value = "4012345678901";
        model.UseDeviceUid.Value = true;
        model.IdentificationNumber.Value = "42";
        model.FormatIdentifier.Value = 1;
        model.LuminaireDateOfManufacture.Value = "2313";

        // Correction pads the GTIN with leading zeros to one less than its Max, which is parsed
        // because it is stored as text. With UseDeviceUid set, it also empties an identification
        // number as well-formed as 42.
        model.CorrectModelDelegate(model);

        Assert.Equal(int.Parse(model.Gtin.Max) - 1, model.Gtin.Value.Length);
        Assert.EndsWith("0004012345678901", model.Gtin.Value);
        Assert.Equal(ParameterStatus.Normal, model.Gtin.Status);
        Assert.Equal(string.Empty, model.IdentificationNumber.Value);
        // The date stays a warning after correction, yet IsValid is true, so a warning does not
        // invalidate the model.
        Assert.Equal(ParameterStatus.Warning, model.LuminaireDateOfManufacture.Status);
        Assert.True(model.IsValid);

        model.FormatIdentifier.Value = 0;
        // An accented letter in the additional info under format 0 is Invalid, not a warning, and
        // one Invalid parameter makes IsValid false.
        model.AdditionalInfo.Value = "caf\u00e9";
        model.Validate();

        Assert.Equal(ParameterStatus.Invalid, model.AdditionalInfo.Status);
        Assert.False(model.IsValid);
    }

    [Theory]
    [InlineData(1, 42)]
    [InlineData(2, 81)]
    [InlineData(3, 101)]
    [InlineData(4, 236)]
    public void ReadsTheDriverThroughTheScriptOfItsLayout(int version, int length)
    {
        ToolSession session = new ToolSession(version);
        session.Driver.UnlockMemoryBank(null, ToolSession.FEATURE_MB);
        // The six GTIN bytes at offset 3 are read big-endian: 0x3D3939 is 4012345, which comes
        // back zero-padded to 13 digits as 0000004012345.
        session.Driver.WriteMemoryBank(null, ToolSession.FEATURE_MB, 3, new byte[] { 0x00, 0x00, 0x00, 0x3D, 0x39, 0x39 });
        // The eight identification bytes at offset 9 end in 0x01 0x02, so they read as 258.
        // Offsets 17 and 18 stay zero, which gives format 0.
        session.Driver.WriteMemoryBank(null, ToolSession.FEATURE_MB, 9, new byte[] { 0, 0, 0, 0, 0, 0, 0x01, 0x02 });
        // The byte after the layout's additional info must not be read.
        session.Driver.WriteMemoryBank(null, ToolSession.FEATURE_MB, 19, Enumerable.Repeat((byte)'a', length).Append((byte)'b').ToArray());

        session.Handler.ReadConfiguration();

        Assert.Equal("0000004012345", session.ReadBack.Gtin.Value);
        Assert.Equal("258", session.ReadBack.IdentificationNumber.Value);
        Assert.Equal(0, session.ReadBack.FormatIdentifier.Value);
        // Exactly length 'a' characters come back, so the reader stops at the layout's length and
        // leaves out the 'b' at offset 19 plus length.
        Assert.Equal(new string('a', length), session.ReadBack.AdditionalInfo.Value);
    }

    [Theory]
    [InlineData((ushort)1)]
    [InlineData((ushort)3)]
    [InlineData((ushort)200)]
    public void WritesTheModelInItsNewFormatAndReadsItBack(ushort format)
    {
        ToolSession session = new ToolSession(6);
        OemTraceabilityViewModel model = session.Model;
        model.FormatIdentifier.Value = format;
        model.Gtin.Value = "4012345678901";
        model.IdentificationNumber.Value = "123456789";
        model.NominalInputPower.Value = 300;
        model.MinAcMainsVoltage.Value = 220;
        model.MaxAcMainsVoltage.Value = 240;
        model.NominalLightOutput.Value = 4000;
        model.Cct.Value = 3000;
        model.DistributionType.Value = 2;
        model.AdditionalInfo.Value = "note";
        if (format == 1)
        {
            model.LuminaireDateOfManufacture.Value = "2312";
            model.LuminaireManufacturerName.Value = "Acme";
            model.LuminaireStyle.Value = "Bay";
            model.LuminaireLightSource.Value = 4;
            model.InputPowerAtNominalInputPower.Value = 95;
            model.LsiDevicePresent.Value = true;
        }
        else if (format == 3)
        {
            model.LuminaireDateOfManufacture.Value = "2312";
            model.PowerMinDimLevel.Value = 12;
            model.Cri.Value = 80;
            model.LuminaireColor.Value = "warm white";
            model.LuminaireIdentification.Value = "Hall 3";
        }
        else
        {
            model.ServiceTag.Value = "SVC-1";
            model.LuminaireDesignation.Value = "Bay light";
            model.DaliDimLevelPfZeroDotNine.Value = 50;
        }

        session.Handler.WriteConfiguration();
        session.Handler.ReadConfiguration();

        byte[] bank = session.Bank(ToolSession.FEATURE_MB);
        Assert.NotEqual(0x55, bank[2]);
        // The format identifier is stored big-endian at offsets 17 and 18, so 200 is 0x00 0xC8 and
        // 3 is 0x00 0x03.
        Assert.Equal(new[] { (byte)(format >> 8), (byte)format }, bank.Skip(17).Take(2));
        Assert.Equal("4012345678901", session.ReadBack.Gtin.Value);
        // The written model is compared with the read-back copy in TempModel, so every field set
        // above must survive the round trip through the bank.
        Assert.True(model.EqualsViewModelFromDevice(session.ReadBack, true, true));
    }

    [Fact]
    public void ComparesCopiesAndClonesModels()
    {
        OemTraceabilityViewModel model = new ToolSession(6).Model;
        model.FormatIdentifier.Value = 1;
        model.Gtin.Value = "4012345678901";

        // The clone shares the SupportedContentFormat dictionary by reference and keeps the
        // additional-info Max of format 1.
        OemTraceabilityViewModelData clone = (OemTraceabilityViewModelData)model.Clone();
        Assert.True(model.EqualsViewModelFromDevice(clone, true, true));
        Assert.Same(model.SupportedContentFormat, clone.SupportedContentFormat);
        Assert.Equal(model.AdditionalInfo.Max, clone.AdditionalInfo.Max);

        clone.Cct.Value = 2700;
        Assert.False(model.EqualsViewModelFromDevice(clone, true, true));
        // Copy takes the clone's values, after which the two compare equal again. A model of
        // another feature compares unequal and makes Copy throw, and default models of versions 4
        // and 6 also differ.
        model.Copy(clone);
        Assert.Equal(2700, model.Cct.Value);
        Assert.True(model.EqualsViewModelFromDevice(clone, true, true));

        Assert.False(new ToolSession(4).Model.EqualsViewModelFromDevice(new ToolSession(6).Model, true, true));
        Assert.False(model.EqualsViewModelFromDevice(new OtherViewModel(), true, true));
        Assert.Throws<ArgumentException>(() => model.Copy(new OtherViewModel()));
    }

    [Fact]
    public void SavesValidValuesAsFileDataThatLoadsBack()
    {
        ToolSession session = new ToolSession(6);
        session.Model.FormatIdentifier.Value = 3;
        session.Model.Gtin.Value = "4012345678901";
        session.Model.LuminaireDateOfManufacture.Value = "2312";
        // A light output of 70000 passes only because format 3 allows up to 16777215; format 1's
        // limit of 65535 is lower.
        session.Model.NominalLightOutput.Value = 70000;
        session.Model.AdditionalInfo.Value = "note";

        FeatureData data = session.Handler.GetFeatureData(true);

        // Saving yields exactly these five items in this order, with the device-UID item last,
        // even though several format fields were set.
        Assert.Equal(new[] { Items.OemGtin, Items.OemIdentificationNumber, Items.FormatIdentifier, Items.AdditionalInfo, Items.UseDeviceUid }, data.ItemData.Keys);
        FeatureViewModel loaded = new ToolSession(6).Handler.SetFeatureData(data, true, true);
        Assert.True(session.Model.EqualsViewModelFromDevice(loaded, true, true));
        Assert.Empty(session.Errors);

        session.Model.AdditionalInfo.Status = ParameterStatus.Invalid;
        // A single Invalid parameter makes saving return no items at all and raise one error,
        // rather than saving the valid rest.
        Assert.Empty(session.Handler.GetFeatureData(true).ItemData);
        Assert.Single(session.Errors);
    }

    [Fact]
    public void LoadsVersion1FileDataIntoAVersion6Model()
    {
        // Version 1 stores the GTIN as a long and the identification number as an unsigned long.
        // Loading turns them into the version 6 model's strings and pads the GTIN to 13 digits.
        FeatureData data = FileData(1, (Items.OemGtin, 4012345L), (Items.OemIdentificationNumber, 42UL), (Items.FormatIdentifier, (ushort)0), (Items.AdditionalInfo, "note"));
        ToolSession session = new ToolSession(6);

        OemTraceabilityViewModelData loaded = (OemTraceabilityViewModelData)session.Handler.SetFeatureData(data, true, true);

        // The passed data object itself ends at version 6, so loading converts it in place, and
        // the device-UID item it gains is false.
        Assert.Equal(6, data.FeatureVersion);
        Assert.Equal("0000004012345", loaded.Gtin.Value);
        Assert.Equal("42", loaded.IdentificationNumber.Value);
        Assert.Equal("note", loaded.AdditionalInfo.Value);
        Assert.False(loaded.UseDeviceUid.Value);
        Assert.Empty(session.Errors);
    }

    [Fact]
    public void WritesAndReadsTheDeviceUidFlagInItsOwnBank()
    {
        ToolSession session = new ToolSession(5);
        session.Model.UseDeviceUid.Value = true;

        session.Handler.WriteConfiguration();
        session.Handler.ReadConfiguration();

        // With the option, the script uses the OEM bank as well as the feature bank, and the flag
        // is byte 4 of the OEM bank, with 1 meaning true.
        Assert.Equal(new ushort[] { ToolSession.FEATURE_MB, ToolSession.OEM_MB }, session.Script.UsedMemoryBanks());
        Assert.Equal(1, session.Bank(ToolSession.OEM_MB)[4]);
        Assert.True(session.ReadBack.UseDeviceUid.Value);

        ToolSession withoutOption = new ToolSession(4);
        withoutOption.Handler.WriteConfiguration();
        Assert.Equal(new ushort[] { ToolSession.FEATURE_MB }, withoutOption.Script.UsedMemoryBanks());
        // Without the option only the feature bank is written, and the OEM bank reads as 256 zero
        // bytes.
        Assert.Equal(new byte[256], withoutOption.Bank(ToolSession.OEM_MB));
    }

    /// <summary>
    /// File data of the given version with one single-cell item for each name and value.
    /// </summary>
    internal static FeatureData FileData(int version, params (string Name, object Value)[] items)
    {
        // The version is taken as given, so refused versions such as 0 and 7 can still be built.
        FeatureData data = new FeatureData(Items.FeatureId, null, version);
        foreach ((string name, object value) in items)
        {
            DataTable table = new DataTable(name);
            // The column type is the value's runtime type, so callers choose the stored type with
            // literals such as 4012345L or (ushort)0. A null value would throw at GetType.
            table.Columns.Add(name, value.GetType());
            table.Rows.Add(value);
            data.ItemData.Add(name, new FeatureItemData { ItemName = name, FeatureData = table });
        }
        return data;
    }
}
