/*
 * Plots accelerometer records as three time-stamped point series named Sway, Surge and Heave, all
 * on one Y axis in m/s-2. The caller runs Init first, which renames the chart's existing first
 * series and adds two more; ViewData then appends one point per record to each of the three; Clear
 * empties all three series and the list view.
 */
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation
{
    public class dvAccelerometer : dvBase
    {
        public dvAccelerometer()
        {
            m_eType = SensorDataTypes.eAccelerometerSDT;
        }
        /// <summary>
        /// Assumes the chart already holds one series and one chart area, because the indexes 1 and
        /// 2 below refer to the series this call adds.
        /// </summary>
        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Sway";
            cha.Series[0].YValueType = ChartValueType.Double;
            cha.Series.Add("Surge");
            cha.Series[1].ChartType = SeriesChartType.FastPoint;
            cha.Series[1].XValueType = ChartValueType.DateTime;
            cha.Series[1].YValueType = ChartValueType.Double;
            cha.Series.Add("Heave");
            cha.Series[2].ChartType = SeriesChartType.FastPoint;
            cha.Series[2].XValueType = ChartValueType.DateTime;
            cha.Series[2].YValueType = ChartValueType.Double;

            cha.ChartAreas[0].AxisY.Title = "m/s-2";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }
        /// <summary>
        /// The foreach casts each element to AccelerometerData, so an element of another type
        /// throws InvalidCastException, while null entries pass the cast and are skipped by the
        /// check below.
        /// </summary>
        public override void ViewData(Chart cha, ref System.Collections.Generic.List<RecoveredData> ls)
        {
            foreach (AccelerometerData rec in ls)
            {
                if (rec != null)
                {
                    cha.Series[0].Points.AddXY(rec.RecordTime, rec.Sway);
                    cha.Series[1].Points.AddXY(rec.RecordTime, rec.Surge);
                    cha.Series[2].Points.AddXY(rec.RecordTime, rec.Heave);
                }
            }
        }
        /// <summary>
        /// The base call clears series 0 and the list view; series 1 and 2 are cleared here, so
        /// Init must have run first or these indexes fail.
        /// </summary>
        public override void Clear(Chart cha, System.Windows.Forms.ListView lv)
        {
            base.Clear(cha, lv);
            cha.Series[1].Points.Clear();
            cha.Series[2].Points.Clear();
        }
    }
}
