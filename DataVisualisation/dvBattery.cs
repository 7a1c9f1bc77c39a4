/*
 * Charts battery log records as two series against record time. Used percentage goes on the
 * primary axis, which is capped at 100, and voltage goes on a secondary axis with its own title.
 * Init must run before ViewData and Clear, because both index series 1, which Init adds.
 */
using System;
using System.Collections.Generic;
using DalneTo;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

namespace DataVisualisation
{
    public class dvBattery : dvBase
    {

        public dvBattery()
            : base()
        {
            m_eType = SensorDataTypes.BATCH_SYSTEM_LOG;
        }

        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Used";
            cha.Series[0].YValueType = ChartValueType.Int32;
            cha.ChartAreas[0].AxisY.Title = "Percentage";
            // Fixed top for the percentage axis. Its lower bound is left to auto-scale because
            // IsStartedFromZero is turned off below.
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
            foreach (BatteryRecoveredData rec in ls)
            {
                if (rec != null)
                {
                    cha.Series[0].Points.AddXY(rec.RecordTime, rec.UsedPercentage);
                    cha.Series[1].Points.AddXY(rec.RecordTime, rec.Volts);
                }
            }
        }

        public override void Clear(Chart cha, ListView lv)
        {
            base.Clear(cha, lv);
            // Series 1 is emptied here explicitly because it was added by Init rather than being
            // the chart's first series.
            cha.Series[1].Points.Clear();
        }

    }
}
