/*
 * Charts sound speed readings in m/s and sets aside any reading outside a fixed band as an error
 * instead of plotting it. ViewData plots in-range records, collects the rest in m_lsErrors, then
 * sets the base error flag. ViewErrors lists the collected errors in a two-column list view. Clear
 * empties the chart, the list view and the error list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

using DalneTo;

namespace DataVisualisation
{
    public class dvSoundSpeed : dvBase
    {

        /// <summary>
        /// Errors collect across ViewData calls and are only dropped by Clear.
        /// </summary>
        protected List<SoundSpeedRecoveredData> m_lsErrors = new List<SoundSpeedRecoveredData>();
        public dvSoundSpeed()
            : base()
        {
            m_eType = SensorDataTypes.soundspeed;
        }


        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            cha.Series[0].Name = "Sound Speed";
            cha.Series[0].YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            cha.ChartAreas[0].AxisY.Title = "m/s";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }

        private const double m_dMin = 1300;
        private const double m_dMax = 1700;
 
        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            foreach (RecoveredData o in ls)
            {
                SoundSpeedRecoveredData td = (SoundSpeedRecoveredData)o;
                if (td != null)
                {
                    // Both limits are exclusive: 1500 is plotted, while exactly 1300 or 1700 is
                    // stored as an error.
                    if (td.SoundSpeed > m_dMin && td.SoundSpeed < m_dMax)
                    {
                        cha.Series[0].Points.AddXY(td.RecordTime, td.SoundSpeed);
                    }
                    else
                    {
                        m_lsErrors.Add(td);
                    }

                }
            }
            // Reflects all errors gathered since the last Clear, not just this batch.
            m_bShowErrors = m_lsErrors.Count > 0;
        }

        public override void Clear(Chart cha, ListView lv)
        {
            base.Clear(cha, lv);
            m_lsErrors.Clear();
        }

        public override void ViewErrors(ListView lv)
        {
            string[] s = new string[2];
            ListViewItem li = null;

            // Two columns per data item.
            while (lv.Columns.Count < 2)
            {
                // Columns get empty headers; because the base Clear drops the columns, they are
                // added again here when needed.
                lv.Columns.Add("");
            }

            // Rows are appended to whatever the list view already holds.
            foreach (SoundSpeedRecoveredData o in m_lsErrors)
            {
                s[0] = o.RecordTime.ToString(c_DateFormat);
                s[1] = String.Format("{0} m/s", o.SoundSpeed);

                li = new ListViewItem(s);
                lv.Items.Add(li);
            }

            lv.Columns[0].Width = 200;
            // The second column fills the list view width minus 220; a 600-wide list view gives it
            // 380.
            lv.Columns[1].Width = lv.Width - 220;
            
        }
    }
}
