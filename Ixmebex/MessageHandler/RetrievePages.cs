/*
 * Retrieves a run of memory pages from a node with one RPAG command, sized to fit the link's
 * limits. Each page the command saves is written to a timestamped .dat file, decoded, and
 * announced to update-page subscribers. The command's reply sets the failure flags, moves m_nPage
 * on past the pages processed, and fires completion. When an RPAG times out, retry subscribers
 * decide whether it counts as a failure. Abort detaches the page saver and stops the command.
 */
using System;
using System.IO;

using Ixmebex.DecodeData;
using Ixmebex.Commands6G;
using Ixmebex.CommandsDAS;
using Ixmebex.DalneTo;
using Ixmebex.CommsLib6G;

namespace Ixmebex.MessageHandler
{
    public class RetrievePages : CommonHandling
    {
        public int m_nMultipage = 1; // Number of pages to retrieve
        /// <summary>
        /// Set to nFirst by Run, and after a reply set to the reply's first page plus its current
        /// page.
        /// </summary>
        public int m_nPage; // Page to (up to) retrieve
        public bool m_bFailed = false; // Batch failed
        public bool m_bAborted = false; // Batch process has been aborted at some point
        public bool m_bNoReply = false; // A page has timed out
        public RetrievePages()
        {
            m_sName = "Retrieve Pages";
        }
        public void Run(IBaseNode bn, int nFirst, int nMulti)
        {
            Run();
            m_bFailed = false;
            m_bAborted = false;
            m_bNoReply = false;

            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.Memory);
            m_nPage = nFirst;
            m_nMultipage = nMulti;

            resetRetry();
            s_NextAction = sendRPAG;
            sendRPAG();
        }
        /// <summary>
        /// Multicast: every subscriber is called with the page number after that page is saved.
        /// </summary>
        Action<int> m_actUpdatePage;
        public void SubscribeToUpdatePage(Action<int> act) { m_actUpdatePage += act; }
        public void UnsubscribeToUpdatePage(Action<int> act) { m_actUpdatePage -= act; }
        protected void FireUpdatePage(int nPage)
        {
            if (m_actUpdatePage != null)
            {
                m_actUpdatePage(nPage);
            }
        }

        /// <summary>
        /// With several subscribers, invoking this multicast Func returns only the last
        /// subscriber's result.
        /// </summary>
        Func<Boolean> m_funcRetrieveRetry;
        public void SubscribeToRetrieveRetry(Func<bool> fn) { m_funcRetrieveRetry += fn; }
        public void UnsubscribeToRetrieveRetry(Func<bool> fn) { if (m_funcRetrieveRetry != null) { m_funcRetrieveRetry -= fn; } }
        /// <summary>
        /// Returns false when nobody has subscribed.
        /// </summary>
        protected bool FireRetrieveRetry()
        {
            bool fContinue = false;
            if (m_funcRetrieveRetry != null)
            {
                fContinue = m_funcRetrieveRetry();
            }
            return fContinue;
        }

        /// <summary>
        /// Any error marks the batch failed. If the current command is a timed-out RPAG, the retry
        /// subscribers' answer replaces that flag. True keeps the failure and runs the base error
        /// handling. False clears it and skips that handling, and so does having no subscribers.
        /// </summary>
        protected override void OnErrorHandling(Exception Error)
        {
            m_bFailed = true;
            if (s_NextCmd != null && s_NextCmd is CommandRPAG && s_NextCmd.m_bTimedout)
            {
                m_bFailed = FireRetrieveRetry();
            }
            if (m_bFailed)
            {
                base.OnErrorHandling(Error);
            }
        }
        /// <summary>
        /// Acts only while an RPAG is in progress. The save handler is detached first, so no
        /// further pages are written after the abort.
        /// </summary>
        protected override void Abort()
        {
            if (s_NextCmd is cmdRPAG)
            {
                m_bFailed = true;
                m_bAborted = true;
                var cmd = s_NextCmd as cmdRPAG;
                cmd.unsubscribeToSavePage(SaveBinaryData);
                s_Command.abortCmd();
                FireComplete();
            }
        }

        void sendRPAG()
        {
            // A direct link caps the batch at 15 pages, so a request for 20 sends 15. Over a relay
            // the cap comes from the batch limit for the node's test: a limit of 8 turns 20 into
            // 8, and a limit of 0 or below means no cap.
            var nMultiparts = m_nMultipage;
            if (s_Command.isDirect())
            {
                nMultiparts = Math.Min(nMultiparts, 15);
            }
            else // Can place a limit on RPAG response time for RLY
            {
                var nLimit = s_ns.nBatchLimit(m_bn.getTest().nTS);
                if ((nLimit > 0) && (m_nMultipage > nLimit))
                    nMultiparts = nLimit;
            }

            var cmd = cmdRPAG.getCommand(m_sAddress, m_nPage, nMultiparts);
            cmd.Subscribe(this);
            // Removing the handler before adding it attaches SaveBinaryData exactly once, even if
            // it was already subscribed.
            cmd.unsubscribeToSavePage(SaveBinaryData);
            cmd.subscribeToSavePage(SaveBinaryData);
            cmd.setSpecificHandler(ProcessRPAG);
            string sMsg = "";
            if (nMultiparts > 1)
            {
                // For example, page 5 with 10 parts reports "Requesting page 5 to 14".
                int nLast = m_nPage + nMultiparts - 1;
                sMsg = string.Format("Requesting page {0} to {1}", m_nPage, nLast.ToString());
                CommsLib.Report(DbgLevel.Warning, m_sAddress, sMsg);
            }
            else
            {
                sMsg = string.Format("Requesting page {0}", m_nPage);
                CommsLib.Report(DbgLevel.Warning, m_sAddress, sMsg);
            }
            m_nRetry = 0;
            ShowProgress(sMsg, cmd);
            sendCommand(cmd, m_nTimeout);
        }
        bool ProcessRPAG(GenericMsg gm)
        {
            var cmd = gm as cmdRPAG;
            var bhandled = false;
            if (cmd != null)
            {
                bhandled = true;

                // m_bNoReply is recomputed for each reply. m_bFailed only accumulates through |=,
                // so a decode error set earlier by SaveBinaryData survives.
                m_bNoReply = (cmd.bDasFail || cmd.m_bNoData || cmd.m_bNoReply);
                m_bFailed |= cmd.m_bAbort || m_bNoReply;

                // For example, first page 5 and current page 3 leave m_nPage at 8.
                m_nPage = cmd.m_nFirstPage + cmd.m_nCurrentPage;
                CommsLib.Report(DbgLevel.Diag, m_sAddress, string.Format("Processing RPAG, page {0}", m_nPage));
                cmd.unsubscribeToSavePage(SaveBinaryData);
                FireComplete();
            }
            return bhandled;
        }
        /// <summary>
        /// Does nothing without a node. Otherwise it writes the page to
        /// Data_&lt;address&gt;_&lt;page&gt;_&lt;UTC yyMMddHHmmss&gt;.dat, creating the data folder
        /// if it is missing. FileMode.Create overwrites a file of the same name. The file is
        /// written before decoding, so it is kept even when decoding reports an error. That error
        /// sets m_bFailed. The update-page event fires either way.
        /// </summary>
        void SaveBinaryData(byte[] bData, int nPage)
        {
            if (m_bn != null)
            {
                DateTime utcNow = DateTime.UtcNow;
                RecoveredData.setDefaults(m_bn.Id, utcNow, utcNow);

                var sFilename = Path.Combine(s_ns.getDataPath(), string.Format("Data_{0}_{1}_{2}.dat"
                    ,m_bn.getAddress()
                    , nPage
                    , utcNow.ToString("yyMMddHHmmss")));
                if (!Directory.Exists(s_ns.getDataPath()))
                {
                    Directory.CreateDirectory(s_ns.getDataPath());
                }

                var fs = new FileStream(sFilename, FileMode.Create);
                var bw = new BinaryWriter(fs);
                bw.Write(bData);
                bw.Close();
                m_dd.decodeData(bData);
                var sMsg = string.Format("Retrieved page {0} to {1}", nPage, sFilename);
               
                if (m_dd.isError)
                {
                    CommsLib.Report(DbgLevel.Warning, m_sAddress, m_dd.sError);
                    m_bFailed = m_dd.isError;
                }
                else
                {
                    CommsLib.Report(DbgLevel.Warning, m_sAddress, sMsg);
                }
                FireUpdatePage(nPage);
            }
        }
        /// <summary>
        /// A single decoder instance is reused for every page this handler saves.
        /// </summary>
        DecodeFrame m_dd = new DecodeFrameWithBaselines();
    }
}
