/*
 * Abstract base for the per-sensor chart views. Each subclass sets m_eType in its constructor.
 * Init configures series and axes on a chart the caller supplies, ViewData appends decoded
 * records, and Clear empties points and the list view. Error display is off by default, and
 * ViewErrors does nothing unless a subclass overrides it. CreateChartArea builds a black area with
 * white lines and light-blue text for subclasses to use.
 */
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation
{
    public abstract class dvBase
    {
        /// <summary>
        /// Timestamp pattern: four-digit year, month and day, a hyphen, then 24-hour hours, minutes
        /// and seconds.
        /// </summary>
        protected const string c_DateFormat = "yyyyMMdd-HHmmss";

        protected Ixmebex.DecodeData.SensorDataTypes m_eType;
        public Ixmebex.DecodeData.SensorDataTypes eType { get { return m_eType; } }
        /// <summary>
        /// Left false here, so only a subclass can turn error display on.
        /// </summary>
        protected bool m_bShowErrors;
        public bool bShowErrors { get { return m_bShowErrors; } }
        protected string m_slblErrors = "Errors:";
        public string slblErrors { get { return m_slblErrors; } }
        public abstract void Init(Chart cha);
        /// <summary>
        /// The list is passed by ref, but the overrides shown only read it.
        /// </summary>
        public abstract void ViewData(Chart cha, ref List<RecoveredData> ls);
        /// <summary>
        /// Only series 0 is cleared here, so subclasses that add series clear those after calling
        /// this. ListView.Clear removes columns as well as items.
        /// </summary>
        public virtual void Clear(Chart cha, System.Windows.Forms.ListView lv)
        {
            cha.Series[0].Points.Clear();
            lv.Clear();
        }
        public virtual void ViewErrors(System.Windows.Forms.ListView lv)
        {
        }
        /// <summary>
        /// Returns a new area named sName that is not attached to any chart; the caller must add it
        /// to Chart.ChartAreas before it is drawn.
        /// </summary>
        protected ChartArea CreateChartArea(string sName)
        {
            ChartArea area = new ChartArea(sName);
            //
            // area.AxisX
            //
            area.AxisX.LabelStyle.ForeColor = Color.LightBlue;
            area.AxisX.LineColor = Color.White;
            area.AxisX.MajorGrid.Enabled = false;
            area.AxisX.MajorGrid.LineColor = Color.White;
            area.AxisX.MajorTickMark.Enabled = false;
            area.AxisX.MajorTickMark.LineColor = Color.White;
            area.AxisX.ScaleBreakStyle.LineColor = Color.White;
            area.AxisX.Title = "Timestamp";
            area.AxisX.TitleForeColor = Color.LightBlue;
            //
            // area.AxisX2
            //
            area.AxisX2.LabelStyle.ForeColor = Color.LightBlue;
            area.AxisX2.MajorGrid.LineColor = Color.White;
            area.AxisX2.MajorTickMark.LineColor = Color.White;
            area.AxisX2.TitleForeColor = Color.LightBlue;
            //
            // area.AxisY
            //
            area.AxisY.IsStartedFromZero = false;
            area.AxisY.LabelStyle.ForeColor = Color.LightBlue;
            area.AxisY.LineColor = Color.White;
            area.AxisY.MajorGrid.LineColor = Color.White;
            area.AxisY.MajorTickMark.LineColor = Color.White;
            // The Init overrides shown set their own Y title directly on ChartAreas[0].
            area.AxisY.Title = "my Values";
            area.AxisY.TitleForeColor = Color.LightBlue;
            //
            // area.AxisY2
            //
            area.AxisY2.LabelStyle.ForeColor = Color.LightBlue;
            area.AxisY2.MajorGrid.LineColor = Color.White;
            area.AxisY2.MajorTickMark.LineColor = Color.White;
            area.AxisY2.TitleForeColor = Color.LightBlue;
            //
            // area.BORDER & BACKGROUND
            //
            area.BackColor = Color.Black;
            area.BorderColor = Color.White;
            return area;
        }
    }
}
