using System;
using Ixmebex.CommsLib6G;
using Ixmebex.CommandsDAS;
using Ixmebex.DalneTo;

namespace Ixmebex.MessageHandler
{
    /// <summary>
    /// CommonHandling instance to read the Bookmark information
    /// </summary>
    public class GetBookmark : CommonHandling
    {
        /// <summary>
        /// Store count for BM 1
        /// </summary>
        public string m_sBookmark1="";
        /// <summary>
        /// Store count for BM 2
        /// </summary>
        public string m_sBookmark2="";
        /// <summary>
        /// Store count for BM 3
        /// </summary>
        public string m_sBookmark3="";
        /// <summary>
        /// Store count for BM 4
        /// </summary>
        public string m_sBookmark4="";
        
        
        /// <summary>
        /// Init instance
        /// </summary>
        public GetBookmark()
        {
            // The name identifies this sequence in progress and log output.
            m_sName = "Get Bookmark";
        }

        /// <summary>
        /// Abort processing
        /// </summary>
        protected override void Abort()
        {
        }

        /// <summary>
        /// Kick off the process
        /// </summary>
        /// <param name="bn">TP to interrogate</param>
        public void Run(IBaseNode bn)
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            // The shared command must know whether the connection is direct before it sends.
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.Direct);
            m_nTimeout = s_ns.getTimeout();
            resetRetry();
            // A retry calls s_NextAction, so it must name the sender.
            s_NextAction = sendGBMK;
            sendGBMK();
        }

        /// <summary>
        /// Retrieve the bookmark data
        /// </summary>
        private void sendGBMK()
        {
            CommandGBMK cm = CommandGBMK.getCommand(m_sAddress,"0");
            cm.setSpecificHandler(ProcessGBMK);
            cm.Subscribe(this);
            ShowProgress("Requesting Bookmarks", cm);
            sendCommand(cm, m_nTimeout);
        }

        /// <summary>
        /// Process the Bookmarks - just copy for the moment
        /// </summary>
        /// <param name="gm">Resposnes</param>
        /// <returns>true if processed.</returns>
        private bool ProcessGBMK(GenericMsg gm)
        {
            CommandGBMK bm = gm as CommandGBMK;
            bool bReturn = false;

            // Counts are cleared first, so a reply of the wrong type leaves them empty rather than
            // stale.
            m_sBookmark1 = "";
            m_sBookmark2 = "";
            m_sBookmark3 = "";
            m_sBookmark4 = "";
            if (bm != null)
            {
                // The fail check only reports the failure. The bookmark counts are still copied
                // and completion is still signalled.
                CheckForDasFail(gm as MDFTResp);
                bReturn = true;
                m_sBookmark1 = bm.m_sBmCount1;
                m_sBookmark2 = bm.m_sBmCount2;
                m_sBookmark3 = bm.m_sBmCount3;
                m_sBookmark4 = bm.m_sBmCount4;
                FireComplete();
            }
            return bReturn;
        }
    }
}
