/*
 * Plots pressure on the primary Y axis and time of flight on a secondary axis, both against
 * LogTime. ViewData sets only the secondary axis bounds, from the time-of-flight values it plots.
 * Clear calls base.Clear and then empties the time-of-flight series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation
{
    public class dvPies : dvBase
    {
        public dvPies()
        {
            m_eType = SensorDataTypes.ePies;
        }

        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Pressure";
            cha.Series[0].YValueType = ChartValueType.Double;

            cha.Series.Add("TOF");
            cha.Series[1].ChartType = SeriesChartType.FastPoint;
            cha.Series[1].XValueType = ChartValueType.DateTime;
            cha.Series[1].YValueType = ChartValueType.Double;
            cha.Series[1].YAxisType = AxisType.Secondary;

            cha.ChartAreas[0].AxisY2.Title = "seconds";
            cha.ChartAreas[0].AxisY.Title = "Kpa";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
            cha.ChartAreas[0].AxisY.LabelStyle.Format = "F2";
            cha.ChartAreas[0].AxisY2.IsStartedFromZero = false;
            cha.ChartAreas[0].AxisY2.LabelStyle.Format = "F4";
            // The secondary axis line is drawn in white.
            cha.ChartAreas[0].AxisY2.LineColor = Color.White;
        }

        public override void ViewData(Chart cha, ref System.Collections.Generic.List<RecoveredData> ls)
        {
            // Both bounds start at 0, so the time-of-flight axis always includes zero. Values from
            // 3.1 to 3.4 give an axis of 0 to 3.4. An empty list sets both bounds to 0.
            Double min = 0.0, max = 0.0;
            foreach (PIESData rec in ls)
            {
                if (rec != null)
                {
                    cha.Series[0].Points.AddXY(rec.LogTime, rec.Pressure);
                    cha.Series[1].Points.AddXY(rec.LogTime, rec.TOF);
                    min = Math.Min(min, rec.TOF);
                    max = Math.Max(max, rec.TOF);
                }
            }
            // The bounds reflect only this call's records, even if earlier points remain plotted.
            cha.ChartAreas[0].AxisY2.Minimum = min;
            cha.ChartAreas[0].AxisY2.Maximum = max;
        }

        public override void Clear(Chart cha, System.Windows.Forms.ListView lv)
        {
            base.Clear(cha, lv);
            // The base call does not cover the added series here, so it is emptied explicitly.
            cha.Series[1].Points.Clear();
        }
    }
}
