/*
 * Stops logging on a node and captures the memory, page, flag and status figures it returns. Run
 * chooses the SVP path when the job type is "SVP" and the STLG path otherwise, stores that sender
 * in s_NextAction and calls it. Each sender attaches its own reply handler. Both handlers treat
 * NO_REPLY or NO_DATA as a failed response that completes only once m_nRetry is zero. On success
 * they copy the reply's figures into the handler's fields before firing completion.
 */
using System;
using System.Linq;
using Ixmebex.Commands6G;
using Ixmebex.CommsLib6G;
using Ixmebex.CommandsDAS;
using Ixmebex.DalneTo;

namespace Ixmebex.MessageHandler
{
    public class StopLogging : CommonHandling 
    {

        public StopLogging()
            : base()
        {
            m_sName = "Stop Logging";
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
            if ( s_ns.getJobType() == "SVP" )
            {
                s_NextAction = sendSVP;
            }
            else
            {
                s_NextAction = sendSTLG;
            }
            s_NextAction();
        }

        private void sendSTLG()
        {
            CommandSTLG cData = CommandSTLG.getCommand(m_sAddress);
            cData.setSpecificHandler(ProcessSTLG);
            cData.Subscribe(this);
            ShowProgress("Stopping Logging", cData);
            sendCommand(cData, m_nTimeout);

        }

        private bool ProcessSTLG(GenericMsg gm)
        {
            CommandSTLG cData = gm as CommandSTLG;
            bool bComplete = false;
            if ( cData != null )
            {
                // A DAS failure here is handled like a missing response, waiting for m_nRetry to
                // reach zero.
                if ( cData.m_sData.Contains("NO_REPLY") || cData.m_sData.Contains("NO_DATA") || CheckForDasFail(cData)  )
                {
                    m_sError = "Failed to get Response";
                    if (m_nRetry == 0 )
                        bComplete = true;
                }
                else
                {
                    bComplete = true;
                    m_bCompleted = true;
                    m_sMemSize = cData.m_sMemSize;
                    m_sMemUsed = cData.m_sMemUsed;
                    m_sPage = cData.m_sPage;
                    m_sFlags = cData.m_sFlags;
                    m_sWkul = cData.m_sWkul;
                }

                if (bComplete)
                    FireComplete();
            }
            // False while a failed response is still waiting on retries, and false for a message
            // that isn't a CommandSTLG.
            return bComplete;
        }

        private void sendSVP()
        {
            CommandSVPC cData = CommandSVPC.getCommand(m_sAddress, SvpcCommands.eSVPOFF, false);
            cData.setSpecificHandler(ProcessSVP);
            cData.Subscribe(this);
            ShowProgress("Request SVP Stop Logging", cData);

            sendCommand(cData, m_nTimeout);

        }

        private bool ProcessSVP(GenericMsg gm)
        {
            CommandSVPC cData = gm as CommandSVPC;
            bool bComplete = false;
            if (cData != null)
            {
                // Unlike the STLG path, a DAS failure ends the SVP request at once, without
                // waiting on retries.
                if (CheckForDasFail(cData))
                {
                    bComplete = true;
                    m_sError = "Command Failed to be recognised";
                }
                else if (cData.m_sData.Contains("NO_REPLY") || cData.m_sData.Contains("NO_DATA"))
                {
                    m_sError = "Failed to get Response";
                    if (m_nRetry == 0)
                        bComplete = true;
                }
                else
                {
                    ISvpcResponse sResp = cData as ISvpcResponse;
                    // A reply that isn't an ISvpcResponse neither completes nor fires completion.
                    if (sResp != null)
                    {
                        bComplete = true;
                        m_bCompleted = true;
                        // States 2 to 127 mean logging is still running; 0, 1 and 128 or above
                        // count as off, e.g. 5 gives false and 200 gives true.
                        if (sResp.btState > 1 && sResp.btState < 128)
                            m_bLoggingOff = false;
                        else
                            m_bLoggingOff = true;

                        m_sMemSize = sResp.nSize.ToString();
                        // e.g. 42 becomes "42%".
                        m_sMemUsed = string.Format("{0}%", sResp.nPercentUsed);
                        m_sPage = sResp.nPageNum.ToString();
                        m_sFlags = sResp.sState;

                        DateTime dt;
                        // When the time is missing or won't convert, the raw text is kept instead
                        // of a reformatted one.
                        if (string.IsNullOrEmpty(sResp.sCurrentTime) == false && MDFTResp.ConvertStringToDT(sResp.sCurrentTime, out dt))
                        {
                            m_dtCurrentTime = dt;
                            // No culture is passed, so the '/' and ':' separators follow the
                            // current culture.
                            m_sCurrentTime = m_dtCurrentTime.ToString("dd/MM/yy HH:mm:ss");
                        }
                        else
                        {
                            m_sCurrentTime = sResp.sCurrentTime;
                        }
                    }
                }

                if (bComplete)
                    FireComplete();
            }
            return bComplete;
        }
	}
}
