using System;

namespace Ixmebex.CommsLib6G
{
    /// <summary>
    /// Static hub for library-wide log output; every wrapper routes its messages through Report so
    /// one subscriber can collect them all.
    /// </summary>
    public class CommsLib
    {
        /// <summary>
        /// Threshold for Report: a message passes only when its level is at or below this value,
        /// and DbgNone silences everything.
        /// </summary>
        public static DbgLevel s_DbgLevel = DbgLevel.DbgWarning;
        /// <summary>
        /// Fires when a report occurs
        /// </summary>
        static event Action<string, string, bool> s_ReportEvent = null;
        /// <summary>
        /// Subscribes to report events
        /// </summary>
        /// <param name="ev">Action to take when report happens</param>
        public static void SubscribeToReports(Action<string, string, bool> ev)
        {
            s_ReportEvent += ev;
        }
        /// <summary>
        /// Undoes subscription  if it exists
        /// </summary>
        /// <param name="ev">Event handler, previously subscribed for</param>
        public static void UnsubscribeToReports(Action<string, string, bool> ev)
        {
            s_ReportEvent -= ev;
        }
        /// <summary>
        /// Prints a message to information window
        /// </summary>
        /// <param name="lvl">Debug level</param>
        /// <param name="sSrc">Name of device</param>
        /// <param name="sMsg">Message to be reported</param>
        public static void Report(DbgLevel lvl, string sSrc, string sMsg)
        {
            // Lower enum values are more important, so raising s_DbgLevel lets more verbose levels
            // through.
            if (s_DbgLevel != DbgLevel.DbgNone && lvl <= s_DbgLevel)
            {
                if (s_ReportEvent != null)
                {
                    // The third argument is true only for DbgWarning, letting subscribers
                    // highlight warnings.
                    s_ReportEvent(sSrc, sMsg, (lvl == DbgLevel.DbgWarning));
                }
            }
        }
    }
}
