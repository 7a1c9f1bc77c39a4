/*
 * Collects debug reports from all connections into one static event, filtered by a global level,
 * and defines shared delegate types and a timestamp format.
 */
using System;
using System.Windows.Forms;

namespace CommsLib6G
{
    using CommsFlags = HubComms.CommsFlags;
    using LogFlags = HubComms.LogFlags;
    // ====================================
    public class CommsLib
    {
        public static DbgLevel s_DbgLevel = DbgLevel.DbgWarning;

        static event System.Action<string, string, bool> s_ReportEvent = null;

        public static void SubscribeToReports(System.Action<string, string, bool> ev)
        {
            s_ReportEvent += ev;
        }
        public static void UnsubscribeToReports(System.Action<string, string, bool> ev)
        {
            s_ReportEvent -= ev;
        }

        /// <summary>
        /// Nothing is reported when the level is DbgNone. Otherwise a report passes when its level
        /// is at or below s_DbgLevel in enum order. The flag passed to subscribers is true only for
        /// warnings.
        /// </summary>
        public static void Report(DbgLevel lvl, string sSrc, string sMsg)
        {
            if (s_DbgLevel == DbgLevel.DbgNone)
            {
                return;
            }
            if (lvl <= s_DbgLevel) 
            {
                if (s_ReportEvent != null)
                {
                    s_ReportEvent(sSrc, sMsg, lvl == DbgLevel.DbgWarning);
                }
            }
        }           
    }
    /// <summary>
    /// Holds shared delegate types and a date-time format string, with no state.
    /// </summary>
    public class CommonUtils
    {
        // ====================================
        public delegate void ReportDelegate(string sMsg);
        public delegate void ReportDelegate2(string sMsg, Ixmebex.UIControls.LineDisplayTypes ldt);
        public delegate void PropertyChanged();
        // ====================================
        public const string s_sDateTimeFormat = "yyyy/MM/dd HH:mm:ss";
    }
}
