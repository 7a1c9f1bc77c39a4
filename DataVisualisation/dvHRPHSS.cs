/*
 * Plots motion sensor records as six series sharing one time axis and one Degrees axis: heading,
 * roll, pitch, heave, surge and sway. Init builds the series in a fixed order, and ViewData writes
 * each record's six values by index in that same order. Clear calls the base Clear and then
 * empties the five series Init added. Reordering or inserting a series in Init therefore shifts
 * every index used in ViewData and Clear.
 */
using System;
using System.Collections.Generic;
using DalneTo;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

namespace DataVisualisation
{
    public class dvHRPHSS : dvBase
    {
        public dvHRPHSS()
            : base()
        {
            m_eType = SensorDataTypes.HIPAP_ROLL_PITCH_HEAVE_HEADING_SURGE_SWAY;
        }

        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Heading";
            cha.Series[0].YValueType = ChartValueType.Double;

            // Series indices 1 to 5 are added here in order. ViewData and Clear address them by
            // these positions, not by name.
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

            cha.ChartAreas[0].AxisY.Title = "Degrees";
            // Heave, surge and sway share this Degrees axis with the angles, since no secondary
            // axis is set for any series.
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;

        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            // Each element is cast to HRPHSSRecoveredData, so a record of another type throws
            // InvalidCastException. Null entries pass the cast and are skipped.
            foreach(HRPHSSRecoveredData rec in ls)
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

        public override void Clear(Chart cha, ListView lv)
        {
            base.Clear(cha, lv);
            cha.Series[1].Points.Clear();
            cha.Series[2].Points.Clear();
            cha.Series[3].Points.Clear();
            cha.Series[4].Points.Clear();
            cha.Series[5].Points.Clear();
        }

    }
}
