/*
 * Plots analogue records as one time-stamped series, reusing the chart's first series under the
 * name Analogue, with a Units Y axis that is not forced to start at zero.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation
{
    public class dvAnalogue : dvBase
    {
        public dvAnalogue()
        {
            m_eType = SensorDataTypes.eAnalogueSDT;
        }
        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Analogue";
            cha.Series[0].YValueType = ChartValueType.Double;

            cha.ChartAreas[0].AxisY.Title = "Units";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }
        /// <summary>
        /// Null entries are skipped, and an element that is not AnalogueData makes the foreach cast
        /// throw.
        /// </summary>
        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            foreach (AnalogueData rec in ls)
            {
                if (rec != null)
                {
                    cha.Series[0].Points.AddXY(rec.RecordTime, rec.Analogue);
                }
            }
        }
    }
}
