/*
 * Reads a node's SVP status with a GetSVP command and copies its memory size, percentage used,
 * page, state text and clock into the handler's fields. Run stores the node, chooses direct mode
 * from the connection type and sends. ProcessSVP ends at once on a DAS failure and waits on
 * retries for NO_REPLY or NO_DATA. Otherwise it fills the fields from the ISvpcResponse and fires
 * completion. Unlike the stop path, the logging state flag is left untouched.
 */
using System;
using System.Linq;
using Ixmebex.Commands6G;
using Ixmebex.CommsLib6G;
using Ixmebex.CommandsDAS;
using Ixmebex.DalneTo;

namespace Ixmebex.MessageHandler
{
    public class SvpStatus : CommonHandling 
    {

        public SvpStatus()
            : base()
        {
            m_sName = "SVP Status";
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
            sendSVP();
        }

        private void sendSVP()
        {
            s_NextAction = sendSVP;
            CommandSVPC cData = CommandSVPC.getCommand(m_sAddress, SvpcCommands.eGetSVP, false);
            cData.setSpecificHandler(ProcessSVP);
            cData.Subscribe(this);
            ShowProgress("Request SVP Status", cData);

            sendCommand(cData, m_nTimeout);

        }

        private bool ProcessSVP(GenericMsg gm)
        {
            CommandSVPC cData = gm as CommandSVPC;
            bool bComplete = false;
            if (cData != null)
            {
                if (CheckForDasFail(cData))
                {
                    bComplete = true;
                    m_sError = "Command Failed to be recognised";
                }
                else if (cData.m_sData.Contains("NO_REPLY") || cData.m_sData.Contains("NO_DATA"))
                {
                    m_sError = "Failed to get Response";
                    // Until m_nRetry reaches zero the failure only records the error and returns
                    // false.
                    if (m_nRetry == 0)
                        bComplete = true;
                }
                else
                {
                    ISvpcResponse sResp = cData as ISvpcResponse;
                    // Any other message type leaves bComplete false, so no completion fires.
                    if (sResp != null)
                    {
                        bComplete = true;
                        m_bCompleted = true;
                        m_sMemSize = sResp.nSize.ToString();
                        // e.g. 42 percent used is stored as "42%".
                        m_sMemUsed = string.Format("{0}%", sResp.nPercentUsed);
                        m_sPage = sResp.nPageNum.ToString();
                        m_sFlags = sResp.sState;

                        System.DateTime dt;
                        // Missing or unconvertible times are stored as received; converted ones
                        // are reformatted day first, with separators from the current culture.
                        if (string.IsNullOrEmpty(sResp.sCurrentTime) == false && MDFTResp.ConvertStringToDT(sResp.sCurrentTime, out dt))
                        {
                            m_dtCurrentTime = dt;
                            m_sCurrentTime = m_dtCurrentTime.ToString("dd/MM/yy HH:mm:ss");
                        }
                        else
                        {
                            m_sCurrentTime = sResp.sCurrentTime;
                        }
                    }
                }

                if( bComplete)
                    FireComplete();
            }
            return bComplete;
        }
	}
}
