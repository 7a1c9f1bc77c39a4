/*
 * Charts pressure against record time on series 0. The constructor tags the sensor type, Init
 * labels a kPa Y axis that need not start at zero, and ViewData adds one point per record.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation {
    /// <summary>
    /// Data visualisation for Pressure data
    /// </summary>
    public class dvPressure2 : dvBase {

        public dvPressure2() {
            m_eType = SensorDataTypes.ePressure2SDT;
        }

        public override void Init(Chart cha) {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Pressure 2";
            cha.Series[0].YValueType = ChartValueType.Double;

            cha.ChartAreas[0].AxisY.Title = "kPa";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls) {
            // The foreach casts every element to Pressure2Data, so a record of another type throws
            // InvalidCastException. Null entries pass the cast and are skipped.
            foreach (Pressure2Data rd in ls) {
                if (rd != null) {
                    cha.Series[0].Points.AddXY(rd.RecordTime, rd.Pressure);
                }
            }
        }
    }
}
