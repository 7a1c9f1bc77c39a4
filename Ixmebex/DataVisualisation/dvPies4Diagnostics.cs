/*
 * Shows two time-of-flight series in the upper chart area and a magnitude series in a second area
 * that Init creates. ViewData routes each point through a PointControl per series. It then reads
 * each one's Y minimum and maximum to set axis limits, and the first one's time Range to pick the
 * X label format. Only records whose DataType is ePies4Diagnostics are plotted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation
{
    public class dvPies4Diagnostics : dvBase
    {
        public dvPies4Diagnostics()
        {
            m_eType = SensorDataTypes.ePies4Diagnostics;
        }

        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Time of Flight 1";
            cha.Series[0].YValueType = ChartValueType.Double;

            //add tof 2
            cha.Series.Add("Time of Flight 2");
            cha.Series[1].ChartType = SeriesChartType.FastPoint;
            cha.Series[1].XValueType = ChartValueType.DateTime;
            cha.Series[1].YValueType = ChartValueType.Double;

            cha.ChartAreas[0].AxisY.Title = "Two way travel time (s)";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
            cha.ChartAreas[0].AxisY.LabelStyle.Format = "F4";

            //magnitude
            cha.ChartAreas.Add(CreateChartArea("Magnitude"));

            cha.ChartAreas[1].AxisY.IsStartedFromZero = true;
            cha.ChartAreas[1].AxisY.Title = "Magnitude";
            // This fixed maximum applies until ViewData replaces it with the plotted magnitude
            // range.
            cha.ChartAreas[1].AxisY.Maximum = 30;
            cha.ChartAreas[1].AxisY.LabelStyle.Format = "F0";
            // The series is added under the area's name and renamed just after. As the third
            // series, it must sit at position 2.
            cha.Series.Add(cha.ChartAreas[1].Name);
            cha.Series[2].XValueType = ChartValueType.DateTime;
            cha.Series[2].Name = "Magnitude";
            cha.Series[2].YValueType = ChartValueType.Double;
            // Ties the series to the second area, so magnitude gets its own Y axis apart from the
            // time-of-flight values.
            cha.Series[2].ChartArea = cha.ChartAreas[1].Name;
            cha.Series[2].ChartType = SeriesChartType.FastPoint;

        }

        public override void ViewData(Chart cha, ref System.Collections.Generic.List<RecoveredData> ls)
        {
            //min and max values for scaling the axes
            PointControl pcTOF1 = new PointControl(cha.Series[0]);
            pcTOF1.NumberOfDecimalPlaces = 3;

            PointControl pcTOF2 = new PointControl(cha.Series[1]);
            pcTOF2.NumberOfDecimalPlaces = 3;

            PointControl pcMagnitude = new PointControl(cha.Series[2]);
            pcMagnitude.NumberOfDecimalPlaces = 0;

            foreach (PIESData rec in ls)
            {
                // The foreach still casts each element to PIESData. The DataType check then drops
                // PIESData records of other kinds.
                if (rec != null && rec.DataType == SensorDataTypes.ePies4Diagnostics)
                {
                    pcTOF1.AddXY(rec.LogTime, rec.TOF);
                    // The second time of flight comes from the first Diagnostics element.
                    pcTOF2.AddXY(rec.LogTime, rec.Diagnostics[0]);
                    pcMagnitude.AddXY(rec.LogTime, rec.Magnitude);
                }
            }

            //if duration is less than a day format the labels to time so the user can see the movement
            if (pcTOF1.Range.Days < 1)
            {
                cha.ChartAreas[0].AxisX.LabelStyle.Format = "HH:mm:ss.ff";
                cha.ChartAreas[1].AxisX.LabelStyle.Format = "HH:mm:ss.ff";
            }

            //set axes limits
            double min = Math.Min(pcTOF1.MinimumY, pcTOF2.MinimumY);
            double max = Math.Max(pcTOF1.MaximumY, pcTOF2.MaximumY);
            cha.ChartAreas[0].AxisY.Minimum = min;
            cha.ChartAreas[0].AxisY.Maximum = max;

            cha.ChartAreas[1].AxisY.Minimum = pcMagnitude.MinimumY;
            cha.ChartAreas[1].AxisY.Maximum = pcMagnitude.MaximumY;

        }

        public override void Clear(Chart cha, System.Windows.Forms.ListView lv)
        {
            base.Clear(cha, lv);
            // Series 1 and 2 were added by Init and are cleared here after the base call.
            cha.Series[1].Points.Clear();
            cha.Series[2].Points.Clear();
        }
    }
}
