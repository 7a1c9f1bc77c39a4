/*
 * Abstract base for the per-sensor chart views. Subclasses set the sensor type in their
 * constructor, Init shapes the chart, and ViewData fills it. Clear resets the chart and list view,
 * and ViewErrors shows an optional error list.
 */
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

using DalneTo;

namespace DataVisualisation
{
    public abstract class dvBase
    {
        protected DalneTo.SensorDataTypes m_eType;
        /// <summary>
        /// Used by subclasses to print record times in error rows.
        /// </summary>
        protected const string c_DateFormat = "yyyyMMdd-HHmmss";
        /// <summary>
        /// Stays false unless a subclass sets it after ViewData; it is exposed through bShowErrors.
        /// </summary>
        protected bool m_bShowErrors = false;
        protected string m_slblErrors = "Errors:";

        public abstract void Init(Chart cha);
        public abstract void ViewData(System.Windows.Forms.DataVisualization.Charting.Chart cha, ref List<RecoveredData> ls);
        
        public DalneTo.SensorDataTypes eType
        {
            get { return m_eType; }
        }

        public bool bShowErrors
        {
            get { return m_bShowErrors; }
        }

        public string slblErrors
        {
            get { return m_slblErrors; }
        }


        public virtual void Clear(Chart cha, ListView lv)
        {
            cha.Series[0].Points.Clear();
            // ListView.Clear removes the columns as well as the items, so a ViewErrors override
            // has to add its columns again.
            lv.Clear();
        }

        /// <summary>
        /// Does nothing by default; only subclasses that collect errors fill the list view.
        /// </summary>
        public virtual void ViewErrors(ListView lv)
        {
 
        }
    }
}
