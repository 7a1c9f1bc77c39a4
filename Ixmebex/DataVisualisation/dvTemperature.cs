/*
 * Plots temperature in degrees C against record time on series 0, with a Y axis free to start
 * above zero. ViewData adds a point for each non-null TemperatureData record.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation {
    /// <summary>
    /// Data visualisation for Temperature data
    /// </summary>
    public class dvTemperature : dvBase {

        public dvTemperature() {
            m_eType = SensorDataTypes.eTemperatureSDT;
        }

        public override void Init(Chart cha) {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Temperature";
            cha.Series[0].YValueType = ChartValueType.Double;

            cha.ChartAreas[0].AxisY.Title = "Degrees C";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls) {
            // Elements are cast to TemperatureData in the foreach, so a record of another type
            // throws InvalidCastException.
            foreach (TemperatureData rd in ls) {
                if (rd != null) {
                    cha.Series[0].Points.AddXY(rd.RecordTime, rd.Temperature);
                }
            }
        }
    }
}
