/*
 * Drives a release mechanism on one node through CommandREL requests to arm, open, close, query
 * status and jiggle. Each public entry stores the node and its address, picks direct mode when the
 * connection is DIRECT and takes the configured timeout. It then resets the retry state, records
 * the send method in s_NextAction and sends. Reply handlers strip framing from the parameters,
 * store type, status and action in public fields, and raise FireComplete when done. Open and Close
 * choose their variant from m_sType, which only an earlier reply sets, so Arm or Status should run
 * first on the same instance.
 */
using System;
using Ixmebex.DalneTo;
using Ixmebex.CommsLib6G;
using Ixmebex.Commands6G;

namespace Ixmebex.MessageHandler
{
    public class ArmRelease : CommonHandling
    {
        /// <summary>
        /// Listeners for progress text, fed by ACTIVE replies and by CommandREL progress events
        /// through ReleaseProgress.
        /// </summary>
        private Action<string> m_actProgress;
        /// <summary>
        /// Listeners called with no arguments when an open or close reply reports RELEASING.
        /// </summary>
        private Action m_actNotify;
        /// <summary>
        /// Mechanism type from the latest reply; "SCR" switches Open and Close to their channel
        /// variants.
        /// </summary>
        public string m_sType = "";
        public string m_sStatus = "";
        public string m_sAction = "";

        public ArmRelease()
        {
            m_sName = "Arm-Release";
        }
        protected override void Abort()
        {
        }
        protected override void Run()
        {
            // Type and status are cleared before base Run, so Arm, Status and Jiggle start without
            // the previous result.
            m_sType = "";
            m_sStatus = "";
            base.Run();
        }
        public void Arm(IBaseNode bn)
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.DIRECT);
            m_nTimeout = s_ns.getTimeout();
            resetRetry();
            s_NextAction = sendArm;
            sendArm();
        }
        /// <summary>
        /// Unlike Arm, this does not call Run, so the m_sType left by an earlier reply survives and
        /// selects the variant in sendOpen.
        /// </summary>
        public void Open(IBaseNode bn)
        {
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.DIRECT);
            m_nTimeout = s_ns.getTimeout();
            resetRetry();
            s_NextAction = sendOpen;
            sendOpen();
        }
        public void Close(IBaseNode bn)
        {
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.DIRECT);
            m_nTimeout = s_ns.getTimeout();
            resetRetry();
            s_NextAction = sendClose;
            sendClose();
        }
        public void Status(IBaseNode bn)
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.DIRECT);
            m_nTimeout = s_ns.getTimeout();
            resetRetry();
            s_NextAction = sendStatus;
            sendStatus();
        }
        public void Jiggle(IBaseNode bn)
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.DIRECT);
            m_nTimeout = s_ns.getTimeout();
            resetRetry();
            s_NextAction = sendJiggle;
            sendJiggle();
        }
        public void subscribeToProgress(Action<string> act)
        {
            // Delegate combination lets several listeners subscribe; adding the same one twice
            // makes it run twice per event.
            m_actProgress += act;
        }
        public void unsubscribeToProgress(Action<string> act)
        {
            if (m_actProgress != null)
            {
                m_actProgress -= act;
            }
        }
        protected virtual void FireProgress(string sMsg)
        {
            if (m_actProgress != null)
            {
                m_actProgress(sMsg);
            }
        }
        /// <summary>
        /// Bridges CommandREL progress events to listeners: it writes a log entry, then forwards
        /// m_sProgress unchanged.
        /// </summary>
        private void ReleaseProgress(CommandREL cmd)
        {
            string sMsg = cmd.m_sProgress;
            Report(DbgLevel.DBG_ERROR, "Release progression");
            FireProgress(sMsg);
        }
        public void subscribeToNotify(Action act)
        {
            m_actNotify += act;
        }
        public void unsubscribeToNotify(Action act)
        {
            if (m_actNotify != null)
            {
                m_actNotify -= act;
            }
        }
        protected virtual void FireNotify()
        {
            if (m_actNotify != null)
            {
                m_actNotify();
            }
        }
        private void sendArm()
        {
            CommandREL arm = CommandREL.getCommand(m_sAddress, m_bn.getUID(), -1, CommandREL.cmdVariants.ARM);
            arm.setSpecificHandler(ProcessARM);
            arm.Subscribe(this);
            ShowProgress("Arming the Release Mechanism", arm);
            sendCommand(arm, m_nTimeout);
        }
        /// <summary>
        /// Cuts the text from the first "JX" onward, so "OPEN,JX3" gives "OPEN,", and text without
        /// "JX" comes back unchanged. IndexOf(string) compares using the current culture.
        /// </summary>
        private string stripJX(string sMsg)
        {
            string sRet = sMsg;
            int nIndex = sMsg.IndexOf("JX");
            if (nIndex > -1)
            {
                sRet = sMsg.Substring(0, nIndex);
            }
            return sRet;
        }
        /// <summary>
        /// Removes diagnostic, range and JX parts, then trims commas from both ends to get
        /// m_sStatus. The m_sType stored here later decides the Open and Close variants. Any
        /// CommandREL reply completes the arm step.
        /// </summary>
        private bool ProcessARM(GenericMsg gm)
        {
            CommandREL rel = gm as CommandREL;
            bool bRet = false;
            if (rel != null)
            {
                bRet = true;
                m_sParams = stripDiag(rel.m_sParams);
                m_sParams = stripRange(m_sParams);
                m_sParams = stripJX(m_sParams);
                m_sStatus = m_sParams.Trim(new char[] { ','});
                m_sAction = rel.m_sAction;
                m_sType = rel.m_sType;
                m_bCompleted = true;
                FireComplete();
            }
            return bRet;
        }
        private void sendOpen()
        {
            CommandREL.cmdVariants opt = CommandREL.cmdVariants.OPEN;
            // An SCR mechanism is opened through the channel variant instead of the plain OPEN
            // variant.
            if (m_sType == "SCR")
            {
                opt = CommandREL.cmdVariants.OPEN_CHANNEL;
            }
            CommandREL open = CommandREL.getCommand(m_sAddress, m_bn.getUID(), -1, opt);
            open.setSpecificHandler(ProcessOpen);
            open.UnsubscribeToProgress(ReleaseProgress);
            open.SubscribeToProgress(ReleaseProgress);
            open.Subscribe(this);
            ShowProgress("Opening the Release Mechanism", open);
            sendCommand(open, m_nTimeout);
        }
        /// <summary>
        /// Checks run in order, so a reply containing "OPEN" completes even if it also mentions
        /// RELEASING or ACTIVE. RELEASING fires the notify listeners and ACTIVE forwards the text
        /// as progress, both returning false. An SCR reply with none of these words completes.
        /// m_bCompleted is set before branching, so it becomes true for every CommandREL reply.
        /// </summary>
        protected bool ProcessOpen(GenericMsg gm)
        {
            CommandREL rel = gm as CommandREL;
            bool bRet = false;
            if (rel != null)
            {
                m_sParams = stripDiag(rel.m_sParams);
                m_sParams = stripJX(m_sParams);
                m_sType = rel.m_sType;
                m_sStatus = m_sParams.Trim(new char[] { ',' });
                m_sAction = rel.m_sAction;
                m_bCompleted = true;
                // Contains is an ordinal, case-sensitive match against the stripped parameters.
                if (m_sParams.Contains("OPEN"))
                {
                    bRet = true;
                    FireComplete();
                }
                else if (m_sParams.Contains("RELEASING"))
                {
                    FireNotify();
                }
                else if (m_sParams.Contains("ACTIVE"))
                {
                    FireProgress(m_sParams);
                }
                else if (m_sType == "SCR")
                {
                    bRet = true;
                    FireComplete();
                }
            }
            return bRet;
        }
        private void sendClose()
        {
            CommandREL.cmdVariants opt = CommandREL.cmdVariants.CLOSED;
            // An SCR mechanism is closed through the channel variant instead of the plain CLOSED
            // variant.
            if (m_sType == "SCR")
            {
                opt = CommandREL.cmdVariants.CLOSED_CHANNEL;
            }
            CommandREL close = CommandREL.getCommand(m_sAddress, m_bn.getUID(), -1, opt);
            close.setSpecificHandler(ProcessClose);
            close.UnsubscribeToProgress(ReleaseProgress);
            close.SubscribeToProgress(ReleaseProgress);
            close.Subscribe(this);
            ShowProgress("Closing the Release Mechanism", close);
            sendCommand(close, m_nTimeout);
        }
        /// <summary>
        /// Follows the same order as ProcessOpen, with "CLOSED" as the finishing word, but leaves
        /// m_bCompleted untouched.
        /// </summary>
        protected bool ProcessClose(GenericMsg gm)
        {
            CommandREL rel = gm as CommandREL;
            bool bRet = false;
            if (rel != null)
            {
                m_sParams = stripDiag(rel.m_sParams);
                m_sParams = stripJX(m_sParams);
                m_sType = rel.m_sType;
                m_sStatus = m_sParams.Trim(new char[] { ',' });
                m_sAction = rel.m_sAction;
                if (m_sParams.Contains("CLOSED"))
                {
                    bRet = true;
                    FireComplete();
                }
                else if (m_sParams.Contains("RELEASING"))
                {
                    FireNotify();
                }
                else if (m_sParams.Contains("ACTIVE"))
                {
                    FireProgress(m_sParams);
                }
                else if (m_sType == "SCR")
                {
                    bRet = true;
                    FireComplete();
                }
            }
            return bRet;
        }
        private void sendStatus()
        {
            CommandREL status = CommandREL.getCommand(m_sAddress, m_bn.getUID(), -1, CommandREL.cmdVariants.STATUS);
            status.setSpecificHandler(ProcessStatus);
            status.Subscribe(this);
            ShowProgress("Release Mechanism Status", status);
            sendCommand(status, m_nTimeout);
        }
        /// <summary>
        /// Completes on any CommandREL reply and sets m_sType, which later Open and Close calls use
        /// to choose their variant.
        /// </summary>
        private bool ProcessStatus(GenericMsg gm)
        {
            CommandREL rel = gm as CommandREL;
            bool bRet = false;
            if (rel != null)
            {
                m_sParams = stripDiag(rel.m_sParams);
                m_sParams = stripJX(m_sParams);
                m_sType = rel.m_sType;
                m_sStatus = rel.m_sParams.Trim(new char[] { ',' });
                bRet = true;
                FireComplete();
            }
            return bRet;
        }
        private void sendJiggle()
        {
            CommandREL jiggle = CommandREL.getCommand(m_sAddress, m_bn.getUID(), -1, CommandREL.cmdVariants.JIGGLE);
            jiggle.setSpecificHandler(ProcessJiggle);
            jiggle.Subscribe(this);
            ShowProgress("Jiggling the Release Mechanism", jiggle);
            sendCommand(jiggle, m_nTimeout);
        }
        /// <summary>
        /// Only the diagnostic part is removed before commas are trimmed; any CommandREL reply
        /// completes the jiggle.
        /// </summary>
        private bool ProcessJiggle(GenericMsg gm)
        {
            CommandREL rel = gm as CommandREL;
            bool bRet = false;
            if (rel != null)
            {
                m_sParams = stripDiag(rel.m_sParams);
                m_sType = rel.m_sType;
                m_sStatus = m_sParams.Trim(new char[] { ',' });
                bRet = true;
                FireComplete();
            }
            return bRet;
        }
       
    }
}
