/*
 * Draws a sound velocity profile, with sound speed on the X axis and depth derived from pressure
 * on the Y axis. Readings under 1400 are skipped, and the X axis start is snapped to a multiple of
 * 5 below the slowest plotted speed.
 */
using System;
using System.Collections.Generic;
using DalneTo;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

namespace DataVisualisation
{
    public class dvSVProfile : dvBase
    {
        public dvSVProfile()
            : base()
        {
            m_eType = SensorDataTypes.SVP_LOG_DATA;
        }

        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.Double;
            cha.Series[0].Name = "Sound Speed m/s";
            cha.Series[0].YValueType = ChartValueType.Double;

            cha.ChartAreas[0].AxisY.IsStartedFromZero = true;
            cha.ChartAreas[0].AxisX.Title = "Sound Speed (m/s)";
            cha.ChartAreas[0].AxisY.Title = "Depth (m)";
            cha.ChartAreas[0].AxisY.Maximum = 30;
            cha.ChartAreas[0].AxisX.Interval = 5;
        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            Int32 nMin = 1600;
            SVPLogDataRecoveredData rec;

            foreach (RecoveredData recd in ls)
            {
                rec = (SVPLogDataRecoveredData)recd;

                if ((rec != null) && (rec.SoundVelocity >= 1400))
                {
                    if (rec.SoundVelocity < nMin)
                    {
                        nMin = (Int32)Math.Truncate(rec.SoundVelocity);
                    }
                    // Depth is plotted as -(pressure - 100) / 10, so a pressure of 350 becomes
                    // -25.
                    cha.Series[0].Points.AddXY(rec.SoundVelocity, -((rec.Pressure - 100) / 10));
                }
            }
            // nMin only drops below its starting value of 1600 when a slower reading is plotted.
            // For example, 1487.6 truncates to 1487, and the axis then starts at 1485.
            cha.ChartAreas[0].AxisX.Minimum = nMin - (nMin % 5);
        }

    }
}
