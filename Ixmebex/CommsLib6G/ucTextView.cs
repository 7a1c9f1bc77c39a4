/*
 * Implements IMonitor as a user control. Incoming lines go to a rich text view, and connection
 * status is shown in a status strip. A drop-down lets the user connect or disconnect, flush log
 * writers and clear lines. When a method that changes the UI is called from another thread, it
 * re-posts itself to the UI thread with BeginInvoke and returns before the change is made. The
 * pComm property must be set before bLogging or the Connect item have any effect.
 */
using System;
using System.Windows.Forms;
using Ixmebex.UIControls;
using Ixmebex.Colours;
using Ixmebex.HubHelper;
using Ixmebex.HubComms;
using Ixmebex.Helpers;

namespace Ixmebex.CommsLib6G
{
    public partial class ucTextView : BaseUserControl, IMonitor
    {
        /// <summary>
        /// Stays null until pComm is assigned; while it is null, bLogging reads false and ignores
        /// writes, and the Connect menu item does nothing.
        /// </summary>
        private ICommsWrap m_Comm = null;
        private string m_sTitle = "";
        bool m_bShowStatus = true;
        public ucTextView()
        {
            InitializeComponent();
            ApplicationColours.AssignColoursToStatusStrip_Managed(statusStrip1);
        }
        private void ShowStatusBar() {
            if( FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(ShowStatusBar));
                return;
            }
            statusStrip1.Visible = m_bShowStatus;
        }

        public bool bShowStatus { get { return m_bShowStatus; } set { m_bShowStatus = value; ShowStatusBar(); } }
        public string sTitle { get { return m_sTitle; } set { m_sTitle = value; UpdateTitle(); } }
        public ICommsWrap pComm { get { return m_Comm; } set { m_Comm = value; } }

        /// <summary>
        /// These two properties keep no state: they always read false and 0, whatever value was
        /// assigned.
        /// </summary>
        public bool bWrapLines { get { return false;  } set {  } }
        public UInt16 nMaxColumn { get { return 0; } set {} }
        public Int32 nMaxLines { get { return rtbView.MaxLines; } set { rtbView.MaxLines = (value); } }
        /// <summary>
        /// Reads through to the current connection each time. It returns false if either the
        /// wrapper or its connection is null, and a value set in that case is discarded.
        /// </summary>
        public bool bLogging { 
            get { 
                bool bRet = false;
                if( m_Comm != null && m_Comm.getConnection() != null) {
                    bRet = m_Comm.getConnection().bLogging;
                }
                return bRet;
            } 
            set { 
                if( m_Comm != null && m_Comm.getConnection() != null) {
                    m_Comm.getConnection().bLogging = value;
                }
            } }

        public void OnCompleted()
        {
            
        }

        public void OnError(Exception error)
        {
            
        }

        /// <summary>
        /// Chooses the Log type when the second character is '['. For example, " [RX] data" is
        /// shown as Log, while "OK" and any string shorter than two characters are shown as Normal.
        /// A null value throws.
        /// </summary>
        public void OnNext(string value)
        {
            ((IMonitor)this).AddLine(m_sTitle, value, (value.Length > 1) && (value[1] == '[') ? LineDisplayTypes.Log : LineDisplayTypes.Normal);
        }

        /// <summary>
        /// The two-argument form always uses the Log display type.
        /// </summary>
        void IMonitor.AddLine(string sSrc, string sMsg)
        {
            ((IMonitor)this).AddLine(sSrc, sMsg, LineDisplayTypes.Log);
        }
        void IMonitor.AddLine(string sSrc, string sMsg, LineDisplayTypes ldt)
        {
            if(FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action<string,string,LineDisplayTypes>(rtbView.AddLine), sSrc, sMsg, ldt);
                return;
            }
            // On the UI thread, lines are dropped until the rich text control has been created.
            if( rtbView.Created)
                rtbView.AddLine(sSrc, sMsg, ldt);
        }

        void IMonitor.ConnectionHandler(ConnectionStatus conn)
        {            
            if( FormHelper.InvokeRequired(this))
            {
                IMonitor monitor = this;
                // ConnectionHandler is implemented explicitly, so the delegate has to be built
                // from an IMonitor reference to reach it.
                FormHelper.BeginInvoke(this, new Action<ConnectionStatus>(monitor.ConnectionHandler), conn );
                return;
            }
            tssStatus.Text = conn.ToString();
            // The menu text follows the status: while connected or connecting it offers
            // "Disconnect", otherwise "Connect". Any other status changes only the status label.
            switch (conn)
            {
                case ConnectionStatus.CONNECTED:
                case ConnectionStatus.CONNECTING:
                    tsmiConnect.Text = "Disconnect";
                    break;
                case ConnectionStatus.DISCONNECTING:
                case ConnectionStatus.NOT_CONNECTED:
                    tsmiConnect.Text = "Connect";
                    break;
            }
        }
        void IMonitor.Clear()
        {
            rtbView.Clear();
        }
        private void UpdateTitle()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(UpdateTitle));
                return;
            }
            // For example, the title "COM3" gives the control text "Comms Log - COM3" and the
            // label text "COM3:".
            Text = string.Format("Comms Log - {0}", m_sTitle);
            tssName.Text = string.Format("{0}:", m_sTitle);
        }
        private void tsmiConnect_Click(object sender, EventArgs e)
        {
            if (m_Comm != null)
            {
                IConnection conn = m_Comm.getConnection();
                if (conn != null)
                {
                    // The action depends on the connection's live status, not on the menu text.
                    // Statuses outside these four cases do nothing.
                    switch (conn.getStatus())
                    {
                        case ConnectionStatus.CONNECTED:
                        case ConnectionStatus.CONNECTING:
                            m_Comm.Disconnect();
                            break;
                        case ConnectionStatus.DISCONNECTING:
                        case ConnectionStatus.NOT_CONNECTED:
                            m_Comm.Connect();
                            break;
                    }
                }
            }

        }

        private void tsmiFlush_Click(object sender, EventArgs e)
        {
            // Calls the static GenericWriter.Flush, which is not tied to this control's
            // connection.
            GenericWriter.Flush();
        }

        private void tmsiClear_Click(object sender, EventArgs e)
        {
            rtbView.Clear();
        }

        private void ucTextView_Load(object sender, EventArgs e)
        {
            // Reapplies the stored flag when the control loads, so a value set before loading
            // takes effect.
            statusStrip1.Visible = m_bShowStatus;
        }
    }
}
