/*
 * Plots pitch in degrees on the primary Y axis and roll on a secondary axis titled radians, with
 * roll left unconverted. ViewData converts pitch while plotting. It then sets both axes from one
 * shared minimum and maximum taken over roll and pitch, so the two axes span the same angle in
 * different units and their gridlines correspond.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation
{
    public class dvInclinometer : dvBase
    {
        public dvInclinometer()
        {
            m_eType = SensorDataTypes.eInclinometerSDT;
        }

        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Pitch";
            cha.Series[0].YValueType = ChartValueType.Double;

            cha.Series.Add("Roll");
            cha.Series[1].ChartType = SeriesChartType.FastPoint;
            cha.Series[1].XValueType = ChartValueType.DateTime;
            cha.Series[1].YValueType = ChartValueType.Double;
            cha.Series[1].YAxisType = AxisType.Secondary;

            cha.ChartAreas[0].AxisY2.Title = "Radians";
            cha.ChartAreas[0].AxisY.Title = "Degrees";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
            cha.ChartAreas[0].AxisY.LabelStyle.Format = "F1";
            cha.ChartAreas[0].AxisY2.LabelStyle.Format = "F3";
            cha.ChartAreas[0].AxisY2.IsStartedFromZero = false;

        }

        public override void ViewData(Chart cha, ref System.Collections.Generic.List<RecoveredData> ls)
        {
            // Both bounds start at 0, so the range always includes zero. Raw values between 0.1
            // and 0.3 give a secondary axis of 0 to 0.3. An empty list leaves both bounds at 0.
            double min = 0.0;
            double max = 0.0;
            foreach (InclinometerData rec in ls)
            {
                if (rec != null)
                {
                    min = Math.Min(min, rec.Roll);
                    min = Math.Min(min, rec.Pitch);
                    max = Math.Max(max, rec.Roll);
                    max = Math.Max(max, rec.Pitch);
                    // Converts radians to degrees: 0.5 × 180 / π ≈ 28.65.
                    cha.Series[0].Points.AddXY(rec.RecordTime, rec.Pitch * 180D / Math.PI);
                    cha.Series[1].Points.AddXY(rec.RecordTime, rec.Roll);
                }
            }
            // The secondary axis takes the raw bounds and the primary axis takes the same bounds
            // converted to degrees. They cover only this call's records, not points left from
            // earlier calls.
            cha.ChartAreas[0].AxisY2.Minimum = min;
            cha.ChartAreas[0].AxisY2.Maximum = max;
            cha.ChartAreas[0].AxisY.Minimum = min * 180D / Math.PI;
            cha.ChartAreas[0].AxisY.Maximum = max * 180D / Math.PI;
        }

        public override void Clear(Chart cha, System.Windows.Forms.ListView lv)
        {
            base.Clear(cha, lv);
            // Only the series that Init added is cleared here after the base call.
            cha.Series[1].Points.Clear();
        }
    }
}
