/*
 * Converts feature data between versions 1 and 6: ConversionPossible decides whether a target
 * version can be reached, and ConvertData changes the passed FeatureData in place. Upgrades run as
 * a fixed chain of steps, and each step moves FeatureVersion forward only when both the current
 * and target versions fit its case. Downgrades are limited to 5 to 3 and 6 to 4. Reaching 5 from
 * 3, or 6 from 4, adds a boolean UseDeviceUid item set to false, and both downgrades remove it.
 * Data at version 1 also has its GTIN and identification number items rewritten from numbers to
 * text.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using Utility;

internal class FeatureConversion : IFeatureConversion
{
    /// <summary>
    /// Upgrades add UseDeviceUid as false, so freshly upgraded data still passes the downgrade
    /// check.
    /// </summary>
    private const bool USE_DEVICE_UID_DEFAULT = false;
    private const int MIN_VERSION = 1;
    private const int MAX_VERSION = 6;

    /// <summary>
    /// Equal versions fall through to the range check, so 3 to 3 is allowed. Any downgrade is
    /// judged only by the downgrade rules, whatever the range result.
    /// </summary>
    public bool ConversionPossible(FeatureData data, int targetVersion)
    {
        bool upgradePossible = ConversionPossible_UpgradeVersion(data, targetVersion);

        if (data.FeatureVersion > targetVersion)
            return ConversionPossible_DowngradeVersion(data, targetVersion);

        // No upgrade step moves 4 to 5; 4 only jumps to 6, so this pair is refused even though
        // both versions are in range.
        if (data.FeatureVersion == 4 && targetVersion == 5)
            return false;

        return upgradePossible;
    }

    public void ConvertData(FeatureData data, int targetVersion, List<string> warnings)
    {
        // The text conversion runs first because the upgrade below moves FeatureVersion off 1.
        // After the upgrade, the downgrade check cannot match.
        if (data.FeatureVersion == MIN_VERSION)
            ConvertNumbersToText(data);

        if (data.FeatureVersion < targetVersion)
            UpgradeVersion(data, targetVersion);

        if (data.FeatureVersion > targetVersion)
            DowngradeVersion(data, targetVersion);
    }

    private static bool ConversionPossible_UpgradeVersion(FeatureData data, int targetVersion)
    {
        if (data.FeatureVersion >= MIN_VERSION && data.FeatureVersion <= MAX_VERSION)
            return targetVersion >= MIN_VERSION && targetVersion <= MAX_VERSION;

        return false;
    }

    /// <summary>
    /// Only 5 to 3 and 6 to 4 are allowed, and only while UseDeviceUid is false. Every other
    /// downgrade, such as 6 to 5, returns false.
    /// </summary>
    static bool ConversionPossible_DowngradeVersion(FeatureData data, int targetVersion)
    {
        if (data.FeatureVersion == 5)
            if (targetVersion == 3)
                return !GetUseDeviceUid(data);

        if (data.FeatureVersion == MAX_VERSION)
            if (targetVersion == 4)
                return !GetUseDeviceUid(data);

        return false;
    }

    private static bool GetUseDeviceUid(FeatureData data)
    {
        FeatureItemData useDeviceUidItem = data.ItemData[FeatureSet.OemTraceability.UseDeviceUid];

        // Only the first row is read; the table holds a single boolean column named after the
        // item.
        return (bool)useDeviceUidItem.FeatureData.Rows[0][FeatureSet.OemTraceability.UseDeviceUid];
    }

    /// <summary>
    /// The order matters because each step sees the version left by the one before it. For 1 to 6,
    /// the steps go 1 to 2, 2 to 3, then 3 to 4, and UpgradeVersion_4_6 goes on to 6 and adds
    /// UseDeviceUid. UpgradeVersion_5_6 then does nothing, since the version is already 6.
    /// </summary>
    private static void UpgradeVersion(FeatureData data, int targetVersion)
    {
        UpgradeVersion_1_2(data, targetVersion);
        UpgradeVersion_2_3(data, targetVersion);
        UpgradeVersion_3(data, targetVersion);
        UpgradeVersion_4_6(data, targetVersion);
        UpgradeVersion_5_6(data, targetVersion);
    }

    private static void UpgradeVersion_1_2(FeatureData data, int targetVersion)
    {
        if (data.FeatureVersion == 1)
            if (targetVersion > 1)
                data.FeatureVersion = 2;
    }

    private static void UpgradeVersion_2_3(FeatureData data, int targetVersion)
    {
        if (data.FeatureVersion == 2)
            if (targetVersion > 2)
                data.FeatureVersion = 3;
    }

    private static void UpgradeVersion_3(FeatureData data, int targetVersion)
    {
        // 3 to 5 jumps straight to 5 and adds UseDeviceUid. The second check then sees 5 and
        // leaves it alone.
        if (data.FeatureVersion == 3 && targetVersion == 5)
        {
            data.FeatureVersion = 5;

            AddUseDeviceUidData(data);
        }

        if (data.FeatureVersion == 3)
            if (targetVersion == 4 || targetVersion > 5)
                data.FeatureVersion = 4;
    }

    private static void UpgradeVersion_4_6(FeatureData data, int targetVersion)
    {
        if (data.FeatureVersion != 4 || targetVersion <= 5)
            return;

        data.FeatureVersion = 6;

        AddUseDeviceUidData(data);
    }

    private static void UpgradeVersion_5_6(FeatureData data, int targetVersion)
    {
        // Only the number changes, because 5 is reached from 3, which already added UseDeviceUid.
        if (data.FeatureVersion == 5)
            if (targetVersion > 5)
                data.FeatureVersion = 6;
    }

    private static void DowngradeVersion(FeatureData data, int targetVersion)
    {
        if (data.FeatureVersion == 6)
            if (targetVersion == 4)
                DowngradeVersion_6_4(data);

        if (data.FeatureVersion == 5)
            if (targetVersion == 3)
                DowngradeVersion_5_3(data);
    }

    private static void DowngradeVersion_6_4(FeatureData data)
    {
        data.FeatureVersion = 4;
        data.ItemData.Remove(FeatureSet.OemTraceability.UseDeviceUid);
    }

    private static void DowngradeVersion_5_3(FeatureData data)
    {
        data.FeatureVersion = 3;
        data.ItemData.Remove(FeatureSet.OemTraceability.UseDeviceUid);
    }

    private static void AddUseDeviceUidData(FeatureData data)
    {
        // The item is skipped if present, so repeated upgrades never add it twice.
        bool useDeviceUidPresent = data.ItemData.ContainsKey(FeatureSet.OemTraceability.UseDeviceUid);

        if (useDeviceUidPresent)
            return;

        DataTable dataTable = new DataTable(FeatureSet.OemTraceability.UseDeviceUid);
        dataTable.Columns.Add(FeatureSet.OemTraceability.UseDeviceUid, typeof (bool));
        dataTable.Rows.Add(USE_DEVICE_UID_DEFAULT);

        FeatureItemData useDeviceUidItem = new FeatureItemData
        {
            ItemName = FeatureSet.OemTraceability.UseDeviceUid,
            FeatureData = dataTable
        };

        data.ItemData.Add(useDeviceUidItem.ItemName, useDeviceUidItem);
    }

    private static void ConvertNumbersToText(FeatureData data)
    {
        ConvertNumberItemToText(data, typeof(long), FeatureSet.OemTraceability.OemGtin);
        ConvertNumberItemToText(data, typeof(ulong), FeatureSet.OemTraceability.OemIdentificationNumber);
    }

    /// <summary>
    /// Rewrites one item as a one-row string table. It returns without changes if the item, its
    /// Data or its columns are missing, or if the first column is not of the given type.
    /// </summary>
    private static void ConvertNumberItemToText(FeatureData featureData, System.Type dataType, string fieldName)
    {
        FeatureItemData featureItem = featureData.ItemData[fieldName];

        if (featureItem == null)
            return;

        SerializableDataTable oldData = featureItem.Data;

        if (oldData == null)
            return;

        if (!oldData.Columns.Any())
            return;

        // Comparing with the type's full name makes the check work only on data still stored as a
        // number, so text data is left unchanged.
        if (oldData.Columns[0].Type != dataType.FullName)
            return;

        string fieldValue = featureItem.FeatureData.Rows[0][fieldName].ToString();
        // The old item is removed first, which frees its key for the new item added below.
        featureData.ItemData.Remove(fieldName);

        if (fieldName == FeatureSet.OemTraceability.OemGtin)
            fieldValue = fieldValue.PadLeft(13, '0');

        DataTable dataTable = new DataTable(fieldName);
        {
            dataTable.Columns.Add(fieldName, typeof(string));

            dataTable.Rows.Add(fieldValue);

            FeatureItemData newItem = new FeatureItemData
            {
                ItemName = fieldName,
                FeatureData = dataTable
            };

            featureData.ItemData.Add(newItem.ItemName, newItem);
        }
    }
}
