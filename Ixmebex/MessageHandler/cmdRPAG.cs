using System;
using System.Linq;
using Ixmebex.CommsLib6G;
using Ixmebex.CommandsDAS;
using Ixmebex.DalneTo;

namespace Ixmebex.MessageHandler
{
    /// <summary>
    /// Command Wrapper for the RPAG Command
    /// </summary>
    public class cmdRPAG : Ixmebex.CommandsDAS.CommandRPAG
    {
        /// <summary>
        /// Set the m_nFirstPage for the transfer procedure
        /// </summary>
        public int m_nFirstPage;
                
        /// <summary>
        /// Variable to store the retrieved data
        /// </summary>
        protected Ixmebex.CommandsDAS.RetrievedData m_rd;

        /// <summary>
        /// This is an action that is triggered when a page is available.
        /// </summary>
        private Action<byte[], int> m_actSavePage;

        /// <summary>
        /// Set up the Command instance
        /// </summary>
        private cmdRPAG()
        {
            // The name identifies this wrapper to the command framework as the RPAG command.
            m_sName = "RPAG";
            // Holds the page currently being assembled from the incoming binary stream.
            m_rd = new RetrievedData();
        }

        /// <summary>
        /// Only one instance exists; every getCommand call reuses and overwrites it, so two
        /// transfers cannot run at the same time.
        /// </summary>
        private static cmdRPAG s_Command;
        static cmdRPAG()
        {
            // The static constructor builds the single instance and registers it with Receiver6G
            // before any caller can obtain it.
            s_Command = new cmdRPAG();
            Receiver6G.Add(s_Command);
        }
        /// <summary>
        /// Get the Command instance.
        /// </summary>
        /// <param name="sAddress">Address to get Command from</param>
        /// <param name="nPage">First page number to retrieve</param>
        /// <param name="dMultiPage">Number o pages to retrieve.</param>
        /// <returns>Command instance</returns>
        public static cmdRPAG getCommand(string sAddress, int nPage, int dMultiPage)
        {
            // These fields are shared state, so each request must set all of them again and reset
            // the page counter to zero before sending.
            s_Command.m_sAddress = sAddress;
            s_Command.m_nFirstPage = nPage;
            s_Command.m_nCurrentPage = 0;
            // The first page is also sent as text, because the request parameters are strings.
            s_Command.m_sPage = nPage.ToString();
            s_Command.m_dMultiPage = dMultiPage;
            s_Command.ResetParams();
            return s_Command;
        }
        
        /// <summary>
        /// Subscribe to the Action that is triggered when a page is available
        /// </summary>
        /// <param name="act"></param>
        public void subscribeToSavePage(Action<byte[], int> act)
        {
            // Several handlers can subscribe, and each one is called with every completed page.
            m_actSavePage += act;
        }
        /// <summary>
        /// Unsubscribe to the Action that is triggered when a page is available
        /// </summary>
        /// <param name="act"></param>
        public void unsubscribeToSavePage(Action<byte[], int> act)
        {
            // Removing a handler that was never added leaves the delegate unchanged.
            if (m_actSavePage != null)
                m_actSavePage -= act;
        }

        /// <summary>
        /// Fire the action when one or more pages are available
        /// </summary>
        /// <param name="bData"></param>
        /// <param name="nPage"></param>
        protected void FireSavePage(byte[] bData, int nPage)
        {
            if (m_actSavePage != null)
            {
                m_actSavePage(bData, nPage);
            }
        }
        
        //"Standard" receive binary method in the GenericMsg object is overridden with this functionality
        //Note we continue the standard timer so the command will automatically fail if an appropriate timeframe expires without receiving data.
        /// <summary>
        /// Ovveride default ReceiveBinary method.
        /// </summary>
        /// <param name="b">Byte read</param>
        /// <returns>true if last byte</returns>
        public override bool ReceiveBinary(byte b)
        {
            bool bLast=false;
            // The timer restarts on every byte, so the command only times out when the stream
            // stalls, not when a long transfer takes time.
            this.StartTimer();
            m_nReceivedBytes += 1;
            // Bytes that arrive after the requested page count is reached are still counted but
            // not stored.
            if (m_nCurrentPage < m_dMultiPage) //get out at the right count
            {
                // addByte returns false once the current page buffer is full, which marks a page
                // boundary.
                if (!m_rd.addByte(b))
                {
                    // This is the absolute page number, for example first page 100 and page index
                    // 2 give page 102.
                    int nPage = m_nFirstPage + m_nCurrentPage;
                    FireSavePage(m_rd.m_bBuffer, nPage);
                    Report(DbgLevel.DBG_NORMAL, String.Format("ReceiveBinary: Current Page processed {0}", nPage)); 
                    m_nCurrentPage++;
                    // A fresh buffer is needed so that the next page does not write over the one
                    // just handed to subscribers.
                    m_rd = new RetrievedData();
                }
                // Completion is judged by the byte count, not by the page count.
                bLast = (m_nReceivedBytes >= m_nExpectedBytes);
                if (bLast)
                {
                    Report(DbgLevel.DBG_NORMAL, String.Format("{0} bytes received, expected {1} ", m_nReceivedBytes, m_nExpectedBytes));
                    // An RDA flag of "0" or empty means the instrument holds no further data, so
                    // the command can complete.
                    if ((m_sRda == "0") || m_sRda == "") //no more data
                    {
                        Report(DbgLevel.DBG_NORMAL, String.Format("ReceiveBinary: {1} Pages done, expected {0} ", m_nCurrentPage, m_dMultiPage));

                        Notify(); //for commandcollection
                        m_rd = new RetrievedData();
                    }
                    else
                    {
                        // When more data is flagged, the command asks again and stays in binary
                        // mode, so it is not reported as finished yet.
                        m_Comms.WriteLn(RePrompt(m_Comms.isDirect())); //ask for RDA information
                        bLast = false; //not done processing yet. 
                        m_Comms.expectBinary(null);
                    }
                    m_bRecording = false;
                }
            }
            return bLast;
        }
    }
}
