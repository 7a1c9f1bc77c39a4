/*
 * Pings a node by sending an MR command directly to its address. On the reply it keeps the
 * parameters, with diagnostics stripped, and the range, then sets m_bCompleted to mark a
 * successful response. Finally it fires completion.
 */
using System;

using Ixmebex.Commands6G;
using Ixmebex.CommsLib6G;
using Ixmebex.DalneTo;
using Ixmebex.DecodeData;

namespace Ixmebex.MessageHandler
{
    public class Ping : CommonHandling
    {
        public Ping()
        {
            m_sName = "Ping";
        }
        protected override void Abort() { }
        public void Run(IBaseNode bn)
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            // A ping always goes direct, whatever device is connected.
            s_Command.setDirect(true);
            m_nTimeout = s_ns.getTimeout();

            resetRetry();
            s_NextAction = sendMR;
            sendMR();
        }
        void sendMR()
        {
            CommandMR cmd = CommandMR.getCommand(m_sAddress);
            cmd.setSpecificHandler(ProcessMR);
            ShowProgress(string.Format("Ping Transponder {0}", m_sAddress), cmd);
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }
        bool ProcessMR(GenericMsg gm)
        {
            bool bhandled = false;
            var cmd = gm as CommandMR;
            if (cmd != null)
            {
                // A null or empty parameter string leaves the previous m_sParams in place, but the
                // range is still copied.
                if (!string.IsNullOrEmpty(cmd.m_sParams))
                {
                    m_sParams = stripDiag(cmd.m_sParams);
                }
                m_sRange = cmd.m_sRange;
                bhandled = true;
                m_bCompleted = true; // Used to indicate successful ping response
                FireComplete();
            }
            return bhandled;
        }
    }
}
