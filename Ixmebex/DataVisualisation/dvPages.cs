/*
 * Plots page numbers over time and builds a text report for a ListView: the first page, every
 * break in numbering, then the last page. The last record, the first-page line and the gap list
 * persist across ViewData calls, so a gap between two batches is still caught. Clear resets all of
 * them. ViewData ends by setting the base flag m_bShowErrors, and ViewErrors writes the report
 * lines in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation
{
    public class dvPages : dvBase
    {
        /// <summary>
        /// The previous record, kept between calls, is compared with each new record to find jumps.
        /// </summary>
        protected PageNumData m_LastRec;

        protected List<string> m_lsReports = new List<string>();
        protected string m_sFirst = "";
        protected string m_sLast = "";

        public dvPages()
        {
            m_eType = SensorDataTypes.ePageSDT;
        }

        public override void Init(Chart cha)
        {
            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Pages";
            cha.Series[0].YValueType = ChartValueType.UInt32;
            cha.ChartAreas[0].AxisY.Title = "Page Number";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }

        public override void ViewData(Chart cha, ref System.Collections.Generic.List<RecoveredData> ls)
        {
            foreach (PageNumData rec in ls)
            {
                if (rec != null)
                {
                    // Set only once, until Clear empties the string again.
                    if (String.IsNullOrEmpty(m_sFirst))
                    {
                        m_sFirst = String.Format("{0} First Page {1}", rec.RecordTime.ToString(c_DateFormat), rec.PageNum);
                    }
                    // Last page 7 followed by page 10 logs "Missing Pages from 8 to 9". Any
                    // non-consecutive number triggers a line, including a repeat: 10 followed by
                    // 10 logs "from 11 to 9".
                    if (m_LastRec != null && m_LastRec.PageNum != rec.PageNum - 1) //Detect a jump in page numbers
                    {
                        m_lsReports.Add(String.Format("{0} Missing Pages from {1} to {2}",
                                                m_LastRec.RecordTime.ToString(c_DateFormat), m_LastRec.PageNum + 1, rec.PageNum - 1));
                    }
                    cha.Series[0].Points.AddXY(rec.RecordTime, rec.PageNum);
                    m_LastRec = rec;
                }
            }
            if (m_LastRec != null)
            {
                // Overwritten on every call, so it always names the latest record seen.
                m_sLast = String.Format("{0} Last Page {1}", m_LastRec.RecordTime.ToString(c_DateFormat), m_LastRec.PageNum);
            }
            m_bShowErrors = true;
        }

        public override void Clear(Chart cha, System.Windows.Forms.ListView lv)
        {
            base.Clear(cha, lv);
            m_lsReports.Clear();
            m_LastRec = null;
            m_sFirst = "";
            m_sLast = "";
            // Resets the report label text along with the report state.
            m_slblErrors = "Report:";
        }

        public override void ViewErrors(System.Windows.Forms.ListView lv)
        {
            // Lines go in report order: first page, gaps, last page.
            lv.Items.Add(m_sFirst);
            foreach (string s in m_lsReports)
            {
                lv.Items.Add(s);
            }
            // The column is added only when the list has none, so repeated calls do not stack
            // columns.
            if (lv.Columns.Count < 1)
            {
                lv.Columns.Add("Report");
            }
            lv.Items.Add(m_sLast);
            // Column width is the list width minus 20.
            lv.Columns[0].Width = lv.Width - 20;   
        }
    }
}
