/*
 * Plots sound speed against record time, keeping only values strictly between 1300 and 1700 m/s.
 * Out-of-range records go to m_lsErrors, and m_bShowErrors is set when any exist. ViewErrors lists
 * them as time and speed rows, and Clear empties the list after base.Clear.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;
using System.Windows.Forms;

namespace Ixmebex.DataVisualisation {
    /// <summary>
    /// Data visualisation for Sound speed data
    /// </summary>
    public class dvSoundSpeed : dvBase {

        private const double m_dMin = 1300.0;
        private const double m_dMax = 1700.0;

        // data with not SVP!
        protected List<SoundSpeedData> m_lsErrors = new List<SoundSpeedData>();

        public dvSoundSpeed() {
            m_eType = SensorDataTypes.eSoundSpeedSDT;
        }

        public override void Init(Chart cha) {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Sound Speed";
            cha.Series[0].YValueType = ChartValueType.Double;

            cha.ChartAreas[0].AxisY.Title = "Sound Velocity m/s";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls) {
            // The foreach casts each element to SoundSpeedData. Nulls are skipped, and other types
            // throw InvalidCastException.
            foreach (SoundSpeedData rd in ls) {
                if (rd != null) {
                    // Both bounds are exclusive: a speed of exactly 1300 or 1700 m/s counts as an
                    // error.
                    if (rd.SoundSpeed > m_dMin && rd.SoundSpeed < m_dMax) {
                        cha.Series[0].Points.AddXY(rd.RecordTime, rd.SoundSpeed);
                    } else {
                        m_lsErrors.Add(rd);
                    }
                }
            }
            m_bShowErrors = m_lsErrors.Count > 0;
        }

        public override void Clear(Chart cha, ListView lv) {
            base.Clear(cha, lv);
            m_lsErrors.Clear();
        }

        public override void ViewErrors(ListView lv) {

            // show errors
            string[] strs = new string[2];
            ListViewItem lvi = null;
            // Adds columns until there are two, so each row's two values have columns to show in
            // and the widths below can be set.
            while (lv.Columns.Count < 2) {
                lv.Columns.Add("");
            }
            foreach (SoundSpeedData ssd in m_lsErrors) {
                strs[0] = ssd.RecordTime.ToString(c_DateFormat);
                strs[1] = string.Format("{0} m/s", ssd.SoundSpeed);
                lvi = new ListViewItem(strs);
                lv.Items.Add(lvi);
            }
            lv.Columns[0].Width = 200;
            // Column 1 fills what is left of the list width after 220 pixels.
            lv.Columns[1].Width = lv.Width - 220;
        }
    }
}
