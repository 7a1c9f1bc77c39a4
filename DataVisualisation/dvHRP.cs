/*
 * Plots heading, roll and pitch records as three time series on one chart in degrees. Init renames
 * the first series to Heading and appends Roll and Pitch. ViewData and Clear address these by
 * index 0, 1 and 2, so Init must have run first on a chart holding one series.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;


using DalneTo;


namespace DataVisualisation
{
    public class dvHRP : dvBase
    {
        public dvHRP()
            :base()
        {
            m_eType = SensorDataTypes.hrp;
        }


        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            cha.Series[0].Name = "Heading";
            cha.Series[0].YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;

            // Added after the existing series; with a single starting series, Roll becomes index 1
            // and Pitch index 2, matching ViewData.
            Series s = cha.Series.Add("Roll");
            s.ChartType = SeriesChartType.FastPoint;
            s.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            s.YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            
            s = cha.Series.Add("Pitch");
            s.ChartType = SeriesChartType.FastPoint;
            s.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            s.YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;

            cha.ChartAreas[0].AxisY.Title = "Degrees";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            foreach (RecoveredData o in ls)
            {
                // The direct cast passes null through and throws for any other record type, so
                // only null entries are skipped.
                HRPRecoveredData td = (HRPRecoveredData)o;
                if (td != null)
                {
                    cha.Series[0].Points.AddXY(td.RecordTime, td.Heading);
                    cha.Series[1].Points.AddXY(td.RecordTime, td.Roll);
                    cha.Series[2].Points.AddXY(td.RecordTime, td.Pitch);
                }
            }
        }

        /// <summary>
        /// Extends the base clear, which handles series 0 and the list view, to the two series Init
        /// added.
        /// </summary>
        public override void Clear(Chart cha, ListView lv)
        {
            base.Clear(cha, lv);
            cha.Series[1].Points.Clear();
            cha.Series[2].Points.Clear();
        }
    }
}
