/*
 * Sets a node's clock, or the directly connected unit's clock when no node is given, to the host
 * UTC time with one TIME command. It completes once the reply is handled and marks success only
 * when the reply carries a time.
 */
using System;
using System.Globalization;
using Commands6G;
using CommsLib6G;
using DalneTo;

namespace MessageHandler
{
    public class SetTime : CommonHandling
    {
        private string m_sTime = "";

        public SetTime()
        {
            m_sName = "Set Time";
            m_sError = "";
        }

        protected override void Abort()
        {
        }

        public void Run(BaseNode bn = null)
        {
            base.Run();
            m_bn = bn;
            s_Command.setDirect(true);
            m_nTimeout = s_ns.getTimeout();
            resetRetry();
            s_NextAction = setTime;
            setTime();
        }

        private void setTime()
        {
            // Example: 14:05:09 UTC on 3 Feb 2024 becomes "14.05.09;03/02/24". The invariant
            // culture keeps the '/' separator fixed whatever the local settings are.
            var sTime = DateTime.UtcNow.ToString("HH.mm.ss;dd/MM/yy", CultureInfo.InvariantCulture);
            // With no node the address is empty, the same choice Acquire makes for its time read.
            var cmd = CommandTIME.getCommand(m_bn == null ? "" : m_bn.getAddress(), sTime, true);
            cmd.Subscribe(this);
            cmd.setSpecificHandler(ProcessTime);
            ShowProgress("Setting the Time", cmd);
            sendCommand(cmd, m_nTimeout);
        }

        private bool ProcessTime(GenericMsg gm)
        {
            var bRet = false;
            var mr = gm as CommandTIME;
            if (mr != null)
            {
                bRet = true;
                // An empty time in the reply records and reports the error and leaves m_bCompleted
                // unset. FireComplete runs in both cases, so the outcome shows only in
                // m_bCompleted and m_sError.
                if (mr.m_sTime != "")
                {
                    m_sTime = mr.m_sTime;
                    m_bCompleted = true;
                }
                else
                {
                    m_sError = "Set Time failed - No RTC Support!";
                    CommsLib.Report(DbgLevel.DBG_ERROR, m_sAddress, m_sError);
                }

                FireComplete();
            }

            return bRet;
        }
    }
}
