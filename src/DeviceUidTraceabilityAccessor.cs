/*
 * Adds a one-byte "use device UID" flag, kept at address 4 of a second bank, OEM_MB, to the
 * extended traceability fields. Reading or writing the flag first clears its feature table and
 * then queues the bank access through QueueAction. The read callback adds a single boolean row.
 * UseDeviceUidSetting, which is set from outside, decides whether UsedMemoryBanks lists the second
 * bank.
 */
using System;
using System.Collections.Generic;
using CommLayerInterface;
using NetworkLayout;
using Utility.FeatureSet;

internal class DeviceUidTraceabilityAccessor : ExtendedTraceabilityAccessor
{
    internal new const string ScriptId = nameof(DeviceUidTraceabilityAccessor);
    private const ushort OEM_MB = 25652;
    private const int ADD_INFO_LENGTH = 101;
    private const byte USE_DEVICE_UID_ADDR = 4;
    private const byte USE_DEVICE_UID_LENGTH = 1;
    /// <summary>
    /// Changed only through UseDeviceUidSetting; reading the flag from the device adds a table row
    /// but leaves this field as it is.
    /// </summary>
    private bool isUsingDeviceUid;

    public DeviceUidTraceabilityAccessor(CommLayer.ICommunicationManager commManager)
        : base(commManager)
    {
    }

    protected override byte WordCount
    {
        get
        {
            return (byte)NumericConstants.fm(29);
        }
    }

    public bool UseDeviceUidSetting
    {
        private get
        {
            return this.isUsingDeviceUid; 
        }
        
        set
        {
            this.isUsingDeviceUid = value;
        }
    }

    /// <summary>
    /// When the setting is true, both banks are listed; otherwise the base class's list is returned
    /// unchanged.
    /// </summary>
    public override List<ushort> UsedMemoryBanks()
    {
        if (this.UseDeviceUidSetting)
        {
            return new List<ushort> { (ushort)NumericConstants.fm(36), OEM_MB };
        }
        else
        {
            return base.UsedMemoryBanks();
        }
    }

    internal void ReadUseDeviceUid(NetworkLayout.NetworkNode node)
    {
        FeatureData[OemTraceability.UseDeviceUid].Clear();
        QueueAction(() => this.ReadUseDeviceUidQueued(node), OemTraceability.UseDeviceUid, CommLayerInterface.ReadWriteStatus.Reading, node);
    }

    internal void WriteUseDeviceUid(bool value, NetworkLayout.NetworkNode node)
    {
        this.FeatureData[OemTraceability.UseDeviceUid].Clear();
        this.QueueAction(() => this.WriteUseDeviceUidQueued(value, node), OemTraceability.UseDeviceUid, CommLayerInterface.ReadWriteStatus.Writing, node);
    }

    private void ReadUseDeviceUidQueued(NetworkLayout.NetworkNode node) 
    {
        this.ReadMemoryBank(OEM_MB, USE_DEVICE_UID_ADDR, USE_DEVICE_UID_LENGTH, this.ReadingUseDeviceUid, node);
    }

    private void WriteUseDeviceUidQueued(bool value, NetworkLayout.NetworkNode node)
    {
        // BitConverter.GetBytes(bool) returns one byte, 1 or 0, which matches
        // USE_DEVICE_UID_LENGTH.
        byte[] content = BitConverter.GetBytes(value);

        base.UnlockMemoryBank(OEM_MB, node);
        base.WriteMemoryBank(OEM_MB, USE_DEVICE_UID_ADDR, content, node);
        base.LockMemoryBank(OEM_MB, node);

    } 

    private void ReadingUseDeviceUid(CommLayerInterface.CommunicationMessage message)
    {
        // Only a stored 1 reads as true; any other byte value reads as false.
        this.FeatureData[OemTraceability.UseDeviceUid].Rows.Add(message.Data[0] == 1);
    }
}
