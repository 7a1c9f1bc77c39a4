/*
 * Sets a node's real-time clock to the current UTC time with a TIME command. Run forces direct
 * mode and sends. ProcessTime keeps the time the node echoes and marks the handler completed; when
 * the echo is empty it records a no-RTC error instead. Completion fires in both cases.
 */
using System;
using Ixmebex.CommsLib6G;
using Ixmebex.Commands6G;
using Ixmebex.DalneTo;

namespace Ixmebex.MessageHandler
{
    public class SetTime : CommonHandling 
    {
        protected override void Abort()
        {

        }

        private string m_sTime = "";

        public SetTime() : base()
        {
            m_sName = "Set Time";
            m_sError = "";
        }

        /// <summary>
        /// A null node is allowed; the command then goes out with an empty address.
        /// </summary>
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

        protected virtual void setTime()
        {
            // Hours.minutes.seconds;day/month/two-digit year, in invariant culture so locale
            // settings can't change the separators.
            string sTime = DateTime.UtcNow.ToString("HH.mm.ss;dd/MM/yy", System.Globalization.CultureInfo.InvariantCulture);

            CommandTIME cTime = CommandTIME.getCommand((m_bn == null ? "" : m_bn.getAddress()), sTime,  true );
            cTime.Subscribe(this);
            cTime.setSpecificHandler(ProcessTime);
            
            ShowProgress("Setting the Time", cTime);

            sendCommand(cTime, m_nTimeout);
        }

        private bool ProcessTime(GenericMsg gm)
        {
            bool bValid = false;

            CommandTIME cTime = gm as CommandTIME;
            if (cTime != null)
            {
                bValid = true;
                // An empty echoed time is read as the node lacking clock support.
                if (cTime.m_sTime != "")
                {
                    m_sTime = cTime.m_sTime;
                    m_bCompleted = true;
                }
                else
                {
                    m_sError = "Set Time failed - No RTC Support!";
                    CommsLib.Report(DbgLevel.HIGH, m_sAddress, m_sError);
                }

                FireComplete();

            }

            return bValid;
        }
        
	}
}
