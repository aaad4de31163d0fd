/*
 * Reads and writes OEM traceability fields (GTIN, identification number, format identifier and
 * additional info) at fixed offsets in one memory bank of a network node. Each read asks the base
 * class for a byte range and passes the bytes to a private callback. That callback decodes them as
 * big-endian and adds one row to the matching FeatureData table. Each write encodes its value as
 * big-endian and brackets the memory write with an unlock before it and a lock after it. Derived
 * accessors reuse this logic and change only the word count or the bank list they report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Utility.FeatureSet;

internal class BaseTraceabilityAccessor : OemTraceabilityFeature
{
    internal const string ScriptId = nameof(BaseTraceabilityAccessor);
    /// <summary>
    /// The fields sit back to back in the bank: GTIN at bytes 3–8, identification number at 9–16
    /// and format identifier at 17–18, because 3 + 6 = 9 and 9 + 8 = 17.
    /// </summary>
    private const byte GTIN_START_ADDR = 3;
    private const byte ID_NUM_START_ADDR = 9;
    private const byte CONTENT_ID_START_ADDR = 17;
    private const int GTIN_LENGTH = 6;
    private const int ID_NUM_LENGTH = 8;
    private const int CONTENT_ID_LENGTH = 2;
    private const int ADD_INFO_LENGTH = 42;

    public BaseTraceabilityAccessor(CommLayer.ICommunicationManager commManager)
        : base(commManager)
    {
    }

    protected override byte WordCount
    {
        get
        {
            return (byte)NumericConstants.fm(37);
        }
    }

    /// <summary>
    /// Lists the single bank that every read and write in this class uses.
    /// </summary>
    public override List<ushort> UsedMemoryBanks()
    {
        return new List<ushort> { (ushort)NumericConstants.fm(36) };
    }

    #region ReadFunctions
    protected override void ReadGtinFromDevice(NetworkLayout.NetworkNode node)
    {
        base.ReadMemoryBank((ushort)NumericConstants.fm(36), GTIN_START_ADDR, GTIN_LENGTH, this.ReadingOemGtin, node);
    }

    protected override void ReadIdentificationNumberFromDevice(NetworkLayout.NetworkNode node)
    {
        base.ReadMemoryBank((ushort)NumericConstants.fm(36), ID_NUM_START_ADDR, ID_NUM_LENGTH, this.ReadingOemIdNum, node);
    }

    protected override void ReadFormatIdentifierFromDevice(NetworkLayout.NetworkNode node)
    {
        base.ReadMemoryBank((ushort)NumericConstants.fm(36), CONTENT_ID_START_ADDR, CONTENT_ID_LENGTH, this.ReadingFormatIdentifier, node);
    }

    #endregion

    #region WriteFunctions

    protected override void WriteGtinToDevice(string value, NetworkLayout.NetworkNode node)
    {
        // Convert.ToInt64 throws FormatException for text that is not a number.
        byte[] content = BitConverter.GetBytes(Convert.ToInt64(value));
        // Keeps the first six of the eight bytes, which are the low-order ones on a little-endian
        // host. For example, "1" becomes 01 00 00 00 00 00, and after the reverse below it becomes
        // 00 00 00 00 00 01.
        Array.Resize(ref content, GTIN_LENGTH);

        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(content);
        }

        // The bank stays unlocked only for this one write and is locked again right after it.
        base.UnlockMemoryBank((ushort)NumericConstants.fm(36), node);
        base.WriteMemoryBank((ushort)NumericConstants.fm(36), GTIN_START_ADDR, content, node);
        base.LockMemoryBank((ushort)NumericConstants.fm(36), node);
    }

    protected override void WriteIdentificationNumberToDevice(string value, NetworkLayout.NetworkNode node)
    {
        // Null or empty input is stored as eight fill bytes, and ReadingOemIdNum turns those back
        // into an empty string.
        byte[] content = new byte[ID_NUM_LENGTH];
        if (!string.IsNullOrEmpty(value))
        {
            content = BitConverter.GetBytes(Convert.ToUInt64(value));
        }
        else
        {
            FillWithFillValue(content);
        }

        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(content);
        }

        base.UnlockMemoryBank((ushort)NumericConstants.fm(36), node);
        base.WriteMemoryBank((ushort)NumericConstants.fm(36), ID_NUM_START_ADDR, content, node);
        base.LockMemoryBank((ushort)NumericConstants.fm(36), node);
    }

    protected override void WriteFormatIdentifierToDevice(ushort value, NetworkLayout.NetworkNode node)
    {
        // Gives two bytes; after the reversal the value 3 is written as 00 03, the order that
        // ReadingFormatIdentifier puts back together.
        byte[] content = BitConverter.GetBytes(value);

        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(content);
        }

        base.UnlockMemoryBank((ushort)NumericConstants.fm(36), node);
        base.WriteMemoryBank((ushort)NumericConstants.fm(36), CONTENT_ID_START_ADDR, content, node);
        base.LockMemoryBank((ushort)NumericConstants.fm(36), node);
    }

    protected override void WriteAdditionalInfoToDevice(byte[] value, NetworkLayout.NetworkNode node)
    {
        // The bytes are written unchanged, starting at an address taken from NumericConstants; the
        // length of the caller's array sets how many bytes are written.
        base.UnlockMemoryBank((ushort)NumericConstants.fm(36), node);
        base.WriteMemoryBank((ushort)NumericConstants.fm(36), (byte)NumericConstants.fm(19), value, node);
        base.LockMemoryBank((ushort)NumericConstants.fm(36), node);
    }

    #endregion

    #region ReadDelegates

    private static void FillWithFillValue(byte[] value)
    {
        for (int i = 0; i < value.Length; i++)
        {
            value[i] = (byte)NumericConstants.fm(38);
        }
    }

    private void ReadingOemGtin(CommLayerInterface.CommunicationMessage message)
    {
        // Two zero bytes are added in front so the six-byte GTIN becomes the eight bytes that
        // ToInt64 needs. After the reverse they are the most significant bytes, so the value does
        // not change: 00 00 00 00 00 01 still gives 1.
        List<byte> msg = new List<byte>();
        msg.Add(0);
        msg.Add(0);
        msg.AddRange(message.Data);
        byte[] newMsg = msg.ToArray();

        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(newMsg);
        }

        long newID = BitConverter.ToInt64(newMsg, 0);

        // Pads the decimal text on the left to a fixed width, using a padding character; both come
        // from NumericConstants.
        string value = newID.ToString().PadLeft(NumericConstants.fm(7), (char)NumericConstants.fm(8));

        base.FeatureData[OemTraceability.OemGtin].Rows.Add(value);
    }

    private void ReadingOemIdNum(CommLayerInterface.CommunicationMessage message)
    {
        // Data made only of the fill value is the marker that FillWithFillValue writes, so it
        // gives an empty row instead of a number.
        if (!message.Data.All(x => x == NumericConstants.fm(38)))
        {
            byte[] newMsg = message.Data;

            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(newMsg);
            }

            ulong newID = BitConverter.ToUInt64(newMsg, 0);

            base.FeatureData[OemTraceability.OemIdentificationNumber].Rows.Add(newID.ToString());
        }
        else
        {
            base.FeatureData[OemTraceability.OemIdentificationNumber].Rows.Add(string.Empty);
        }
    }

    private void ReadingFormatIdentifier(CommLayerInterface.CommunicationMessage message)
    {
        // Joins the bytes as big-endian, so 00 03 gives 3.
        ushort newFormat = (ushort)((message.Data[0] << 8) | message.Data[1]);
        base.FeatureData[OemTraceability.FormatIdentifier].Rows.Add(newFormat);
    }
    #endregion
}
