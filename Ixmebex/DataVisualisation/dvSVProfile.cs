/*
 * Plots a sound speed profile, with speed on X against negated depth on Y, so deeper samples sit
 * lower. Init sets the axes and caps Y at 30. ViewData derives depth from pressure, drops records
 * below 1400 m/s, and sets the X minimum from the slowest kept speed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;
using System.Windows.Forms;

namespace Ixmebex.DataVisualisation {
    public class dvSVProfile : dvBase {

        public dvSVProfile() {
            m_eType = SensorDataTypes.eSoundVelProfileLogSDT;
        }

        public override void Init(Chart cha) {

            const int c_iMaxDepth = 30;
            cha.Series[0].XValueType = ChartValueType.Double;
            cha.Series[0].Name = "Sound Speed m/s";
            cha.Series[0].YValueType = ChartValueType.Double;

            cha.ChartAreas[0].AxisY.IsStartedFromZero = true;
            cha.ChartAreas[0].AxisX.Title = "Sound Speed (m/s)";
            cha.ChartAreas[0].AxisY.Title = "Depth (m)";
            cha.ChartAreas[0].AxisY.Maximum = c_iMaxDepth;
            cha.ChartAreas[0].AxisX.Interval = 5;
        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls) {

            const double c_dMin = 1600;
            double dMin = c_dMin;
            double dDepth;
            SVPLogData svp;

            foreach (RecoveredData rd in ls) {
                svp = rd as SVPLogData;
                if (svp != null) {
                    if (svp.SoundVelocity >= 1400) {
                        if (svp.SoundVelocity < dMin) {
                            dMin = Math.Truncate(svp.SoundVelocity);
                        }
                        
                        // Depth in metres from pressure: for example, a pressure of 350 gives (350
                        // - 100) / 10 = 25, plotted at -25.
                        dDepth = (svp.Pressure - 100) / 10;
                        cha.Series[0].Points.AddXY(svp.SoundVelocity, -dDepth);

                    }
                }
            }
            // Rounds the axis start down to a multiple of 5. A slowest speed of 1483.7 truncates
            // to 1483, and 1483 % 5 = 3, so the axis starts at 1480. With no kept record it stays
            // at 1600.
            cha.ChartAreas[0].AxisX.Minimum = dMin - (dMin % 5);
        }
    }
}
