using System;
using System.Security.Cryptography;

namespace Ixmebex.Helpers
{
    /// <summary>
    /// The CRC-32 of IEEE 802.3 (reflected polynomial 0xEDB88320) as a HashAlgorithm; the hash is the
    /// value's bytes in machine order, so BitConverter.ToUInt32 reads the value back.
    /// </summary>
    public class Crc32 : HashAlgorithm
    {
        private static readonly UInt32[] s_Table = MakeTable();
        private UInt32 m_nCrc;

        public Crc32()
        {
            HashSizeValue = 32;
            Initialize();
        }

        private static UInt32[] MakeTable()
        {
            UInt32[] table = new UInt32[256];
            for (UInt32 n = 0; n < 256; n++)
            {
                UInt32 c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = ((c & 1) != 0) ? (0xEDB88320 ^ (c >> 1)) : (c >> 1);
                }
                table[n] = c;
            }
            return table;
        }

        public override void Initialize()
        {
            m_nCrc = 0xFFFFFFFF;
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            for (int i = ibStart; i < ibStart + cbSize; i++)
            {
                m_nCrc = s_Table[(m_nCrc ^ array[i]) & 0xFF] ^ (m_nCrc >> 8);
            }
        }

        protected override byte[] HashFinal()
        {
            return BitConverter.GetBytes(~m_nCrc);
        }
    }

    public static class CRC16
    {
        /// <summary>
        /// CRC-16/CCITT as XMODEM uses it: polynomial 0x1021, initial value 0, over nLength bytes from nOffset.
        /// </summary>
        public static UInt16 CRC16_ccitt(byte[] buf, int nOffset, int nLength)
        {
            int nCrc = 0;
            for (int i = nOffset; i < nOffset + nLength; i++)
            {
                nCrc ^= buf[i] << 8;
                for (int k = 0; k < 8; k++)
                {
                    nCrc = ((nCrc & 0x8000) != 0) ? (nCrc << 1) ^ 0x1021 : nCrc << 1;
                }
            }
            return (UInt16)nCrc;
        }
    }
}
