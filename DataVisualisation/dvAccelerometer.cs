/*
 * Plots accelerometer records as three time series, sway, surge and heave, on a chart prepared by
 * Init. Init renames the chart's first series and appends two more, so ViewData and Clear reach
 * the three by index 0, 1 and 2. Both of them must therefore run only after Init. The class
 * reports its type as accelerometer through the base eType property.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

using DalneTo;

namespace DataVisualisation
{
    public class dvAccelerometer : dvBase
    {
        public dvAccelerometer()
            :base()
        {
            m_eType = SensorDataTypes.accelerometer;
        }

        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            cha.Series[0].Name = "Sway";
            cha.Series[0].YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;

            // Series.Add appends after any existing series, so the chart must start with exactly
            // one series for Surge and Heave to land at indices 1 and 2, where ViewData and Clear
            // expect them.
            Series s = cha.Series.Add("Surge");
            s.ChartType = SeriesChartType.FastPoint;
            s.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            s.YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            

            s = cha.Series.Add("Heave");
            s.ChartType = SeriesChartType.FastPoint;
            s.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            s.YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
           

            // The y axis is not forced to include zero, so it can fit closely around the readings.
            cha.ChartAreas[0].AxisY.Title = "m/s-2";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            foreach (RecoveredData o in ls)
            {
                // A direct cast throws for an element of another record type and yields null only
                // for a null element, so the check below skips just null entries.
                AccelerometerRecoveredData td = (AccelerometerRecoveredData)o;
                if (td != null)
                {
                    cha.Series[0].Points.AddXY(td.RecordTime, td.Sway);
                    cha.Series[1].Points.AddXY(td.RecordTime, td.Surge);
                    cha.Series[2].Points.AddXY(td.RecordTime, td.Heave);
                }
            }
        }

        /// <summary>
        /// The base call clears series 0 and the list view; the two series added by Init are
        /// cleared here.
        /// </summary>
        public override void Clear(Chart cha, ListView lv)
        {
            base.Clear(cha, lv);
            cha.Series[1].Points.Clear();
            cha.Series[2].Points.Clear();
        }
    }
}
