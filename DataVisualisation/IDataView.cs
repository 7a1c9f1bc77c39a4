/*
 * Base user control that buffers recovered records in a list between Clear calls. AddRec appends
 * to the buffer and the base Clear empties it. ViewData reports nothing displayed unless a
 * subclass overrides these virtual methods.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Ixmebex;
using Ixmebex.UIControls;
using Ixmebex.DBLogger;
using DalneTo;
using ConvUtilities;


namespace DataVisualisation
{
    public class IDataView : UserControl
    {
        #region Public Constructor

        public IDataView()
        {
        }
        #endregion

        #region Public Methods

        public virtual void Clear(dvBase dv, ListView lv)
        {
            // Empties the buffer that AddRec fills.
            m_lsData.Clear();
        }

        public void AddRec(RecoveredData r)
        {
            m_lsData.Add(r);
        }

        public virtual bool ViewData(dvBase dv)
        {
            // False means nothing was displayed.
            return false;
        }

        #endregion

        #region Not Visible

            protected SensorDataTypes m_eType;
            /// <summary>
            /// Records accumulate here from AddRec until the next Clear.
            /// </summary>
            protected List<RecoveredData> m_lsData = new List<RecoveredData>();

        #endregion Not Visible

    }
}
