/*
 * Records timing checkpoints in a shared static list as elapsed time since one fixed start, then
 * reports them all at debug level in the order they were recorded.
 */
using System;
using System.Collections.Generic;

using Cmn = DalneTo;

namespace DalneTo
{
    public class ReportTimings
    {
        /// <summary>
        /// Set once when static fields initialize, so every snapshot is measured from the same
        /// start.
        /// </summary>
        static DateTime m_dt = DateTime.UtcNow;

        static List<Tuple<TimeSpan, string, string>> m_lsTs = 
            new List<Tuple<TimeSpan, string, string>>();

        public static void snapshot(string src, string sMsg)
        {
            Tuple<TimeSpan, string, string> tsSnap =
                new Tuple<TimeSpan, string, string>(DateTime.UtcNow - m_dt, src, sMsg);

            m_lsTs.Add(tsSnap);
        }

        public static void ReportSnaps()
        {
            // A message "Load" taken at 1.5 s is reported as "Load 1.5 seconds".
            foreach (var tsSnap in m_lsTs)
                CommsLib6G.CommsLib.Report(CommsLib6G.DbgLevel.DEBUG, tsSnap.Item2,
                    string.Format("{0} {1} seconds", tsSnap.Item3, tsSnap.Item1.TotalSeconds));
        }
    }
}
