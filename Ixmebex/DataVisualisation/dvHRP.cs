/*
 * Plots heading, roll and pitch records in degrees as three time-stamped point series on one Y
 * axis. The caller runs Init first, which renames the chart's existing first series to Heading and
 * adds Roll and Pitch. ViewData then appends one point per record to each of the three, and Clear
 * empties all three series and the list view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation
{
    public class dvHRP : dvBase
    {
        public dvHRP()
        {
            m_eType = SensorDataTypes.eHrpSDT;
        }
        /// <summary>
        /// Assumes exactly one series and one chart area exist beforehand, because indexes 1 and 2
        /// below refer to the series added here.
        /// </summary>
        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Heading";
            cha.Series[0].YValueType = ChartValueType.Double;
            cha.Series.Add("Roll");
            cha.Series[1].ChartType = SeriesChartType.FastPoint;
            cha.Series[1].XValueType = ChartValueType.DateTime;
            cha.Series[1].YValueType = ChartValueType.Double;
            cha.Series.Add("Pitch");
            cha.Series[2].ChartType = SeriesChartType.FastPoint;
            cha.Series[2].XValueType = ChartValueType.DateTime;
            cha.Series[2].YValueType = ChartValueType.Double;

            cha.ChartAreas[0].AxisY.Title = "Degrees";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }
        /// <summary>
        /// The foreach cast throws for any element that is not HRPData, while null entries are
        /// skipped.
        /// </summary>
        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            foreach (HRPData rec in ls)
            {
                if (rec != null)
                {
                    cha.Series[0].Points.AddXY(rec.RecordTime, rec.Heading);
                    cha.Series[1].Points.AddXY(rec.RecordTime, rec.Roll);
                    cha.Series[2].Points.AddXY(rec.RecordTime, rec.Pitch);
                }
            }
        }
        /// <summary>
        /// The base call clears series 0 and the list view, and this clears the two series Init
        /// added; without Init these indexes fail.
        /// </summary>
        public override void Clear(Chart cha, System.Windows.Forms.ListView lv)
        {
            base.Clear(cha, lv);
            cha.Series[1].Points.Clear();
            cha.Series[2].Points.Clear();
        }
    }
}
