/*
 * Dialog that shows a port configuration in the ucPc editor and hands back a new one when the user
 * accepts a change. The caller may set m_PortCfg, m_sTitle and the other public fields before
 * showing the form. On load the editor receives m_PortCfg, or a fresh serial configuration if none
 * was given. On OK a changed configuration is read from the editor into m_NewPortCfg, which the
 * caller reads once the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ixmebex.CommsLib6G
{
    public partial class fmComms : Ixmebex.UIControls.BaseForm
    {
        public string m_sTitle = "";
        public Ixmebex.HubComms.IPortConfig m_PortCfg;
        public Ixmebex.HubComms.IPortConfig m_NewPortCfg;
        public int m_nStartTab = 0;
        protected int m_nSerialId = 0;
        protected bool m_bWrapped = true;
        protected bool m_bNsh = true;
        protected string m_sIpAddress = "";
        protected string m_sSocket = "";

        #region CONSTRUCT/DESTRUCT
        public fmComms()
        {
            InitializeComponent();
        }
        #endregion

        #region Loading And Sockets
        private void fmComms_Load(object sender, EventArgs e)
        {
            // Null means the caller supplied nothing, so the editor starts from a default serial
            // setup instead of having no configuration.
            if (m_PortCfg == null)
            {
                m_PortCfg = new Ixmebex.HubConfig.SerialPortConfig();
            }
            this.ucPc.PortCfg = m_PortCfg;

            // An empty title keeps the designer's caption.
            if(m_sTitle != "")
            {
                this.Text = m_sTitle;
            }
        }
        #endregion

        #region EVENTS
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;

            // Only event args that are CancelEventArgs carry a Cancel flag; args of any other type
            // skip this step.
            System.ComponentModel.CancelEventArgs cancelArgs = e as System.ComponentModel.CancelEventArgs;
            if (cancelArgs != null)
            {
                cancelArgs.Cancel = true;
            }
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;

            bool bChanged = ucPc.IsChanged();
            if(bChanged)
            {
                ucPc.CollectSettings();
                m_NewPortCfg = ucPc.getNewConfig();
            }

            // If nothing changed and the caller preset no configuration, pressing OK still ends as
            // Cancel, so OK is returned only when m_NewPortCfg is non-null.
            if(m_NewPortCfg == null)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }
        #endregion

        /// <summary>
        /// While ucPc is null the getter returns false and the setter ignores the value.
        /// </summary>
        public bool bEnableBaud
        {
            get
            {
                if(ucPc == null)
                {
                    return false;
                }
                return ucPc.EnableBaud;
            }
            set
            {
                if(ucPc != null)
                {
                    ucPc.EnableBaud = value;
                }
            }
        }
        public bool bShowNsh
        {
            get
            {
                if (ucPc == null)
                {
                    return false;
                }
                return ucPc.ShowNsh;
            }
            set
            {
                if (ucPc != null)
                {
                    ucPc.ShowNsh = value;
                }
            }
        }
    }
}
