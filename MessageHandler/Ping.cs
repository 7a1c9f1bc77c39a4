/*
 * Pings one node with an MR command. Run targets the node in direct mode, and ProcessMR stores the
 * reply's parameters and range, marks success and completes.
 */
using System;
using Commands6G;
using CommsLib6G;
using DalneTo;

namespace MessageHandler
{
    public class Ping : CommonHandling
    {
        public Ping()
        {
            m_sName = "Ping";
        }

        protected override void Abort()
        {
        }

        public void Run(BaseNode bn)
        {
            Run();
            m_bn = bn;
            // bn must not be null, because its address is read here at once.
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect(true);
            m_nTimeout = s_ns.getTimeout();
            resetRetry();
            s_NextAction = sendMR;
            sendMR();
        }

        private void sendMR()
        {
            var cmd = CommandMR.getCommand(m_sAddress);
            cmd.setSpecificHandler(ProcessMR);
            ShowProgress(string.Format("Ping Transponder {0}", m_sAddress), cmd);
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }

        private bool ProcessMR(GenericMsg gm)
        {
            var bRet = false;
            var mr = gm as CommandMR;
            if (mr != null)
            {
                // An empty or null parameter reply leaves m_sParams as it was; otherwise
                // diagnostics are stripped first. The range is copied in both cases.
                if (!string.IsNullOrEmpty(mr.m_sParams)) m_sParams = stripDiag(mr.m_sParams);
                m_sRange = mr.m_sRange;
                bRet = true;
                m_bCompleted = true;
                FireComplete();
            }

            return bRet;
        }
    }
}
