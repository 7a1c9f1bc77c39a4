/*
 * Shows a scrolling log of comms traffic for one ICommsWrap, and lets the user connect, disconnect
 * and switch between wrapping and truncating long lines. Text arrives through OnNext or AddLine,
 * possibly from a worker thread. AddLine re-posts itself to the UI thread, then splits or shortens
 * the text to m_nMaxColumn before each piece goes to the rich text control. ConnectionHandler
 * keeps the status label and the connect item's caption in step with the connection. m_Comm must
 * be set through IMonitor.pComm before OnNext runs, because OnNext calls m_Comm.ToString() without
 * a null check.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixmebex.Helpers;
using Ixmebex.HubComms;
using Ixmebex.HubHelper;
using Ixmebex.UIControls;
#endregion

namespace Ixmebex.CommsLib6G
{
    public class fmComView : BaseForm, IMonitor, IObserver<string>
    {
        /// <summary>
        /// Null until IMonitor.pComm is set. The connect handler and bLogging check for null first;
        /// OnNext does not.
        /// </summary>
        private ICommsWrap      m_Comm;
        private string          m_sTitle;
        /// <summary>
        /// Column width used by AddLine to split or truncate messages; the IMonitor setter rejects
        /// values of 20 or less.
        /// </summary>
        private UInt16          m_nMaxColumn = 80;
        /// <summary>
        /// Chooses between splitting long messages into several lines and shortening them around
        /// "..."; also updated from the Wrap Lines menu item.
        /// </summary>
        private bool            m_bWrapLines = true;

        private IContainer components = null;
        private ucRichText lv;
        private Label lblWidth;
        private ToolStripContainer toolStripContainer1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel tsslStatus;
        private ToolStripDropDownButton tsddBtnConfigure;
        private ToolStripMenuItem tsmiWrap;
        private ToolStripMenuItem tssbConnect;

        #region IMonitor Members

        void IMonitor.Clear()
        {
            lv.Clear();
        }

        string IMonitor.sTitle
        {
            get
            {
                return m_sTitle;
            }
            set
            {
                m_sTitle = value;
                Text = String.Format("Comms Log - {0}", value);
            }
        }

        ICommsWrap IMonitor.pComm
        {
            get
            {
                return m_Comm;
            }
            set
            {
                m_Comm = value;
            }
        }

        // True for Wrapping lines or False for Truncating lines
        bool IMonitor.bWrapLines
        {
            get
            {
                return m_bWrapLines;
            }
            set
            {
                m_bWrapLines = value;
            }
        }

        /// <summary>
        /// Reads and writes the logging flag on the underlying connection, not on this form. With
        /// no comm or no connection, get returns false and set does nothing.
        /// </summary>
        bool IMonitor.bLogging
        {
            get
            {
                bool bLogging = false;
                if (m_Comm != null && m_Comm.getConnection() != null)
                {
                    bLogging = m_Comm.getConnection().bLogging;
                }
                return bLogging;
            }
            set
            {             
                if (m_Comm != null && m_Comm.getConnection() != null)
                {
                    m_Comm.getConnection().bLogging = value;
                }
            }
        }

        /// <summary>
        /// Forwards to the rich text control's line limit, which the designer starts at 100.
        /// </summary>
        int IMonitor.nMaxLines
        {
            get
            {
                return lv.MaxLines;
            }
            set
            {
                lv.MaxLines = value;
            }
        }

        // The width of the console area
        UInt16 IMonitor.nMaxColumn
        {
            get
            {
                return m_nMaxColumn;
            }
            set
            {
                // Values of 20 or below are silently ignored, so the width keeps its previous
                // value (80 unless changed).
                if (value > 20)
                {
                    m_nMaxColumn = value;
                }
            }
        }

        #endregion

        public fmComView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Deals with reciving the connection update and distributing to the display items.
        /// </summary>
        /// <param name="conn">a connection status</param>
        public void ConnectionHandler(ConnectionStatus conn)
        {
            // BeginInvoke queues the same call on the UI thread and returns without waiting, so
            // callers on other threads never touch the controls directly.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<ConnectionStatus>(ConnectionHandler), conn);
                return;
            }

            tsslStatus.Text = conn.ToString();

            // Any other status updates only the status label and leaves the connect item's caption
            // as it was.
            switch (conn)
            {
                case ConnectionStatus.Connected:
                case ConnectionStatus.ForceConnected:
                    tssbConnect.Text = "Disconnect";
                    break;
                case ConnectionStatus.ConnectionListening:
                case ConnectionStatus.Disconnected:
                    tssbConnect.Text = "Connect";
                    break;
            }

        }

        /// <summary>
        /// Adds a line to the display with the default display type.
        /// </summary>
        /// <param name="sSrc">The source of the line</param>
        /// <param name="sMsg">The line to be added</param>
        public void AddLine(string sSrc, string sMsg)
        {
            AddLine(sSrc, sMsg, LineDisplayTypes.Default);
        }

        /// <summary>
        /// Adds a line to the display.
        /// </summary>
        /// <param name="sSrc">The source of the line</param>
        /// <param name="sMsg">The line to be added</param>
        /// <param name="ldt">The display type of the line</param>
        public void AddLine(string sSrc, string sMsg, LineDisplayTypes ldt)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string, string, LineDisplayTypes>(AddLine), sSrc, sMsg, ldt);
                return;
            }
            // Messages no longer than the width pass through as one line.
            if (sMsg.Length > m_nMaxColumn)
            {
                if (m_bWrapLines)
                {
                    // With width 80, a 200-character message is added as pieces of 80, 80 and 40
                    // characters, each with the same source and display type.
                    while (sMsg.Length > m_nMaxColumn)
                    {
                        AddItem(sSrc, sMsg.Substring(0, m_nMaxColumn), ldt);
                        sMsg = sMsg.Substring(m_nMaxColumn);
                    }
                    AddItem(sSrc, sMsg, ldt);
                }
                else
                {   // Truncate the line (add ... replacing the text in the middle)
                    // Keeps the first width/3 characters and the last width/3 - 3 characters. For
                    // width 80 and a 200-character message: 80/3 = 26, the head is 26 characters,
                    // the tail starts at 200 - 26 + 3 = 177 (23 characters), giving 26 + 3 + 23 =
                    // 52 characters.
                    sMsg = String.Format("{0}...{1}", sMsg.Substring(0, m_nMaxColumn / 3), sMsg.Substring(sMsg.Length - m_nMaxColumn / 3 + 3));
                    AddItem(sSrc, sMsg, ldt);
                }
            }
            else
            {
                AddItem(sSrc, sMsg, ldt);
            }
        }

        /// <summary>
        /// Adds the line to the richtextbox.
        /// </summary>
        /// <param name="sSrc">The source of the line.</param>
        /// <param name="sMsg">The line.</param>
        /// <param name="ldt">The display type of the line.</param>
        private void AddItem(string sSrc, string sMsg, LineDisplayTypes ldt)
        {
            lv.AddLine(sSrc, sMsg, ldt);
        }

        // IObserver<string>
        #region IObserver<string>
        public void OnCompleted()
        {}

        /// <summary>
        /// Completion and errors from the observed source are ignored; the log simply receives no
        /// further lines.
        /// </summary>
        public void OnError(Exception error)
        {}

        public void OnNext(string value)
        {
            // A line whose second character is '[' is shown as input; all other lines, including
            // single-character ones, use the default style.
            AddLine(m_Comm.ToString(),
                value,
                (value.Length > 1 && value[1] == '[') ? LineDisplayTypes.Input : LineDisplayTypes.Default);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Hide this window when the user closes it.
        /// </summary>
        private void fmComView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only user-initiated closes are cancelled and turned into Hide, so the same instance
            // can be shown again; closes for other reasons go ahead and dispose the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void tssbConnect_ButtonClick(object sender, EventArgs e)
        {
            if (m_Comm != null)
            {
                IConnection conn = m_Comm.getConnection();
                if (conn != null)
                {
                    // The action follows the connection's live status, not the menu item's
                    // caption; statuses other than these four do nothing.
                    switch (conn.getStatus())
                    {
                        case ConnectionStatus.Connected:
                        case ConnectionStatus.ForceConnected:
                            m_Comm.Disconnect();
                            break;
                        case ConnectionStatus.ConnectionListening:
                        case ConnectionStatus.Disconnected:
                            m_Comm.Connect();
                            break;
                    }
                }
            }
        }

        private void tsmiWrap_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already toggled Checked before Click fires, so the new state is
            // copied straight into the wrap flag.
            m_bWrapLines = tsmiWrap.Checked;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components needing disposal; the controls
            // themselves are disposed by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docks the timestamped log control in the content panel and puts the status label and the
        /// Configure drop-down, holding the wrap and connect items, in the bottom status strip. It
        /// also wires the click and FormClosing handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(fmComView));
            this.lv = new ucRichText();
            this.lblWidth = new Label();
            this.toolStripContainer1 = new ToolStripContainer();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.tsslStatus = new ToolStripStatusLabel();
            this.tsddBtnConfigure = new ToolStripDropDownButton();
            this.tsmiWrap = new ToolStripMenuItem();
            this.tssbConnect = new ToolStripMenuItem();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lv
            // 
            this.lv.Dock = DockStyle.Fill;
            this.lv.ForeColor = Color.SteelBlue;
            this.lv.Location = new Point(0, 0);
            this.lv.Margin = new Padding(4);
            this.lv.MaxLines = 100;
            this.lv.Name = "lv";
            this.lv.ShowTimestamp = true;
            this.lv.Size = new Size(836, 160);
            this.lv.TabIndex = 0;
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.Location = new Point(12, 59);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new Size(0, 13);
            this.lblWidth.TabIndex = 1;
            this.lblWidth.Visible = false;
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            this.toolStripContainer1.ContentPanel.AutoScroll = true;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.lblWidth);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.lv);
            this.toolStripContainer1.ContentPanel.Size = new Size(836, 160);
            this.toolStripContainer1.Dock = DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new Size(836, 184);
            this.toolStripContainer1.TabIndex = 2;
            this.toolStripContainer1.Text = "toolStripContainer1";
            this.toolStripContainer1.TopToolStripPanelVisible = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = DockStyle.None;
            this.statusStrip1.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripStatusLabel1,
                this.tsslStatus,
                this.tsddBtnConfigure});
            this.statusStrip1.Location = new Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = ToolStripRenderMode.ManagerRenderMode;
            this.statusStrip1.Size = new Size(836, 24);
            this.statusStrip1.TabIndex = 0;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Font = new Font("Arial", 12F);
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new Size(56, 19);
            this.toolStripStatusLabel1.Text = "Status:";
            // 
            // tsslStatus
            // 
            this.tsslStatus.Font = new Font("Arial", 12F);
            this.tsslStatus.Name = "tsslStatus";
            this.tsslStatus.Size = new Size(649, 19);
            this.tsslStatus.Spring = true;
            this.tsslStatus.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tsddBtnConfigure
            // 
            this.tsddBtnConfigure.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsddBtnConfigure.DropDownItems.AddRange(new ToolStripItem[] {
                this.tsmiWrap,
                this.tssbConnect});
            this.tsddBtnConfigure.Image = ((Image)(resources.GetObject("tsddBtnConfigure.Image")));
            this.tsddBtnConfigure.ImageTransparentColor = Color.Magenta;
            this.tsddBtnConfigure.Name = "tsddBtnConfigure";
            this.tsddBtnConfigure.Size = new Size(85, 22);
            this.tsddBtnConfigure.Text = "Configure";
            // 
            // tsmiWrap
            // 
            this.tsmiWrap.CheckOnClick = true;
            this.tsmiWrap.Name = "tsmiWrap";
            this.tsmiWrap.Size = new Size(151, 22);
            this.tsmiWrap.Text = "Wrap Lines";
            this.tsmiWrap.Click += new EventHandler(this.tsmiWrap_Click);
            // 
            // tssbConnect
            // 
            this.tssbConnect.Name = "tssbConnect";
            this.tssbConnect.Size = new Size(151, 22);
            this.tssbConnect.Text = "Connect";
            this.tssbConnect.Click += new EventHandler(this.tssbConnect_ButtonClick);
            // 
            // fmComView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(836, 184);
            this.Controls.Add(this.toolStripContainer1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4);
            this.Name = "fmComView";
            this.ShowIcon = false;
            this.Text = "Comms Log";
            this.FormClosing += new FormClosingEventHandler(this.fmComView_FormClosing);
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
