using System;
using Ixmebex.DecodeData;
using Ixmebex.DalneTo;
using Ixmebex.CommsLib6G;
using Ixmebex.CommandsDAS;

namespace Ixmebex.MessageHandler
{
    /// <summary>
    /// CommonHandling instance to find the pages for a requested time.
    /// </summary>
    public class FindPage : CommonHandling
    {
        /// <summary>
        /// Set the requested time
        /// </summary>
        public DateTime m_dtTimeToFind = DateTime.UtcNow;
        /// <summary>
        /// Returned first page number
        /// </summary>
        public string m_sFirstPage="";
        /// <summary>
        /// Returned last page number
        /// </summary>
        public string m_sLastPage="";
        
        /// <summary>
        /// Page number returning to request thart time.
        /// </summary>
        public int m_nPage;
        
        /// <summary>
        /// Init instance
        /// </summary>
        public FindPage()
        {
            // The name identifies this sequence in progress and log output.
            m_sName = "find Page";
        }

        /// <summary>
        /// Abort processing 
        /// </summary>
        protected override void Abort()
        {
        }

        /// <summary>
        /// Run the sequence
        /// </summary>
        /// <param name="bn">Source node</param>
        /// <param name="dtTime">Time to find</param>
        public void Run(IBaseNode bn, DateTime dtTime)
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            // Direct and relayed connections are framed differently, so the shared command must
            // know which one is in use before sending.
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.Direct);
            m_nTimeout = s_ns.getTimeout();
            m_dtTimeToFind = dtTime;
            resetRetry();
            // s_NextAction is what a retry calls again, so it must point at the sender before the
            // first send.
            s_NextAction = sendFPAG;
            sendFPAG();
        }

        /// <summary>
        /// FPAG data request
        /// </summary>
        private void sendFPAG()
        {
            // The target time is sent as text in the DAS time format.
            String sTime = DasHelper.ConvertTimeToString(m_dtTimeToFind);
            CommandFPAG cm = CommandFPAG.getCommand(m_sAddress, sTime);
            cm.setSpecificHandler(ProcessFPAG);
            cm.Subscribe(this);
            ShowProgress("Requesting page count", cm);
            sendCommand(cm, m_nTimeout);
        }

        /// <summary>
        /// Process the FPAG response
        /// </summary>
        /// <param name="gm">New generic mesage instance</param>
        /// <returns>True if processed</returns>
        private bool ProcessFPAG(GenericMsg gm)
        {
            CommandFPAG fpag = gm as CommandFPAG;
            bool bReturn = false;
            // Both results are cleared first, so callers find empty strings when the device
            // reports a failure.
            m_sLastPage = "";
            m_sFirstPage = "";
            

            if (fpag != null)
            {
                // The reply is marked as handled even on a DAS failure, which stops the timeout
                // and retry.
                bReturn = true; //mark as processed for stop timout response.
                if (!CheckForDasFail(fpag))
                {
                    m_sFirstPage = fpag.m_sFirstPage;
                    m_sLastPage = fpag.m_sLastPage;
                }
                // Completion is signalled whether the result succeeded or failed. Callers tell the
                // two apart by the empty page strings.
                FireComplete();
            }
            return bReturn;
        }
    }
}
