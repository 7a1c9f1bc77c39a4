/*
 * Plots pressure in kPa against record time on the existing first series, with the Y axis not
 * forced to start at zero. ViewData only appends points, and there is no Clear override here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation
{
    public class dvPressure : dvBase
    {
        public dvPressure()
        {
            m_eType = SensorDataTypes.ePressureSDT;
        }

        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Pressure";
            cha.Series[0].YValueType = ChartValueType.Double;

            cha.ChartAreas[0].AxisY.Title = "kPa";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }

        public override void ViewData(Chart cha, ref System.Collections.Generic.List<RecoveredData> ls)
        {
            // Each element is cast to PressureData, and null elements are skipped. Points
            // accumulate over calls until the chart is cleared.
            foreach (PressureData rec in ls)
            {
                if (rec != null)
                {
                    cha.Series[0].Points.AddXY(rec.RecordTime, rec.Pressure);
                }
            }
        }
    }
}
