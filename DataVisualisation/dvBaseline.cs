/*
 * Plots baseline ranges over time as point series on a shared millisecond axis, with one series
 * per range node. ViewData sends each record through findSeries. findSeries creates the series for
 * a node the first time that node appears and remembers it in m_dicTransponders. Clear reverses
 * this by removing every series after the first and emptying the map, so the next batch starts
 * again from series 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTo;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

namespace DataVisualisation
{
    public class dvBaseline : dvBase
    {
        /// <summary>
        /// Maps a range node number to its chart series. It must stay in step with the chart's
        /// series collection, which is why Clear empties both together.
        /// </summary>
        protected Dictionary<Int32, Series> m_dicTransponders = new Dictionary<int, Series>();

        public dvBaseline()
            : base()
        {
            m_eType = SensorDataTypes.HiPAP_BASELINE;
        }

        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.ChartAreas[0].AxisY.Title = "Range - Milliseconds";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = true;
            cha.ChartAreas[0].AxisY.ScaleBreakStyle.Enabled = true;
            
            
        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            Series ser = null;

            // Each element is cast to BaselineRecoveredData, so a record of another type throws
            // InvalidCastException. Null entries pass the cast and are skipped below.
            foreach (BaselineRecoveredData rec in ls)
            {
                if (rec != null)
                {
                    ser = findSeries(cha, rec.RangeNode);

                    ser.Points.AddXY(rec.RecordTime, rec.RangeMilliSeconds);

                }
            }
        }

        public override void Clear(Chart cha, ListView lv)
        {
            base.Clear(cha, lv);
            while (cha.Series.Count > 1)
            {
                cha.Series.RemoveAt(1);
            }
            m_dicTransponders.Clear();
        }

        protected Series findSeries(Chart cha, Int32 nTransponder)
        {
            Series retVal = null;

            if (m_dicTransponders.Keys.Contains(nTransponder))
            {
                retVal = m_dicTransponders[nTransponder];
            }
            else
            {
                // The first node seen reuses the chart's existing series 0 and renames it with its
                // own number. Each later node gets a new series, so nodes 3 then 7 give series
                // named "3" and "7".
                if (m_dicTransponders.Count() == 0)
                {
                    retVal = cha.Series[0];
                    cha.Series[0].Name = nTransponder.ToString();
                }
                else
                {
                    retVal = new System.Windows.Forms.DataVisualization.Charting.Series(nTransponder.ToString());
                    cha.Series.Add(retVal);
                }

                retVal.ChartType = SeriesChartType.FastPoint;
                retVal.XValueType = ChartValueType.DateTime;
                retVal.YValueType = ChartValueType.Double;

                m_dicTransponders.Add(nTransponder, retVal);
            }

            
            return retVal;
        }

    }
}
