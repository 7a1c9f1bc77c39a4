/*
 * Records named messages with the time elapsed since the class first initialised, in one static
 * list shared by all callers. ReportSnaps sends every recorded entry at minimum debug level.
 * Nothing here clears the list, so repeated reports include earlier entries again.
 */
using System;
using System.Collections.Generic;
using Ixmebex.CommsLib6G;

namespace Ixmebex.DalneTo
{
    public class ReportTimings
    {
        static private DateTime m_dt = DateTime.UtcNow;
        static List<Tuple<TimeSpan, string, string>> m_lsTs = new List<Tuple<TimeSpan, string, string>>();

        static public void snapshot(string src, string sMsg)
        {
            // Elapsed time is measured from the static start, not from the previous snapshot.
            Tuple<TimeSpan, string, string> ts = new Tuple<TimeSpan, string, string>((DateTime.UtcNow - m_dt), src, sMsg);
            m_lsTs.Add(ts);
        }

        static public void ReportSnaps()
        {
            foreach (Tuple<TimeSpan, string, string> ts in m_lsTs)
            {
                CommsLib.Report(DbgLevel.eMinimum,
                                ts.Item2,
                                string.Format("{0} {1} seconds", ts.Item3, ts.Item1.TotalSeconds));
            }
        }
    }
}
