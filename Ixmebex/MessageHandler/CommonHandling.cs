/*
 * Runs one command-and-reply job at a time over a shared 6G connection. Static fields hold the
 * connection, the node store, the last command sent, the follow-on step and the running handler,
 * so each new job replaces the state of the last. A subclass calls Run and sends commands through
 * sendCommand, each with a specific handler such as ProcessFS, ProcessVS or ProcessSTAT; that
 * handler parses the reply into status fields and raises per-step callbacks. Time-outs and errors
 * come back through the IObserver members and either rerun the stored step after a one-second
 * timer or end the job through FireComplete. SetConnection must run before any command is sent.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Net.NetworkInformation;
using System.Diagnostics;

using Ixmebex.AssetConversion;
using Ixmebex.CommandsDAS;
using Ixmebex.CommsLib6G;
using Ixmebex.Commands6G;
using Ixmebex.DalneTo;
using Ixmebex.HubHelper;
using Ixmebex.HubComms;

namespace Ixmebex.MessageHandler
{
    /// <summary>
    /// Each command is subscribed to the handler that sends it, so time-outs and errors come back
    /// to that handler through the IObserver members; subclasses must supply Abort and may override
    /// the Process and On...Complete steps.
    /// </summary>
    public abstract class CommonHandling : IObserver<GenericMsg>
    {
        // setup defaults
        protected string m_sName = "Common";
        /// <summary>
        /// Timeout passed to sendCommand by getFS, getVS and setDasOff; it is logged as seconds and
        /// is enlarged or replaced there depending on the connection mode.
        /// </summary>
        public int m_nTimeout = 3;
        public int m_nCmdTimeout = 3;
        /// <summary>
        /// Extra time added, together with the node store timeout, only for MDFTResp commands on a
        /// connection that is not direct.
        /// </summary>
        public int m_nMdmTimeout = 4;
        // local params
        public int m_nRetry = 0;
        /// <summary>
        /// Set by SetConnection; supplies the retry count, the timeouts, the comms delay, the
        /// transceiver configuration and the range conversion.
        /// </summary>
        protected static IBaseNodeStore s_ns;
        /// <summary>
        /// One connection shared by every handler instance; getConnection refreshes its direct flag
        /// before handing it out.
        /// </summary>
        protected static IComms6G s_Command = null;
        /// <summary>
        /// Command last passed to sendCommand; null means no command is in flight, and AbortCommand
        /// and OnCompleted set it back to null.
        /// </summary>
        protected static GenericMsg s_NextCmd = null;
        /// <summary>
        /// Step that RetryCb reruns after a time-out and that ConnectionHandler runs once a
        /// reopened connection is up; FireComplete clears it so a finished job cannot restart.
        /// </summary>
        protected static Action s_NextAction = null;
        // status items
        public string m_sError = "";
        /// <summary>
        /// Working copy of the last reply's parameters after the diagnostic and range have been cut
        /// off.
        /// </summary>
        protected string m_sParams = "";
        public string m_sRange = "";
        public string m_sDiag = "";
        public string m_sUid = "";
        public string m_sAddress = "";
        /// <summary>
        /// Status replies as text; Run empties all of these, so a caller reading them after a job
        /// sees only that job's values.
        /// </summary>
        protected string m_sFS = "";
        protected string m_sCS = "";
        protected string m_sSC = "";
        protected string m_sVS = "";
        protected string m_sUS = "";
        protected string m_sMS = "";
        protected string m_sStat = "";
        protected string m_sCurrentTime = "";
        /// <summary>
        /// Device clock from the last STAT reply; resetLogParams sets it to DateTime.MinValue to
        /// mark it unknown.
        /// </summary>
        public DateTime m_dtCurrentTime = DateTime.UtcNow;
        protected string m_sNextLog = "";
        public DateTime m_dtNextLog = DateTime.UtcNow;
        protected string m_sJitter = "";
        public TimeSpan m_tsJitter = new TimeSpan();
        protected string m_sLogPeriodReturned = "";
        public TimeSpan m_tsLogPeriod = new TimeSpan();
        public TimeSpan m_tsSublog = new TimeSpan();
        /// <summary>
        /// Handler whose job is active; Run sets it, and ProgressDone clears it, as does
        /// AbortCommand when no command is in flight.
        /// </summary>
        protected static CommonHandling s_Running;
        /// <summary>
        /// Set by ProcessSTAT when the reported log period is under five seconds.
        /// </summary>
        public bool m_bLoggingOff = true;
        /// <summary>
        /// True from an abort until the abort timer fires; while it is true every diagnostic pushes
        /// that timer back.
        /// </summary>
        public static bool s_bAborting = false;
        /// <summary>
        /// One one-shot timer, created on first use and rearmed afterwards.
        /// </summary>
        private static Timer s_tmAbort;
        // does the command close connection when idle.
        public static bool closeWhenIdle;
        /// <summary>
        /// Run moves the static closeWhenIdle flag into this field so the connection stays open
        /// during the job; FireComplete moves it back and then disconnects.
        /// </summary>
        private bool m_bCloseWhenIdle;

        private bool m_bAuthenticationFailed;
        protected bool m_bCompleted = false;
        /// <summary>
        /// One-shot timer started by OnCompleted for a retry; RetryCb sets it back to null.
        /// </summary>
        protected Timer m_tmRetry;
        // stat items
        protected Commands6G.FS m_FS;
        /// <summary>
        /// Rebuilt from scratch by ProcessVS on every reply.
        /// </summary>
        protected Commands6G.VS m_VS;
        public string m_sSubLog = "";
        public string m_sWkul = "";
        public string m_sMemSize = "";
        public string m_sMemUsed = "";
        public string m_sPage = "";
        public string m_sFlags = "";
        public bool m_bMemoryError = false;
        /// <summary>
        /// When set, ProcessFS stores the FS release value on it as the "Releasable" parameter.
        /// </summary>
        protected IBaseNode m_bn;

        //... accessor methods
        public bool bAuthenticationFailed { get { return m_bAuthenticationFailed; } }
        public bool isCompleted { get { return m_bCompleted; } }
        public string sFS { get { return m_sFS; } }
        public string sVS { get { return m_sVS; } }
        public string sCS { get { return m_sCS; } }
        public string sSC { get { return m_sSC; } }
        public string sUS { get { return m_sUS; } }
        public string sMS { get { return m_sMS; } }
        public Commands6G.FS oFS { get { return m_FS; } }
        public Commands6G.VS oVS { get { return m_VS; } }

        // static methods for initialisation
        public static void SetConnection(IComms6G cmd)
        {
            // Must be called before any command is sent, as sendCommand, AbortCommand and the
            // retry paths all use s_Command and s_ns.
            s_Command = cmd;
            s_ns = BaseNodeStore.getNodeStore();
        }

        /// <summary>
        /// Each call recomputes direct mode from the connected device type; direct mode makes
        /// sendCommand use only the node store timeout and makes stripRange skip range parsing.
        /// </summary>
        public static IComms6G getConnection() { s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.enumNSH); return s_Command; }

        public static string getCurrentMessage() 
        {
            // Returns "none" when no command is in flight; OnErrorHandling uses this text in its
            // error messages.
            string sResult = "none";
            if (s_NextCmd != null) sResult = s_NextCmd.sName;
            return sResult;
        }
        
        /// <summary>
        /// With a command in flight and a runner that is absent or allows aborts, the command is
        /// cancelled; if the runner refuses, nothing happens. With no command in flight, the UI is
        /// told at once and the runner is cleared.
        /// </summary>
        public static void AbortCommand()
        {
            if (s_NextCmd != null && (s_Running == null || s_Running.CanAbort()))
            {
                // The reply handler is removed first so a late reply cannot run the aborted step.
                s_NextCmd.clearSpecificHandler();
                s_Command.abortCmd();
                CommsLib.Report(DbgLevel.DBG_BRIEF, s_Command.getConfig().getSummary(), string.Format("Command {0} has been aborted", s_NextCmd.sName));
                if (s_Running != null)
                {
                    s_Running.Abort();
                    // Rather than ending the job here, the runner is marked as aborting and the
                    // one-second timer finishes it, so diagnostics still arriving can hold off the
                    // end.
                    s_bAborting = true;
                    StartAbortTimer();
                }
                s_NextCmd = null;
            }
            else if (s_NextCmd == null)
            {
                if(s_actProgressDone != null) s_actProgressDone("Command Aborted");
                // The runner is cleared when no command is in flight.
                s_Running = null;
            }
        }

        private static void StartAbortTimer()
        {
            // Fires once, 1000 ms after the latest start; calling again before then restarts the
            // wait.
            if (s_tmAbort == null) s_tmAbort = new Timer(OnAbortTimer, null, 1000, Timeout.Infinite);
            else s_tmAbort.Change(1000, Timeout.Infinite);
        }

        /// <summary>
        /// Does nothing unless an abort is still pending; the runner's ProgressDone clears
        /// s_Running, and the connection is closed if closeWhenIdle is set.
        /// </summary>
        private static void OnAbortTimer(object sender)
        {
            if (!s_bAborting) return;
            s_bAborting = false;
            if (s_Running != null)
            {
                s_Running.ProgressDone("Command Aborted");
                if (closeWhenIdle) s_Command.Disconnect();
            }
            else if(s_actProgressDone != null) s_actProgressDone("Command Aborted");
        }

        /// <summary>
        /// Called by AbortCommand on the running handler so the subclass can stop its own sequence.
        /// </summary>
        protected abstract void Abort();

        /// <summary>
        /// Returning false makes AbortCommand ignore requests while a command is in flight.
        /// </summary>
        protected virtual bool CanAbort() { return true; }

        /// <summary>
        /// Returns false for a null reply; returns true when the reply is flagged as not recognised
        /// or its m_sDc is "0", logging against the current command's name.
        /// </summary>
        protected static bool CheckForDasFail(MDFTResp cmd) 
        {
            bool bError = false;
            if (cmd == null) return false;
            if (cmd.bDasFail) {
                CommsLib.Report(DbgLevel.DBG_BRIEF, s_Command.getConfig().getSummary(), string.Format("Command {0} has not been recognised", s_NextCmd.sName));
                bError = true;
            } else if (cmd.m_sDc == "0") {
                CommsLib.Report(DbgLevel.DBG_BRIEF, s_Command.getConfig().getSummary(), string.Format("Command {0} has not replied", s_NextCmd.sName));
                bError = true;
            }
            return bError;
        }

        /// <summary>
        /// Reruns the stored step only if the command is still marked timed out and a retry
        /// remains; each run costs one from m_nRetry, so with m_nRetry 2 a step is sent at most
        /// three times.
        /// </summary>
        protected virtual void RetryCb(Object ob)
        {
            if (s_NextCmd != null && m_nRetry > 0 && s_NextCmd.m_bTimedout) 
            {
                CommsLib.Report(DbgLevel.DBG_BRIEF, s_NextCmd.sName, "Retry Timer");
                m_nRetry--;
                if(s_NextAction != null) s_NextAction();
            }
            m_tmRetry = null;
        }

        public bool isRunning()
        {
            // Compared by reference with the static runner, so only the most recently started
            // handler counts as running.
            return s_Running == this;
        }

        // command complete
        void IObserver<GenericMsg>.OnCompleted() 
        {
            // A timed-out command with a stored step and retries left is retried after one second;
            // a timed-out command without them ends the job. A command that did not time out is
            // left to its own reply handler.
            string sMethod = (s_NextCmd==null) ? m_sName : s_NextCmd.sName;
            CommsLib.Report(DbgLevel.DBG_VERBOSE, sMethod, "Message completed");
            if (s_NextAction != null && s_NextCmd != null && m_nRetry > 0 && s_NextCmd.m_bTimedout) 
            {
                m_tmRetry = new Timer(RetryCb, null, 1000, Timeout.Infinite);
            }
            else if (s_NextCmd != null && s_NextCmd.m_bTimedout)
            {
                FireComplete();
                s_NextCmd = null;
            }
        }
        // command failed
        void IObserver<GenericMsg>.OnError(Exception error) 
        {
            // All failure handling lives in the overridable OnErrorHandling.
            OnErrorHandling(error);
        }

        void IObserver<GenericMsg>.OnNext(GenericMsg value) 
        {
            // Only logs; replies are acted on by the command's specific handler.
            CommsLib.Report(DbgLevel.DBG_BRIEF, m_sName, string.Format("{0} command received", value.sName));
        }
 
        //... progress and diagnostics
        static Action<string, GenericMsg> s_actShowProgress = null;
        /// <summary>
        /// Called with the finishing reason, which is null or empty when the step ended without
        /// error.
        /// </summary>
        static Action<string> s_actProgressDone = null;
        /// <summary>
        /// Multicast: subscribeToDiagnostics adds handlers and unsubscribeToDiagnostics removes
        /// them.
        /// </summary>
        static Action<string> s_actDiagnostic = null;
        static Action s_actAuthenticationFailed = null;

        // all tests get this very chance to display
        public static void setProgress(Action<string,GenericMsg> actShow, Action<string> actDone)
        {
            // Replaces both callbacks rather than adding to them.
            s_actShowProgress = actShow;
            s_actProgressDone = actDone;
        }

        // generic show load of progress feedback
        protected void ShowProgress(string sMsg, GenericMsg gm)
        {
            if (s_actShowProgress != null) s_actShowProgress(sMsg,gm);
        }

        /// <summary>
        /// Clears the runner after telling the UI; overrides need to do the same or AbortCommand
        /// and isRunning keep treating this handler as active.
        /// </summary>
        protected virtual void ProgressDone(string sReason = null) 
        {
            if (s_actProgressDone != null) s_actProgressDone(sReason);
            s_Running = null;
        }

        // in case we want to show these this is the outlet, currently each test has to do their own thing
        public static void subscribeToDiagnostics(Action<string> act) { s_actDiagnostic += act; }

        public static void unsubscribeToDiagnostics(Action<string> act) { s_actDiagnostic -= act; }

        /// <summary>
        /// While an abort is pending, each diagnostic restarts the one-second abort timer, so the
        /// job ends only after diagnostics have been quiet for a second.
        /// </summary>
        public static void FireDiagnostic(string sDiag) 
        {
            if (s_bAborting) StartAbortTimer();
            if (s_actDiagnostic != null) s_actDiagnostic(sDiag); 
        }
        
        public static void SubscribeToAuthFailed(Action act) { s_actAuthenticationFailed += act; }
        /// <summary>
        /// Raised by OnErrorHandling after the job has been finished.
        /// </summary>
        protected static void FireAuthenticationFailed() { if (s_actAuthenticationFailed != null) s_actAuthenticationFailed(); }

        //...  overall completion of an operation
        private Action m_actComplete;           // tests finish, chaining this way looks tidy
        
        public void SubscribeToComplete(Action act) { m_actComplete += act; }
        /// <summary>
        /// The null check lets removal be called when nothing was ever subscribed.
        /// </summary>
        public void UnsubscribeToComplete(Action act) { if (m_actComplete != null) m_actComplete -= act; }
        public void ClearCompleteEvents() { m_actComplete = null; }

        /// <summary>
        /// Order matters: the stored step is cleared so no retry or reconnect reruns it, the close
        /// flag is handed back, ProgressDone clears the runner, subscribers run, and only then may
        /// the connection close.
        /// </summary>
        protected virtual void FireComplete() 
        {
            s_NextAction = null;
            if (m_bCloseWhenIdle) 
            {
                CommsLib.Report(DbgLevel.DBG_VERYBRIEF, m_sName, string.Format("set closeWhenIdle for {0}", m_sName));
                closeWhenIdle = true;
                m_bCloseWhenIdle = false;
            }
            ProgressDone(m_sError);
            if(m_actComplete != null) m_actComplete();
            // If a completion subscriber starts a new job, its Run takes closeWhenIdle back to
            // false, so the disconnect is skipped and the new job keeps the connection.
            if (closeWhenIdle) s_Command.Disconnect();
        }

        //...  surface is responding
        private Action m_actRange;

        public void SubscribeToRange(Action act) { m_actRange += act; }
        public void UnsubscribeToRange(Action act) { if (m_actRange != null) m_actRange -= act; }
        /// <summary>
        /// Raised by stripRange when a reply carried a range value.
        /// </summary>
        protected void FireRange() { if (m_actRange != null) m_actRange(); }

        // core on-entry to all class run processes
        protected virtual void Run()
        {
            // Taking over the static runner here means any earlier job's abort or timer state no
            // longer applies to this one.
            s_Running = this;
            s_bAborting = false;
            m_bCompleted = false;
            // Suspends the close-when-idle setting for the length of the job; FireComplete
            // restores it.
            if (closeWhenIdle) 
            {
                CommsLib.Report(DbgLevel.DBG_VERYBRIEF, m_sName, string.Format("disable close when Idle for {0}", m_sName));
                m_bCloseWhenIdle = true;
                closeWhenIdle = false;
            }
            Report(DbgLevel.DBG_VERBOSE, string.Format("Starting {0}", m_sName));
            // reset status results
            m_sFS = "";
            m_sCS = "";
            m_sSC = "";
            m_sVS = "";
            m_sUS = "";
            m_sMS = "";
            m_sRange = "";
            m_sError = "";
            m_sStat = "";
        }

        //... Process to handle what happens next
        protected virtual void OnErrorHandling(Exception Error)
        {
            // While retries remain and the failure is not an authentication failure, the command
            // is only marked timed out, so OnCompleted takes the retry path; otherwise the job
            // ends with an error message.
            string sMethod = (s_NextCmd == null) ? m_sName : s_NextCmd.sName;
            CommsLib.Report(DbgLevel.DBG_BRIEF, sMethod, Error.ToString());
            if (s_NextCmd != null && m_nRetry > 0 && !s_NextCmd.m_bAuthenticationFailed) 
            {
                s_NextCmd.m_bTimedout = true;
            } 
            else 
            {
                // work the error out and then FireComplete
                string sError = "";
                bool bAuthFailed = false;
                if (s_NextCmd != null)
                {
                    // The first flag set wins, in the order abort, no data, no reply, time-out,
                    // authentication; with none set the message stays empty.
                    if (s_NextCmd.m_bAbort) sError = String.Format("Message {0} was Aborted", getCurrentMessage());
                    else if (s_NextCmd.m_bNoData) sError = String.Format("Message {0} received 'NO DATA'", getCurrentMessage());
                    else if (s_NextCmd.m_bNoReply) sError = String.Format("Message {0} received 'NO REPLY'", getCurrentMessage());
                    else if (s_NextCmd.m_bTimedout) sError = String.Format("Message {0} has Timed Out", getCurrentMessage());
                    else if (s_NextCmd.m_bAuthenticationFailed) 
                    {
                        sError = String.Format("Message {0} has Failed Authentication - retesting...", getCurrentMessage());
                        bAuthFailed = true;
                    }
                    m_sError = sError;
                }
                // With a command in flight the full completion path runs; without one only the
                // progress outlet is told and the runner cleared.
                if (s_NextCmd != null)
                {
                    FireComplete();
                }
                else
                {
                    ProgressDone(sError);
                }
                // Raised last, after completion has already run.
                if(bAuthFailed) FireAuthenticationFailed();  // overall radical -  NON RECOVERABLE
            }
        }

        protected virtual void Report(DbgLevel lvl, string sMsg)
        {
            CommsLib.Report(lvl, m_sName, sMsg);
        }

        protected void resetRetry()
        {
            // Refills the retry budget from the node store; with nRetry 0 any failure ends the job
            // straight away.
            m_nRetry = s_ns.nRetry;
        }

        //..... low level comms wrappers
        protected bool sendCommand(GenericMsg cmd, int nTimeout)
        {
            // When the connection is closed or closing, nothing is sent and false is returned;
            // ConnectionHandler later runs s_NextAction, so a step must store itself there to be
            // resent once the connection opens.
            bool bSuccess = false;
            ConnectionStatus sCon = s_Command.getConnection().getStatus();
            if (sCon == ConnectionStatus.eClosed || sCon == ConnectionStatus.eClosing)
            {
                s_Command.SubscribeToConnection(ConnectionHandler);
                s_Command.ResetConnection();
                s_Command.Connect();
            } else {
                // The command objects are shared: a time-out left from an earlier use must not
                // end this job through OnCompleted while the command waits in the queue.
                cmd.m_bTimedout = false;
                cmd.Subscribe(this);
                // Not direct: MDFTResp commands get extra time, for example 3 + 4 + a node store
                // timeout of 5 gives 12 seconds; direct: the node store timeout replaces the
                // requested value.
                if (!s_Command.isDirect())
                {
                    if (cmd is MDFTResp) nTimeout += m_nMdmTimeout + s_ns.nTimeout;
                    CommsLib.Report(DbgLevel.DBG_VERYBRIEF, s_Command.getConfig().getSummary(), string.Format("Sending command {1} with timeout {0} seconds", nTimeout, cmd.sName));
                }
                else
                {
                    nTimeout = s_ns.nTimeout;
                }
                // Transceiver BLK value plus the comms delay converted to milliseconds, truncated
                // to int; for example BLK 200 and a delay of 0.5 gives 700.
                s_Command.nBlockingDelay = (int) (getTcvrBlock() + s_ns.decCommsDelay * 1000);
                bSuccess = s_Command.sendCmd(cmd, nTimeout, false);
                // Recorded as current only once the send call has returned.
                s_NextCmd = cmd;
            }
            return bSuccess;
        }

        // connection stuff
        protected bool bSendWakeup;

        /// <summary>
        /// Acts only on an open connection with a pending step; the wake-up is sent at most once
        /// per request, and unsubscribing stops later reopenings from rerunning the step.
        /// </summary>
        protected virtual void ConnectionHandler(ConnectionStatus conn)
        {
            if(conn == ConnectionStatus.eOpen && s_NextAction != null)
            {
                if (bSendWakeup) 
                {
                    s_Command.sendWakeup();
                    bSendWakeup = false;
                }
                s_NextAction();
                s_Command.UnsubscribeToConnection(ConnectionHandler);
            }
        }

        // transceiver blocking delay from the transceiver configuration
        protected int getTcvrBlock()
        {
            // Reads the BLK entry from the transceiver CS string; for "X1,BLK350" this gives 350,
            // and a missing or non-numeric entry leaves the default of 200.
            string sBlk = getParam(s_ns.TransceiverCfg().m_sCS, ',', "BLK");
            int nBlkdelay = 200;
            int nTemp;
            if (!string.IsNullOrEmpty(sBlk) && int.TryParse(sBlk, out nTemp)) nBlkdelay = nTemp;
            return nBlkdelay;
        }

        //... some useful little functions
        public static string getParam(string sParams, char sSplit, string sSeek)
        {
            // Returns the rest of the first item that starts with sSeek, or "" when none does;
            // getParam("A1,BLK350", ',', "BLK") gives "350". The match is a prefix test, so a
            // shorter key matches longer items too.
            string sResult = "";                            // seek from parameters and return the value, blow off Keydetail
            string[] parts = sParams.Split(new char[] { sSplit });
            foreach (string sItem in parts)
            {
                if (sItem.StartsWith(sSeek)) { sResult = sItem.Substring(sSeek.Length); break; }
            }
            return sResult;
        }

        // strip diagnostic out of response
        protected string stripDiag(string sParams)
        {
            // Everything from the last '[' onward is taken as the diagnostic: "FS1,R12[D5]" gives
            // "FS1,R12" and m_sDiag "[D5]", which is then sent to diagnostic subscribers.
            string sResult = sParams;
            m_sDiag = "";
            if (!string.IsNullOrEmpty(sParams))
            {
                int i = sParams.LastIndexOf('[');
                if (i > -1)
                {
                    m_sDiag = sParams.Substring(i);
                    sResult = sParams.Substring(0, i);
                }
            }
            if (!string.IsNullOrEmpty(m_sDiag)) FireDiagnostic(m_sDiag);
            return sResult;
        }

        // strip range out of response
        protected string stripRange(string sParams)
        {
            // On a direct connection the text is returned unchanged and m_sRange stays empty.
            string sResult = sParams;
            m_sRange = "";
            if (!s_Command.isDirect())
            {
                string sRange = "";
                sResult = extractRange(sParams, out sRange);
                if (!string.IsNullOrEmpty(sRange))
                {
                    m_sRange = sRange;
                    FireRange();
                }
            }
            return sResult;
        }

        /// <summary>
        /// Splits on , ; [ ] . / and takes the first item that is R followed by a digit. For
        /// "FS1,R12,X" the range text is "12" and the result is "FS1,", keeping the separator. A
        /// numeric range is converted by the node store; with no range, text from the first "JX" is
        /// cut off.
        /// </summary>
        public static string extractRange(string sCmd, out string sRange)
        {
            string sResult = sCmd;
            sRange = "";
            // revert to manual pull of range
            string[] parts = sCmd.Split(",;[]./".ToArray());
            foreach (string sItem in parts)
            {
                if (sItem.Length > 1 && sItem[0] == 'R' && char.IsDigit(sItem[1])) 
                {
                    sRange = sItem.Substring(1); 
                    sResult = sCmd.Substring(0, sCmd.IndexOf(sItem));
                    break;
                }
            }
            int nRange;
            if (!string.IsNullOrEmpty(sRange))
            {
                if (int.TryParse(sRange, out nRange)) sRange = s_ns.ConvertRange(nRange, null);
            }
            else if ((sCmd.Contains("JX"))) 
            {
                sResult = sCmd.Substring(0, sCmd.IndexOf("JX"));
            }
            return sResult;
        }

        //... network requests
        // FS - available to most methods, overridden to get access to FS object
        protected virtual void getFS()
        {
            // The handler is attached before sending so a quick reply is still parsed.
            var cfs = Commands6G.CommandFS.getCommand(m_sAddress);
            cfs.setSpecificHandler(ProcessFS);
            sendCommand(cfs, m_nTimeout);
            ShowProgress("Request FS", cfs);
        }

        protected virtual bool ProcessFS(GenericMsg gm)
        {
            // The address is taken from the reply, so later getVS calls use the device's own
            // address; the diagnostic is stripped before the range so the '[' part does not reach
            // range parsing.
            Commands6G.CommandFS cfs = gm as Commands6G.CommandFS;
            bool bSuccess = false;
            if (cfs != null)
            {
                m_sUid = cfs.m_sUID;
                m_sAddress = cfs.m_sAddress;
                m_sParams = stripDiag(cfs.m_sParams);
                m_sParams = stripRange(m_sParams);
                m_sFS = m_sParams.Trim('\r');
                m_FS = cfs.FS;
                // Only stored when a node is attached and the release value is not empty.
                if (m_bn != null && !string.IsNullOrEmpty(m_FS.sRelease)) m_bn.setParam(new BaseNodeParam("Releasable", m_FS.sRelease));
                bSuccess = true;
                // Only the FS callback runs here; ending the job is left to that callback or to
                // the subclass.
                OnFsComplete();
            }
            return bSuccess;
        }

        // this is used by tests that make use of the FS resulting information - in the main base node
        Action m_actFsComplete;
        /// <summary>
        /// Replaces any earlier callback rather than adding to it.
        /// </summary>
        public void setFsComplete(Action act) { m_actFsComplete = act; }
        protected virtual void OnFsComplete() { if (m_actFsComplete != null) m_actFsComplete(); }

        // VS - available to most methods, overridden for updating
        protected virtual void getVS()
        {
            Commands6G.CommandVS cvs = Commands6G.CommandVS.getCommand(m_sAddress);
            cvs.setSpecificHandler(ProcessVS);
            ShowProgress("Retrieving Volatile Settings", cvs);
            cvs.Subscribe(this);
            sendCommand(cvs, m_nTimeout);
        }

        protected virtual bool ProcessVS(GenericMsg gm)
        {
            bool bSuccess = false;
            Commands6G.CommandVS cvs = gm as Commands6G.CommandVS;
            if (cvs != null)
            {
                bSuccess = true;
                m_sParams = stripDiag(cvs.m_sParams);
                m_sParams = stripRange(m_sParams);
                m_sVS = m_sParams.Trim('\r');
                // A fresh object is built for each reply so no field survives from a previous
                // decode.
                m_VS = new VS("");
                m_VS.DecodeString(m_sParams);
                OnVsComplete();
            }
            return bSuccess;
        }

        Action m_actVsComplete;
        public void setVsComplete(Action act) { m_actVsComplete = act; }
        protected virtual void OnVsComplete() { if (m_actVsComplete != null) m_actVsComplete(); }

        // ensure DAS Cal it off
        protected void setDasOff(Action actNext)
        {
            // Switches DASCAL off and then carries on with actNext, which is also stored as the
            // step for retries and reconnects.
            var sdata = CommandDasCal.getCommand("OFF");
            sdata.Subscribe(this);
            sdata.setSpecificHandler(ProcessDasCal);
            ShowProgress("Ensure DASCAL is OFF", sdata);
            sendCommand(sdata, m_nTimeout);
            s_NextAction = actNext;
        }

        protected virtual bool ProcessDasCal(GenericMsg gm)
        {
            bool bSuccess = false;
            CommandDasCal cmd = gm as CommandDasCal;
            if (cmd != null)
            {
                bSuccess = true;
                // Only an OFF reply moves on: it runs the stored step or, with none, ends the job;
                // any other mode still returns true but does nothing further.
                if (cmd.m_sMode == "OFF")
                {
                    if (s_NextAction != null)
                        s_NextAction();
                    else
                        ProgressDone();
                }
            }
            return bSuccess;
        }

        // all Leave data handling is linear in nature as well
        protected void resetLogParams()
        {
            // Only the current-time and text fields are reset; the stored next-log time, jitter
            // and log periods keep their last values.
            m_dtCurrentTime = DateTime.MinValue;
            m_sCurrentTime = "";
            m_sNextLog = "";
            m_sJitter = "";
            m_sLogPeriodReturned = "";
        }

        /// <summary>
        /// A NO_REPLY or NO_DATA reply ends the job only when no retries are left, otherwise false
        /// is returned and the retry path continues; an unrecognised DAS command ends it with an
        /// error; a good reply fills the log fields and ends the job.
        /// </summary>
        protected bool ProcessSTAT(GenericMsg gm)
        {
            bool bSuccess = false;
            CommandSLOG cmd = gm as CommandSLOG;
            if (cmd != null)
            {
                if ((cmd.m_sData.Contains("NO_REPLY")) || (cmd.m_sData.Contains("NO_DATA")))
                {
                    m_sError = "Failed to get Response";
                    if (m_nRetry == 0) 
                    {
                        bSuccess = true;
                        OnStatComplete();
                    }
                }
                else if (CheckForDasFail(cmd))
                {
                    m_sError = "DAS command not recognised";
                    bSuccess = true;
                    OnStatComplete();
                }
                else
                {
                    bSuccess = true;
                    DateTime dt;
                    // Times that parse are rewritten as dd/MM/yy HH:mm:ss; text that does not
                    // parse is kept as received.
                    if (!string.IsNullOrEmpty(cmd.m_sCurrentTime) && MDFTResp.ConvertStringToDT(cmd.m_sCurrentTime, out dt))
                    {
                        m_dtCurrentTime = dt;
                        m_sCurrentTime = m_dtCurrentTime.ToString("dd/MM/yy HH:mm:ss");
                    }
                    else m_sCurrentTime = cmd.m_sCurrentTime;
                    if (MDFTResp.ConvertStringToDT(cmd.m_sNextLog, out dt))
                    {
                        m_dtNextLog = dt;
                        m_sNextLog = m_dtNextLog.ToString("dd/MM/yy HH:mm:ss");
                    }
                    else m_sNextLog = cmd.m_sNextLog;
                    TimeSpan ts = new TimeSpan();
                    if (MDFTResp.ConvertStringToTS(cmd.m_sJitter, out ts))
                    {
                        m_sJitter = ts.ToString();
                        m_tsJitter = ts;
                    }
                    else m_sJitter = cmd.m_sJitter;
                    if (MDFTResp.ConvertStringToTS(cmd.m_sLogPeriod, out ts))
                    {
                        m_sLogPeriodReturned = ts.ToString();
                        m_tsLogPeriod = ts;
                        // A period of 00:00:00 marks logging off, while 00:15:00 marks it on.
                        m_bLoggingOff = ts.TotalSeconds < 5;
                    }
                    // The sub-log values are only updated when the text parses as a time span.
                    if (MDFTResp.ConvertStringToTS(cmd.m_sSubLog, out ts))
                    {
                        m_sSubLog = cmd.m_sSubLog;
                        m_tsSublog = ts;
                    }
                    m_sMemSize = cmd.m_sMemSize;
                    m_sMemUsed = cmd.m_sMemUsed;
                    m_sPage = cmd.m_sPage;
                    m_sFlags = cmd.m_sFlags;
                    m_sWkul = cmd.m_sWkul;
                    m_bMemoryError = cmd.m_bMemoryError;

                    m_sStat = cmd.m_sData;
                    OnStatComplete();
                }
            }
            return bSuccess;
        }

        Action m_actStatComplete;
        public void setStatComplete(Action act) { m_actStatComplete = act; }
        /// <summary>
        /// Runs the STAT callback and then ends the job with m_sError, which Run emptied, so a good
        /// reply finishes with an empty reason.
        /// </summary>
        protected virtual void OnStatComplete()
        {
            if (m_actStatComplete != null) m_actStatComplete();
            ProgressDone(m_sError);
        }

        private bool CheckCfgResponse(string sParams, string sExp)
        {
            bool bResult = true;
            if (sExp == "" || sExp == "?")  // can't interpret without template
            {
                string[] sParts = m_sParams.Split(new char[] { ',' });
                foreach (string sItem in sParts)
                {
                    bResult = sParams.Contains(sItem);
                    if (!bResult) 
                    {
                        m_sError = string.Format("Parameter does not match {0}", sItem);
                        break;
                    }
                }
            }
            else bResult = BaseNodeStore.CompareParameters(sExp, sParams, ref m_sError, "");
            return bResult;
        }
    }
}
