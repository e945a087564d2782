using System.Text;

namespace DraviBex.Utils
{
    /// <summary>
    /// The standard CRC-32 (IEEE, reflected polynomial 0xEDB88320), as zip and png use it.
    /// </summary>
    public static class Crc32
    {
        private static readonly uint[] _table = MakeTable();

        /// <summary>
        /// The checksum of the text's UTF-8 bytes; "123456789" gives 0xCBF43926.
        /// </summary>
        public static uint Compute(string text)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(text))
            {
                crc = _table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return ~crc;
        }

        private static uint[] MakeTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint entry = i;
                for (int bit = 0; bit < 8; bit++)
                {
                    entry = (entry & 1) != 0 ? (entry >> 1) ^ 0xEDB88320 : entry >> 1;
                }
                table[i] = entry;
            }
            return table;
        }
    }
}
