/*
 * Sets a node's telemetry scheme by sending an MS command carrying a TS parameter and reading back
 * the value the node reports. Run records the node and timeout, chooses direct mode from the
 * connection type, builds the parameter and sends. ProcessMS, attached as the reply handler,
 * strips diagnostic and range text and extracts TS. When that value parses as an integer, it is
 * stored on the node's test object.
 */
using System;
using Ixmebex.AssetConversion;
using Ixmebex.CommsLib6G;
using Ixmebex.Commands6G;
using Ixmebex.DalneTo;
using Ixmebex.CommandsDAS;
using Ixmebex.HubComms;

namespace Ixmebex.MessageHandler
{
    public class SetTelemetry : CommonHandling 
    {
        /// <summary>
        /// True only after a reply's TS value parsed as an integer; Run resets it each time.
        /// </summary>
        public bool m_bSetOk = false;

        public SetTelemetry() : base()
        {
            m_sName = "Set Telemetry";
        }

        protected override void Abort()
        {
        }

        public void Run(IBaseNode bn, int nTS)
        {
            base.Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();

            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.eDirect);
            m_nTimeout = s_ns.getTimeout();
            // e.g. nTS 3 gives "TS3".
            m_sParams = string.Format("TS{0}", nTS);

            m_bSetOk = false;

            resetRetry();
            setMS();
        }

        private void setMS()
        {
            s_NextAction = setMS;

            CommandMS set = CommandMS.getCommand(m_bn.getAddress(), m_sParams, true);
            set.setSpecificHandler(ProcessMS);

            ShowProgress("Setting Telemetry", set);

            set.Subscribe(this);

            sendCommand(set, m_nTimeout);

        }

        private bool ProcessMS(GenericMsg gm)
        {
            bool bValid = false;

            CommandMS cMS = gm as CommandMS;
            if (cMS != null)
            {
                bValid = true;

                // From here m_sParams holds the reply text, replacing the request parameter.
                m_sParams = this.stripDiag(cMS.m_sParams);
                m_sParams = this.stripRange(m_sParams);

                // The TS value is read from the stripped text. The two strip calls above also
                // fire the diagnostic and range events.
                m_sParams = CommonHandling.getParam(m_sParams, ',', "TS");

                if (!string.IsNullOrEmpty(m_sParams))
                {
                    CommsLib.Report(DbgLevel.HIGH, "Set Telemetry Scheme", string.Format("Telemetry Scheme now {0}", m_sParams));
                    INodeTest test = m_bn.getTest();
                    int nTS = 0;
                    if (int.TryParse(m_sParams, out nTS))
                    {
                        test.nTS = nTS;
                        m_bSetOk = true;
                    }
                }
                // Fires for every MS reply, so callers check m_bSetOk to learn whether the scheme
                // was confirmed.
                FireComplete();
            }

            return bValid;
        }
    }
}
