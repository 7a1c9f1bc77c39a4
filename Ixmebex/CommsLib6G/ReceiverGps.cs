/*
 * Observes assembled text lines and logs each one at DbgInfo3. It then offers the line to a static
 * list of registered GPS messages, which is kept apart from Receiver6G's list, and stops at the
 * first message that parses it, storing that message's description. Unlike Receiver6G, it does no
 * '>' trimming, no isParsing check and no diagnostics.
 */
using System;
using System.Collections.Generic;
using Ixmebex.CommsLib6G;

namespace Ixmebex.CommsLib6G
{
    /// <summary>
    /// Regular expression dependant reception and parsing
    /// Subscribes to an observable text generator.
    /// </summary>
    public class ReceiverGps : IObserver<string>
    {
        private IDisposable m_unsubscriber;

        /// <summary>
        /// Static, so it can be called without an instance. It returns false when no messages are
        /// registered.
        /// </summary>
        public static bool ParseLine(string sCmd)
        {
            bool bFound = false;

            if (ReceiverGps.s_MsgList != null)
            {
                foreach (GenericMsg gm in ReceiverGps.s_MsgList)
                {
                    if (gm.ParseMsg(sCmd))
                    {
                        ReceiverGps.s_Description = gm.ToString();
                        bFound = true;
                        break;
                    }
                }

            }
            return bFound;
        }
        #region Static elements
        /// <summary>
        /// Null until the first Add; until then, lines are only logged.
        /// </summary>
        private static List<GenericMsg> s_MsgList = null;
        public static string s_Description = "";

        public static void Add(GenericMsg gm)
        {
            if (s_MsgList == null)
            {
                s_MsgList = new List<GenericMsg>();
            }
            s_MsgList.Add(gm);
        }

        #endregion
        public ReceiverGps()
        {
        }
        public virtual void Subscribe(IObservable<string> provider)
        {
            if (provider != null)
            {
                m_unsubscriber = provider.Subscribe(this);
            }
        }
        public virtual void Unsubscribe()
        {
            m_unsubscriber.Dispose();
        }

        public void OnCompleted()
        {
            Unsubscribe();
        }

        public void OnError(Exception error)
        {
            CommsLib.Report(DbgLevel.DbgWarning, "ReceiverGps", string.Format("ReceiverGps has received an error {0}", error.ToString()));
        }

        public void OnNext(string value)
        {
            CommsLib.Report(DbgLevel.DbgInfo3, "ReceiverGps", value);
            ParseLine(value);
        }
    }
}
