/*
 * Checks how file data moves between feature versions. It covers which conversions are possible,
 * that converting sets the version and adds or drops the device-UID item while other items
 * survive, and that loading refuses data it cannot convert or that lacks an item. All file data
 * comes from JobTests.FileData, which builds one single-cell table per item.
 */
using System.Collections.Generic;
using FeatureGenerics.DataHandler;
using Xunit;
using Items = Utility.FeatureSet.OemTraceability;

/// <summary>
/// The paths between feature versions that file data may take, and the loads that are refused.
/// </summary>
public class ConversionTests
{
    /// <summary>
    /// Rows 1 and 2 differ only in the flag: 5 to 3 is possible with the flag false and refused
    /// with it true. Versions 0 and 7 are refused, and so are the moves 6 to 5 and 4 to 5, even
    /// though 6 to 4 and 1 to 6 pass.
    /// </summary>
    [Theory]
    [InlineData(5, 3, false, true)]
    [InlineData(5, 3, true, false)]
    [InlineData(6, 4, false, true)]
    [InlineData(6, 5, false, false)]
    [InlineData(4, 5, false, false)]
    [InlineData(1, 6, false, true)]
    [InlineData(0, 6, false, false)]
    [InlineData(3, 7, false, false)]
    public void ConversionIsPossibleOnlyAlongTheVersionPaths(int from, int to, bool useDeviceUid, bool possible)
    {
        FeatureData data = JobTests.FileData(from, (Items.UseDeviceUid, useDeviceUid));

        Assert.Equal(possible, new FeatureConversion().ConversionPossible(data, to));
    }

    [Theory]
    [InlineData(1, 6, true)]
    [InlineData(3, 5, true)]
    [InlineData(3, 4, false)]
    [InlineData(5, 3, false)]
    [InlineData(6, 4, false)]
    public void ConvertingSetsTheVersionAndAddsOrDropsTheDeviceUidItem(int from, int to, bool hasUseDeviceUid)
    {
        FeatureData data = JobTests.FileData(from, (Items.OemGtin, "4012345"), (Items.OemIdentificationNumber, "42"));
        // Only sources of version 5 or more get the device-UID item, taken from a second FileData
        // call. So 1 to 6 and 3 to 5 must add the item with false, and 5 to 3 and 6 to 4 must drop
        // it.
        if (from >= 5)
        {
            data.ItemData.Add(Items.UseDeviceUid, JobTests.FileData(from, (Items.UseDeviceUid, false)).ItemData[Items.UseDeviceUid]);
        }

        new FeatureConversion().ConvertData(data, to, new List<string>());

        Assert.Equal(to, data.FeatureVersion);
        Assert.Equal(hasUseDeviceUid, data.ItemData.ContainsKey(Items.UseDeviceUid));
        Assert.Equal("4012345", data.ItemData[Items.OemGtin].FeatureData.Rows[0][Items.OemGtin]);
        if (hasUseDeviceUid)
        {
            Assert.False((bool)data.ItemData[Items.UseDeviceUid].FeatureData.Rows[0][Items.UseDeviceUid]);
        }
    }

    [Fact]
    public void UpgradingKeepsADeviceUidItemThatIsThere()
    {
        // The flag here is true, unlike the default false that the 1 to 6 row expects, so an
        // upgrade must keep the value already present.
        FeatureData data = JobTests.FileData(4, (Items.UseDeviceUid, true));

        new FeatureConversion().ConvertData(data, 6, new List<string>());

        Assert.True((bool)data.ItemData[Items.UseDeviceUid].FeatureData.Rows[0][Items.UseDeviceUid]);
    }

    [Fact]
    public void LoadingRefusesDataThatCannotBeConvertedOrLacksAnItem()
    {
        ToolSession session = new ToolSession(5);
        (string, object)[] items = { (Items.OemGtin, "4012345678901"), (Items.OemIdentificationNumber, "42"), (Items.FormatIdentifier, (ushort)0) };

        // The version 4 data needs the 4 to 5 move that the first test refuses, and the version 5
        // data lacks the additional-info item that the complete set below adds. The version 1 data
        // holds a single item. Each refusal returns null and adds one error, three in all.
        Assert.Null(session.Handler.SetFeatureData(JobTests.FileData(4, items), true, true));
        Assert.Null(session.Handler.SetFeatureData(JobTests.FileData(5, items), true, true));
        Assert.Null(session.Handler.SetFeatureData(JobTests.FileData(1, items[1]), true, true));
        Assert.Equal(3, session.Errors.Count);

        // Without leave to load the configuration, the current values come back.
        session.Model.Cct.Value = 2700;
        FeatureData complete = JobTests.FileData(5, items[0], items[1], items[2], (Items.AdditionalInfo, "note"));
        // The Cct of 2700 set on the live model is expected back, which shows the file values were
        // not applied.
        Assert.True(session.Model.EqualsViewModelFromDevice(session.Handler.SetFeatureData(complete, true, false), true, true));
    }
}
