/*
 * Charts readings from the second pressure record type in kPa on the chart's first series, renamed
 * Pressure 2. ViewData adds a point for each non-null record at its record time, and clearing is
 * inherited from the base.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

using DalneTo;


namespace DataVisualisation
{
    public class dvPressure2 : dvBase
    {
        public dvPressure2()
            : base()
        {
            m_eType = SensorDataTypes.pressure2;
        }


        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            cha.Series[0].Name = "Pressure 2";
            cha.Series[0].YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            cha.ChartAreas[0].AxisY.Title = "kPa";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            foreach (RecoveredData o in ls)
            {
                // Expects every element to be a PressureRecoveredData2; a different type makes the
                // cast throw, while null is skipped.
                PressureRecoveredData2 td = (PressureRecoveredData2)o;
                if (td != null)
                {
                    cha.Series[0].Points.AddXY(td.RecordTime, td.Pressure);
                }
            }

        }

    }
}
