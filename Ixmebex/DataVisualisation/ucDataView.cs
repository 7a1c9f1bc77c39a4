using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Ixmebex.DataVisualisation
{
    /// <summary>
    /// Chart host placed by fmDataView: one chart area and one series, which the form's dvBase
    /// sets up in Init and fills from the stored records in ViewData.
    /// </summary>
    public class ucDataView : IDataView
    {
        public ucDataView()
        {
            m_Chart.Dock = DockStyle.Fill;
            m_Chart.ChartAreas.Add(new ChartArea("Data"));
            m_Chart.Series.Add("Data").ChartType = SeriesChartType.FastPoint;
            m_Chart.Legends.Add(new Legend());
            Controls.Add(m_Chart);
        }

        public void Init(dvBase dv)
        {
            dv.Init(m_Chart);
        }

        public override bool ViewData(dvBase dv)
        {
            dv.ViewData(m_Chart, ref m_lsData);
            return m_lsData.Count > 0;
        }

        public override void Clear(dvBase dv, ListView lv)
        {
            base.Clear(dv, lv);
            dv.Clear(m_Chart, lv);
        }

        private Chart m_Chart = new Chart();
    }
}
