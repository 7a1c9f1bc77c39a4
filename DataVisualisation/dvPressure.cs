/*
 * Charts pressure readings in kPa as one time series, reusing and renaming the chart's first
 * series. ViewData adds a point for each non-null record at its record time. The inherited Clear
 * empties that series and the list view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

using DalneTo;

namespace DataVisualisation
{
    public class dvPressure : dvBase
    {
        public dvPressure()
            :base()
        {
            m_eType = SensorDataTypes.pressure;
        }


        public override void Init(System.Windows.Forms.DataVisualization.Charting.Chart cha)
        {
            cha.Series[0].XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            cha.Series[0].Name = "Pressure";
            cha.Series[0].YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            cha.ChartAreas[0].AxisY.Title = "kPa";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            foreach (RecoveredData o in ls)
            {
                // A null element is skipped; an element of another record type makes this cast
                // throw.
                PressureRecoveredData td = (PressureRecoveredData)o;
                if( td != null)
                {
                    cha.Series[0].Points.AddXY(td.RecordTime, td.Pressure);
                }
            }

        }

    }
}
