/*
 * Checks that recorded page numbers run without gaps. Each page number is plotted against its
 * time, and a text report is built from the first page, each gap in the sequence and the last
 * page. m_LastRec carries over between ViewData calls, so a gap that straddles two batches is
 * still found. The report list grows until Clear resets it. ViewErrors writes the report into a
 * one-column ListView.
 */
using System;
using System.Collections.Generic;
using DalneTo;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

namespace DataVisualisation
{
    public class dvPages : dvBase
    {
        /// <summary>
        /// Previous record seen, kept across batches. Null means nothing has been seen since the
        /// last Clear.
        /// </summary>
        protected PageNumRecoveredData m_LastRec = null;
        protected List<string> m_lsReports = new List<string>();
        protected string m_sFirst = "";
        protected string m_sLast = "";

        public dvPages()
            : base()
        {
            m_eType = SensorDataTypes.ALLPAGES;
        }

        public override void Init(Chart cha)
        {

            cha.Series[0].XValueType = ChartValueType.DateTime;
            cha.Series[0].Name = "Pages";
            cha.Series[0].YValueType = ChartValueType.UInt32;

            cha.ChartAreas[0].AxisY.Title = "Page Number";
            cha.ChartAreas[0].AxisY.IsStartedFromZero = false;
        }

        public override void ViewData(Chart cha, ref List<RecoveredData> ls)
        {
            
            foreach (PageNumRecoveredData rec in ls)
            {
                if (rec != null)
                {
                    // Only the first record after a Clear sets the first-page line; later batches
                    // leave it unchanged.
                    if (String.IsNullOrEmpty(m_sFirst))
                    {
                        m_sFirst = String.Format("{0} First Page {1}", rec.RecordTime.ToString(c_DateFormat), rec.PageNum);
                    }

                    if (m_LastRec != null)
                    {
                        // Each page is expected to be exactly one more than the last. For example,
                        // page 41 followed by 45 reports missing pages from 42 to 44, stamped with
                        // the time of page 41.
                        if (m_LastRec.PageNum != (rec.PageNum - 1))
                        {
                            m_lsReports.Add(String.Format("{0} Missing Pages from {1} to {2}", m_LastRec.RecordTime.ToString(c_DateFormat), m_LastRec.PageNum + 1, rec.PageNum - 1));
                        }
                    }

                    cha.Series[0].Points.AddXY(rec.RecordTime, new object[] { rec.PageNum });
                    m_LastRec = rec;
                }
                
            }
            if (m_LastRec != null)
            {
                m_sLast = String.Format("{0} Last Page {1}", m_LastRec.RecordTime.ToString(c_DateFormat), m_LastRec.PageNum);
            }
            m_bShowErrors = true;
        }

        public override void Clear(Chart cha, ListView lv)
        {
            base.Clear(cha, lv);
            m_lsReports.Clear();
            m_LastRec = null;
            m_sFirst = "";
            m_sLast = "";
            m_slblErrors = "Report:";
        }

        public override void ViewErrors(ListView lv)
        {
            lv.Items.Add(m_sFirst);
            foreach (String rec in m_lsReports)
            {
                lv.Items.Add(rec);
            }
            if (lv.Columns.Count < 1)
            {
                lv.Columns.Add("Report");
            }
            lv.Items.Add(m_sLast);
            lv.Columns[0].Width = lv.Width - 20;
        }
    }
}
