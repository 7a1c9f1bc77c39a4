/*
 * Plots baseline range times in milliseconds as one point series per range node. The first node
 * seen takes over the chart's first series. findSeries keeps a node-to-series map, so ViewData can
 * route each record to its node's series. Clear removes every added series and empties the map, so
 * the next load starts again from series 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;
using System.Windows.Forms;

namespace Ixmebex.DataVisualisation
{
    public class dvBaseline : dvBase
    {
        public dvBaseline()
        {
            m_eType = SensorDataTypes.eBaselineSDT;
        }
        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.DateTime;

            cha.ChartAreas[0].AxisY.Title = "Range - Milliseconds";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = true;
            cha.ChartAreas[0].AxisY.ScaleBreakStyle.Enabled = true;
        }
        /// <summary>
        /// Example: for nodes 5, 7, 5 in that order, the first record renames series 0 to "5", the
        /// second creates series "7", and the third reuses series "5".
        /// </summary>
        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            Series s = null;
            foreach (BaselineData rec in ls)
            {
                if (rec != null)
                {
                    s =findSeries(cha, rec.RangeNode);
                    s.Points.AddXY(rec.RecordTime, rec.RangeMilliSeconds);
                }
            }
        }
        public override void Clear(Chart cha, ListView lv)
        {
            base.Clear(cha, lv);
            // Removing from index 1 until one series remains keeps series 0, which findSeries
            // reuses for the first node.
            while (cha.Series.Count > 1)
            {
                cha.Series.RemoveAt(1);
            }
            // The map must be emptied together with the series; otherwise it would still hold
            // series already removed from the chart.
            m_dicTransponders.Clear();
        }
        protected Series findSeries(Chart cha, int nTransponder)
        {
            Series s = null;
            if (m_dicTransponders.Keys.Contains(nTransponder))
            {
                s = m_dicTransponders[nTransponder];
            }
            else
            {
                // An empty map means series 0 has not been claimed yet, so that series is renamed
                // rather than a new one added.
                if (m_dicTransponders.Count() == 0)
                {
                    s = cha.Series[0];
                    cha.Series[0].Name = nTransponder.ToString();
                }
                else
                {
                    s = new Series(nTransponder.ToString());
                    cha.Series.Add(s);
                }
                s.ChartType = SeriesChartType.FastPoint;
                s.XValueType = ChartValueType.DateTime;
                s.YValueType = ChartValueType.Double;
                m_dicTransponders.Add(nTransponder, s);
            }
            return s;
        }
        protected Dictionary<int, Series> m_dicTransponders = new Dictionary<int, Series>();
    }
}
