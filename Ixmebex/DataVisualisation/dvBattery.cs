/*
 * Plots battery records against record time, with the used percentage on the primary Y axis and
 * voltage on the secondary one. Init renames series 0 to Used and adds a Voltage series bound to
 * AxisY2. ViewData appends to both series and can raise the percentage axis maximum, and Clear
 * empties both series and the list view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation
{
    public class dvBattery : dvBase
    {
        public dvBattery()
        {
            m_eType = SensorDataTypes.eBatterySDT;
        }
        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Used";
            cha.Series[0].YValueType = ChartValueType.Int32;
            cha.ChartAreas[0].AxisY.Title = "Percentage";
            // Fixes the top of the percentage axis at 100 to begin with, and ViewData only ever
            // raises it.
            cha.ChartAreas[0].AxisY.Maximum = 100;
            cha.Series.Add("Voltage");
            cha.Series[1].ChartType = SeriesChartType.FastPoint;
            cha.Series[1].XValueType = ChartValueType.DateTime;
            cha.Series[1].YValueType = ChartValueType.Double;
            cha.Series[1].YAxisType = AxisType.Secondary;
            cha.ChartAreas[0].AxisY2.Title = "Volts";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
            cha.ChartAreas[0].AxisY2.IsStartedFromZero = false;
        }
        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            foreach (BatteryData rec in ls)
            {
                if (rec != null)
                {
                    // Grows the axis to fit: with the maximum at 100, a record of 112 sets it to
                    // 112. Neither ViewData nor Clear lowers it again.
                    if (cha.ChartAreas[0].AxisY.Maximum < rec.UsedPercentage) cha.ChartAreas[0].AxisY.Maximum = rec.UsedPercentage;
                    cha.Series[0].Points.AddXY(rec.RecordTime, rec.UsedPercentage);
                    cha.Series[1].Points.AddXY(rec.RecordTime, rec.Volts);
                }
            }
        }
        public override void Clear(Chart cha, System.Windows.Forms.ListView lv)
        {
            base.Clear(cha, lv);
            cha.Series[1].Points.Clear();
        }
    }
}
