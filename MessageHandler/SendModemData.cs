/*
 * Sends one caller-supplied payload to the selected node as a raw CommandNone and reports what
 * comes back. Run resets the outcome flags, stores the payload and sends it through sendMessage.
 * ProcessResp records the byte count, whether the send failed and whether the node reports more
 * data, then fires completion. Callers read m_bFailed, m_bMoreData and bAbort afterwards to decide
 * whether to call Run again.
 */
using CommsLib6G;
using Commands6G;
using CommandsDAS;
using DalneTo;
using System;
using System.Linq;
using System.Text;

namespace MessageHandler
{
    public class SendModemData : CommonHandling
    {
        public bool m_bFailed;
        public bool m_bMoreData;
        public int m_nBytesRetrieved;
        private bool m_bAbort;
        public bool bAbort { get { return m_bAbort; } }

        public SendModemData()
        {
            m_sName = "Send Modem Data";
        }

        protected override void Abort()
        {
        }


        protected override bool CanAbort()
        {
            // Abort is refused so the message in flight can finish. The flag is only recorded
            // here, and the caller checks it through bAbort before starting another Run.
            ShowProgress("Unable to Abort - will stop after current message completes", s_NextCmd);
            m_bAbort = true;
            return false;
        }

        public void Run(BaseNode bn, String sCommand)
        {
            Run();

            m_bFailed = false;
            m_bMoreData = false;
            m_bAbort = false;
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            m_sParams = sCommand; // sCommand = hex encoded data
            s_Command.setDirect((s_ns.getConnectedDevice() == enumConnectionType.emcHardwired));
            resetRetry();
            // Registering sendMessage as the next action lets the shared retry handling resend the
            // same frame.
            s_NextAction = sendMessage;
            sendMessage();
        }

        void sendMessage()
        {
            // The payload is framed with a leading '|' and the trailing text \r\n, written as
            // escaped backslashes in the string literal.
            CommandNone cmd = CommandNone.getCommand(m_sAddress, true, "|" + m_sParams + "\\r\\n");
            cmd.setSpecificHandler(ProcessResp);
            cmd.Subscribe(this);

            ShowProgress("Sending Message", cmd);

            sendCommand(cmd, m_nTimeout);

        }

        bool ProcessResp(GenericMsg gm)
        {
            var cmd = gm as CommandNone;
            bool bDone = false;
            if (cmd != null)
            {
                bDone = true;

                m_nBytesRetrieved = cmd.m_lsBinaryData.Count;
                // An empty reply counts as a failure and nothing is decoded. A 12-byte reply sets
                // m_nBytesRetrieved to 12, and the bytes are then decoded as ASCII and reported.
                m_bFailed = cmd.m_lsBinaryData.Count == 0;
                ShowProgress(string.Format("Retrieved {0} bytes", cmd.m_lsBinaryData.Count), cmd);

                if (!m_bFailed)
                    CvtBinaryData(cmd.m_lsBinaryData.ToArray());

                // Permit subsequent echo'ing
                if (cmd.m_sRda == "1")
                {                    
                    ShowProgress("More data is available", cmd);
                    m_bMoreData = true;
                }

                FireComplete();
            }
            return bDone;
        }

        private void CvtBinaryData(byte[] bData)
        {
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
            string sHex = enc.GetString(bData);
            if (!string.IsNullOrEmpty(sHex))
                Report(DbgLevel.DBG_RESPONSE, sHex);
        }



    }
}
