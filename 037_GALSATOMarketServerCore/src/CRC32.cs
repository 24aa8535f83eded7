namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// CRC-32 (the zlib polynomial 0xEDB88320) over a byte range; it checks the compressed
    /// MarketTalk blocks. Init builds the lookup table once.
    /// </summary>
    public class CRC32
    {
        private static uint[] m_Table = null;

        public static void Init()
        {
            if (m_Table != null)
                return;
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = ((c & 1) != 0) ? (0xEDB88320 ^ (c >> 1)) : (c >> 1);
                table[n] = c;
            }
            m_Table = table;
        }

        public static uint Crc32(byte[] bytes)
        {
            return Crc32(bytes, 0, bytes.Length);
        }

        public static uint Crc32(byte[] bytes, int nStart, int nLen)
        {
            Init();
            uint crc = 0xFFFFFFFF;
            for (int i = nStart; i < nStart + nLen; i++)
                crc = m_Table[(crc ^ bytes[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFF;
        }
    }
}
