/*
 * Sends one stop-logging (STLG) command to a node and, when a usable reply comes back, copies the
 * logger's memory size, memory used, page, flags and Wkul fields from it and signals completion.
 * Run(bn) must come first: it sets up the shared command channel, using direct mode only when the
 * connected device is a transponder, and sets the address, timeout and retry count before sendSTLG
 * sends. ProcessSTLG is the reply handler.
 */
using System;
using System.Linq;
using CommandsDAS;
using CommsLib6G;

namespace MessageHandler
{
    public class StopLogging: CommonHandling
    {
        public StopLogging()
        {
            m_sName = "Stop Logging";
        }

        protected override void Abort()
        {
        }

        public void Run(DalneTo.BaseNode bn)
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect(s_ns.getConnectedDevice() == DalneTo.enumConnectionType.eTransponder);
            m_nTimeout = s_ns.getTimeout();
            resetRetry();
            sendSTLG();
        }

        private void sendSTLG()
        {
            s_NextAction = sendSTLG;
            CommandSTLG cmd = CommandSTLG.getCommand(m_sAddress);
            cmd.setSpecificHandler(ProcessSTLG);
            cmd.Subscribe(this);
            ShowProgress("Stopping Logging", cmd);

            sendCommand(cmd, m_nTimeout);
        }

        private bool ProcessSTLG(GenericMsg gm)
        {
            CommandSTLG pkt = gm as CommandSTLG;
            bool bVal = false;
            if (pkt != null)
            {
                // A NO_REPLY or NO_DATA reply counts as a failure. It ends the operation only once
                // m_nRetry has reached zero, returning true and firing completion with
                // m_bCompleted left unset; before that it returns false.
                if (pkt.m_sData.Contains("NO_REPLY") || pkt.m_sData.Contains("NO_DATA"))
                {
                    m_sError = "Failed to get Response";
                    if (m_nRetry == 0)
                    {
                        bVal = true;
                    }
                }
                else
                {
                    bVal = true;
                    m_bCompleted = true;
                    m_sMemSize = pkt.m_sMemSize;
                    m_sMemUsed = pkt.m_sMemUsed;
                    m_sPage = pkt.m_sPage;
                    m_sFlags = pkt.m_sFlags;
                    m_sWkul = pkt.m_sWkul;
                }
                if (bVal)
                {
                    FireComplete();
                }
            }
            return bVal;
        }
    }
}
