using System;
using Ixmebex.CommsLib6G;
using Ixmebex.Communication;
using Ixmebex.HubComms;
using Ixmebex.HubConfig;
using Ixmebex.HubHelper;
using System.Threading;

namespace Ixmebex.CommsLib6G
{
    public class Comms6G : CommsWrap, IComms6G, ICommsWrap
    {
        /// <summary>
        /// Passed to GenericMsg when building commands, choosing direct or relayed command forms.
        /// </summary>
        protected bool m_bDirect = true;
        protected DateTime m_dtWakeupSent = GenericWriter.getNow();
        protected Timer m_tm;
        protected Receiver6G m_rc;
        protected Tuple<GenericMsg, int, bool> m_NextCmdTpl = null;
        /// <summary>
        /// Starts true, so the first blocking check measures from construction time.
        /// </summary>
        protected bool m_bWakeupSent = true;
        private int m_nBlockingDelay = 200;
        private Action<int, int, int> m_actDiagnostics = null;

        /// <summary>
        /// Retrieves current system time. If not wrapping a live connection, a substitute time could be returned
        /// </summary>
        protected virtual DateTime getUtcNow()
        {
            return GenericWriter.getNow();
        }

        /// <summary>
        /// Milliseconds before any command previously sent may be considered stale
        /// </summary>
        public int nBlockingDelay
        {
            get { return m_nBlockingDelay; }
            set { m_nBlockingDelay = value; }
        }
        #region lifecycle management

        public Comms6G(bool isDirect, string sName, IPortConfig pc, IMonitor im = null) : base(sName, pc, im)
        {
            m_bDirect = isDirect;
            m_rc = new Receiver6G(sName);

            // force logs and thus, monitor output into its
            pc.SetLogFlags(pc.GetLogFlags()
                            | LogFlags.LOG_MONITOR
                            | LogFlags.LOG_TIME
                            | LogFlags.LOG_DATE);

            pc.bLogging         = true;
            pc.sLogSuffix       = sName;
            UpdateConfig(pc);
            
            m_rc.Subscribe(this);
            m_rc.SubscribeToDiagnostics(OnDiagnostics);
            // Created disarmed; it fires only after sendCmd schedules a retry.
            m_tm = new Timer(cbTimer, this, Timeout.Infinite, 1000);
        }
        #endregion
        #region Blocking Command Management
        /// <summary>
        /// Runs on a thread-pool thread and resends the one queued command; a newer sendCmd
        /// overwrites the queue, so only the latest survives.
        /// </summary>
        protected static void cbTimer(object oState)
        {
            Comms6G c6g = oState as Comms6G;
            if (c6g != null && c6g.m_NextCmdTpl != null)
            {
                Tuple<GenericMsg,int,bool> t= c6g.m_NextCmdTpl;

                // clear the blocking delay.
                c6g.m_NextCmdTpl = null;


                // reschedual the function to timeout again If send Cmd fails.
                c6g.m_tm.Change(Timeout.Infinite, 1000);
                c6g.sendCmd(t.Item1, t.Item2, t.Item3);
                
            }
        }
        
        /// <summary>
        /// Determines whether should be blocking 
        /// </summary>
        protected bool isBlocking()
        {
            // if a command has been sent, or its been over half a second
            // Calc the difference between last receipt and calling now
            TimeSpan ts;

            if(m_bWakeupSent)
            {
                // You could have abandoned the processing of a command,
                // but still able to send a request and got a reply
                // So Wake up has successfully restored operation.
                ts = getUtcNow() - m_dtWakeupSent;
            }
            else
            {
                ts = getUtcNow() - getLastReceipt();
            }

            // only use the wakeup delay once
            m_bWakeupSent = false;
            // If no events or last event happened before now, and it was within n milliseconds, block!
            return (ts.TotalMilliseconds >= 0 && ts.TotalMilliseconds < m_nBlockingDelay);
        }
        #endregion
        #region Diagnostic Management
        
        public void SubscribeToDiagnostics(Action<int, int, int> act)
        {
            m_actDiagnostics += act;
        }

        public void UnsubscribeFromDiagnostics(Action<int, int, int> act)
        {
            m_actDiagnostics -= act;
        }

        protected void OnDiagnostics(int nXc, int nSnr, int nDbv)
        {
            if (m_actDiagnostics != null)
            {
                m_actDiagnostics(nXc, nSnr, nDbv);
            }
        }
        #endregion
        /// <summary>
        /// Stops the busy command's timer, drops the queued command, and marks any binary transfer
        /// aborted and complete so line splitting resumes.
        /// </summary>
        public void abortCmd()
        {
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

        public void sendWakeup()
        {
            // Sends "U" with CR LF; the time is recorded so the next blocking check measures from
            // it.
            Write("U\r\n");
            // store last wakeup call
            m_dtWakeupSent = GenericWriter.getNow();
            // trace that comms is able to recover from a blocking situation.
            m_bWakeupSent = true;

        }
        /// <summary>
        /// Returns true only when written; if the port is not open the command is dropped, and if
        /// busy it is queued and false is returned.
        /// </summary>
        public bool sendCmd(GenericMsg gm, int nSecs, bool bResend = false)
        {
            bool bRet = false;

            // A zero or negative nSecs keeps the message's existing timer.
            if (nSecs > 0)
            {
                gm.nTimer = nSecs * 1000;
            }

            if (m_Connection.getStatus() == ConnectionStatus.StatusOpen)
            {
                GenericMsg gmActive = GenericMsg.isBusy();

                if (gmActive != null || isBlocking())
                {
                    Report(DbgLevel.DbgInfo3, String.Format("Waiting for {0}, {1} in queue", gmActive != null ? gmActive.sName : "Block", gm.sName));

                    if (gmActive == gm)
                    {
                        Report(DbgLevel.DbgInfo3, String.Format("Waiting for {0}, {1} in queue", gmActive != null ? gmActive.sName : "Block", gm.sName));
                    }
                    // Replaces any command already waiting; only one can be queued.
                    m_NextCmdTpl = new Tuple<GenericMsg, int, bool>(gm, nSecs, bResend);

                    // schedual time to try again Generating a feedback response within .5 sec
                    m_tm.Change(500, 0);

                    // if a command is active, but it doesn't have a timeout, give it one!
                    if (gmActive != null && gmActive.nTimer == 0 && !gmActive.m_bNotifying)
                    {
                        gmActive.nTimer = 1000;
                        gmActive.StartTimer();
                    }
                    else
                    {
                        gmActive = null;
                    }
                }
                else
                {
                    Report(DbgLevel.DbgInfo3, String.Format("send: Starting timer for {0} seconds",nSecs));
                    // The timer starts before writing so a fast reply still finds the command
                    // active.
                    gm.StartTimer();
                    if (bResend)
                    {
                        WriteLn(gm.RePrompt(m_bDirect));
                    }
                    else
                    {
                        WriteLn(gm.getCommand(m_bDirect, this));
                    }
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Returns whether a re-prompt exists, not whether it was sent, since sendCmd may only
        /// queue it.
        /// </summary>
        public bool resendCmd(GenericMsg gm, int nSecs)
        {
            string sCmd = gm.RePrompt(m_bDirect);
            bool bRet = (sCmd != null);
            if (bRet)
            {
                sendCmd(gm, nSecs, true);
            }
            
            return bRet;
        }

        public bool isDirect()
        {
            return m_bDirect;
        }

        public void setDirect(bool bDirect)
        {
            m_bDirect = bDirect;
        }
   }
}
