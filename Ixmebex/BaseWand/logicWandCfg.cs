/*
 * Backs a wand settings view. It reads wand flags, colour scheme and clock strings from an
 * ITestConnection and turns them into display text, including how far the wand clock is from UTC
 * now. Writes go through SetProperties or setTime, and each finishes in OnComplete, which starts a
 * GetTime read. When that read completes, its handler is removed and refresh subscribers are
 * called so the view can re-read these properties. The clock used for offsets can be replaced for
 * all instances through SetNow.
 */
using System;
using System.Windows.Forms;
using Ixmebex.Commands6G;
using Ixmebex.MessageHandler;
using Ixmebex.DalneTo;
using Ixmebex.Helpers;

namespace Ixmebex.BaseWand
{
    public class logicWandCfg
    {
        ITestConnection m_Test;
        SetTime m_SetTime;
        /// <summary>
        /// Built on first use by getSchemeRange and shared by all instances. A name's position in
        /// the array is the colour index, which is cast directly to WandColourScheme.
        /// </summary>
        private static string[] s_SchemeColours;
        private Action m_actRefresh;
        /// <summary>
        /// When set, this replaces DateTime.UtcNow in offset calculations for every instance. When
        /// null, the real clock is used.
        /// </summary>
        private static Func<DateTime> s_dtForcedNow;

        /// <summary>
        /// Overridable factory. setTime calls it only the first time and then keeps the handler it
        /// returns.
        /// </summary>
        protected virtual SetTime getNewSetTimeMessageHandler()
        {
            return new SetTime();
        }

        public static void SetNow(Func<DateTime> fNow)
        {
            s_dtForcedNow = fNow;
        }

        private static DateTime UtcNow()
        {
            return (s_dtForcedNow != null) ? s_dtForcedNow() : DateTime.UtcNow;
        }

        public logicWandCfg(ITestConnection testConnection)
        {
            m_Test = testConnection;
        }

        public string[] getSchemeRange()
        {
            if (s_SchemeColours == null)
                s_SchemeColours = new[] { "Default", "High Intensity Colour", "High Intensity Green", "High Intensity Orange" };
            return s_SchemeColours;
        }

        /// <summary>
        /// Gives zero flags when no connection was supplied.
        /// </summary>
        public WandFlags fWand
        {
            get
            {
                WandFlags rc = 0;
                if (m_Test != null)
                    rc = m_Test.fWandFlags;
                return rc;
            }
        }

        public WandColourScheme wandColours
        {
            get
            {
                WandColourScheme rc = 0;
                if (m_Test != null)
                    rc = m_Test.eWandColour;
                return rc;
            }
        }


        /// <summary>
        /// Numeric value of the connection's scheme, usable as an index into getSchemeRange. It is
        /// 0 when there is no connection.
        /// </summary>
        public int colourIndex
        {
            get
            {
                int rc = 0;
                if (m_Test != null)
                    rc = System.Convert.ToInt32(m_Test.eWandColour);
                return rc;
            }
        }

        public string statusLabel
        {
            get
            {
                string rc = "Status:";
                if (m_Test.isTimeValid)
                    rc = "Time:";
                return rc;
            }
        }

        public string statusText
        {
            get
            {
                string rc = "Not Set";
                if (m_Test.isTimeValid)
                    rc = m_Test.sWandTime;
                return rc;
            }
        }

        /// <summary>
        /// Reads two digits each at fixed positions: 0, 3 and 6 as hour, minute and second, then 9,
        /// 12 and 15 as day, month and year after 2000. For example, "10:30:00 05/03/24" gives 5
        /// March 2024 10:30:00. The separator characters are not checked. The offset is now minus
        /// wand time, so it is positive when the wand is behind.
        /// </summary>
        public static bool TryCalcOffset(string sTime, out TimeSpan tsOffset)
        {
            bool rc = false;
            tsOffset = new TimeSpan();
            if (sTime.Length >= 17)
            {
                DateTime dt;
                int nT1, nT2, nT3, nD1, nD2, nD3;

                if (int.TryParse(sTime.Substring(0, 2), out nT1) &&
                    int.TryParse(sTime.Substring(3, 2), out nT2) &&
                    int.TryParse(sTime.Substring(6, 2), out nT3) &&
                    int.TryParse(sTime.Substring(9, 2), out nD1) &&
                    int.TryParse(sTime.Substring(12, 2), out nD2) &&
                    int.TryParse(sTime.Substring(15, 2), out nD3))
                {
                    // The DateTime constructor throws on impossible values such as month 13. That
                    // case returns false with a zero offset.
                    try
                    {
                        dt = new DateTime(2000 + nD3, nD2, nD1, nT1, nT2, nT3);
                        tsOffset = UtcNow() - dt;
                        rc = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return rc;
        }

        public string offsetText
        {
            get
            {
                string rc = "Not Available";
                if (m_Test.isTimeValid)
                    rc = CalcOffset(m_Test.sWandTime);
                return rc;
            }
        }

        public string gpsStatusText
        {
            get
            {
                string rc = "Not Set";
                if (m_Test.isTimeValid)
                    rc = m_Test.sWandGpsTime;
                return rc;
            }
        }

        /// <summary>
        /// Subscribe to event raised when logic requests refreshing of readouts for offset etc.
        /// </summary>
        public void SubscribeToRefresh(Action act)
        {
            // Multicast delegate, so an action added twice is called twice.
            m_actRefresh += act;
        }

        /// <summary>
        /// Unsubscribe to event raised when logic requests refreshing of readouts for offset etc.
        /// </summary>
        public void UnsubscribeToRefresh(Action act)
        {
            if (m_actRefresh != null)
                m_actRefresh -= act;
        }

        protected void FireRefresh()
        {
            if (m_actRefresh != null)
                m_actRefresh();
        }

        private string CalcOffset(string sTime)
        {
            string rc = "Not available";
            TimeSpan tsOffset = new TimeSpan();
            if (TryCalcOffset(sTime, out tsOffset))
            {
                // Under one hour, the Minutes and Seconds components are shown, and each keeps its
                // own sign. Under a day, "-" is added by hand because the hh:mm:ss custom format
                // drops the sign; 2.5 hours gives "02:30:00". Anything longer shows whole Days,
                // truncated toward zero.
                if (Math.Abs(tsOffset.TotalHours) < 1)
                    rc = string.Format("{0} minutes, {1} seconds", tsOffset.Minutes, tsOffset.Seconds);
                else if (Math.Abs(tsOffset.TotalHours) < 24)
                    rc = (tsOffset < TimeSpan.Zero ? "-" : "") + tsOffset.ToString(@"hh\:mm\:ss");
                else rc = string.Format("{0} days", tsOffset.Days);
            }
            return rc;
        }

        public void GetTime()
        {
            // The completion handler is registered before the request is sent, so the reply is
            // routed to OnGetTimeComplete.
            m_Test.setWandComplete(OnGetTimeComplete);
            m_Test.SendGetWandTime();
        }

        public void SetProperties(WandFlags fWand, int colourIndex)
        {
            m_Test.setWandComplete(OnComplete);
            m_Test.setWand(fWand, convertIndexToScheme(colourIndex));
        }

        void OnComplete()
        {
            GetTime();
        }

        void OnGetTimeComplete()
        {
            // Removes itself before notifying, so this handler is not left registered after the
            // read.
            m_Test.unsetWandComplete(OnGetTimeComplete);
            FireRefresh();
        }

        WandColourScheme convertIndexToScheme(int index)
        {
            WandColourScheme eScheme = 0;
            // Any index outside the name list, including a negative one, falls back to scheme 0.
            // With four names, index 4 gives 0.
            if (index >= 0 && getSchemeRange().Length > index)
                eScheme = (WandColourScheme)index;
            return eScheme;
        }

        /// <summary>
        /// set the Surface Unit's Clock to match the Base Stations's Clock
        /// </summary>
        public void setTime()
        {
            // The handler is created and subscribed only once. Later calls reuse it, so OnComplete
            // is not subscribed repeatedly.
            if (m_SetTime == null)
            {
                m_SetTime = getNewSetTimeMessageHandler();
                m_SetTime.SubscribeToComplete(OnComplete);
            }
            m_SetTime.Run(null);
        }
    }
}
