using System.Collections.Generic;

namespace Ixmebex.HubHelper
{
    /// <summary>
    /// Byte helpers for hub telegrams and reports. Multi-byte values go high byte first.
    /// </summary>
    public static class HelperFunctions
    {
        public static byte[] ConvertToBytes(short nValue)
        {
            return new byte[] { (byte)(nValue >> 8), (byte)nValue };
        }

        public static ushort GetUInt16(byte bHigh, byte bLow)
        {
            return (ushort)((bHigh << 8) | bLow);
        }

        /// <summary>
        /// Sum of the bytes, modulo 256.
        /// </summary>
        public static byte CalculateChecksum(List<byte> lsData)
        {
            byte bSum = 0;
            foreach (byte b in lsData)
            {
                bSum += b;
            }
            return bSum;
        }
    }
}
