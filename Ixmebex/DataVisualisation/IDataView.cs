namespace Ixmebex.DataVisualisation
{
    using DalneTo;
    using Ixmebex.DecodeData;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Base control for a per-type view; it holds the recovered items queued for display and the
    /// sensor type they belong to.
    /// </summary>
    public class IDataView : UserControl
    {
        /// <summary>
        /// Clear the data list
        /// </summary>

        public virtual void Clear(dvBase dv, ListView lv)
        {
            this.m_lsData.Clear();
        }

        /// <summary>
        /// Add a Recovered data item
        /// </summary>
        public void AddRec(RecoveredData r)
        {
            m_lsData.Add(r);
        }

        /// <summary>
        /// Returns whether the view has anything to show; this base version always returns false.
        /// </summary>
        public virtual bool ViewData(dvBase dv)//bool: show or not.
        {
            return false;
        }

        protected List<RecoveredData> m_lsData = new List<RecoveredData>();

        /// <summary>
        /// data type being viewed
        /// </summary>
        protected SensorDataTypes m_eType;
    }
}
