/*
 * Tests the link to a node with an ALS command and keeps the XC, SNR and DBV figures from the
 * reply. Run stores the node, sets direct mode from the connection type and sends. ProcessALS
 * strips diagnostic and range text, parses each figure, stamps the node's test-link time and fires
 * completion.
 */
using System;
using Ixmebex.CommsLib6G;
using Ixmebex.DalneTo;
using Ixmebex.Commands6G;

namespace Ixmebex.MessageHandler
{
    public class TestLink : CommonHandling
    {
        /// <summary>
        /// These three keep their previous values when a figure is missing, non-numeric or outside
        /// the Int16 range, and Run does not reset them.
        /// </summary>
        public Int16 m_nXc = 0;
        public Int16 m_nSnr = 0;
        public Int16 m_nDbv = 0;

        public TestLink()
            : base()
        {
            m_sName = "Test Link";
        }

        protected override void Abort()
        {
        }

        public void Run(IBaseNode bn)
        {
            base.Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();

            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.eDirect);

            m_nTimeout = s_ns.getTimeout();

            resetRetry();
            s_NextAction = sendALS;
            sendALS();
        }

        private void sendALS()
        {
            CommandALS cData = CommandALS.getCommand(m_sAddress);

            cData.setSpecificHandler(ProcessALS);

            cData.Subscribe(this);
            ShowProgress("Testing Link", cData);

            sendCommand(cData, m_nTimeout);
        }

        private bool ProcessALS( GenericMsg gm)
        {
            CommandALS cALS = gm as CommandALS;
            bool bValid = false;

            if (cALS != null)
            {
                bValid = true;

                m_sParams = stripDiag(cALS.m_sParams);
                m_sParams = stripRange(m_sParams);
                

                string sXc = CommonHandling.getParam(m_sParams, ',', "XC");
                string sSNR = CommonHandling.getParam(m_sParams, ',', "SNR");
                string sDBV = CommonHandling.getParam(m_sParams, ',', "DBV");

                Int16 n;
                if (Int16.TryParse(sXc, out n))
                    m_nXc = n;

                if (Int16.TryParse(sSNR, out n))
                    m_nSnr = n;

                if (Int16.TryParse(sDBV, out n))
                    m_nDbv = n;

                // Stamped whenever an ALS reply arrives, even if no figure parsed.
                m_bn.getTest().setTime(eTimeType.eTestLink);
                
                FireComplete();
            }
            // Any CommandALS reply counts as valid.
            return bValid;
        }
	}
}
