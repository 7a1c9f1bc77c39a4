/*
 * Parses each line that the GPS connection notifies against a static list of messages registered
 * with Add, stopping at the first message that accepts it and keeping that message's description.
 * Unlike Receiver6G, it parses through a static method, with no '>' cut, no diagnostics and no
 * isParsing check, and it logs every line before parsing.
 */
using System;
using System.Collections.Generic;

namespace CommsLib6G
{
    // ==================================== 
    public class ReceiverGps : IObserver<string>
    {
        // ====================================
        private IDisposable m_unsubscriber;
        // ====================================
        static List<GenericMsg> s_MsgList = null;
        // ====================================
        public static string s_Description = "";

        public static bool ParseLine(string sCmd)
        {
            bool bParsed = false;

            // With nothing registered, every line returns false.
            if (s_MsgList != null)
            {
                    // The order of Add decides which message wins when more than one could accept
                    // a line.
                    foreach (GenericMsg gm in s_MsgList)
                    {
                        if (gm.ParseMsg(sCmd))
                        {
                            s_Description = gm.ToString();
                            bParsed = true;
                            break;
                        }
                    }
            }
            return bParsed;
        }
        public static void Add(GenericMsg gm)
        {
            if (s_MsgList == null)
            {
                s_MsgList = new List<GenericMsg>();
            }
            s_MsgList.Add(gm);

        }
        public ReceiverGps()
        {
        }
        // ==================================== 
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
            // Completion unsubscribes without writing a report.
            this.Unsubscribe();
        }
        public void OnError(Exception error)
        {
            CommsLib.Report(DbgLevel.DbgWarning, "ReceiverGps", string.Format("ReceiverGps has received an error {0}", error.ToString()));
        }

        public void OnNext(string value)
        {
            // Each line is logged at DbgInfo3 before being parsed; the parse result is discarded.
            CommsLib.Report(DbgLevel.DbgInfo3, "ReceiverGps", value);
            ReceiverGps.ParseLine(value);            
        }
    }
}
// ====================================
