/*
 * Plots six motion channels against record time on one chart. Each channel gets its own series:
 * Init renames the existing series to heading and adds five FastPoint series after it. Init must
 * run once before ViewData, because ViewData and Clear address the series by positions 0 to 5.
 * ViewData only appends points, so repeated calls pile up until Clear, which calls base.Clear and
 * then empties series 1 to 5 itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation
{
    public class dvHRPHSS : dvBase
    {
        public dvHRPHSS()
        {
            m_eType = SensorDataTypes.eHrphssSDT;
        }

        public override void Init(Chart cha)
        {
            // Series 0 is expected to exist already. It is reused rather than added, so its chart
            // type is whatever it was before Init.
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Heading";
            cha.Series[0].YValueType = ChartValueType.Double;
            
            // The order of these Add calls fixes positions 1 to 5, and they must match ViewData's
            // order: roll, pitch, heave, surge, sway.
            cha.Series.Add("Roll");
            cha.Series[1].ChartType = SeriesChartType.FastPoint;
            cha.Series[1].XValueType = ChartValueType.DateTime;
            cha.Series[1].YValueType = ChartValueType.Double;

            cha.Series.Add("Pitch");
            cha.Series[2].ChartType = SeriesChartType.FastPoint;
            cha.Series[2].XValueType = ChartValueType.DateTime;
            cha.Series[2].YValueType = ChartValueType.Double;

            cha.Series.Add("Heave");
            cha.Series[3].ChartType = SeriesChartType.FastPoint;
            cha.Series[3].XValueType = ChartValueType.DateTime;
            cha.Series[3].YValueType = ChartValueType.Double;

            cha.Series.Add("Surge");
            cha.Series[4].ChartType = SeriesChartType.FastPoint;
            cha.Series[4].XValueType = ChartValueType.DateTime;
            cha.Series[4].YValueType = ChartValueType.Double;

            cha.Series.Add("Sway");
            cha.Series[5].ChartType = SeriesChartType.FastPoint;
            cha.Series[5].XValueType = ChartValueType.DateTime;
            cha.Series[5].YValueType = ChartValueType.Double;

            // All six channels share this one Y axis. Because it is not forced to start at zero,
            // it can fit the data range.
            cha.ChartAreas[0].AxisY.Title = "Degrees";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
            
        }

        public override void ViewData(Chart cha, ref System.Collections.Generic.List<RecoveredData> ls)
        {
            // The foreach casts each element to HRPHSSData, so an element of another type throws.
            // Null elements pass the cast and are skipped by the check below.
            foreach (HRPHSSData rec in ls)
            {
                if (rec != null)
                {
                    cha.Series[0].Points.AddXY(rec.RecordTime, rec.Heading);
                    cha.Series[1].Points.AddXY(rec.RecordTime, rec.Roll);
                    cha.Series[2].Points.AddXY(rec.RecordTime, rec.Pitch);
                    cha.Series[3].Points.AddXY(rec.RecordTime, rec.Heave);
                    cha.Series[4].Points.AddXY(rec.RecordTime, rec.Surge);
                    cha.Series[5].Points.AddXY(rec.RecordTime, rec.Sway);
                }
            }
        }

        public override void Clear(Chart cha, System.Windows.Forms.ListView lv)
        {
            base.Clear(cha, lv);
            // Series 1 to 5 were added by Init, so they are cleared here explicitly after the base
            // call.
            cha.Series[1].Points.Clear();
            cha.Series[2].Points.Clear();
            cha.Series[3].Points.Clear();
            cha.Series[4].Points.Clear();
            cha.Series[5].Points.Clear();
        }
    }
}
