/*
 * Serves as the base for text request/response messages. A subclass fills m_lsRegEx with ParamSet
 * patterns in InitCommandResponses. getCommand builds those patterns when needed and asks the
 * subclass for the command text, then ParseMsg tries each incoming line against them and hands a
 * match to SetParams. The static s_CurrentMsg tracks one waiting message at a time: StartTimer
 * sets it and StopTimer clears it, and the shared timer callback and the NO_REPLY, NO_DATA, FAILED
 * and auth-failure handlers act on it. Subscribers get OnNext from Notify, OnError for failures,
 * then OnCompleted from Completed, which also clears the observers and the patterns so the next
 * getCommand rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;
using Ixmebex.HubHelper;
using Ixmebex.HubComms;


namespace Ixmebex.CommsLib6G
{
    public abstract class GenericMsg : IObservable<GenericMsg>
    {
        /// <summary>
        /// Optional hook called by Notify; returning true means the message was handled there, so
        /// observers get no OnNext and Completed runs at once.
        /// </summary>
        public delegate bool ProcessMessageHandler(GenericMsg gm);
        public delegate void SendCmdDelegate(string sCmd);

        /// <summary>
        /// Response patterns tried in list order by ParseMsg; rebuilt by Initialise and emptied by
        /// Completed, and an empty list makes isParsing false.
        /// </summary>
        protected List<ParamSet> m_lsRegEx = new List<ParamSet>();
        protected string m_sDescription = "";
        protected string m_sName = "";
        /// <summary>
        /// Used by CreateChecksum to turn text into bytes; characters outside ASCII become '?'
        /// bytes.
        /// </summary>
        protected ASCIIEncoding m_enc = new ASCIIEncoding();
        /// <summary>
        /// Holds the last Diag text taken by HandleNoDataOrReply; StartTimer and Completed do not
        /// reset it.
        /// </summary>
        public string m_sDiagnostics = "";

        /// <summary>
        /// One timer per instance, created disarmed; StartTimer arms it as a one-shot for nTimer
        /// ms. Its callback is static and ignores its state, so when it fires it acts on whichever
        /// message is s_CurrentMsg, not necessarily this one.
        /// </summary>
        private Timer m_tm = new Timer(MsgTimeout, null, Timeout.Infinite, Timeout.Infinite);
        /// <summary>
        /// Set by Initialise and cleared by Completed, so a getCommand after completion rebuilds
        /// the patterns.
        /// </summary>
        private bool m_bInitialised = false;

        protected IComms6G m_Comms;


        public string m_sAddress;
        public string m_sParams;

        /// <summary>
        /// Outcome flags, all reset by StartTimer; m_bNotifying is set by Notify and stays set
        /// until the next StartTimer.
        /// </summary>
        public bool m_bNoReply;
        public bool m_bNoData;
        public bool m_bTimedout;
        public bool m_bAbort;
        public bool m_bNotifying;
        public bool m_bAuthenticationFailed;
        protected bool m_bComplete;

        /// <summary>
        /// Shared by every message type; setWakeup replaces it for all instances.
        /// </summary>
        protected static string s_sWakeupValue = "1";
        /// <summary>
        /// Process-wide slot for the one message awaiting a reply; StopTimer clears it only if it
        /// still points at the stopping message.
        /// </summary>
        private static GenericMsg s_CurrentMsg = null;

        protected ProcessMessageHandler m_ProcessMsg = null;



        protected GenericMsg() 
        { 
        }

        public void setSpecificHandler(ProcessMessageHandler pm)
        {
            this.m_ProcessMsg = pm;
        }

        public void clearSpecificHandler()
        {
            this.m_ProcessMsg = null;
        }



        protected abstract void InitCommandResponses();
        protected abstract bool SetParams(ParamSet ps);
        protected abstract string PrepareCommand(bool bDirect);

        /// <summary>
        /// Timeout in milliseconds for the next StartTimer; zero or less leaves the timer unarmed.
        /// StopTimer resets it to 0, so it must be set again before each new wait.
        /// </summary>
        public int nTimer = 0;

        /// <summary>
        /// Stores the link for subclasses, builds the patterns on first use or after Completed,
        /// then passes bDirect unchanged to PrepareCommand.
        /// </summary>
        public string getCommand(bool bDirect,IComms6G cw)
        {
            m_Comms = cw;
            if (!m_bInitialised)
            {
                Initialise();
            }

            return PrepareCommand(bDirect);
        }

        public string sName
        {
            get { return this.m_sName; }
        }

        public static void setWakeup(string s)
        {
            s_sWakeupValue = s;
        }




        /// <summary>
        /// Returns the message currently awaiting a reply, or null when none is.
        /// </summary>
        public static GenericMsg isBusy()
        {
            return s_CurrentMsg;
        }

        /// <summary>
        /// Skipped while the message is notifying, so a result already being delivered is not
        /// turned into a timeout. Otherwise sets m_bTimedout, sends OnError, then calls Completed,
        /// which stops the timer and clears the observers and patterns.
        /// </summary>
        protected static void MsgTimeout(object state)
        {
            // Reached on a thread-pool thread. s_CurrentMsg may change or become null at any time,
            // so it is read once and only the local copy is used.
            GenericMsg msg = s_CurrentMsg;
            CommsLib.Report(DbgLevel.DbgInfo3, "GenericMsg", string.Format("{0} message timed out ({1})", msg != null ? msg.sName : "no Msg", DateTime.UtcNow.ToString("mm:ss")));
            if (msg != null)
            {
                CommsLib.Report(DbgLevel.DbgInfo3, "GenericMsg", string.Format("Notifying is {0}", msg.m_bNotifying));
            }
            if (msg != null && !msg.m_bNotifying)
            {
                msg.m_bTimedout = true;
                msg.OnError(new GenericMsgTimeoutException(msg, "Timed Out"));
                try
                {
                    CommsLib.Report(DbgLevel.DbgInfo3, msg.sName, string.Format("{0} message timed out", DateTime.UtcNow.ToString("mm:ss")));
                    msg.Completed();
                }
                catch (Exception) 
                {
                    // The object was deleted in OnError
                }
            }
        }

        /// <summary>
        /// Same sequence as MsgTimeout for an FL authentication reply, reading the static field at
        /// each step rather than a local copy.
        /// </summary>
        protected static void MsgAuthFailed()
        {
            CommsLib.Report(DbgLevel.DbgInfo3, "GenericMsg", string.Format("{0} Authentication Error ({1})", s_CurrentMsg != null ? s_CurrentMsg.sName : "no Msg", DateTime.UtcNow.ToString("mm:ss")));
            if (s_CurrentMsg != null)
            {
                CommsLib.Report(DbgLevel.DbgInfo3, "GenericMsg", string.Format("Notifying is {0}", s_CurrentMsg.m_bNotifying));
            }
            if (s_CurrentMsg != null && !s_CurrentMsg.m_bNotifying)
            {
                s_CurrentMsg.m_bAuthenticationFailed = true;
                s_CurrentMsg.OnError(new GenericMsgAuthenticationException(s_CurrentMsg, "Authentication Failed"));
                try
                {
                    CommsLib.Report(DbgLevel.DbgInfo3, s_CurrentMsg.sName, string.Format("{0} Authentication Failed", DateTime.UtcNow.ToString("mm:ss")));
                    s_CurrentMsg.Completed();
                }
                catch (Exception)
                {
                    // The object was deleted in OnError
                }
            }
        }

        /// <summary>
        /// Unlike the timeout and auth paths, this does not check m_bNotifying before raising the
        /// error and completing.
        /// </summary>
        protected static void MsgNoReply()
        {
            if (s_CurrentMsg != null)
            {
                s_CurrentMsg.m_bNoReply = true;
                s_CurrentMsg.OnError(new GenericMsgNoReplyException(s_CurrentMsg, "No Reply"));
                try
                {
                    CommsLib.Report(DbgLevel.DbgInfo1, s_CurrentMsg.sName, string.Format("{0} message NO_REPLY", DateTime.UtcNow.ToString("mm:ss")));
                    s_CurrentMsg.Completed();
                }
                catch (Exception)
                {
                    // The object was deleted in OnError
                }
            }
        }

        /// <summary>
        /// Serves both NO_DATA and FAILED replies: sets m_bNoData, raises GenericMsgNoDataException
        /// to observers, then completes the message.
        /// </summary>
        protected static void MsgNoData()
        {
            if (s_CurrentMsg != null)
            {
                s_CurrentMsg.m_bNoData = true;
                s_CurrentMsg.OnError(new GenericMsgNoDataException(s_CurrentMsg, "No Data"));
                try
                {
                    CommsLib.Report(DbgLevel.DbgInfo1, s_CurrentMsg.sName, "message NO_DATA");
                    s_CurrentMsg.Completed();
                }
                catch (Exception)
                {
                    // The object was deleted in OnError
                }
            }
        }

        /// <summary>
        /// Dispatches on parameter names only, not on captured values, so a set that contains a
        /// NoReply, NoData, Failed or AuthFailed entry triggers its handler even when that group
        /// captured nothing. The handlers act on s_CurrentMsg, not on this instance. The loop stops
        /// at the first marker, so a Diag entry is stored only if it comes before the marker; the
        /// Init sets in this class list Diag last. Returns true when a marker was dispatched.
        /// </summary>
        protected bool HandleNoDataOrReply(ParamSet ps)
        {
            bool bFound = false;

            foreach (ParseCfgParam cfg in ps.m_lsParams)
            {
                switch (cfg.m_sName)
                {
                    case "NoReply":
                        MsgNoReply();
                        bFound = true;
                        break;
                    case "NoData":
                        MsgNoData();
                        bFound = true;
                        break;
                    case "Failed":
                        MsgNoData();    // Same as NoData
                        bFound = true;
                        break;
                    case "AuthFailed":
                        MsgAuthFailed();
                        bFound = true;
                        break;
                    case "Diag":
                        m_sDiagnostics = cfg.sValue;
                        break;
                }

                if (bFound)
                {
                    break;
                }
            }

            return bFound;
        }

        /// <summary>
        /// Logs under this message's name; subclasses may override it to redirect.
        /// </summary>
        protected virtual void Report(DbgLevel lvl, string sMsg)
        {
            CommsLib.Report(lvl, m_sName, sMsg);
        }

        /// <summary>
        /// Resets every outcome flag, makes this the current message (replacing any other), and
        /// arms the one-shot timer only when nTimer &gt; 0. For example, nTimer = 5000 fires
        /// MsgTimeout once after 5 s unless StopTimer runs first.
        /// </summary>
        public void StartTimer()
        {
            m_bComplete = false;
            m_bNoData = false;
            m_bNoReply = false;
            m_bTimedout = false;
            m_bAbort = false;
            m_bNotifying = false;
            m_bAuthenticationFailed = false;

            if (s_CurrentMsg != this)
            {
                Report(DbgLevel.DbgInfo3, string.Format("Setting current message to : {0}",sName ));
                s_CurrentMsg = this;
            }

            if (nTimer > 0)
            {
                this.m_tm.Change(nTimer, Timeout.Infinite);
            }
         }

        /// <summary>
        /// Zeroing nTimer means a later StartTimer, such as the restart in ParseMsg, does not rearm
        /// until nTimer is set again.
        /// </summary>
        public virtual void StopTimer()
        {
            nTimer = 0; 
            this.m_tm.Change(Timeout.Infinite, Timeout.Infinite);
            Report(DbgLevel.DbgInfo3, string.Format("{0}: timer stopped", this.sName));

            if (s_CurrentMsg == this)
            {
                s_CurrentMsg = null;
            }
        }

        /// <summary>
        /// The guard keeps repeated calls from adding duplicate patterns; the list is emptied
        /// before InitCommandResponses adds the subclass's sets.
        /// </summary>
        protected void Initialise()
        {
            if (!m_bInitialised)
            {
                if (m_lsRegEx != null)
                {
                    m_lsRegEx.Clear();
                }
                else
                {
                    m_lsRegEx = new List<ParamSet>();
                }
            
                InitCommandResponses();
                Report(DbgLevel.DbgInfo3, string.Format("Initialised {0} regex",m_lsRegEx.Count));
                m_bInitialised = true;
            }
        }

        /// <summary>
        /// Default gives no follow-up prompt; subclasses may return text to send again.
        /// </summary>
        public virtual string RePrompt(bool bDirect)
        {
            return null;
        }


        /// <summary>
        /// Registers four failure patterns for sCmd, in the order NO_REPLY, NO_DATA, FAILED, auth
        /// failure. With sCmd "RD", "&gt;RD:12,NO_REPLY" matches with Address 12. sCmd goes into
        /// the regex unescaped, so any regex metacharacters in it act as pattern syntax.
        /// </summary>
        protected void InitNoReply(string sCmd)
        {
           ParamSet ps = new ParamSet(string.Format(">{0}:(?<Address>[0-9]+),(?<NoReply>NO_REPLY)(?<Diag>.*)?", sCmd),"No Reply Response");

           ps.m_lsParams.Add(new ParseCfgParam("Address"));
           ps.m_lsParams.Add(new ParseCfgParam("NoReply"));
           ps.m_lsParams.Add(new ParseCfgParam("Diag"));

           m_lsRegEx.Add(ps);

           InitNoData(sCmd);
           InitFailed(sCmd);
           InitAuthFail(sCmd);
        }


        protected void InitNoData(string sCmd)
        {
            ParamSet ps = new ParamSet(string.Format(">{0}:(?<Address>[0-9]+),(?<NoData>NO_DATA)(?<Diag>.*)?", sCmd), "No Data Response");
            
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("NoData"));
            ps.m_lsParams.Add(new ParseCfgParam("Diag"));

            m_lsRegEx.Add(ps);
        }

        /// <summary>
        /// The address part is optional here, so both "&gt;RD:FAILED" and "&gt;RD:3,FAILED" match.
        /// </summary>
        protected void InitFailed(string sCmd)
        {
            ParamSet ps = new ParamSet(string.Format(">{0}:((?<Address>[0-9]+),)?(?<Failed>FAILED)(?<Diag>.*)?", sCmd), "Failed Response");

            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Failed"));
            ps.m_lsParams.Add(new ParseCfgParam("Diag"));

            m_lsRegEx.Add(ps);
        }

        /// <summary>
        /// Matches FL followed by uppercase hex digits, such as "&gt;RD:FL1A"; only AuthFailed is
        /// captured.
        /// </summary>
        protected void InitAuthFail(string sCmd)
        {
            ParamSet ps = new ParamSet(string.Format(">{0}:FL(?<AuthFailed>[0-9A-F]+)", sCmd), "No Data Response");

            ps.m_lsParams.Add(new ParseCfgParam("AuthFailed"));

            m_lsRegEx.Add(ps);
        }

        /// <summary>
        /// Sets the flag directly without running Completed, so observers are not told and the
        /// patterns stay loaded.
        /// </summary>
        public void setComplete(bool bSet)
        {
            this.m_bComplete = bSet;
        }

        public bool isComplete()
        {
            return this.m_bComplete;
        }

        /// <summary>
        /// True while patterns are loaded, that is, after initialisation and before Completed.
        /// </summary>
        public bool isParsing
        {
            get { return m_lsRegEx.Count > 0; }
        }

        /// <summary>
        /// Takes the first set in list order whose regex matches. Each match goes through
        /// ParseCmds, and when any group captured it goes to SetParams, so the last match's
        /// SetParams result decides bFound. On success, stores the whole trimmed line in m_sParams
        /// and the set's description in m_sDescription.
        /// </summary>
        public virtual bool ParseMsg(string sMsg)
        {
            bool bFound = false;

            MatchCollection mc = null;
            // Some boards send the response terminated with multiple cr/lfs.

            sMsg = sMsg.TrimStart('\n');

            foreach (ParamSet ps in m_lsRegEx)
            {
                if (ps.m_RegEx.IsMatch(sMsg))
                {
                    mc = ps.m_RegEx.Matches(sMsg);

                    // We only want to send the message which was intended for us.
                    foreach (Match m in mc)
                    {
                        if (ps.ParseCmds(m))
                        {
                            m_sParams = sMsg;
                            bFound = SetParams(ps);
                        }
                    }

                    // If a set's regex matched but SetParams returned false, the search goes on to
                    // later sets.
                    if (bFound)
                    {
                        // A matching reply stops the timeout.
                        bFound = true;
                        StopTimer();
                        m_sDescription = ps.ToString();

                        break;
                    }

                }
            }

            // No set accepted the line, so the wait restarts with the full nTimer and all outcome
            // flags are cleared again. The Count check keeps a completed message, whose patterns
            // were cleared, from rearming.
            if (!bFound && m_lsRegEx.Count > 0)
            {
                Report(DbgLevel.DbgInfo3, string.Format("Restarting timer: '{0}'", sMsg));
                StartTimer();
            }
            else
            {
            }

            return bFound;
        }

        /// <summary>
        /// Returns the description of the last set that matched, or empty before any match.
        /// </summary>
        public override string ToString()
        {
            return m_sDescription;
        }

        public virtual string TranslateData()
        {
            return "";
        }

        /// <summary>
        /// Sums the ASCII byte values into 16 bits, wrapping in the default unchecked context. For
        /// example, "AB" gives 65 + 66 = 131, and empty input gives 0.
        /// </summary>
        protected virtual UInt16 CreateChecksum(string sMsg)
        {
            UInt16 nCs = 0;
            byte[] bytes = m_enc.GetBytes(sMsg);

            foreach (byte b in bytes)
            {
                nCs += b;
            }

            return nCs;
        }

        /// <summary>
        /// Defaults for text-only messages; subclasses that take binary data override both.
        /// </summary>
        public virtual bool isBinaryReceiver() { return false; }
        public virtual bool ReceiveBinary(byte b) { return false; }


        #region Observable implementation IObservable<GenericMsg>

        /// <summary>
        /// Subscribers for this message; Completed clears them, so a subscription lasts for one
        /// exchange.
        /// </summary>
        private List<IObserver<GenericMsg>> observers = new List<IObserver<GenericMsg>>();

        /// <summary>
        /// Adds the observer only once even if it subscribes repeatedly, but every call returns a
        /// new Unsubscriber for it.
        /// </summary>
        public IDisposable Subscribe(IObserver<GenericMsg> observer)
        {
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }

            return new Unsubscriber(observers, observer);
        }

        /// <summary>
        /// Dispose removes the observer only if it is still in the shared list, so a second
        /// Dispose, or one after Completed, does nothing.
        /// </summary>
        private class Unsubscriber : IDisposable
        {
            private List<IObserver<GenericMsg>> _observers;
            private IObserver<GenericMsg> _observer;

            public Unsubscriber(List<IObserver<GenericMsg>> observers, IObserver<GenericMsg> observer)
            {
                _observers = observers;
                _observer = observer;
            }

            public void Dispose()
            {
                if (_observer != null)
                {
                    if (_observers.Contains(_observer))
                    {
                        _observers.Remove(_observer);
                    }
                }
            }
        }

        /// <summary>
        /// Delivers the error in subscription order. An exception from any observer, including one
        /// that changes the list during the loop, stops delivery to the rest and is only logged.
        /// </summary>
        protected virtual void OnError(Exception e)
        {
            try
            {
                foreach (var observer in observers)
                {
                   observer.OnError(e);
                }
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DbgInfo1, m_sName, string.Format("OnError fired after object completed ({0})", ex.ToString()));
            }
        }

        /// <summary>
        /// m_bNotifying is set before delivery and blocks later timeout and auth-failure errors for
        /// this message. If the specific handler returns true the message completes at once;
        /// otherwise observers get OnNext and completion waits for a later call.
        /// </summary>
        protected virtual void Notify()
        {
            try
            {
                m_bNotifying = true;
                CommsLib.Report(DbgLevel.DbgInfo3, m_sName, "Notified");

                bool bHandled = false;

                if (m_ProcessMsg != null)
                {
                    bHandled = m_ProcessMsg(this);
                }

                if (!bHandled)
                {
                    foreach (var observer in observers)
                    {
                        observer.OnNext(this);  
                    }
                }
                else
                {
                    Completed();
                }
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DbgInfo1, m_sName, string.Format("Notification fired after object completed ({0})",ex.ToString()));
            }
        }

        /// <summary>
        /// Runs once per exchange, guarded by m_bComplete. The pattern reset after the try still
        /// runs if an observer throws, so the next getCommand always rebuilds.
        /// </summary>
        protected virtual void Completed()
        {
            if (!m_bComplete)
            {
                m_bComplete = true;
                StopTimer();

                CommsLib.Report(DbgLevel.DbgInfo3, m_sName, "Completed");

                try
                {
                    foreach (var observer in observers)
                    {
                        observer.OnCompleted();
                    }

                    if (observers != null)
                    {
                        observers.Clear();
                    }
                }
                catch (Exception ex)
                {
                    // observer is deleted during the management of the completed message
                    // which is fine.
                    CommsLib.Report(DbgLevel.DbgInfo1,m_sName, string.Format("message deleted during during message completion ({0})",ex.ToString()));
                }

                m_bInitialised = false;
                CommsLib.Report(DbgLevel.DbgInfo3, m_sName, "RegEx now clear");
                m_lsRegEx.Clear();
            }
        }

        #endregion
    }

}
