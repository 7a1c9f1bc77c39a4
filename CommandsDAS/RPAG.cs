/*
 * Retrieves one or more DAS memory pages with RPAG, storing each page in a 512-byte RetrievedData
 * buffer along with the one-byte checksum that follows it. getCommand sizes the page list, and
 * PrepareCommand resets the page index and byte count and decides whether recording starts at
 * once. ReceiveBinary then fills the pages in order until the expected byte count from the MDFT
 * header is reached. Over a modem link, recording waits for a '&' marker unless the retrieval is
 * acoustic.
 */
using System;
using System.Collections.Generic;
using CommsLib6G;

namespace CommandsDAS
{
    public class RetrievedData
    {
        public Byte[] m_bBuffer;
        public String m_sChecksum;
        public Int32 m_nPos;
        public RetrievedData()
        {
            m_bBuffer = new Byte[512];
            m_sChecksum = "";
        }
        public Boolean isFull()
        {
            // A page is full after exactly 512 bytes. Callers test isFull before addByte, as
            // ReceiveBinary does.
            return m_nPos == 512;
        }
        public Boolean addByte(Byte b)
        {
            m_bBuffer[m_nPos++] = b;
            // Returns false once this byte fills the page.
            return !isFull();
        }
        public void setChecksum(Byte b)
        {
            // The checksum is kept as the byte's decimal text; for example, 0x2A becomes "42".
            m_sChecksum = b.ToString();
        }
    }
    public class CommandRPAG : MDFTResp
    {
        public string m_sPage;
        public Boolean m_bAcoustic;
        public int m_nCurrentPage;
        static private CommandRPAG s_Command;
        public int m_dMultiPage = 1;
        public List<RetrievedData> m_bMultiBuffer = new List<RetrievedData>();

        protected CommandRPAG()
        {
            m_sName = "RPAG";
        }

        static CommandRPAG()
        {
            //makes a singleton of this class.
            s_Command = new CommandRPAG();
            Receiver6G.Add(s_Command);
        }

        static public CommandRPAG getCommand(string sAddress, string sPage, Int32 dMultiPage, Boolean bAcoustic)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sPage = sPage;
            s_Command.m_dMultiPage = dMultiPage;

            //now add the buffers into the list - we could scale this to a maximum of 15 if needed.
            s_Command.m_bMultiBuffer.Clear();
            // One buffer is created per requested page. In direct mode PrepareCommand may later
            // limit the page count to 15, leaving any extra buffers unused.
            for (int nBuffer=0; nBuffer<dMultiPage; nBuffer++)
            {
                s_Command.m_bMultiBuffer.Add(new RetrievedData());
            }

            s_Command.m_bAcoustic = bAcoustic;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            base.InitCommandResponses();
        }

        protected override string PrepareCommand(Boolean bDirect)
        {
            String sCmd = "RPAG";

            //we want to accept further data from the timeout, so don't setComplete here.
			m_bProcessed = false;
            //if we are retrieving from a modem (i.e. not direct where the Port is binary) - then we need the binary receiver to look out for a '&'
            m_bRecording = bDirect;
            m_nCurrentPage = 0;
            m_nReceivedBytes = 0;

            if (bDirect)
            {
                //this is a bit of a hack, but required to limit the number of bytes we are reading
                m_dMultiPage = Math.Min(m_dMultiPage, 15);
                // Direct form: page "100" with 2 pages gives "#90,100,2", or "DCMD:RPAG100,2" when
                // DCMD is in use.
                string sDas = s_bUsingDCMD ? "DCMD:RPAG" : "#90,";
                sCmd = string.Format("{0}{1},{2}", sDas, m_sPage, m_dMultiPage);
            }
            else
            {
                // Modem form: "MDFT:" with the address, wake-up value and RS3, then "RPAG" with
                // the page and page count after the '|'.
                sCmd = string.Format("MDFT:{0};W{4},RS3|{1}{2},{3}", m_sAddress, sCmd, m_sPage, m_dMultiPage, s_sWakeupValue);
            }

            return sCmd;
        }

        //called for each character of MDFT$0W\n$X
        public override Boolean ReceiveBinary(Byte b)
        {
            bool bComplete = false;
            Boolean bFilteringFirstChar = false;
            StartTimer();
            m_nReceivedBytes++;
            // In the non-acoustic modem case, bytes are dropped until '&', and the '&' itself is
            // not stored. Acoustic or direct retrieval records from the first byte. All bytes
            // still count toward m_nReceivedBytes.
            if (!m_bAcoustic && !m_bRecording)
            {
                if (b == '&')
                {
                    m_bRecording = true;
                    bFilteringFirstChar = true;
                }
            }
            else
            {
                m_bRecording = true;
            }

            if (m_bRecording && !bFilteringFirstChar && m_nCurrentPage < m_dMultiPage)
            {
                RetrievedData rdCurrent = m_bMultiBuffer[m_nCurrentPage];
                // Each page takes 513 bytes: 512 data bytes, then one checksum byte that also
                // advances to the next page. With two pages, byte 513 is page 0's checksum and
                // byte 514 starts page 1.
                if (rdCurrent.isFull())
                {
                    rdCurrent.setChecksum(b);
                    Report(DbgLevel.DbgVerb, string.Format("ReceiveBinary: Current Page processed {0}", m_nCurrentPage));
                    m_nCurrentPage++;
                }
                else
                {
                    rdCurrent.addByte(b);
                }

                // m_nReceivedBytes includes any bytes up to and including '&'. Bytes that arrive
                // after the last page is done are counted but neither stored nor checked here.
                bComplete = m_nReceivedBytes >= m_nExpectedBytes;
                if (bComplete)
                {
                    Report(DbgLevel.DbgArnd, string.Format("{0} bytes received, expected {1} ", m_nReceivedBytes, m_nExpectedBytes));
                    // The RDA value only changes the log message; recording stops and Notify runs
                    // either way.
                    if (m_sRda == "0" || m_sRda == "")
                    {
                        Report(DbgLevel.DbgVerb, string.Format("ReceiveBinary: {1} Pages done, expected {0} ", m_nCurrentPage, m_dMultiPage));
                    }
                    m_bRecording = false;
                    Notify();
                }
            }

            return bComplete;
        }
    }
}
