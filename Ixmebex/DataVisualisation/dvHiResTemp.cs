/*
 * Plots high-resolution temperature records in degrees C as a single time-stamped series, reusing
 * the chart's first series under the name Temperature.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation
{
    public class dvHiResTemp :dvBase
    {
        public dvHiResTemp()
        {
            m_eType = SensorDataTypes.eHiResTemperature;
        }
        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Temperature";
            cha.Series[0].YValueType = ChartValueType.Double;

            cha.ChartAreas[0].AxisY.Title = "Degrees C";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }
        /// <summary>
        /// Null entries are skipped, and an element that is not HiResTemperatureData makes the
        /// foreach cast throw.
        /// </summary>
        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            foreach (HiResTemperatureData rec in ls)
            {
                if (rec != null)
                {
                    cha.Series[0].Points.AddXY(rec.RecordTime, rec.Temperature);
                }
            }
        }
    }
}
