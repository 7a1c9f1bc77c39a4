/*
 * Charts inclinometer pitch and roll against time on two y axes. Pitch is converted from radians
 * to degrees for the primary axis, while roll is plotted as received on the secondary axis, which
 * is titled in radians. ViewData also fixes both axis ranges from the raw values of the batch it
 * has just plotted, so each call rescales the chart to that batch alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

using DalneTo;

namespace DataVisualisation
{
    public class dvInclinometer : dvBase
    {
        public dvInclinometer()
            :base()
        {
            m_eType = SensorDataTypes.inclinometer;
        }

        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            cha.Series[0].Name = "Pitch";
            cha.Series[0].YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;

            // Roll goes on the secondary axis, so the radian values of roll and the degree values
            // of pitch each get their own scale.
            Series s = cha.Series.Add("Roll");
            s.ChartType = SeriesChartType.FastPoint;
            s.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            s.YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            s.YAxisType = AxisType.Secondary;

            cha.ChartAreas[0].AxisY2.Title = "Radians";
            cha.ChartAreas[0].AxisY.Title = "Degrees";

            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
            cha.ChartAreas[0].AxisY2.IsStartedFromZero = false;
        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            // Both limits start at 0, so the computed ranges always include zero; an empty list
            // leaves both limits at 0.
            double dMin = 0, dMax = 0;

            foreach (RecoveredData o in ls)
            {
                InclinometerRecoveredData td = (InclinometerRecoveredData)o;
                if (td != null)
                {
                    dMin = Math.Min(dMin, td.Roll);
                    dMin = Math.Min(dMin, td.Pitch);
                    dMax = Math.Max(dMax, td.Roll);
                    dMax = Math.Max(dMax, td.Pitch);

                    // Only pitch is converted: 0.5 rad becomes 0.5 * 180 / pi, about 28.65
                    // degrees.
                    cha.Series[0].Points.AddXY(td.RecordTime, td.Pitch * 180 / Math.PI);
                    cha.Series[1].Points.AddXY(td.RecordTime, td.Roll);
                }
            }
            cha.ChartAreas[0].AxisY2.Minimum = dMin;
            cha.ChartAreas[0].AxisY2.Maximum = dMax;

            // The primary limits are the same raw extremes in degrees, rounded to whole numbers.
            // For example, dMin -0.1 and dMax 0.2 give Y2 from -0.1 to 0.2 and Y from -6 to 11.
            cha.ChartAreas[0].AxisY.Minimum = Math.Round(dMin * 180 / Math.PI);
            cha.ChartAreas[0].AxisY.Maximum = Math.Round(dMax * 180 / Math.PI);
        }

        public override void Clear(Chart cha, ListView lv)
        {
            base.Clear(cha, lv);
            // Only one series was added by Init, so series 1 is the only one cleared beyond the
            // base.
            cha.Series[1].Points.Clear();
        }
    }
}
