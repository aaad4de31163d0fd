// Stand-in for the tool's communication libraries (CommLayer, CommLayerInterface): the channel
// through which a script reads and writes a driver's memory banks.
using NetworkLayout;

namespace CommLayer
{
    public interface ICommunicationManager
    {
        /// <summary>Returns the bytes read, or null when the driver did not answer.</summary>
        byte[] ReadMemoryBank(NetworkNode node, ushort bank, byte address, int length);

        /// <summary>Returns false when the driver refused the write.</summary>
        bool WriteMemoryBank(NetworkNode node, ushort bank, byte address, byte[] data);

        bool UnlockMemoryBank(NetworkNode node, ushort bank);

        bool LockMemoryBank(NetworkNode node, ushort bank);
    }
}

namespace CommLayerInterface
{
    public class CommunicationMessage
    {
        public byte[] Data { get; set; }
    }

    public enum ReadWriteStatus
    {
        Reading,
        Writing
    }
}
