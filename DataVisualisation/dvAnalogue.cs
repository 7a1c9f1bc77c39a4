/*
 * Charts analogue readings as one time series, reusing the chart's first series, which Init
 * renames and whose y axis it titles in generic units. ViewData appends one point per non-null
 * record, keyed by its record time. The inherited Clear empties that series and the list view.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms.DataVisualization.Charting;
using DalneTo;
using System.Windows.Forms;

namespace DataVisualisation
{
    public class dvAnalogue : dvBase
    {

        public dvAnalogue()
            :base()
        {
            m_eType = SensorDataTypes.analogue;
        }


        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            cha.Series[0].Name = "Analogue";
            cha.Series[0].YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            cha.ChartAreas[0].AxisY.Title = "Units";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            foreach (RecoveredData o in ls)
            {
                // Null elements are skipped by the check below; an element of another record type
                // makes this cast throw.
                AnalogueRecoveredData td = (AnalogueRecoveredData)o;
                if (td != null)
                {
                    cha.Series[0].Points.AddXY(td.RecordTime, td.Analogue);
                }
            }

        }



    }
}
