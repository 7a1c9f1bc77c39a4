/*
 * Collects incoming bytes into one message, which is either a text line or a text header followed
 * by a binary block. Each AddToBuffer call first looks for a header with "MDFT" in its first 23
 * bytes and a '|' terminator; the header's DC parameter gives the binary length. Without such a
 * header, it waits for a newline. Once a message is complete, callers read the text, binary part
 * and timestamp, then call Reset, and bytes beyond the message stay buffered for the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ixmebex.HubComms
{
    public class MessagePacket
    {
        List<byte> m_bAccumulatingBuffer = new List<byte>();
        StringBuilder m_sbTextBuffer = new StringBuilder();
        bool m_bIsComplete = false;
        byte[] m_bBinaryPart= null;
        bool m_bReadingBinary = false;
        int m_nNumberOfBytesToCollect = 0;
        string m_sTimeStamp = "";

        public MessagePacket()
        { }

        public bool AddToBuffer(byte[] bData)
        {
            m_bAccumulatingBuffer.AddRange(bData);

            CheckForBinary();
            if (m_bReadingBinary)
            {
                // The binary part is the first m_nNumberOfBytesToCollect bytes after the header.
                // With DC12 and 20 bytes buffered, 12 are taken and 8 are left.
                if (m_bAccumulatingBuffer.Count >= m_nNumberOfBytesToCollect)
                {
                    // Finished reading binary block
                    m_bIsComplete = true;
                    m_bBinaryPart = m_bAccumulatingBuffer.GetRange(0, m_nNumberOfBytesToCollect).ToArray();
                    m_bAccumulatingBuffer.RemoveRange(0, m_nNumberOfBytesToCollect);
                    m_bReadingBinary = false;
                }
            }
            else
            {
                // Text completes at the first 0x0A, and the newline itself is kept in the text.
                int iIndex = Array.IndexOf<byte>(m_bAccumulatingBuffer.ToArray(), 0x0a, 0);
                if (iIndex != -1)
                {
                    m_bIsComplete = true;
                    m_sbTextBuffer.Append(Encoding.Default.GetString(m_bAccumulatingBuffer.ToArray(), 0, iIndex + 1));
                    m_bAccumulatingBuffer.RemoveRange(0, iIndex + 1);
                    m_sTimeStamp = GenericWriter.getNow().ToString("yyyy/MM/dd HH:mm:ss.ff ");
                }
            }

            return m_bIsComplete;
        }

        public string GetText()
        {
            return m_sbTextBuffer.ToString();
        }

        public bool HasBinary()
        {
            return m_bBinaryPart != null;
        }

        public byte[] GetBinary()
        {
            return m_bBinaryPart;
        }

        /// <summary>
        /// Clears the finished message but not the accumulating buffer, so leftover bytes carry
        /// into the next message.
        /// </summary>
        public void Reset()
        {
            m_sbTextBuffer.Clear();
            m_bBinaryPart = null;
            m_bIsComplete = false;
            return;
        }

        public string GetTimestamp()
        {
            return m_sTimeStamp;
        }

        private void CheckForBinary()
        {
            if (!m_bReadingBinary)
            {
                // At least 24 bytes must be buffered before the header test runs, so a shorter
                // header waits for more data.
                if (m_bAccumulatingBuffer.Count > 23)
                {
                    string sTest = Encoding.Default.GetString(m_bAccumulatingBuffer.ToArray(), 0, 23);
                    if (sTest.Contains("MDFT"))
                    {
                        int iTest = m_bAccumulatingBuffer.IndexOf(0x7C);
                        if (iTest > -1)
                        {
                            sTest = Encoding.Default.GetString(m_bAccumulatingBuffer.ToArray(), 0, iTest);
                            m_nNumberOfBytesToCollect = GetByteCount(sTest);
                            // A missing or non-numeric DC value gives 0, which leaves the buffer
                            // to be treated as text.
                            if (m_nNumberOfBytesToCollect > 0)
                            {
                                m_bReadingBinary = true;
                                m_sbTextBuffer.Append(Encoding.Default.GetString(m_bAccumulatingBuffer.ToArray(), 0, iTest + 1));
                                m_sTimeStamp = GenericWriter.getNow().ToString("yyyy/MM/dd HH:mm:ss.ff ");
                                m_bAccumulatingBuffer.RemoveRange(0, iTest + 1);
                            }
                        }
                    }
                }
            }
            return;
        }
        private int GetByteCount(string sMsg)
        {
            int nByteCount = 0;
            string sValue;
            int nCount;
            sValue = GetParam(sMsg, ',', "DC");
            if (int.TryParse(sValue, out nCount))
            {
                nByteCount = nCount;
            }
            return nByteCount;
        }
        // eg s = "xdt,0,d=test"
        // returns "test" if sSeek is "d="
        public static string GetParam(string sParams, char sSplit, string sSeek)
        {
            string sValue = "";
            // Returns the rest of the first part that starts with sSeek, or an empty string when
            // no part matches; "MDFT,DC16" with "DC" gives "16".
            foreach (string sPara in sParams.Split(sSplit))
            {
                if (sPara.StartsWith(sSeek))
                {
                    sValue = sPara.Substring(sSeek.Length);
                    break;
                }
            }
            return sValue;
        }


    }
}
