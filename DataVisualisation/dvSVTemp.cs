/*
 * Plots sound speed and temperature against record time, with sound speed on the primary axis and
 * temperature on a secondary one. Sound speed readings outside the open range 1300 to 1700 are
 * kept off the chart and gathered in m_lsErrors. ViewData uses that list to decide whether errors
 * are shown, and ViewErrors lists its entries as time and speed rows. The error list grows across
 * ViewData calls until Clear empties it.
 */
using System;
using System.Collections.Generic;
using DalneTo;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;


namespace DataVisualisation
{
    public class dvSVTemp : dvBase
    {
        private const Double m_dMin = 1300;
        private const Double m_dMax = 1700;
        protected List<SVTempRecoveredData> m_lsErrors = new List<SVTempRecoveredData>(); 

        public dvSVTemp()
            : base()
        {
            m_eType = SensorDataTypes.SVL_LOG_TEMPERATURE;
        }

        public override void Init(Chart cha)
        {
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

        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            Int32 nMin = 1600;

            foreach (SVTempRecoveredData rec in ls)
            {
                if (rec != null)
                {
                    
                    // The bounds are strict, so exactly 1300 or 1700 counts as an error. The
                    // temperature of a rejected record is still plotted below.
                    if (rec.SoundVelocity > m_dMin && rec.SoundVelocity < m_dMax)
                    {
                        cha.Series[0].Points.AddXY(rec.RecordTime, rec.SoundVelocity);
                        if (rec.SoundVelocity < nMin)
                        {
                            nMin = (Int32)Math.Truncate(rec.SoundVelocity);
                        }

                    }
                    else
                    {
                        m_lsErrors.Add(rec);
                    }
                    cha.Series[1].Points.AddXY(rec.RecordTime, rec.Temperature);
                }
                
            }
            m_bShowErrors = (m_lsErrors.Count > 0);
            
            // Rounds the lowest accepted speed down to a multiple of 5: for example, 1512.9
            // truncates to 1512 and gives 1510. Speeds of 1600 and above leave nMin at 1600.
            cha.ChartAreas[0].AxisY.Minimum = nMin - (nMin % 5); 
        }

        public override void Clear(Chart cha, ListView lv)
        {
            base.Clear(cha, lv);
            m_lsErrors.Clear();
            cha.Series[1].Points.Clear();
        }

        public override void ViewErrors(ListView lv)
        {
            String[] saVals = new String[2];
            ListViewItem lvi = null;
            // Adds blank-headed columns until there are two, since each error row fills two
            // sub-items.
            while (lv.Columns.Count < 2)
            {
                lv.Columns.Add("");
            }
            foreach (SVTempRecoveredData rec in m_lsErrors)
            {
                saVals[0] = rec.RecordTime.ToString(c_DateFormat);
                saVals[1] = String.Format("{0} m/s", rec.SoundVelocity);
                lvi = new ListViewItem(saVals);
                lv.Items.Add(lvi);
            }
            lv.Columns[0].Width = 200;
            // The second column takes the rest of the list width after the 200-wide first column,
            // less 20 more.
            lv.Columns[1].Width = lv.Width - 220; 
        }

    }
}
