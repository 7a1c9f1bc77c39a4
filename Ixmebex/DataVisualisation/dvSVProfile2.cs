/*
 * Extends the sound speed profile with temperature, pitch and roll, each plotted against the same
 * negated depth. Init sets up the speed area again, then adds two chart areas and three FastPoint
 * series. The order in which the series are added fixes indexes 1 to 3, which ViewData writes to.
 * ViewData plots temperature, pitch and roll for every SVPLog2Data record but keeps only speeds of
 * at least 1400 m/s.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;
using System.Windows.Forms;

namespace Ixmebex.DataVisualisation {
    public class dvSVProfile2 : dvSVProfile {

        public dvSVProfile2() {
            m_eType = SensorDataTypes.eSoundVelProfileLog2SDT;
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

            //Temperature
            cha.ChartAreas.Add(CreateChartArea("Temperature"));
            cha.ChartAreas[1].AxisY.IsStartedFromZero = true;
            cha.ChartAreas[1].AxisX.Title = "Temperature (DegC)";
            cha.ChartAreas[1].AxisY.Title = "Depth (m)";
            cha.ChartAreas[1].AxisY.Maximum = c_iMaxDepth;
            // Series are addressed by index later, so this must be the second series added. It is
            // renamed below and moved to the temperature area by the ChartArea assignment.
            cha.Series.Add(cha.ChartAreas[1].Name);
            cha.Series[1].XValueType = ChartValueType.Double;
            cha.Series[1].Name = "Temperature DegC";
            cha.Series[1].YValueType = ChartValueType.Double;
            cha.Series[1].ChartArea = cha.ChartAreas[1].Name;
            cha.Series[1].ChartType = SeriesChartType.FastPoint;

            //Pitch
            cha.ChartAreas.Add(CreateChartArea("Pitch"));
            cha.ChartAreas[2].AxisY.IsStartedFromZero = true;
            cha.ChartAreas[2].AxisX.Title = "Pitch/Roll (Deg)";
            cha.ChartAreas[2].AxisY.Title = "Depth (m)";
            cha.ChartAreas[2].AxisY.Maximum = c_iMaxDepth;
            cha.ChartAreas[2].AxisX.Interval = 1;
            // Series 1 was renamed above, so reusing area 1's name here does not clash. This
            // series is renamed and bound to area 2 below.
            cha.Series.Add(cha.ChartAreas[1].Name);
            cha.Series[2].XValueType = ChartValueType.Double;
            cha.Series[2].Name = "Pitch (Deg)";
            cha.Series[2].YValueType = ChartValueType.Double;
            cha.Series[2].ChartArea = cha.ChartAreas[2].Name;
            cha.Series[2].ChartType = SeriesChartType.FastPoint;

            //Roll
            cha.Series.Add("Roll");
            cha.Series[3].XValueType = ChartValueType.Double;
            cha.Series[3].Name = "Roll (Deg)";
            cha.Series[3].YValueType = ChartValueType.Double;
            cha.Series[3].ChartArea = cha.ChartAreas[2].Name;
            cha.Series[3].ChartType = SeriesChartType.FastPoint;

        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls) {

            const double c_dMin = 1600;
            double dMin = c_dMin;
            double dDepth;
            SVPLog2Data svp;

            foreach (RecoveredData rd in ls) {
                svp = rd as SVPLog2Data;
                if (svp != null) {
                    
                    // Depth is computed before the speed check because temperature, pitch and roll
                    // are plotted even when the speed is rejected.
                    dDepth = (svp.Pressure - 100) / 10;
                    if (svp.SoundVelocity >= 1400) {
                        if (svp.SoundVelocity < dMin) {
                            dMin = Math.Truncate(svp.SoundVelocity);
                        }

                        cha.Series[0].Points.AddXY(svp.SoundVelocity, -dDepth);

                    }
                    cha.Series[1].Points.AddXY(svp.Temperature, -dDepth);
                    cha.Series[2].Points.AddXY(svp.Pitch, -dDepth);
                    cha.Series[3].Points.AddXY(svp.Roll, -dDepth);
                    
                }
            }
            // As in the base profile, the minimum rounds down to a multiple of 5 and stays 1600
            // when no speed passes the check.
            cha.ChartAreas[0].AxisX.Minimum = dMin - (dMin % 5);
        }
    }
}
