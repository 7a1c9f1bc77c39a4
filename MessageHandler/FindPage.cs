/*
 * Sends a node one FPAG command carrying a time. When the reply arrives, the first-page and
 * last-page values it holds are copied into public fields and FireComplete is called.
 */
using System;
using CommandsDAS;
using CommsLib6G;
using DalneTo;

namespace MessageHandler
{
    public class FindPage : CommonHandling
    {
        public int m_nPage = 0;
        public DateTime m_dtTimeToFind = DateTime.UtcNow;
        public string m_sFirstPage = "";
        public string m_sLastPage = "";

        public FindPage()
        {
            m_sName = "find Page";
        }

        protected override void Abort()
        {
        }

        public void Run(BaseNode bn, DateTime dtTime)
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            // Direct mode is used only when the connected device is ctWandHiDef.
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.ctWandHiDef);
            m_nTimeout = s_ns.getTimeout();
            m_dtTimeToFind = dtTime;
            resetRetry();
            s_NextAction = sendFPAG;
            sendFPAG();
        }

        private void sendFPAG()
        {
            // The wanted time is turned into text by DasHelper before it goes into the command.
            var sTime = DasHelper.ConvertTimeToString(m_dtTimeToFind);
            var cframe = CommandFPAG.getCommand(m_sAddress, sTime);
            cframe.setSpecificHandler(ProcessFPAG);
            cframe.Subscribe(this);
            ShowProgress("Requesting page count", cframe);
            sendCommand(cframe, m_nTimeout);
        }

        private bool ProcessFPAG(GenericMsg gm)
        {
            var ext = gm as CommandFPAG;
            var bRet = false;

            // Both page fields are blanked before the type check, so a message of another type
            // leaves them empty, returns false and does not complete.
            m_sLastPage = "";
            m_sFirstPage = "";
            if (ext != null)
            {
                bRet = true;
                m_sFirstPage = ext.m_sFirstPage;
                m_sLastPage = ext.m_sLastPage;
                FireComplete();
            }

            return bRet;
        }
    }
}
