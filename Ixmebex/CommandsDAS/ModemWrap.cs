using System;
using System.Collections.Generic;
using Ixmebex.UIControls;
using Ixmebex.CommsLib6G;
using Ixmebex.HubComms;
using System.IO.Ports;
using System.Xml.Serialization;
using System.Threading;


namespace Ixmebex.CommandsDAS
{
    /// <summary>
    /// Class to wrap comms operations used in DAS Comms
    /// It only derives from CommsWrap, as it might have to receive files
    /// </summary>
    public class ModemWrap : CommsWrap, IObservable<Byte[]>
    {
        /// <summary>
        /// Zero or less means no byte count is awaited, so ProcessByte only buffers.
        /// </summary>
        int m_nBytesToExpect;
        int m_nBytesAtTick;	// buffer count at the last tick that extended the timeout
        MDFTResp m_ExpectedMessage;	// used in timer to print out debugging info
        Timer m_tm;	// timer used for timing out responses only
        bool m_bBinary;

        /// <summary>
        /// The time to wait for a reply from the DAS device only
        /// </summary>
        public int nTimer = 12000;

        List<IObserver<Byte[]>> observers = new List<IObserver<Byte[]>>();

        /// <summary>
        /// Standard Constructor
        /// </summary>
        /// <param name="pc"></param>
        public ModemWrap(IPortConfig pc)
            : base("Modem", pc, null)
        {
            // Log settings are written into pc before UpdateConfig, so the base class picks them
            // up.
            pc.SetLogFlags(LogFlags.File | LogFlags.DateStamp);
            pc.bLogging				= true;
            pc.sLogSuffix			=  "Modem";	/// set a meaningful name for any log
            pc.nLogPeriod			= 60;		/// set something appropriate for a longer log

            UpdateConfig(pc);
        }

        /// <summary>
        /// Method called when the timer expires, if the response is taking longer than expected
        /// </summary>
        /// <param name="state">Useful state to hand over to a timer callback - a ModemWrap object</param>
        protected static void Tick(object state)
        {
            ModemWrap modem = state as ModemWrap;

            if (modem != null)
            {
                MDFTResp expected = modem.m_ExpectedMessage;
                if (expected != null)
                {
                    // While the message is still incomplete, the timer is restarted. The message gets
                    // 20 s more on the first tick and when bytes have arrived since the last one.
                    // With none it times out, and the next tick stops.
                    if (expected.isComplete())
                    {
                        modem.StopTimer();
                    }
                    else
                    {
                        CommsLib.Report(DbgLevel.DebugMsg, expected.sName, string.Format("{2}, {0} bytes - buffer contains {1} bytes", 
                                        modem.m_nBytesToExpect, modem.m_Buffer.Count, GenericWriter.getNow().ToString("HH:mm:ss")));

                        if (modem.m_Buffer.Count > modem.m_nBytesAtTick)
                        {
                            modem.m_nBytesAtTick = modem.m_Buffer.Count;
                            expected.nTimer = 20000;
                            expected.StartTimer();
                        }

                        modem.StartTimer();
                    }
                }
                else
                {
                    CommsLib.Report(DbgLevel.Warning, modem.m_sName, string.Format("not Expecting a message, buffer has {0} bytes", modem.m_Buffer.Count));
                    modem.StopTimer();
                }
            }
        }

        /// <summary>
        /// Start the timer for the amount of time specified in this.nTimer
        /// </summary>
        public void StartTimer()
        {
            if (null == m_tm)
            {
                // Created idle with Infinite times; Change below arms it as a one-shot with no
                // repeat.
                m_tm = new System.Threading.Timer(Tick, this, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            }

            m_tm.Change(nTimer, System.Threading.Timeout.Infinite);

            Report(DbgLevel.DebugMsg, string.Format("{1} timer started, for {0} seconds", nTimer / 1000, GenericWriter.getNow().ToString("HH:mm:ss")));
        }

        /// <summary>
        /// Stop the timer
        /// </summary>
        public void StopTimer()
        {
            if (m_tm != null)
            {
                m_tm.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            }

            MDFTResp expected = m_ExpectedMessage;
            Report(DbgLevel.DebugMsg, string.Format("timer stopped for {0}", expected != null ? expected.sName : "null"));
            
            // Clearing the expected message means a later Tick reports "not Expecting" and stops
            // rather than restarting.
            m_ExpectedMessage = null;
        }

        /// <summary>
        /// method called to set the number of bytes that are expected, and to empty the current buffer
        /// </summary>
        /// <param name="n">the number of bytes to expect</param>
        public void setByteCount(int n, MDFTResp cmd, bool bBinary)
        {
            m_nBytesToExpect = n;
            m_ExpectedMessage = cmd;
            // cmd must not be null; it is dereferenced here before any check.
            m_ExpectedMessage.m_sDc = "";
            m_bBinary = bBinary;
            // -1, so the first tick always gives the message its 20 s.
            m_nBytesAtTick = -1;

            // The bytes may already be buffered before the count is set, so the reply is handled
            // at once instead of waiting for another byte.
            if (m_nBytesToExpect > 0 && m_Buffer.Count >= m_nBytesToExpect)
            {
                sendMsg();
                m_ExpectedMessage = null;
            }
            else
            {
                cmd.StartTimer();
                StartTimer();

                Report(DbgLevel.DebugMsg, string.Format("Expecting {0} bytes - received {1} so far", m_nBytesToExpect, m_Buffer.Count));
            }
        }

        public void ClearBuffer()
        {
            m_Buffer.Clear();
        }

        /// <summary>
        /// Support for distributing responses in pieces, to avoid blocking misc processing for large responses
        /// override to add each byte to the overall list of bytes received and to wait until we have all
        /// the bytes before declaring the response complete and we can set the data field into the message
        /// </summary>
        /// <param name="b">the byte to add at this time</param>
        /// <returns>True if the response should trigger an immediate response</returns>
        protected override bool ProcessByte(byte b)
        {
            bool bDo = false;

            m_Buffer.Add(b);
            
            // Once enough bytes arrive the whole buffer is delivered, including any bytes past the
            // expected count.
            if (m_nBytesToExpect > 0 && m_Buffer.Count >= m_nBytesToExpect)
            {
                sendMsg();
                bDo = true;
            }

            return bDo;
        }
 
        private void sendMsg()
        {
            string sLine = "";
            MDFTResp expected = m_ExpectedMessage;
            // Binary data goes only to the observers; text goes only to the expected message, and
            // is dropped when none is set.
            if (m_bBinary)
            {
                sLine = string.Format("Received {0} bytes of data", m_Buffer.Count );
                Report(DbgLevel.Info, sLine);
                Report(DbgLevel.DebugMsg, string.Format("{0} listeners", observers.Count));
                Notify(m_Buffer.ToArray());
            }
            else if (expected != null)
            {
                sLine = m_Encoding.GetString(m_Buffer.ToArray());

                expected.ParseMsg(sLine);
            }

            m_fmView.AddLine(m_sName, sLine, LineDisplayTypes.Rx);
            // The buffer and the expected count are reset after each delivery, so the next reply
            // needs a new setByteCount.
            m_Buffer.Clear();
            m_nBytesToExpect = 0;
            m_ExpectedMessage = null;
        }

        public IDisposable Subscribe(IObserver<Byte[]> observer)
        {
            // Each observer is added once, however often it subscribes.
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }

            return new Unsubscriber(observers, observer);
        }

        private class Unsubscriber : IDisposable
        {
            private List<IObserver<Byte[]>> _observers;
            private IObserver<Byte[]> _observer;

            public Unsubscriber(List<IObserver<Byte[]>> observers, IObserver<Byte[]> observer)
            {
                this._observers = observers;
                this._observer = observer;
            }

            public void Dispose()
            {
                if (_observer != null && this._observers.Contains(_observer))
                {
                    _observers.Remove(_observer);
                }
            }
        }

        protected virtual void OnError(Exception e)
        {
            /// I'm not really expecting there to be more than one observer
            try
            {
                foreach (IObserver<Byte[]> observer in observers)
                {
                    observer.OnError(e);
                }
            }
            catch (Exception x)
            {
                Report(DbgLevel.Error, string.Format("OnError fired after object completed ({0})", x.ToString()));
            }
        }

        protected virtual void Notify(Byte[] bData)
        {
            /// I'm not really expecting there to be more than one observer
            try
            {
                foreach (IObserver<Byte[]> observer in observers)
                {
                    observer.OnNext(bData);
                }
            }
            catch (Exception x)
            {
                Report(DbgLevel.Error, string.Format("Notification fired after object completed ({0})", x.ToString()));
            }
        }

        /// <summary>
        /// Observers are cleared after OnCompleted, so each one must subscribe again for later
        /// data.
        /// </summary>
        protected virtual void Completed()
        {
            foreach (IObserver<Byte[]> observer in observers)
            {
                observer.OnCompleted();
            }

            observers.Clear();
        }
    }
}
