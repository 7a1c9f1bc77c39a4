/*
 * Wraps a System.Timers.Timer and re-raises its Elapsed event, but drops any tick that arrives
 * while a previous handler is still running, rather than queuing it or running it in parallel. A
 * single busy flag shared across timer threads decides this. Property accessors and Start/Stop log
 * exceptions to WindowsEvent instead of throwing, so a failed getter returns false or 0.
 */
using System;
using System.Timers;
using System.Threading;

namespace Ixmebex.Helpers
{
    /// <summary>
    /// A timer whose Elapsed event is skipped while a previous Elapsed handler is still running.
    /// </summary>

    public class NonReEntrantTimer
    {

        public event ElapsedEventHandler Elapsed;

        int m_nBusy;

        System.Timers.Timer m_Timer = new System.Timers.Timer();

        public NonReEntrantTimer()
        {
            m_Timer.Elapsed += new ElapsedEventHandler(m_Timer_Elapsed);
        }

        public NonReEntrantTimer(double interval)
        {
            m_Timer.Interval = interval;
            m_Timer.Elapsed += new ElapsedEventHandler(m_Timer_Elapsed);
        }

        public bool IsEnabled { get { return m_Timer.Enabled; } }

        public bool AutoReset
        {
            get
            {
                bool autoReset = false;

                try { autoReset = m_Timer.AutoReset; }
                catch (Exception eex) { WindowsEvent.Log(eex); }

                return autoReset;
            }
            set
            {
                try { m_Timer.AutoReset = value; }
                catch (Exception eex) { WindowsEvent.Log(eex); }
            }
        }

        public double Interval
        {
            get
            {
                double interval = 0;

                try { interval = m_Timer.Interval; }
                catch (Exception eex) { WindowsEvent.Log(eex); }

                return interval;
            }
            set
            {
                try { m_Timer.Interval = value; }
                catch (Exception eex) { WindowsEvent.Log(eex); }
            }
        }

        public void Start()
        {
            try { m_Timer.Start(); }
            catch (Exception ex) { WindowsEvent.Log(ex); }
        }

        public void Stop()
        {
            try { m_Timer.Stop(); }
            catch (Exception ex) { WindowsEvent.Log(ex); }
        }

        private void m_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // This sets m_nBusy to 1 only if it was 0 and returns the old value, so a nonzero
            // result means a handler is still running. For example, with a 100 ms interval and
            // AutoReset on, a handler that runs from 100 to 350 ms causes the ticks at 200 and 300
            // ms to be skipped, and the next one runs at 400 ms.
            if (Interlocked.CompareExchange(ref m_nBusy, 1, 0) != 0)
            {
                return;
            }

            try
            {
                try
                {
                    // The sender passed on is the inner timer, not this wrapper.
                    if (Elapsed != null) { Elapsed(sender, e); }
                }
                catch (Exception ex) { WindowsEvent.Log(ex); }
            }
            finally
            {
                // This sits in the finally block, so the flag is cleared even if the handler
                // throws; otherwise every later tick would be skipped.
                m_nBusy = 0;
            }
        }

    }
}
