/*
 * Sends commands to a 6G device over the wrapped connection and keeps at most one command waiting
 * while another is in progress. sendCmd writes a command at once when no message is busy and the
 * blocking window has passed. Otherwise it stores the command in m_NextCmdTpl and arms m_tm, whose
 * callback calls sendCmd again every 500 ms until the command is written or the port is no longer
 * connected. Lines received by the base class go to Receiver6G, and the diagnostic values it
 * parses are passed on to this class's own subscribers. abortCmd clears the waiting command and
 * any binary receive in progress.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace CommsLib6G
{
    // ====================================
    using LogFlags = HubComms.LogFlags;
    // ====================================
    public interface IComms6G : ICommsWrap
    {
        void abortCmd();
        void sendWakeup();
        /// <summary>
        /// Returns true only when the command was written at once; a queued command gives false.
        /// </summary>
        bool sendCmd(GenericMsg gm, int nSecs, bool resend = false);
        bool resendCmd(GenericMsg gm, int nSecs);

        bool isDirect();
        void setDirect(bool bDirect);
        int nBlockingDelay { get; set;  }
        void SubscribeToDiagnostics(System.Action<int, int, int> act);
        void UnsubscribeFromDiagnostics(System.Action<int, int, int> act);
    }    
    public class Comms6G : CommsWrap, IComms6G
    {
        /// <summary>
        /// One-shot retry timer. It is created disabled, and sendCmd arms it for 500 ms each time a
        /// command is queued.
        /// </summary>
        protected System.Threading.Timer m_tm = null;
        // =============================================
        protected Receiver6G m_rc = null;
        // // =============================================

        // =============================================
        protected Tuple<GenericMsg, int, bool> m_NextCmdTpl = null;
        /// <summary>
        /// Passed to GenericMsg whenever command or re-prompt text is built.
        /// </summary>
        protected bool m_bDirect = true;
        // =============================================
        // =============================================
        protected virtual DateTime getUtcNow() 
        { 
            // isBlocking reads the clock only through this virtual method, so a derived class can
            // control the time it sees.
            return DateTime.UtcNow; 
        }
        /// <summary>
        /// While m_bWakeupSent is set, the next isBlocking check measures from this time instead of
        /// from the last received byte. The flag starts true, so the first check counts from
        /// construction.
        /// </summary>
        protected DateTime m_dtWakeupSent = DateTime.UtcNow;
        protected bool m_bWakeupSent = true;
        public int nBlockingDelay
        {
            get { return m_nBlockingDelay; }
            set { m_nBlockingDelay = value; }
        }
        /// <summary>
        /// Milliseconds after a wakeup, or after the last received byte, during which new commands
        /// are held back.
        /// </summary>
        private int m_nBlockingDelay = 200;
        // =============================================
        public Comms6G(bool isDirect, string sName, HubComms.IPortConfig pc, IMonitor im = null)
            : base(sName, pc, im)
        {
            m_bDirect = isDirect;
            // Parses every line this object notifies; sName tags its reports.
            m_rc = new Receiver6G(sName);

            // Adds data, RX and TX logging to the flags the config already has, then turns logging
            // on with a period of 60 and the port name as suffix.
            pc.SetLogFlags(pc.GetLogFlags() | LogFlags.LogDATA | LogFlags.LogRX | LogFlags.LogTX);
            // ======================================================
            // Log files
            // ======================================================
            pc.bLogging = true;
            pc.nLogPeriod = 60;
            pc.sLogSuffix = sName;
            // The base constructor built a connection before these log settings existed;
            // UpdateConfig rebuilds it from the updated config.
            UpdateConfig(pc);

            // Now that the receiver and the transmitter are ready to go,
            // we can hook them together in the observer pattern.
            m_rc.Subscribe(this);
            // Diagnostics parsed by the receiver come back through OnDiagnostics and go out to
            // this class's subscribers.
            m_rc.SubscribeToDiagnostics(OnDiagnostics);

            // A due time of Infinite leaves the timer disabled until a command is queued.
            m_tm = new System.Threading.Timer(cbTimer, this, System.Threading.Timeout.Infinite, 1000);
        }
        // =============================================
        protected static void cbTimer(Object oState)
        {
            // Runs on a thread-pool thread, with this object passed as state.
            Comms6G c6g = oState as Comms6G;
            if (c6g != null)
            {
                if (c6g.m_NextCmdTpl != null)
                {
                    // The slot is cleared and the timer stopped before resending, so a fresh entry
                    // queued by sendCmd is not wiped afterwards.
                    Tuple<GenericMsg, int, bool> tpl = c6g.m_NextCmdTpl;
                    c6g.m_NextCmdTpl = null;
                    c6g.m_tm.Change(System.Threading.Timeout.Infinite, 1000);
                    c6g.sendCmd(tpl.Item1, tpl.Item2, tpl.Item3);
                }
            }
        }
        // =============================================
        // =============================================
        protected bool isBlocking()
        {
            // Returns true while less than nBlockingDelay ms have passed since the reference time.
            // For example, with 200 ms, a wakeup sent 150 ms ago blocks and one sent 250 ms ago
            // does not.
            TimeSpan dtNow;
            if (m_bWakeupSent)
            {
                dtNow = getUtcNow() - m_dtWakeupSent;       // If you need a long block due to an S6g timer, then don't wakeup
            }
            else
            {
                dtNow = getUtcNow() - getLastReceipt();     // If the command runs somewhat longer, then don't block
            }
            // A wakeup counts only for the first check after it; every later check measures from
            // the last received byte.
            m_bWakeupSent = false;

            // A negative span, from a reference time later than now, counts as not blocking.
            return (dtNow.TotalMilliseconds >= 0) && (dtNow.TotalMilliseconds < m_nBlockingDelay);
        }
        // =============================================
        // =============================================
        System.Action<int, int, int> m_actDiagnostics = null;

        public void SubscribeToDiagnostics(System.Action<int, int, int> act)
        {
            // Delegates are combined, so adding the same handler twice makes it run twice for each
            // diagnostic.
            m_actDiagnostics += act;
        }
        public void UnsubscribeFromDiagnostics(System.Action<int, int, int> act)
        {
            m_actDiagnostics -= act;
        }

        /// <summary>
        /// Called by Receiver6G with the three parsed values; does nothing when no one has
        /// subscribed.
        /// </summary>
        protected void OnDiagnostics(int nXc, int nSnr, int nDbv)
        {
            if (m_actDiagnostics != null)
            {
                m_actDiagnostics(nXc, nSnr, nDbv);
            }
        }
        // =============================================
        public void abortCmd()
        {
            // Stops the timer of whichever message GenericMsg reports as busy and drops any queued
            // command. It then ends a binary receive by marking it aborted and complete, and
            // clearing m_BinaryReceiver returns ProcessByte to line framing.
            GenericMsg gm = GenericMsg.isBusy();
            if (gm != null)
            {
                gm.StopTimer();
            }
            m_NextCmdTpl = null;
            if (m_BinaryReceiver != null)
            {
                m_BinaryReceiver.m_bAbort = true;
                m_BinaryReceiver.setComplete(true);
                m_BinaryReceiver = null;
            }
        }
        // =============================================
        public void sendWakeup()
        {
            // Uses Write, not WriteLn, so the wakeup is not shown as a sent line in the view. The
            // time recorded next makes isBlocking hold commands for nBlockingDelay ms.
            Write("U\r\n");
            m_dtWakeupSent = DateTime.UtcNow;
            m_bWakeupSent = true;
        }
        public bool sendCmd(GenericMsg gm, int nSecs, bool bResend = false)
        {
            // Only one message can have a timer at once,
            // so anything else sent meanwhile is queued until the ongoing one is done.
            bool bRetVal = false;
            // An nSecs of 0 or less leaves the message's timer unchanged; an nSecs of 5 gives 5000
            // ms.
            if (nSecs > 0)
            {
                gm.nTimer = nSecs * 1000;       // Must set exactly one time
            }
            // ====================================
            if (m_Connection.getStatus() == Ixmebex.HubHelper.ConnectionStatus.Connected)
            {
                GenericMsg gmBusy = GenericMsg.isBusy();
                // Waits while another message is busy, or within the blocking window after a
                // wakeup or a received byte.
                if ( (gmBusy != null) || isBlocking() )
                {
                    Report(DbgLevel.DbgInfo3, string.Format("Waiting for {0}, {1} in queue", (gmBusy != null)?gmBusy.sName : "Block", gm.sName) );
                    // This is for debugging
                    // ====================
                    if (gmBusy == gm)
                    {
                        Report(DbgLevel.DbgInfo3, string.Format("Waiting for {0}, {1} in queue", (gmBusy != null) ? gmBusy.sName : "Block", gm.sName) );
                    }
                    // ====================
                    m_NextCmdTpl = new Tuple<GenericMsg, int, bool>(gm, nSecs, bResend);
                    // There is a single slot, so a command queued here replaces one queued
                    // earlier; the timer retries after 500 ms.
                    m_tm.Change(500, 0);
                    if ( (gmBusy != null) && (gmBusy.nTimer == 0) && !gmBusy.m_bNotifying)
                    {
                        gmBusy.nTimer = 1000;
                        gmBusy.StartTimer();
                    }
                    else
                    {
                        gmBusy = null;
                    }
                }
                else
                {
                    Report(DbgLevel.DbgInfo3, string.Format("send: Starting timer for {0} seconds", nSecs));

                    gm.StartTimer();
                    // A resend writes the message's re-prompt text, otherwise the full command;
                    // both are shaped by m_bDirect.
                    if (bResend)
                    {
                        WriteLn(gm.RePrompt(m_bDirect));
                    }
                    else
                    {
                        WriteLn(gm.getCommand(m_bDirect, this));
                    }

                    if (gm.isBinaryReceiver())
                    {
                        m_Connection.UpdateLogFlags(LogFlags.Binary);
                    }
                    bRetVal = true;
                }
            }
            // True only when the command was written now; a queued command or a port that is not
            // connected gives false.
            return bRetVal;
        }
        public bool resendCmd(GenericMsg gm, int nSecs)
        {
            // Returns false and sends nothing when the message has no re-prompt. Otherwise it
            // passes the message to sendCmd as a resend and returns true, even if that call only
            // queued it.
            string sCmd = gm.RePrompt(m_bDirect);

            bool bRetVal = (sCmd != null);
            if (bRetVal)
            {
                sendCmd(gm, nSecs, true);
            }
            return bRetVal;
        }

        public bool isDirect()
        {
            return m_bDirect;
        }
        public void setDirect(bool bDirect)
        {
            // Affects commands built from now on; a queued command is built only when it is
            // finally sent.
            m_bDirect = bDirect;
        }
    }
}
// ====================================
