/*
 * Sends a queue of wand command strings to one UID as SWD commands. Run starts in clear mode,
 * where an empty SWD erases existing changes; after that, the command at the head of the queue is
 * sent one at a time. Each reply either leaves clear mode, drops a sent command and notifies the
 * cmd-sent subscribers, or empties the queue on ERR. Sending continues while the queue is
 * non-empty, and otherwise progress is closed and completion fires.
 */
using CommsLib6G;
using Commands6G;
using CommandsDAS;
using DalneTo;
using System;
using System.Collections.Generic;

namespace MessageHandler
{
    public class SetWandData : CommonHandling
    {
        protected bool m_bClear;
        protected Queue<string> m_lsCmds = new Queue<string>();

        private Action m_actCmdSent;

        public SetWandData()
        {
            m_sName = "Set Wand Data";
        }
        protected override void Abort()
        {
        }

        public void AddCommand(string sCmd)
        {
            m_lsCmds.Enqueue(sCmd);
        }

        public void AddCommands(IEnumerable<string> sCmds)
        {
            foreach (var sCmd in sCmds)
                m_lsCmds.Enqueue(sCmd);
        }

        public void Clear()
        {
            m_lsCmds.Clear();
        }

        public void Run(string sUid)
        {
            Run();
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
            CommandSWD cmd = null;
            if (m_bClear)
                cmd = CommandSWD.getCommand(m_sUid, "");
            else
            {
                // Peek rather than Dequeue keeps the command queued until the reply confirms it,
                // so a retry re-sends the same string.
                var sData = m_lsCmds.Peek();
                cmd = CommandSWD.getCommand(m_sUid, sData);
            }
            cmd.setSpecificHandler(ProcessWandResp);
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }

        bool ProcessWandResp(GenericMsg gm)
        {
            bool bResult = true;
            CommandSWD cmd = gm as CommandSWD;
            if (cmd != null)
            {
                m_sParams = cmd.m_sParams;

                if (m_bClear)
                {
                    // Only ERASED or NOTFND ends clear mode. Any other reply leaves m_bClear set,
                    // so the clear is sent again while commands remain.
                    if (m_sParams == "ERASED" || m_sParams == "NOTFND")
                    {
                        Report(DbgLevel.DBG_RESPONSE, string.Format("Wand Changes for {0} cleared", m_sUid));
                        m_bClear = false;
                    }
                }
                else
                {
                    if (m_sParams == "ERR")
                    {
                        Report(DbgLevel.DBG_ERROR, string.Format("Command {0} failed", m_lsCmds.Peek()));
                        // One ERR reply discards every queued command, which ends the run at the
                        // next check.
                        m_lsCmds.Clear();
                    }
                    else
                    {
                        m_lsCmds.Dequeue();
                        FireCmdSent();
                    }

                }

                // Sent 'cos more to send.
                if (m_lsCmds.Count > 0)
                {
                    resetRetry();

                    s_NextAction = sendSid;
                    sendSid();
                }
                else
                {
                    ProgressDone(string.Format("iWand Set Data, {0} response.", m_sParams));
                    FireComplete();
                }
            }
            return bResult;
        }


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
    }
}
