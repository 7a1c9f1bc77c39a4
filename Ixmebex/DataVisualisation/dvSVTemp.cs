/*
 * Plots sound speed and temperature against record time in one chart area, with temperature on the
 * secondary Y axis. ViewData plots speeds strictly between 1300 and 1700 m/s and collects the rest
 * in m_lsErrors, setting m_bShowErrors. Temperature is plotted for every record. ViewErrors lists
 * the rejected records, and Clear empties the temperature series and the error list after
 * base.Clear runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;
using System.Windows.Forms;

namespace Ixmebex.DataVisualisation {
    public class dvSVTemp : dvBase {

        // min sound speed for water
        private const double m_dMin = 1300.0;
        // max sound speed for water 
        private const double m_dMax = 1700.0;

        // data with not SVP!
        protected List<SVTempData> m_lsErrors = new List<SVTempData>();

        public dvSVTemp() {
            m_eType = SensorDataTypes.eSoundVelTempSDT;
        }

        public override void Init(Chart cha) {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Sound Speed m/s";
            cha.Series[0].YValueType = ChartValueType.Double;

            cha.ChartAreas[0].AxisY.Title = "Sound Speed m/s";

            cha.Series.Add("Temperature");
            cha.Series[1].ChartType = SeriesChartType.FastPoint;
            cha.Series[1].XValueType = ChartValueType.DateTime;
            cha.Series[1].YValueType = ChartValueType.Double;
            cha.Series[1].YAxisType = AxisType.Secondary;
            
            cha.ChartAreas[0].AxisY2.Title = "Temp Deg C";
            
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
            cha.ChartAreas[0].AxisY2.IsStartedFromZero = false;
        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls) {

            const int c_iMinBase = 1600;
            int iMin = c_iMinBase;

            // Each element is cast to SVTempData, so another record type throws
            // InvalidCastException. Rejected records still get a temperature point.
            foreach (SVTempData rd in ls) {
                if (rd != null) {
                    if (rd.SoundVelocity > m_dMin && rd.SoundVelocity < m_dMax) {
                        cha.Series[0].Points.AddXY(rd.RecordTime, rd.SoundVelocity);
                        if (rd.SoundVelocity < iMin) {
                            iMin = (int)Math.Truncate(rd.SoundVelocity);
                        }
                    } else {
                        // The list is only emptied by Clear, so repeated ViewData calls without
                        // Clear keep earlier errors.
                        m_lsErrors.Add(rd);
                    }
                    cha.Series[1].Points.AddXY(rd.RecordTime, rd.Temperature);
                }
            }
            m_bShowErrors = m_lsErrors.Count > 0;
            // Integer rounding to a multiple of 5: a slowest speed of 1492.6 truncates to 1492,
            // and 1492 % 5 = 2, giving 1490. The minimum stays 1600 when nothing is in range.
            cha.ChartAreas[0].AxisY.Minimum = iMin - (iMin % 5);
        }

        public override void Clear(Chart cha, ListView lv) {
            base.Clear(cha, lv);
            m_lsErrors.Clear();
            cha.Series[1].Points.Clear();
        }

        public override void ViewErrors(ListView lv) {

            // show errors
            string[] strs = new string[2];
            ListViewItem lvi = null;
            // Ensures two columns exist before their widths are set below. Any extra columns are
            // left in place.
            while (lv.Columns.Count < 2) {
                lv.Columns.Add("");
            }
            foreach (SVTempData ssd in m_lsErrors) {
                strs[0] = ssd.RecordTime.ToString(c_DateFormat);
                strs[1] = string.Format("{0} m/s", ssd.SoundVelocity);
                lvi = new ListViewItem(strs);
                lv.Items.Add(lvi);
            }
            lv.Columns[0].Width = 200;
            // The second column takes the remaining list width, less 20 pixels beyond the 200 of
            // the first.
            lv.Columns[1].Width = lv.Width - 220;
        }
    }
}
