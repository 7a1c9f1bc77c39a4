/*
 * Runs device commands over one shared IComms6G connection and turns each reply into handler state
 * and UI callbacks. CommonHandling keeps the static state that all handlers share: the connection,
 * the node store, the pending command (s_NextCmd), the step to replay (s_NextAction) and the
 * handler that is running (s_Running). A handler calls Run, sets s_NextAction and sends through
 * sendCommand. A reply is passed to the handler set with setSpecificHandler, and failures reach
 * OnErrorHandling and OnCompleted, which either schedule a retry or finish through FireComplete or
 * ProgressDone. SetConnection must be called before any other member, because nearly every path
 * reads s_Command and s_ns. SetTelemetry sends one MS command carrying a TS value and stores the
 * value the device confirms.
 */
using System;
using System.Linq;
using System.Threading;

using CommsLib6G;

using NshApi;
using DalneTo;
using Commands6G;
using CommandsDAS;
using HubComms;

namespace MessageHandler
{
    /// <summary>
    /// Base class for command handlers. Its static members hold a single running handler, so
    /// starting one handler makes it the target of AbortCommand and of the abort timer.
    /// </summary>
    public abstract class CommonHandling : IObserver<GenericMsg>
    {
        #region STATIC
        /// <summary>
        /// Node store fetched by SetConnection. It supplies the retry count, the timeouts, the
        /// comms delay and range conversion.
        /// </summary>
        protected static IBaseNodeStore s_ns;
        protected static IComms6G s_Command;
        /// <summary>
        /// Command last handed to sendCommand. It is set only after a send succeeds in starting,
        /// and it is cleared on abort, on failure or on final completion.
        /// </summary>
        protected static GenericMsg s_NextCmd;
        /// <summary>
        /// Step replayed by the retry timer and by ConnectionHandler after a reconnect.
        /// FireComplete clears it so nothing is replayed once a handler has finished.
        /// </summary>
        protected static Action s_NextAction;
        protected static CommonHandling s_Running;
        /// <summary>
        /// True from an abort until the abort timer fires. While it is set, AbortCommand keeps
        /// s_Running and each diagnostic restarts the timer.
        /// </summary>
        public static Boolean s_bAborting ;
        static private Timer s_tmAbort;

        /// <summary>
        /// Request to disconnect once the current work finishes. Run moves it into m_bCloseWhenIdle
        /// so the link stays open until that handler completes.
        /// </summary>
        static public Boolean closeWhenIdle = false;

        /// <summary>
        /// Holds the closeWhenIdle request taken over by Run. FireComplete moves it back to the
        /// static flag.
        /// </summary>
        private Boolean m_bCloseWhenIdle;

        private Boolean m_bAuthenticationFailed = false;
        public Boolean bAuthenticationFailed { get { return m_bAuthenticationFailed; } }

        /// <summary>
        /// Must run before any handler is used. Without it s_Command and s_ns are null and the
        /// first send throws.
        /// </summary>
        public static void SetConnection( IComms6G cmd )
        {
            s_Command = cmd;
            s_ns = BaseNodeStore.getNodeStore();
        }

        public static IComms6G getConnection()
        {
            // Recomputed on each call, so direct mode always follows the device that is connected
            // now: direct when that device is the comms hub.
            s_Command.setDirect( s_ns.getConnectedDevice() == enumConnectionType.COMMS_HUB );
            return s_Command;
        }

        public static string getCurrentMessage()
        {
            // "none" marks that no command is pending. getCurrentMessage feeds this into the error
            // texts.
            string sCmd = "none";
            if ( s_NextCmd != null )
            {
                sCmd = s_NextCmd.sName;
            }
            return sCmd;
        }

        public static void AbortCommand()
        {
            // Aborts only when a command is pending and the running handler allows it. Otherwise
            // the UI only receives "Command Aborted" through the done callback, so any progress
            // display can close.
            if ( s_NextCmd != null && ( s_Running == null || s_Running.CanAbort() ) )
            {
                // Detaches the handler set by setSpecificHandler before the connection aborts the
                // command.
                s_NextCmd.clearSpecificHandler();
                s_Command.abortCmd();
                CommsLib.Report( DbgLevel.INFO, s_Command.getConfig().getSummary(), string.Format( "Command {0} has been aborted", s_NextCmd.sName ) );
                if ( s_Running != null )
                {
                    s_Running.Abort();
                    s_bAborting = true;
                    // The handler's ProgressDone is not called here. OnAbortTimer calls it once 10
                    // s pass with no diagnostics.
                    StartAbortTimer();
                }
                s_NextCmd = null;
            }
            else if ( s_actProgressDone != null )
            {
                s_actProgressDone.Invoke( "Command Aborted" );
            }
            // s_Running is kept while an abort is pending, so OnAbortTimer can report ProgressDone.
            if ( !s_bAborting )
            {
                s_Running = null;
            }
        }

        private static void StartAbortTimer()
        {
            if ( s_tmAbort == null )
            {
                // One-shot timer: it is due in 10000 ms and has a period of -1, so it fires once.
                // Later aborts reuse it through Change.
                s_tmAbort = new Timer( OnAbortTimer, null, 10000, -1 );
            }
            else
            {
                s_tmAbort.Change( 10000, -1 );
            }
        }

        /// <summary>
        /// Runs on a timer thread. It ends the abort and reports it through the running handler's
        /// ProgressDone, which also clears s_Running, then disconnects if a close was requested.
        /// </summary>
        private static void OnAbortTimer( object sender )
        {
            s_bAborting = false;
            if ( s_Running != null )
            {
                s_Running.ProgressDone( "Command Aborted" );
                if ( closeWhenIdle )
                {
                    s_Command.Disconnect();
                }
            }
        }

        /// <summary>
        /// Lets a derived handler stop its own work when a command is aborted. SetTelemetry leaves
        /// it empty.
        /// </summary>
        protected abstract void Abort();

        protected virtual Boolean CanAbort()
        {
            return true;
        }

        #endregion

        protected String m_sName = "Common";
        /// <summary>
        /// Timeouts are in seconds, as the send log shows. m_nMdmTimeout is added only for MDFTResp
        /// commands sent through a hub.
        /// </summary>
        public int m_nTimeout = 3;
        public int m_nCmdTimeout = 3;
        public int m_nMdmTimeout = 4;
        /// <summary>
        /// Retries left for the current command. resetRetry loads it from the node store and
        /// RetryCb counts it down.
        /// </summary>
        public int m_nRetry;

        public String m_sError = "";
        protected String m_sParams = "";
        public String m_sRange = "";
        public String m_sDiag = "";
        public String m_sUid = "";
        public String m_sAddress = "";

        /// <summary>
        /// Reply texts of the FS, CS, SC, VS, US and MS commands, kept after the diagnostic and
        /// range parts are removed. Run clears them all.
        /// </summary>
        protected String m_sFS = "";
        protected String m_sCS = "";
        protected String m_sSC = "";
        protected String m_sVS = "";
        protected String m_sUS = "";
        protected String m_sMS = "";
        protected String m_sStat = "";

        protected String m_sCurrentTime = "";
        public DateTime m_dtCurrentTime = DateTime.UtcNow;
        protected String m_sNextLog = "";
        public DateTime m_dtNextLog = DateTime.UtcNow;
        protected String m_sJitter = "";
        public TimeSpan m_tsJitter = new TimeSpan();
        protected String m_sLogPeriodReturned = "";
        public TimeSpan m_tsLogPeriod = new TimeSpan();
        public TimeSpan m_tsSublog = new TimeSpan();
        /// <summary>
        /// Set by ProcessSTAT when the reported log period is under 5 s. It keeps its value when
        /// the period can't be parsed.
        /// </summary>
        public Boolean m_bLoggingOff = true;

        protected Boolean m_bCompleted = false;
        public Boolean isCompleted { get { return m_bCompleted; } }
        protected Timer m_tmRetry;
        public String sFS { get { return m_sFS; } }
        public String sVS { get { return m_sVS; } }
        public String sCS { get { return m_sCS; } }
        public String sSC { get { return m_sSC; } }
        public String sUS { get { return m_sUS; } }
        public String sMS { get { return m_sMS; } }
        protected FS m_FS;
        public FS oFS { get { return m_FS; } }
        protected VS m_VS;
        public VS oVS { get { return m_VS; } }
        public string m_sSubLog;
        public string m_sWkul;
        public string m_sMemSize;
        public string m_sMemUsed;
        public string m_sPage;
        public string m_sFlags;
        public bool m_bMemoryError;

        protected DalneTo.BaseNode m_bn;

        /// <summary>
        /// These callbacks are shared by every handler. The complete and range callbacks below are
        /// kept per instance.
        /// </summary>
        private static Action<string, GenericMsg> s_actShowProgress = null;
        private static Action<string> s_actProgressDone = null;
        private static Action<string> s_actDiagnostic = null;
        private static Action s_actAuthenticationFailed = null;
        private Action m_actComplete = null;
        private Action m_actRange = null;
        /// <summary>
        /// When set, ConnectionHandler sends one wakeup before replaying the step and then clears
        /// it.
        /// </summary>
        protected Boolean bSendWakeup = false;

        public CommonHandling()
        {
        }

        #region Notification
        /// <summary>
        /// Replaces any earlier pair of callbacks. It does not add to them.
        /// </summary>
        public static void setProgress( Action<string, GenericMsg> actShow, Action<string> actDone )
        {
            s_actShowProgress = actShow;
            s_actProgressDone = actDone;
        }

        protected void ShowProgress( string sMsg, GenericMsg gm )
        {
            if ( s_actShowProgress != null )
            {
                s_actShowProgress.Invoke( sMsg, gm );
            }
        }

        /// <summary>
        /// Clears s_Running even when no callback is set, which frees the slot for the next
        /// handler. sReason is null on success and holds the error text otherwise.
        /// </summary>
        protected virtual void ProgressDone( string sReason = null )
        {
            if ( s_actProgressDone != null )
            {
                s_actProgressDone.Invoke( sReason );
            }
            s_Running = null;
        }

        public static void subscribeToDiagnostics( Action<string> act )
        {
            s_actDiagnostic += act;
        }

        public static void unsubscribeToDiagnostics( Action<string> act )
        {
            s_actDiagnostic -= act;
        }

        public static void FireDiagnostic( string sDiag )
        {
            // A diagnostic that arrives during an abort pushes the timer back a full 10 s. The
            // abort is therefore reported only after 10 s with no diagnostics.
            if ( s_bAborting )
            {
                StartAbortTimer();
            }
            if ( s_actDiagnostic != null )
            {
                s_actDiagnostic.Invoke( sDiag );
            }
        }

        public static void SubscribeToAuthFailed( Action act )
        {
            s_actAuthenticationFailed += act;
        }

        protected static void FireAuthenticationFailed()
        {
            if ( s_actAuthenticationFailed != null )
            {
                s_actAuthenticationFailed.Invoke();
            }
        }

        public void SubscribeToComplete( Action act )
        {
            m_actComplete += act;
        }

        public void UnsubscribeToComplete( Action act )
        {
            if ( m_actComplete != null )
            {
                m_actComplete -= act;
            }
        }

        public void ClearCompleteEvents()
        {
            m_actComplete = null;
        }

        /// <summary>
        /// Order matters here. s_NextAction is cleared first so no retry or reconnect replays the
        /// step. ProgressDone then frees s_Running before the complete subscribers run, so a
        /// subscriber can start another handler. If that handler's Run takes over closeWhenIdle,
        /// the disconnect below is skipped.
        /// </summary>
        protected void FireComplete()
        {
            s_NextAction = null;
            if ( m_bCloseWhenIdle )
            {
                CommsLib.Report( DbgLevel.DEBUG, m_sName, string.Format( "set closeWhenIdle for {0}", m_sName ) );
                closeWhenIdle = true;
                m_bCloseWhenIdle = false;
            }

            ProgressDone( null );
            if ( m_actComplete != null )
            {
                m_actComplete.Invoke();
            }
            if ( closeWhenIdle )
            {
                s_Command.Disconnect();
            }
        }

        public void SubscribeToRange( Action act )
        {
            m_actRange += act;
        }

        public void UnsubscribeToRange( Action act )
        {
            if ( m_actRange != null )
            {
                m_actRange -= act;
            }
        }

        protected void FireRange()
        {
            if ( m_actRange != null )
            {
                m_actRange.Invoke();
            }
        }
        #endregion

        /// <summary>
        /// Base start for every handler. Derived Run overloads must call it before anything else,
        /// because it claims s_Running, cancels an abort in progress and clears the reply texts and
        /// m_sError.
        /// </summary>
        protected virtual void Run()
        {
            s_Running = this;
            s_bAborting = false;
            m_bCompleted = false;
            if ( closeWhenIdle )
            {
                CommsLib.Report( DbgLevel.DEBUG, m_sName, string.Format( "disable close when Idle for {0}", m_sName ) );
                m_bCloseWhenIdle = true;
                closeWhenIdle = false;
            }
            Report( DbgLevel.TRACE, string.Format( "Starting {0}", m_sName ) );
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

        /// <summary>
        /// Called 1 s after OnCompleted sees a timed-out command. For example, with a retry count
        /// of 2 it resends twice, and a third timeout leaves m_nRetry at 0, so OnCompleted takes
        /// the FireComplete branch.
        /// </summary>
        protected virtual void RetryCb( object ob )
        {
            if ( s_NextCmd != null && m_nRetry > 0 && s_NextCmd.m_bTimedout )
            {
                CommsLib.Report( DbgLevel.INFO, s_NextCmd.sName, "Retry Timer" );
                m_nRetry--;
                if ( s_NextAction != null )
                {
                    s_NextAction();
                }
            }
            // The timer is one-shot, so only the reference needs dropping.
            m_tmRetry = null;
        }

        public Boolean isRunning()
        {
            return s_Running == this;
        }

        #region IObserver

        /// <summary>
        /// A timeout with retries left and a step to replay schedules RetryCb. A timeout with none
        /// left ends the handler through FireComplete. Other completions are left to the specific
        /// reply handler.
        /// </summary>
        void IObserver<GenericMsg>.OnCompleted()
        {
            String sName = (s_NextCmd == null) ? m_sName : s_NextCmd.sName;
            CommsLib.Report( DbgLevel.TRACE, sName, "Message completed" );
            if ( s_NextAction != null && s_NextCmd != null && m_nRetry > 0 && s_NextCmd.m_bTimedout )
            {
                m_tmRetry = new Timer( RetryCb, null, 1000, -1 );
            }
            else if ( s_NextCmd != null && s_NextCmd.m_bTimedout )
            {
                FireComplete();
                s_NextCmd = null;
            }
        }

        void IObserver<GenericMsg>.OnError( Exception error )
        {
            OnErrorHandling( error );
        }

        void IObserver<GenericMsg>.OnNext( GenericMsg value )
        {
            CommsLib.Report( DbgLevel.INFO, m_sName, string.Format( "{0} command received", value.sName ) );
        }

        /// <summary>
        /// While retries remain and authentication has not failed, the error only marks the command
        /// timed out, which lets OnCompleted's retry branch resend it. Otherwise the first flag
        /// set, in the order abort, no data, no reply, timeout and authentication failure, picks
        /// the text. For example, with no retries left and m_bNoReply set, the text is "Message X
        /// received 'NO REPLY'".
        /// </summary>
        virtual protected void OnErrorHandling( Exception Error )
        {
            String sName = (s_NextCmd == null) ? m_sName : s_NextCmd.sName;
            CommsLib.Report( DbgLevel.INFO, sName, Error.ToString() );
            if ( s_NextCmd != null && m_nRetry > 0 && !(s_NextCmd.m_bAuthenticationFailed) )
            {
                s_NextCmd.m_bTimedout = true;
                return;
            }
            String sError = "";
            bool bTest = false;
            // getCurrentMessage reads s_NextCmd, so the texts are built before it is cleared.
            if ( s_NextCmd != null )
            {
                if ( s_NextCmd.m_bAbort )
                {
                    sError = String.Format( "Message {0} was Aborted", getCurrentMessage() );
                }
                else if ( s_NextCmd.m_bNoData )
                {
                    sError = String.Format( "Message {0} received 'NO DATA'", getCurrentMessage() );
                }
                else if ( s_NextCmd.m_bNoReply )
                {
                    sError = String.Format( "Message {0} received 'NO REPLY'", getCurrentMessage() );
                }
                else if ( s_NextCmd.m_bTimedout )
                {
                    sError = String.Format( "Message {0} has Timed Out", getCurrentMessage() );
                }
                else if ( s_NextCmd.m_bAuthenticationFailed )
                {
                    sError = String.Format( "Message {0} has Failed Authentication - retesting...", getCurrentMessage() );
                    bTest = true;
                }
                s_NextCmd = null;
            }
            ProgressDone( sError );
            // Listeners to an authentication failure are notified only after ProgressDone has
            // released s_Running.
            if ( bTest )
            {
                FireAuthenticationFailed();
            }
        }
        #endregion

        protected void Report( DbgLevel lvl, String sMsg )
        {
            CommsLib.Report( lvl, m_sName, sMsg );
        }

        protected void resetRetry()
        {
            m_nRetry = s_ns.nRetry;
        }

        /// <summary>
        /// When the link is down, nothing is sent and false is returned. A connect is started
        /// instead, and ConnectionHandler replays s_NextAction once connected, so callers set
        /// s_NextAction before sending.
        /// </summary>
        protected Boolean sendCommand( GenericMsg cmd, int nTimeout )
        {
            Boolean bRet = false;
            if ( s_Command.getConnection().getStatus() != Ixmebex.HubHelper.ConnectionStatus.CONNECTED )
            {
                s_Command.SubscribeToConnection( ConnectionHandler );
                s_Command.ResetConnection();
                s_Command.Connect();
            }
            else
            {
                cmd.Subscribe( this );
                // Through a hub, an MDFTResp command gets extra time. For example, 3 s plus
                // m_nMdmTimeout 4 plus a node-store timeout of 5 gives 12 s. In direct mode the
                // argument is replaced by the node-store timeout.
                if ( !s_Command.isDirect() )
                {
                    if ( cmd is MDFTResp )
                    {
                        nTimeout += m_nMdmTimeout + s_ns.nTimeout;
                    }
                    CommsLib.Report( DbgLevel.DEBUG, s_Command.getConfig().getSummary(), String.Format( "Sending command {1} with timeout {0} seconds", nTimeout, cmd.sName ) );
                }
                else
                {
                    nTimeout = s_ns.nTimeout;
                }
                // Blocking delay in ms is the transceiver BLK value plus the comms delay in
                // seconds times 1000. For example, BLK 150 and 0.25 s give 400, and the cast drops
                // any fraction of a millisecond.
                s_Command.nBlockingDelay = getTcvrBlock() + (int) ( s_ns.decCommsDelay * 1000 );
                bRet = s_Command.sendCmd( cmd, nTimeout );
                s_NextCmd = cmd;
            }
            return bRet;
        }

        /// <summary>
        /// Other statuses are ignored and the subscription stays in place, so a later CONNECTED
        /// event still replays the step once and then unsubscribes.
        /// </summary>
        virtual protected void ConnectionHandler( Ixmebex.HubHelper.ConnectionStatus conn )
        {
            if ( conn == Ixmebex.HubHelper.ConnectionStatus.CONNECTED && s_NextAction != null )
            {
                if ( bSendWakeup )
                {
                    s_Command.sendWakeup();
                    bSendWakeup = false;
                }
                s_NextAction();
                s_Command.UnsubscribeToConnection( ConnectionHandler );
            }
        }

        /// <summary>
        /// Reads the BLK entry from the transceiver's comma-separated CS text. For example,
        /// "A1,BLK350" gives 350, while a missing or non-numeric entry keeps the default of 200.
        /// </summary>
        protected int getTcvrBlock()
        {
            String sBlk = getParam( s_ns.TransceiverCfg().m_sCS, ',', "BLK" );
            int nBlk = 200;
            int n;
            if ( !String.IsNullOrEmpty( sBlk ) )
            {
                if ( int.TryParse( sBlk, out n ) )
                {
                    nBlk = n;
                }
            }
            return nBlk;
        }

        /// <summary>
        /// Returns the text after the first token that starts with sSeek, or "" when none does. It
        /// matches on prefix, so with "TS" the token "TS12" gives "12".
        /// </summary>
        protected String getParam( string sParams, char sSplit, string sSeek )
        {
            String sRet = "";
            String[] sArray = sParams.Split( sSplit );
            foreach ( String s in sArray )
            {
                if ( s.StartsWith( sSeek ) )
                {
                    sRet = s.Substring( sSeek.Length );
                    break;
                }
            }
            return sRet;
        }

        /// <summary>
        /// Splits the text at its last '['. For example, "TS3,R12[E5]" leaves "TS3,R12" and moves
        /// "[E5]" into m_sDiag, which is then sent to the diagnostic subscribers.
        /// </summary>
        protected string stripDiag( string sParams )
        {
            string sRest = sParams;
            m_sDiag = "";
            int nIndex = sParams.LastIndexOf( '[' );
            if ( nIndex > -1 )
            {
                m_sDiag = sParams.Substring( nIndex );
                sRest = sParams.Substring( 0, nIndex );
            }
            if ( !String.IsNullOrEmpty( m_sDiag ) )
            {
                FireDiagnostic( m_sDiag );
            }
            return sRest;
        }

        /// <summary>
        /// Only replies through a hub carry a range. In direct mode the text is returned unchanged
        /// and m_sRange stays "".
        /// </summary>
        protected string stripRange( string sParams )
        {
            string sRest = sParams;
            m_sRange = "";
            if ( !s_Command.isDirect() )
            {
                string sRange = "";
                sRest = extractRange( sParams, out sRange );
                if ( !string.IsNullOrEmpty( sRange ) )
                {
                    m_sRange = sRange;
                    FireRange();
                }
            }
            return sRest;
        }

        /// <summary>
        /// Splits on , ; [ ] . / and takes the first token that is 'R' followed by a digit. For
        /// example, "TS3,R12" gives the range "12", converted by the node store, and returns "TS3,"
        /// with the trailing comma. With no such token, the text is cut before any "JX". Because it
        /// uses s_ns, SetConnection must have run.
        /// </summary>
        static public string extractRange( string sCmd, out string sRange )
        {
            string sRet = sCmd;
            sRange = "";
            string[] sArray = sCmd.Split( ",;[]./".ToArray() );
            foreach ( string s in sArray )
            {
                if ( s.Length > 1 && s[ 0 ] == 'R' && Char.IsDigit( s[ 1 ] ) )
                {
                    sRange = s.Substring( 1 );
                    sRet = sCmd.Substring( 0, sCmd.IndexOf( s ) );
                    break;
                }
            }
            if ( !String.IsNullOrEmpty( sRange ) )
            {
                int n;
                if ( int.TryParse( sRange, out n ) )
                {
                    sRange = s_ns.ConvertRange( n, null );
                }
            }
            else if ( sCmd.Contains( "JX" ) )
            {
                sRet = sCmd.Substring( 0, sCmd.IndexOf( "JX" ) );
            }
            return sRet;
        }

        /// <summary>
        /// Progress is shown after the send, so when the link is down the UI still shows the
        /// request while the connect is pending.
        /// </summary>
        virtual protected void getFS()
        {
            CommandFS cmd = CommandFS.getCommand( m_sAddress );
            cmd.setSpecificHandler( ProcessFS );
            sendCommand( cmd, m_nTimeout );
            ShowProgress( "Request FS", cmd );
        }

        /// <summary>
        /// Takes UID and address from the reply, so later commands use the address the device
        /// reports. The "Releasable" parameter is written only when a node is attached and the
        /// release text is non-empty. It returns false for any other message type.
        /// </summary>
        virtual protected bool ProcessFS( GenericMsg gm )
        {
            CommandFS oCmd = gm as CommandFS;
            Boolean bRet = false;
            if ( oCmd != null )
            {
                m_sUid = oCmd.m_sUID;
                m_sAddress = oCmd.m_sAddress;
                m_sParams = stripDiag( oCmd.m_sParams );
                m_sParams = stripRange( m_sParams );
                m_sFS = m_sParams.Trim( '\r' );
                m_FS = oCmd.FS;
                if ( m_bn != null && !string.IsNullOrEmpty(m_FS.sRelease) )
                {
                    m_bn.setParam( new BaseNodeParam( "Releasable", m_FS.sRelease ) );
                }
                bRet = true;
                OnFsComplete();
            }
            return bRet;
        }

        private Action m_actFsComplete;
        public void setFsComplete( Action act )
        {
            m_actFsComplete = act;
        }

        virtual protected void OnFsComplete()
        {
            if ( m_actFsComplete != null )
            {
                m_actFsComplete.Invoke();
            }
        }

        /// <summary>
        /// The handler is set before the send so the reply is routed to ProcessVS.
        /// </summary>
        virtual protected void getVS()
        {
            CommandVS cmd = CommandVS.getCommand( m_sAddress );
            cmd.setSpecificHandler( ProcessVS );
            ShowProgress( "Retrieving Volatile Settings", cmd );
            cmd.Subscribe( this );
            sendCommand( cmd, m_nTimeout );
        }

        /// <summary>
        /// A fresh VS object is built from each reply, so no decoded values carry over from an
        /// earlier read.
        /// </summary>
        virtual protected bool ProcessVS( GenericMsg gm )
        {
            bool bRet = false;
            CommandVS oCmd = gm as CommandVS;
            if ( oCmd != null )
            {
                bRet = true;
                m_sParams = stripDiag( oCmd.m_sParams );
                m_sParams = stripRange( m_sParams );
                m_sVS = m_sParams.Trim( '\r' );
                m_VS = new VS("");
                m_VS.DecodeString(m_sParams);
                OnVsComplete();
            }
            return bRet;
        }

        private Action m_actVsComplete;
        public void setVsComplete( Action act )
        {
            m_actVsComplete = act;
        }

        virtual protected void OnVsComplete()
        {
            if ( m_actVsComplete != null )
            {
                m_actVsComplete.Invoke();
            }
        }

        /// <summary>
        /// actNext is stored for ProcessDasCal, which continues with it once the device confirms
        /// OFF.
        /// </summary>
        protected void setDasOff( Action actNext )
        {
            CommandDasCal cmd = CommandDasCal.getCommand( "OFF" );
            cmd.Subscribe( this );
            cmd.setSpecificHandler( ProcessDasCal );
            ShowProgress( "Ensure DASCAL is OFF", cmd );
            sendCommand( cmd, m_nTimeout );
            s_NextAction = actNext;
        }

        /// <summary>
        /// A reply in any mode other than "OFF" is accepted but starts no further step. With no
        /// step stored, confirming OFF ends the handler through ProgressDone.
        /// </summary>
        virtual protected bool ProcessDasCal( GenericMsg gm )
        {
            bool bRet = false;
            CommandDasCal cmd = gm as CommandDasCal;
            if ( cmd != null )
            {
                bRet = true;
                if ( cmd.m_sMode == "OFF" )
                {
                    if ( s_NextAction != null )
                    {
                        s_NextAction();
                    }
                    else
                    {
                        ProgressDone();
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// MinValue marks the device time as unknown. The next-log time, jitter and period values
        /// are left unchanged.
        /// </summary>
        protected void resetLogParams()
        {
            m_dtCurrentTime = DateTime.MinValue;
            m_sCurrentTime = "";
            m_sNextLog = "";
            m_sJitter = "";
            m_sLogPeriodReturned = "";
        }

        /// <summary>
        /// A NO_REPLY or NO_DATA reply sets m_sError but finishes only when no retries remain, and
        /// returns false otherwise. A real reply stores parsed times as "dd/MM/yy HH:mm:ss" and
        /// falls back to the raw text when parsing fails. For example, a log period of 00:00:00
        /// sets m_bLoggingOff and 00:15:00 clears it.
        /// </summary>
        protected bool ProcessSTAT( GenericMsg gm )
        {
            bool bRet = false;
            CommandSLOG cmd = gm as CommandSLOG;
            if ( cmd != null )
            {
                if ( cmd.m_sData.Contains( "NO_REPLY" ) || cmd.m_sData.Contains( "NO_DATA" ) )
                {
                    m_sError = "Failed to get Response";
                    if ( m_nRetry == 0 )
                    {
                        bRet = true;
                        OnStatComplete();
                    }
                }
                else
                {
                    bRet = true;
                    DateTime dt;
                    // Only the current time is checked for empty before conversion. The next-log
                    // text goes straight to the converter.
                    if ( !string.IsNullOrEmpty( cmd.m_sCurrentTime ) && MDFTResp.ConvertStringToDT( cmd.m_sCurrentTime, out dt ) )
                    {
                        m_dtCurrentTime = dt;
                        m_sCurrentTime = m_dtCurrentTime.ToString( "dd/MM/yy HH:mm:ss" );
                    }
                    else
                    {
                        m_sCurrentTime = cmd.m_sCurrentTime;
                    }
                    if ( MDFTResp.ConvertStringToDT( cmd.m_sNextLog, out dt ) )
                    {
                        m_dtNextLog = dt;
                        m_sNextLog = m_dtNextLog.ToString( "dd/MM/yy HH:mm:ss" );
                    }
                    else
                    {
                        m_sNextLog = cmd.m_sNextLog;
                    }
                    TimeSpan ts = new TimeSpan();
                    if ( MDFTResp.ConvertStringToTS( cmd.m_sJitter, out ts ) )
                    {
                        m_sJitter = ts.ToString();
                        m_tsJitter = ts;
                    }
                    else
                    {
                        m_sJitter = cmd.m_sJitter;
                    }
                    if ( MDFTResp.ConvertStringToTS( cmd.m_sLogPeriod, out ts ) )
                    {
                        m_sLogPeriodReturned = ts.ToString();
                        m_tsLogPeriod = ts;
                        m_bLoggingOff = (ts.TotalSeconds < 5);
                    }
                    // The sub-log text and span are stored only when the span parses, so a bad
                    // value keeps the previous one.
                    if ( MDFTResp.ConvertStringToTS( cmd.m_sSubLog, out ts ) )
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
            return bRet;
        }

        private Action m_actStatComplete;
        public void setStatComplete( Action act )
        {
            m_actStatComplete = act;
        }

        /// <summary>
        /// Subscribers run before ProgressDone, which reports m_sError. That text is "" after a
        /// clean reply, because Run cleared it.
        /// </summary>
        virtual protected void OnStatComplete()
        {
            if ( m_actStatComplete != null )
            {
                m_actStatComplete.Invoke();
            }
            ProgressDone( m_sError );
        }
        /// <summary>
        /// For each comma token of m_sParams, the text that was sent, a substring match in the
        /// reply is required. The first missing token stops the check and names it in m_sError.
        /// </summary>
        private bool CheckCfgResponse( string sParams, string sExp )        // returns whether all params sent appear in response, unless exp details given
        {
            Boolean bOk = true;
            if ( sExp == "" || sExp == "?" )
            {
                String[] sParamArray = m_sParams.Split( ',' );
                foreach ( String sParam in sParamArray )
                {
                    bOk = sParams.Contains( sParam );
                    if ( !bOk )
                    {
                        m_sError = string.Format( "Parameter does not match {0}", sParam );
                        break;
                    }
                }
            }
            else
            {
                bOk = s_ns.CompareParameters( sExp, sParams, ref m_sError );
            }
            return bOk;
        }
    }

    /// <summary>
    /// Sets a node's telemetry scheme by sending an MS command with a TS value and reads back the
    /// scheme the device reports.
    /// </summary>
    public class SetTelemetry : CommonHandling
    {
        /// <summary>
        /// True only when the reply carried a TS value that parses as a number.
        /// </summary>
        public Boolean m_bSetOk = false;

        public SetTelemetry()
            : base()
        {
            m_sName = "Set Telemetry";
        }

        protected override void Abort()
        {
        }

        /// <summary>
        /// Base Run must come first: it resets shared state before the node, address, timeout and
        /// "TS{n}" text are set, so nTS 2 gives "TS2". Retries are loaded before the first send.
        /// </summary>
        public void Run( BaseNode bn, int nTS )
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect( s_ns.getConnectedDevice() == enumConnectionType.COMMS_HUB );
            m_nTimeout = s_ns.getTimeout();
            m_sParams = string.Format( "TS{0}", nTS );
            m_bSetOk = false;

            resetRetry();

            setMS();
        }

        private void setMS()
        {
            // Stored as s_NextAction so a retry or a reconnect resends the same MS command.
            s_NextAction = setMS;
            CommandMS cmd = CommandMS.getCommand( m_bn.getAddress(), m_sParams, true );
            cmd.setSpecificHandler( ProcessMS );
            ShowProgress( "Setting Telemetry", cmd );
            cmd.Subscribe( this );
            sendCommand( cmd, m_nTimeout );
        }

        /// <summary>
        /// For example, a hub reply "TS2,R12[E1]" fires "[E1]" as a diagnostic and "12" as the
        /// range, leaves "TS2,", and getParam yields "2". That value is then stored in the node's
        /// NodeTest, which is created if absent.
        /// </summary>
        private Boolean ProcessMS( GenericMsg gm )
        {
            Boolean bRet = false;
            CommandMS oCmd = gm as CommandMS;
            if ( oCmd != null )
            {
                bRet = true;
                m_sParams = stripDiag( oCmd.m_sParams );
                m_sParams = stripRange( m_sParams );
                // The TS value is read from the stripped text. The two strip calls above also
                // fire the diagnostic and range events.
                m_sParams = getParam( m_sParams, ',', "TS" );
                // An empty result means the reply had no TS token. The handler still completes,
                // with m_bSetOk false.
                if ( !String.IsNullOrEmpty( m_sParams ) )
                {
                    CommsLib.Report( DbgLevel.INFO, "Set Telemetry Scheme", string.Format( "Telemetry Scheme now {0}", m_sParams ) );
                    if ( m_bn.m_Test == null )
                    {
                        m_bn.m_Test = new NodeTest();
                    }
                    int n = 0;
                    if ( Int32.TryParse( m_sParams, out n ) )
                    {
                        m_bn.m_Test.m_nTS = n;
                        m_bSetOk = true;
                    }
                }
                // Runs whether or not the value parsed, so callers check m_bSetOk to learn the
                // outcome.
                FireComplete();
            }
            return bRet;
        }
    }
}
