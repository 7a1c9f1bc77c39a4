/*
 * Holds one 512-byte block filled a byte at a time, with a checksum kept as the decimal text of a
 * single byte.
 */
using System;

namespace Ixmebex.CommandsDAS
{
    public class RetrievedData
    {
        public Byte[] m_bBuffer;
        public string m_sChecksum;

        // Instance Variables
        public int m_nPos;

        public RetrievedData()
        {
            m_bBuffer = new Byte[512];
            m_sChecksum = "";
        }

        public bool isFull()
        {
            return m_nPos == 512;
        }

        /// <summary>
        /// Returns false when this byte fills the block, that is, on the 512th call after
        /// construction.
        /// </summary>
        public bool addByte(Byte b)
        {
            m_bBuffer[m_nPos++] = b;
            return !isFull();
        }

        public void setChecksum(Byte b)
        {
            // For example, byte 0x2A is stored as "42".
            m_sChecksum = b.ToString();
        }
    }
}
