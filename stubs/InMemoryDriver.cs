// Stand-in for a DALI driver on the bus: its memory banks kept in memory, 256 bytes each, created
// empty on first use. A bank takes writes only while its lock byte holds the unlock value.
using System.Collections.Generic;
using NetworkLayout;

namespace CommLayer
{
    public class InMemoryDriver : ICommunicationManager
    {
        private const int BANK_SIZE = 256;
        private const byte LOCK_BYTE_ADDRESS = 2;
        private const byte UNLOCKED = 0x55;
        private const byte LOCKED = 0x00;

        private readonly Dictionary<ushort, byte[]> banks = new Dictionary<ushort, byte[]>();

        public byte[] ReadMemoryBank(NetworkNode node, ushort bank, byte address, int length)
        {
            byte[] content = new byte[length];
            System.Array.Copy(this.GetBank(bank), address, content, 0, length);
            return content;
        }

        public bool WriteMemoryBank(NetworkNode node, ushort bank, byte address, byte[] data)
        {
            byte[] memory = this.GetBank(bank);
            if (memory[LOCK_BYTE_ADDRESS] != UNLOCKED)
            {
                return false;
            }
            data.CopyTo(memory, address);
            return true;
        }

        public bool UnlockMemoryBank(NetworkNode node, ushort bank)
        {
            this.GetBank(bank)[LOCK_BYTE_ADDRESS] = UNLOCKED;
            return true;
        }

        public bool LockMemoryBank(NetworkNode node, ushort bank)
        {
            this.GetBank(bank)[LOCK_BYTE_ADDRESS] = LOCKED;
            return true;
        }

        private byte[] GetBank(ushort bank)
        {
            if (!this.banks.TryGetValue(bank, out byte[] memory))
            {
                memory = new byte[BANK_SIZE];
                this.banks.Add(bank, memory);
            }
            return memory;
        }
    }
}
