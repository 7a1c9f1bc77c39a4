/*
 * Window that shows one sensor data type. A data-view object from dvFactory drives the embedded
 * ucDataView and the error list. User close requests only hide the window, so ShowForms can show
 * it again later.
 */
using System;
using System.Windows.Forms;

using Ixmebex.DecodeData;
using Ixmebex;

namespace Ixmebex.DataVisualisation
{
    public partial class fmDataView : Ixmebex.UIControls.BaseForm, IDataForm
    {
        public fmDataView(SensorDataTypes eType)
        {
			InitializeComponent();	
            
            // This may be null. In that case the control is never initialised and ViewData and
            // Clear do nothing, but Add still passes records on.
            m_dv = dvFactory.getDv(eType);

            if (m_dv != null)
            {
                ucDv.Init(m_dv);
            }
        }

        #region IDataFrom 

        bool IDataForm.ViewData()
        {
            bool bViewed = false;
            if (m_dv != null)
            {
                // Add data to control.
                bViewed = ucDv.ViewData(m_dv);
                // The error label and list are shown or hidden on each view, following
                // bShowErrors. The label text also comes from the data-view object.
                lblErrors.Visible = m_dv.bShowErrors;
                lvErrors.Visible =  m_dv.bShowErrors;
                m_dv.ViewErrors(lvErrors);
                lblErrors.Text = m_dv.slblErrors;
            }
            return bViewed;
        }

        void IDataForm.Clear()
        {
            if (m_dv != null)
            {
                // Clears the user control's buffer, and also the error list handed in with it.
                ucDv.Clear(m_dv, lvErrors);
            }
        }

        void IDataForm.Add(RecoveredData r)
        {
            ucDv.AddRec(r);
        }

        string IDataForm.Title
        {
            get { return Text; }
            set { Text = value; }
        }

        #endregion

        #region User Interface Events

        private void fmDataView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only user-initiated closes become hides. Other closes, such as application exit, go
            // ahead, and the form is closed.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Hide();
        }
	
		#endregion
		
		#region Private Fields

        private dvBase m_dv = null;

		#endregion
    }
}
