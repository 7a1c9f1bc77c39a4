/*
 * Charts temperature readings in degrees C as one time series on the chart's first series, renamed
 * Temperature. ViewData adds a point for each non-null record at its record time. Clear and
 * ViewErrors come unchanged from the base.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

using DalneTo;

namespace DataVisualisation
{
    public class dvTemp : dvBase
    {
        public dvTemp()
            :base()
        {
            m_eType = SensorDataTypes.temperature;
        }

        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            cha.Series[0].Name = "Temperature";
            cha.Series[0].YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            cha.ChartAreas[0].AxisY.Title = "Degrees C";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;

        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            foreach (RecoveredData o in ls)
            {
                // The cast throws for a record of another type; null entries are skipped by the
                // check below.
                TemperatureRecoveredData td = (TemperatureRecoveredData)o;
                if( td != null)
                {
                    cha.Series[0].Points.AddXY(td.RecordTime, td.Temperature);
                }
            }

        }
    }
}
