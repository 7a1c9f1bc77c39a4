/*
 * Pushes a text command to a node and reports the bytes it sends back. The text goes out as "|"
 * followed by the command and the literal characters backslash-r backslash-n. The reply's bytes
 * are counted, decoded as ASCII and reported. An empty reply marks the send as failed, and an
 * m_sRda of "1" sets m_bMoreData. Abort cannot interrupt a send: it only raises a flag, exposed as
 * bAbort, for the caller to check after the current message completes.
 */
using System;
using System.Linq;
using System.Diagnostics;

using Ixmebex.DecodeData;
using Ixmebex.Commands6G;
using Ixmebex.CommandsDAS;
using Ixmebex.DalneTo;
using Ixmebex.CommsLib6G;

namespace Ixmebex.MessageHandler
{
    public class SendModemData : CommonHandling
    {
        public bool m_bFailed = false; // Batch failed
        public bool m_bMoreData = false; // Response indicated more data is ready
        public int m_nBytesRetrieved = 0;

        public bool bAbort { get { return m_bAbort; } }
        bool m_bAbort = false; // Process has been asked to Abort
        public SendModemData()
        {
            m_sName = "Send Modem Data";
        }
        protected override void Abort() { }
        /// <summary>
        /// Records the abort request and returns false, so the message in progress runs to
        /// completion.
        /// </summary>
        protected override bool CanAbort() // Because pushing a string will initiate an action in the map
        {
            ShowProgress("Unable to Abort - will stop after current message completes", s_NextCmd);
            m_bAbort = true;
            return false;
        }
        public void Run(IBaseNode bn, string sCommand)
        {
            Run();
            // All three flags are reset on each run, so their values describe only the latest
            // send.
            m_bFailed = false; // Batch failed
            m_bMoreData = false; // Response indicated more data is ready
            m_bAbort = false; // Process has been asked to Abort

            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            m_sParams = sCommand;
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.Memory);

            resetRetry();
            s_NextAction = sendMessage;
            sendMessage();
        }
        void sendMessage()
        {
            // In C# "\\r\\n" gives backslash, r, backslash, n as four literal characters, not a
            // carriage return and line feed.
            var cmd = CommandNone.getCommand(m_sAddress, true, "|"+m_sParams+"\\r\\n");
            cmd.setSpecificHandler(ProcessResp);
            cmd.Subscribe(this);

            ShowProgress("Sending Message", cmd);
            sendCommand(cmd, m_nTimeout);
        }
        bool ProcessResp(GenericMsg gm)
        {
            var cmd = gm as CommandNone;
            var bhandled = false;
            if (cmd != null)
            {
                bhandled = true;
                m_nBytesRetrieved = cmd.m_lsBinaryData.Count;
                // A reply with zero bytes counts as failed and skips the conversion, but the
                // more-data check still runs.
                m_bFailed = (cmd.m_lsBinaryData.Count == 0);
                ShowProgress(string.Format("Retrieved {0} bytes", cmd.m_lsBinaryData.Count), cmd);
                if (!m_bFailed)
                {
                    CvtBinaryData(cmd.m_lsBinaryData.ToArray());
                }
                if (cmd.m_sRda == "1")
                {
                    ShowProgress("More data is available", cmd);
                    m_bMoreData = true;
                }
                FireComplete();
            }
            return bhandled;
        }
        /// <summary>
        /// ASCIIEncoding replaces bytes above 127 with '?', and the text is reported only when it
        /// is not empty.
        /// </summary>
        void CvtBinaryData(byte[] bData)
        {
            System.Text.ASCIIEncoding ae = new System.Text.ASCIIEncoding();
            string extractedString = ae.GetString(bData);
            if (!string.IsNullOrEmpty(extractedString))
            {
                Report(DbgLevel.Diag, extractedString);
            }
        }
    }

}
