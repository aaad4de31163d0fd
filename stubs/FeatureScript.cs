// Stand-in for the script base of the tool's FeatureGenerics library: a feature's reads and writes
// of a driver's memory banks, run at once through the communication manager.
using System;
using System.Collections.Generic;
using System.Data;
using CommLayer;
using CommLayerInterface;
using FeatureGenerics.DataHandler;
using NetworkLayout;

namespace FeatureGenerics.Scripts
{
    public abstract class FeatureScript
    {
        private readonly ICommunicationManager commManager;

        protected FeatureScript(ICommunicationManager commManager, object specialParametersObject)
        {
            this.commManager = commManager;
        }

        /// <summary>
        /// One table for each item, keyed by the item name; reads fill it.
        /// </summary>
        protected Dictionary<string, DataTable> FeatureData { get; } = new Dictionary<string, DataTable>();

        internal FeatureDataHandlerBase DataHandler { get; set; }

        public virtual List<ushort> UsedMemoryBanks()
        {
            return new List<ushort>();
        }

        public DataTable GetData(string name)
        {
            return this.FeatureData[name];
        }

        /// <summary>
        /// Runs the action; once a read has run, the data handler is told that the item's data is in.
        /// </summary>
        protected void QueueAction(Action action, string itemName, ReadWriteStatus status, NetworkNode node)
        {
            action();
            if (status == ReadWriteStatus.Reading)
            {
                this.DataHandler?.HandleFeatureDataReceived(itemName);
            }
        }

        protected bool ReadMemoryBank(ushort bank, byte address, int length, Action<CommunicationMessage> onReceived, NetworkNode node)
        {
            byte[] data = this.commManager.ReadMemoryBank(node, bank, address, length);
            if (data == null)
            {
                return false;
            }
            onReceived(new CommunicationMessage { Data = data });
            return true;
        }

        protected bool WriteMemoryBank(ushort bank, byte address, byte[] data, NetworkNode node)
        {
            return this.commManager.WriteMemoryBank(node, bank, address, data);
        }

        protected bool UnlockMemoryBank(ushort bank, NetworkNode node)
        {
            return this.commManager.UnlockMemoryBank(node, bank);
        }

        protected bool LockMemoryBank(ushort bank, NetworkNode node)
        {
            return this.commManager.LockMemoryBank(node, bank);
        }
    }
}
