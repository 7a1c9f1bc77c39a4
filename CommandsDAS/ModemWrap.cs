/*
 * Gathers bytes from the modem port into the inherited buffer until a set count is reached, then
 * passes them on in one piece. In binary mode they go to every subscribed observer as raw bytes;
 * otherwise they are decoded to text for the expected MDFTResp's ParseMsg. setByteCount arms each
 * exchange with the count, target message and mode. ProcessByte checks the count after each byte,
 * and sendMsg dispatches the data, shows it as an incoming line and resets the buffer, count and
 * target. A one-shot timer firing every nTimer milliseconds watches progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using HubComms;
using CommsLib6G;
using Ixmebex.UIControls;

namespace CommandsDAS
{
    public class ModemWrap : CommsWrap, IObservable<byte[]>
    {
        int m_nBytesToExpect = 0;
        int m_nBytesAtTick = 0;
        MDFTResp m_ExpectedMessage = null;
        bool m_bBinary = false;
        /// <summary>
        /// Delay between ticks in milliseconds, read each time StartTimer rearms, so a change takes
        /// effect from the next arming.
        /// </summary>
        public int nTimer = 12000;

        private List<IObserver<byte[]>> observers = new List<IObserver<byte[]>>();

        public ModemWrap(IPortConfig pc) : base("Modem", pc, null)
        {
            // These logging settings are written into pc before UpdateConfig applies it.
            pc.SetLogFlags(LogFlags.Timestamps|LogFlags.Folders|LogFlags.Date);
            pc.bLogging = true;
            pc.sLogSuffix = "Modem";
            pc.nLogPeriod = 60;
            UpdateConfig(pc);
        }

        /// <summary>
        /// Runs on a thread-pool thread; state is the ModemWrap that StartTimer passed in.
        /// </summary>
        protected static void Tick(object state)
        {
            ModemWrap wrap = state as ModemWrap;
            if (wrap != null)
            {
                // While a message is expected but not complete, each tick rearms this timer. The
                // first tick, and each that finds more bytes than the last, extends that message's
                // own timeout to 20 s. With no new bytes the message times out, and the next tick
                // stops.
                MDFTResp msg = wrap.m_ExpectedMessage;
                if (msg != null)
                {
                    // Once the message reports complete, the watch ends without rearming.
                    if (msg.isComplete())
                    {
                        wrap.StopTimer();
                        return;
                    }
                    else if (wrap.m_Buffer.Count > wrap.m_nBytesAtTick)
                    {
                        CommsLib.Report(DbgLevel.DBG_TRIVIAL, msg.sName, $"{DateTime.UtcNow.ToString("mm:ss")}, {wrap.m_nBytesToExpect} bytes - buffer contains {wrap.m_Buffer.Count} bytes");
                        wrap.m_nBytesAtTick = wrap.m_Buffer.Count;
                        msg.nTimer = 20000;
                        msg.StartTimer();
                    }
                    wrap.StartTimer();
                }
                else
                {
                    // Reached after StopTimer or sendMsg has cleared the expected message; the
                    // tick logs the buffer size and stops.
                    CommsLib.Report(DbgLevel.DBG_ERROR, wrap.m_sName, $"not Expecting a message, buffer has {wrap.m_Buffer.Count} bytes");
                    wrap.StopTimer();
                }
            }
        }

        Timer m_tm = null;
        public void StartTimer()
        {
            if (m_tm == null)
            {
                // Created with no due time and no period, so it fires only when Change arms it,
                // and each arming gives a single tick.
                m_tm = new Timer(Tick, this, Timeout.Infinite, Timeout.Infinite);
            }
            m_tm.Change(nTimer, Timeout.Infinite);
            Report(DbgLevel.DBG_TRIVIAL, $"{DateTime.UtcNow.ToString("mm:ss")} timer started, for {nTimer / 1000} seconds");
        }

        public void StopTimer()
        {
            if (m_tm != null)
            {
                m_tm.Change(Timeout.Infinite, Timeout.Infinite);
            }
            MDFTResp expected = m_ExpectedMessage;
            Report(DbgLevel.DBG_TRIVIAL, $"timer stopped for {(expected != null ? expected.sName : "null")}");
            // After this, a text-mode dispatch from ProcessByte has no message to parse into until
            // setByteCount runs again.
            m_ExpectedMessage = null;
        }
        public void setByteCount(int n, MDFTResp cmd, bool bBinary)
        {
            m_nBytesToExpect = n;
            m_ExpectedMessage = cmd;
            // cmd is dereferenced here, so it must not be null; its m_sDc is cleared before the
            // exchange starts.
            m_ExpectedMessage.m_sDc = "";
            m_bBinary = bBinary;
            // -1, so the first tick always gives the message its 20 s.
            m_nBytesAtTick = -1;

            // Bytes that arrived before this call count too: if the buffer already holds enough,
            // the whole buffer is dispatched at once and no timer starts. A count of 0 or less
            // never triggers dispatch, leaving only the timers.
            if (m_nBytesToExpect > 0 && m_Buffer.Count >= m_nBytesToExpect)
            {
                sendMsg();
                m_ExpectedMessage = null;
                return;
            }

            cmd.StartTimer();
            StartTimer();
            Report(DbgLevel.DBG_TRIVIAL, $"Expecting {m_nBytesToExpect} bytes - received {m_Buffer.Count} so far");
        }

        public void ClearBuffer()
        {
            m_Buffer.Clear();
        }

        protected override bool ProcessByte(Byte b)
        {
            bool bRet = false;
            m_Buffer.Add(b);

            // Returns true only on the byte that completes the expected count, e.g. the tenth byte
            // when 10 are expected.
            if (m_nBytesToExpect > 0 && m_Buffer.Count >= m_nBytesToExpect)
            {
                sendMsg();
                bRet = true;
            }
            return bRet;
        }

        private void sendMsg()
        {
            string s = "";
            MDFTResp expected = m_ExpectedMessage;
            // Binary data reaches observers even with no expected message, while text is parsed
            // only when one is set; in both cases the line is shown and the buffer emptied.
            if (m_bBinary)
            {
                s = $"Received {m_Buffer.Count} bytes of data";
                Report(DbgLevel.DBG_INFO, s);
                Report(DbgLevel.DBG_TRIVIAL, $"{observers.Count} listeners");
                Notify(m_Buffer.ToArray());
            }
            else if (expected != null)
            {
                s = m_Encoding.GetString(m_Buffer.ToArray());
                expected.ParseMsg(s);
            }
            
            m_fmView.AddLine(m_sName, s, LineDisplayTypes.LDT_Incoming);
            // The whole buffer is cleared, including any bytes beyond the expected count.
            m_Buffer.Clear();

            m_nBytesToExpect = 0;
            m_ExpectedMessage = null;
        }

        public IDisposable Subscribe(IObserver<byte[]> observer)
        {
            // Subscribing the same observer twice keeps a single entry; the returned Unsubscriber
            // removes it from this shared list on Dispose.
            if (!observers.Contains(observer))
                observers.Add(observer);
            return new Unsubscriber(observers, observer);
        }

        private class Unsubscriber : IDisposable
        {
            private List<IObserver<byte[]>> _observers;
            private IObserver<byte[]> _observer;

            public Unsubscriber(List<IObserver<byte[]>> observers, IObserver<byte[]> observer)
            {
                this._observers = observers;
                this._observer = observer;
            }

            public void Dispose()
            {
                if (_observer != null && _observers.Contains(_observer))
                    _observers.Remove(_observer);
            }
        }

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
                Report(DbgLevel.DBG_WARN, $"OnError fired after object completed ({ex.ToString()})");
            }
        }

        protected virtual void Notify(byte[] bData)
        {
            try
            {
                // An exception from one observer ends the loop, so later observers miss this data,
                // and the exception is logged as a warning.
                foreach (var observer in observers)
                {
                    observer.OnNext(bData);
                }
            }
            catch (Exception ex)
            {
                Report(DbgLevel.DBG_WARN, $"Notification fired after object completed ({ex.ToString()})");
            }
        }

        protected virtual void Completed()
        {
            foreach (var observer in observers)
            {
                // The list is emptied after completion, so a later Dispose of an Unsubscriber
                // finds nothing to remove.
                observer.OnCompleted();
            }
            observers.Clear();
        }

    }
}
