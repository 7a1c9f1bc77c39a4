/*
 * Sends a queue of wand data commands to the device named by a UID, one SWD command per round
 * trip. Run first sends an SWD with an empty command to clear earlier changes. After an ERASED or
 * NOTFND reply, sendSid sends the head of the queue; each reply either dequeues it and raises the
 * cmd-sent callbacks or, on ERR, empties the queue. While commands remain the next is sent;
 * otherwise progress is closed and completion fires.
 */
using System;
using System.Collections.Generic;
using Ixmebex.CommsLib6G;
using Ixmebex.Commands6G;

namespace Ixmebex.MessageHandler
{
    public class SetWandData : CommonHandling 
    {
        /// <summary>
        /// While set, sendSid sends the clear request instead of a queued command.
        /// </summary>
        protected bool m_bClear = false;
        /// <summary>
        /// sendSid only peeks, so the head stays queued until a reply other than ERR removes it.
        /// </summary>
        protected Queue<string> m_lsCmds = new Queue<string>();
        private Action m_actCmdSent = null;

        public void AddCommand(string sCmd)
        {
            m_lsCmds.Enqueue(sCmd);
        }

        public void AddCommands(IEnumerable<string> sCmds)
        {
            foreach (var item in sCmds)
            {
                m_lsCmds.Enqueue(item);
            }
        }

        public void Clear()
        {
            m_lsCmds.Clear();
        }

        /// <summary>
        /// Uses delegate combination, so several callbacks can be attached; all run once per
        /// accepted command.
        /// </summary>
        public void SetCmdSent(Action act)
        {
            m_actCmdSent += act;
        }

        public void UnsetCmdSent(Action act)
        {
            if (m_actCmdSent != null)
                m_actCmdSent -= act;
        }

        protected void FireCmdSent()
        {
            if (m_actCmdSent != null)
                m_actCmdSent();
        }

        public SetWandData() : base()
        {
            m_sName = "Set Wand Data";
        }


        protected override void Abort()
        {

        }

        public void Run(string sUid)
        {
            base.Run();

            m_sError = "";
            
            m_sUid = sUid;
            
            m_bClear = true;
            m_nRetry = 0;

            resetRetry();
            s_NextAction = sendSid;
            sendSid();
        }
        
        protected virtual void sendSid()
        {
            CommandSWD cmdSid;
            if (m_bClear)
            {
                cmdSid = CommandSWD.getCommand(m_sUid, "");
            }
            else
            {
                string sCmd = m_lsCmds.Peek();
                cmdSid = CommandSWD.getCommand(m_sUid, sCmd);
            }
        
            cmdSid.setSpecificHandler(ProcessWandResp);

            cmdSid.Subscribe(this);

            sendCommand(cmdSid, m_nTimeout);
        }

        private bool ProcessWandResp(GenericMsg gm)
        {
            // Starts true, so any message, even one that isn't a CommandSWD, is reported valid.
            bool bValid = true;

            CommandSWD c = gm as CommandSWD;
            if (c != null)
            {
                m_sParams = c.m_sParams;

                if (m_bClear )
                {
                    // Any other reply keeps m_bClear set, so with commands queued the clear
                    // request is sent again.
                    if (m_sParams == "ERASED" || m_sParams == "NOTFND")
                    {
                        Report(DbgLevel.MED, string.Format("Wand Changes for {0} cleared", m_sUid));
                        m_bClear = false;
                    }
                }
                else if (m_sParams == "ERR")
                {
                    Report(DbgLevel.HIGH, string.Format("Command {0} failed", m_lsCmds.Peek()));

                    // Don't try to send anymore....
                    m_lsCmds.Clear();
                }
                else
                {
                    m_lsCmds.Dequeue();
                    FireCmdSent();
                }

                // e.g. two queued commands both accepted: three SWD sends in all, two cmd-sent
                // callbacks, then completion.
                if (m_lsCmds.Count > 0)
                {
                    resetRetry();
                    s_NextAction = sendSid;
                    sendSid();
                }
                else
                {
                    ProgressDone(string.Format("iWAND Set Data, {0} response.", m_sParams));
                    FireComplete();
                }
            }

            return bValid;
        }

	}
}
