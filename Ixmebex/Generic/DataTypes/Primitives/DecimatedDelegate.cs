using System;
using System.Collections.Generic;
using System.Diagnostics; //used for stopwatch
using System.Linq;
using System.Threading;
using System.Windows.Forms; //used as a secondary thread to thraw a dialogue not linked to the current window
using Ixmebex.Helpers;

namespace Ixmebex.Generic.DataTypes.Primitives
{
    /// <summary>
    /// Used internally to store information the on a per subscriber level
    /// </summary>
    [Serializable]
    class EventInfo  
    {
        /// <summary>
        /// Set only on clones made by CloneWithoutStopwatch. It points back to the table entry so
        /// that Unsubscribe also reaches the live delegate list.
        /// </summary>
        public EventInfo OriginalEventInfo;

        /// <summary>
        /// Event that will be fired to the subscriber
        /// </summary>
        public BaseDelegate Event_Fire;
        /// <summary>
        /// Whether or not this will be sent asynchronously
        /// </summary>
        public bool FireAsync;
        /// <summary>
        /// Minimum interval between firings to this subscriber
        /// </summary>
        public Int64 MinFireIntervalMS;

        /// <summary>
        /// Constructor for use when used by EventDecimator.Subscribe function
        /// </summary>
        public EventInfo()
        {

        }

        /// <summary>
        /// Stopwatch used internally to determine if firing is allowed
        /// </summary>
        private readonly Stopwatch m_StopWatch;

        /// <summary>
        /// Constructor for use by EventDecimator.Subscribe function
        /// </summary>
        public EventInfo(BaseDelegate eh, Int64 nMinFireIntervalMS, bool bFireAsync)
        {
            FireAsync = bFireAsync;
            Event_Fire = null; // clear all existing subscriptions
            MinFireIntervalMS = nMinFireIntervalMS;
            // The stopwatch starts at subscription, so a new entry first fires only after
            // MinFireIntervalMS has passed, unless the interval is 0.
            m_StopWatch = new Stopwatch();
            m_StopWatch.Start();
            Event_Fire += eh; // add in the current one
        }

        /// <summary>
        /// Returns the stopwatch so that it can be kept up to date for each subscriber
        ///
        /// Even if the event info is cloned or added back into another dictionary the stopwatch reference will always
        /// deal with the same stopwatch instance
        /// </summary>
        public Stopwatch StopWatch
        {
            get { return m_StopWatch; }
        }

        /// <summary>
        /// Returns a new EventInfo instance that is independed of the original
        /// This is basically a "Copy" but calling it copy causes ambiguity
        /// </summary>
        /// <returns></returns>
        public EventInfo CloneWithoutStopwatch()
        {
            // The clone's StopWatch stays null; only entries held in the firing table are timed.
            EventInfo ei = new EventInfo(); // don't us "this" as it will initialize the new object with the old stopwatch

            ei.MinFireIntervalMS = MinFireIntervalMS;
            ei.FireAsync = FireAsync;

            if (Event_Fire != null)
            {
                //Copy the delegates but don't do a Event_Fire = Event_Fire
                //otherwise the object being copied will reference a delegate being shared across multiple objects
                //so if this operation subscribes or unsubscribes it will effect the other object
                Delegate[] da = Event_Fire.GetInvocationList();
                foreach (Delegate d in da)
                {
                    BaseDelegate bd = (BaseDelegate)d;
                    ei.Event_Fire += bd;
                }
            }
            else
            {
                ei.Event_Fire = null;
            }

            // Lets a failing subscriber be removed from the live entry, not just from this
            // per-firing copy.
            ei.OriginalEventInfo = this;

            return ei;
        }

        /// <summary>
        /// Unsubscribes
        /// </summary>
        /// <param name="eh"></param>
        public void Unsubscribe(BaseDelegate eh)
        {
            this.Event_Fire -= eh;
            // Removing from the original as well means the subscriber is not called again on later
            // firings.
            this.OriginalEventInfo.Event_Fire -= eh;
        }
    }

    /// <summary>
    /// Used internally to store data used when firing a subscriber
    /// </summary>
    class FireInfo
    {
        /// <summary>
        /// Bundles everything one subscriber call needs into a single object, as
        /// ParameterizedThreadStart takes only one argument.
        /// </summary>
        public FireInfo(BaseDelegate del, object sender, EventArgs eventArgs, EventInfo ei)
        {
            m_del = del;
            m_sender = sender;
            m_eventArgs = eventArgs;
            m_ei = ei;
        }

        public BaseDelegate Delegate
        {
            get
            {
                return m_del;
            }
        }
        public object Sender
        {
            get
            {
                return m_sender;
            }
        }
        public EventArgs Eventargs
        {
            get
            {
                return m_eventArgs;
            }
        }
        public void GetEventInfo(ref EventInfo eventInfo)
        {
            eventInfo = m_ei;
        }

        private readonly BaseDelegate m_del;
        private readonly object m_sender;
        private readonly EventArgs m_eventArgs;
        private readonly EventInfo m_ei;
    }

    /// <summary>
    /// Acts like a normal delegate but allows select regulating of the minimum firing interval for the subscribed delegates.
    /// 
    /// Can confirmingly cope with slow users (or firers?) but still keep a "real-time" feel for the event subscribers.
    /// </summary>
    [Serializable]
    public class DecimatedDelegate
    {
        /// <summary>
        /// The textual representation only used for debugging purposes
        /// </summary>
        public string DelegateName
        {
            get
            {
                return m_DelegateName;
            }
            set
            {
                m_DelegateName = value;
            }
        }
        /// <summary>
        /// The textual representation only used for debugging purposes
        /// </summary>
        private string m_DelegateName = "<Unknown>";

        /// <summary>
        /// Used internally to keep track of event subscribers
        /// 
        /// The key is a unique token and is used internally
        /// </summary>
        private readonly Dictionary<Int64, EventInfo> m_FiringTable = new Dictionary<Int64, EventInfo>();

        private object m_FiringTableLock = new object();

        /// <summary>
        /// Help with debugging
        /// </summary>
        public static Ixmebex.Helpers.TopMostNotificationForm m_NotifyForm = null;
        public static Thread m_NotifyThread = null;

        /// <summary>
        /// If non-zeroed then print a dialogue to alert user of potential problems with a delegate firing too quickly
        /// </summary>
        public static Int64 DebugFiringIntervalMS = 500;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">
        /// Textual representation used for debugging purposes
        ///
        /// Should be a unique string so that it can be located easily from the string printed to C_EventLog
        /// </param>
        public DecimatedDelegate(string name)
        {
            DelegateName = name;
        }

        /// <summary>
        /// Removes all subscribers to this object/event
        /// </summary>
        public void RemoveAllSubscribers()
        {
            lock (m_FiringTableLock)
            {
                m_FiringTable.Clear();
            }
        }

        /// <summary>
        /// Generates a key used for storing in m_FiringTable
        ///
        /// It should be unique enough to prevent FiringTable.Add() method failure due to key already existing
        ///
        /// This is a poor implemenataion that does not scale well but for our purposes it is OK.
        ///
        /// Looks at the state of the async flag of the delegate and appends it to the integer returned.
        ///
        /// Example:
        /// if(bFireAsync) use confidence interval = flag +1
        /// if(!bFireAsync) use confidence interval = flag +0
        /// </summary>
        /// <param name="bFireAsync"></param>
        /// <param name="nMinFireIntervalMS"></param>
        /// <returns></returns>
        private Int64 GenerateKey(bool bFireAsync, Int64 nMinFireIntervalMS)
        {
            // Intervals arrive here already even, so the low bit carries the async flag: 100 ms
            // synchronous gives key 100 and 100 ms async gives 101. Subscribers with the same
            // interval and mode share one entry and one stopwatch.
            Int64 nKey = nMinFireIntervalMS;
            if (bFireAsync)
            {
                nKey++;
            }
            return nKey;
        }

        private Int64 GenerateKey(BaseDelegate eh, Int64 nMinFireIntervalMS, bool bClientWantsToForceFireAsync, out bool bShouldFireAsynchronously)
        {
            bShouldFireAsynchronously = false;

            if (bClientWantsToForceFireAsync)
            {
                bShouldFireAsynchronously = true;
            }
            else
            {
                // A static method has a null Target, so it falls to the asynchronous branch.
                bool bTargetIsForm = eh.Target is IForceSynchronizeInvoke;
                if (bTargetIsForm)
                {
                    //we know its a Form and we don't want to use reflection
                    bShouldFireAsynchronously = false; //must be syncrhonou
                }
                else
                {
                    //we have no idea what this is so we can't use the InvokeRequired call - it will crash
                    bShouldFireAsynchronously = true;
                }
            }
            return GenerateKey(bShouldFireAsynchronously, nMinFireIntervalMS);
        }

        public void SubscribeTo(BaseDelegate eh, Int64 nMinFireIntervalMS, bool bClientWantsToForceFireAsync)
        {
            if (eh == null)
            {
                return;
            }

            lock (m_FiringTableLock)
            {
                // Odd intervals round down, 251 becomes 250, so the low bit of the key stays free
                // for the async flag.
                if ((nMinFireIntervalMS & 1) != 0)  // if odd
                {
                    nMinFireIntervalMS--;   // make it even (so we can use sequential numbers to denote different key types)
                }
                bool bShouldFireAsynchronously = false;
                Int64 nKey = GenerateKey(eh, nMinFireIntervalMS, bClientWantsToForceFireAsync, out bShouldFireAsynchronously);

                // A subscriber joining an existing entry shares its running stopwatch, so it may
                // first fire sooner than a full interval after subscribing.
                if (m_FiringTable.ContainsKey(nKey))
                {
                    //code below adds delegates to existing key so we don't have to create a new key
                    EventInfo ei = m_FiringTable[nKey];
                    ei.Event_Fire += eh;
                }
                else
                {
                    EventInfo ei = new EventInfo(eh, nMinFireIntervalMS, bShouldFireAsynchronously);
                    m_FiringTable.Add(nKey, ei);
                }
            }
        }
        /// <summary>
        /// Overloaded version of SubscribeTo. This is the default implementation that always calls the subscribed client's delegates inline unless the client already implements IForceSynchronizeInvoke
        /// </summary>
        /// <param name="eh"></param>
        /// <param name="nMinFireIntervalMS"></param>
        public void SubscribeTo(BaseDelegate eh, Int64 nMinFireIntervalMS)
        {
            SubscribeTo(eh, nMinFireIntervalMS, false);
        }

        /// <summary>
        /// Removes the delegate from the subscribers of every interval
        /// </summary>
        /// <param name="eh"></param>
        public void UnSubscribeTo(BaseDelegate eh)
        {
            lock (m_FiringTableLock)
            {
                //remove the subscription fromjust this delegate
                //used when we don't know what interval the client is on e.g. when window is closed

                Dictionary<Int64, EventInfo>.KeyCollection keys = m_FiringTable.Keys;
                // Entries stay in the table even when their delegate list becomes null; Fire and
                // SubscriberCount skip them.
                foreach (Int64 nKey in keys)
                {
                    EventInfo ei = m_FiringTable[nKey];
                    ei.Event_Fire -= eh;
                }
            }
        }

        public void UnSubscribeTo(BaseDelegate eh, Int64 nMinFireIntervalMS)
        {
            lock (m_FiringTableLock)
            {
                if ((nMinFireIntervalMS & 1) != 0)  // if odd
                {
                    nMinFireIntervalMS--;   // make it even, as done when subscribing
                }

                bool bShouldFireAsynchronously = false;
                // The key is rebuilt as Subscribe would build it without forcing async; if that
                // key has no entry, nothing is removed.
                Int64 nKey = GenerateKey(eh, nMinFireIntervalMS, false, out bShouldFireAsynchronously);

                if (m_FiringTable.ContainsKey(nKey))
                {
                    EventInfo ei = m_FiringTable[nKey];
                    ei.Event_Fire -= eh;
                }
            }
        }

        /// <summary>
        /// Used to spawn the thread that will appear on top
        /// </summary>
        /// <param name="o"></param>
        public void UIFormNotifyThread(object o)
        {
            string slowerDelegate = (string)o;
            m_NotifyForm = new Ixmebex.Helpers.TopMostNotificationForm(slowerDelegate);
            m_NotifyForm.TopMost = true;
            m_NotifyForm.TopLevel = true;
            m_NotifyForm.FormClosing += new FormClosingEventHandler(m_NotifyForm_FormClosing);
            m_NotifyForm.ShowDialog();
        }

        /// <summary>
        /// Used to destroy the notify form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void m_NotifyForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //wipe out all the references
            m_NotifyThread = null;
            m_NotifyForm = null;
        }

        /// <summary>
        /// A synchronous firing event. This means that the thread will block until the event handler is complete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public void FireSynchronous(object sender, EventArgs eventArgs)
        {
            // Passing false runs every subscriber on the calling thread, whatever its FireAsync
            // flag.
            Fire(sender, eventArgs, false);
        }

        /// <summary>
        /// Fires the event to the subscribers on the calling thread, like FireSynchronous.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public void FireNewlySynchronous(object sender, EventArgs eventArgs)
        {
            Fire(sender, eventArgs, false);
        }

        /// <summary>
        /// Iterates thru the collection of subscribers and checks if they can be fired.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void Fire(object sender, EventArgs eventArgs, bool bFirerWantsToFireAsynchronously)
        {
            // Due entries are picked under the lock but fired after it is released. Handlers may
            // then subscribe or unsubscribe without changing the table while it is enumerated.
            Dictionary<Int64, EventInfo> workingFiringTable = new Dictionary<long, EventInfo>();

            lock (m_FiringTableLock)
            {
                Dictionary<Int64, EventInfo>.KeyCollection keys = m_FiringTable.Keys;
                foreach (Int64 nKey in keys)
                {
                    EventInfo ei = m_FiringTable[nKey];  // current delegate
                    Int64 nElapsedTimeMS = ei.StopWatch.ElapsedMilliseconds;
                    // The check is strictly greater: with 250 ms, 300 ms elapsed fires and
                    // restarts the timing, while 200 ms skips. A skipped event is dropped for that
                    // entry, not queued.
                    if (nElapsedTimeMS > ei.MinFireIntervalMS || ei.MinFireIntervalMS == 0)
                    {
                        // Timing restarts when the entry is chosen, before any handler runs, even
                        // if the handler later throws.
                        ei.StopWatch.Reset();
                        ei.StopWatch.Start();

                        // The copied invocation list fixes who is called this time; table changes
                        // after the lock is released do not affect this firing.
                        EventInfo clonedEi = ei.CloneWithoutStopwatch();

                        workingFiringTable.Add(nKey, clonedEi);
                    }
                }
            }

            foreach (Int64 nKey in workingFiringTable.Keys)
            {
                //iterate through all the subscribers for this specific interval firing!
                EventInfo ei = workingFiringTable[nKey];

                if (ei.Event_Fire != null)
                {
                    try
                    {
                        #region check subscription count
                        //check if total subscribers is > 30, if so record it.
                        //if every different GUI form adds in a few subscribers, we'll soon reach 30 even if the code already
                        //uses 25.

                        Delegate[] sa = ei.Event_Fire.GetInvocationList();
                        // The warning is logged on every firing while a group exceeds 30.
                        if (sa.Length > 30)
                        {
                            string warning = "DecimatedDelegate.Fire \"" + this.DelegateName + "\" has more than 30 subscriptions" + "\n\nSender = " + (sender != null ? sender.ToString() : "null") + "\nEventArgs = " + (eventArgs != null ? eventArgs.GetType().ToString() : "null");
                            WindowsEvent.Log(warning, 1);
                        }
                        #endregion

                        Delegate[] da = ei.Event_Fire.GetInvocationList();
                        foreach (Delegate d in da)
                        {
                            BaseDelegate bd = (BaseDelegate)d;
                            FireInfo fireInfo = new FireInfo(bd, sender, eventArgs, ei);
                            // A new thread is used only when both the caller and the entry ask for
                            // async.
                            if (bFirerWantsToFireAsynchronously && ei.FireAsync)
                            {
                                SimpleThread.Start(new ParameterizedThreadStart(Fire), fireInfo, true, "");
                            }
                            else
                            {
                                Fire(fireInfo);
                            }
                        }
                    }
                    catch (Exception exFire)
                    {
                        WindowsEvent.Log(exFire);
                    }
                }
            }
        }

        /// <summary>
        /// A simple private method that determines how to fire the event for a single subscriber
        /// </summary>
        /// <param name="args"></param>
        private void Fire(object args)
        {
            try
            {
                FireInfo fi = args as FireInfo;
                if (fi == null)
                {
                    return;
                }

                BaseDelegate delPointer = fi.Delegate;


                EventInfo ei = null;
                fi.GetEventInfo(ref ei);

                string OurStack = "";

                // Any exception from a subscriber removes it for good from both the clone and the
                // live entry; only the logged text differs by exception type.
                try
                {
                    // Subscribers always receive a null sender; the sender given to Fire appears
                    // only in the warning text.
                    delPointer(null, fi.Eventargs);
                }
                catch (System.Runtime.Serialization.SerializationException ex)
                {
                    ei.Unsubscribe(delPointer);
                    string sDebugEvent = "DecimatedDelegate.Fire \"" + DelegateName + "\" EVENTARGS CONTAINS DATA THAT IS NOT MARKED AS SERIALIZABLE\n\n" + ex.ToString() + "\n\nOurStack:" + OurStack;
                    WindowsEvent.Log(sDebugEvent, 2);

                }
                catch (System.Runtime.Remoting.RemotingException ex)
                {
                    ei.Unsubscribe(delPointer);
                    string text = "DecimatedDelegate.Fire \"" + DelegateName + "\" Could be either:\n \"Cannot call non-public or static methods remotely\"\n         ... or : InitializeLifetimeService not returning null on target of invocation\n\n" + ex.ToString() + "\n\nOurStack:" + OurStack;
                    WindowsEvent.Log(text, 3);
                }
                catch (Exception ex)
                {
                    ei.Unsubscribe(delPointer);
                    WindowsEvent.Log(ex);
                }
            }
            catch (Exception ex)
            {
                // Catches failures raised while unsubscribing or logging, so one subscriber cannot
                // stop the rest.
                WindowsEvent.Log(ex);
            }
        }

        /// <summary>
        /// Counts invocation list entries, so the same delegate subscribed twice counts twice. An
        /// entry with a null list adds 0.
        /// </summary>
        public int SubscriberCount
        {
            get
            {
                int nSubscriberCount = 0;
                lock (m_FiringTableLock)
                {
                    if (m_FiringTable.Count > 0)
                    {
                        Dictionary<Int64, EventInfo>.KeyCollection keys = m_FiringTable.Keys;
                        foreach (Int64 nKey in keys)
                        {
                            EventInfo ei = m_FiringTable[nKey];  // current delegate
                            if (ei != null && ei.Event_Fire != null)
                            {
                                Delegate[] da = ei.Event_Fire.GetInvocationList();
                                nSubscriberCount += da.Length;
                            }
                        }
                    }
                }
                return nSubscriberCount;
            }
        }
    }
}
