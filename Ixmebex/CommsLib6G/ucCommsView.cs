namespace Ixmebex.CommsLib6G {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Helpers;
    using HubComms;
    using HubHelper;
    using UIControls;

    /// <summary>
    /// UserControl which displays a log of comms activity
    /// </summary>
    public class ucCommsView : UserControl, IMonitor, IObserver<string> {
        #region - Fields & Properties -

        private ICommsWrap m_Comm;  // Private comms object
        /// <summary>
        /// Only values above 100 are accepted through IMonitor.nMaxLines, so this default is also
        /// the smallest cap.
        /// </summary>
        private int m_nMaxLines = 100; // Maximum number of lines to display - to prevent memory overload
        /// <summary>
        /// Only values above 20 are accepted through IMonitor.nMaxColumn. Long messages are wrapped
        /// or shortened against this length in the three-argument AddLine.
        /// </summary>
        private ushort m_nMaxColumn = 100;  // Maximum number of characters per message - to prevent memory overload
        /// <summary>
        /// When true, the description column keeps the width of its widest entry and resizing no
        /// longer fits it to the control.
        /// </summary>
        private bool m_bExpandDesc;  // Flag indicating whether description column has been expanded
        private bool m_bWrapLines = true;   // Flag indicating whether to wrap lines or not
        private string m_sTitle = ""; // Title to display
        private bool m_bShowStatus = true;  // Flag indicating whether to show the status bar or not

        /// <summary>
        /// Flag indicating whether to show the status bar or not
        /// </summary>
        public bool bShowStatus {
            get { return m_bShowStatus; }
            set {
                m_bShowStatus = value;
                ShowStatusBar();
            }
        }

        /// <summary>
        /// Set the status bar visibility - needed for cross-thread compatibility
        /// </summary>
        private void ShowStatusBar() {
            // Setting bShowStatus from a non-UI thread re-posts this method to the UI thread. It
            // then reads m_bShowStatus when it runs, so the latest value wins.
            if (FormHelper.InvokeRequired(this)) {
                FormHelper.BeginInvoke(this, new Action(ShowStatusBar), new object[0]);
                return;
            }
            statusStrip1.Visible = m_bShowStatus;
        }

        #endregion

        #region - Helper Methods -

        /// <summary>
        /// Type-safe method for adding a line to the display - creates a new item & adds it
        /// </summary>
        /// <param name="sMsg">String to display in the list as the description</param>
        /// <param name="ldt">Type of line - inbound is blue, outbound is green, error is orange-red</param>
        private void AddItem(string sMsg, LineDisplayTypes ldt) {
            // Create the new item
            string[] s = new string[2];
            // Carriage returns and line feeds become spaces so that each message takes exactly one
            // list row.
            s[0] = GenericWriter.getNow().ToLongTimeString();
            s[1] = sMsg.Replace('\r', ' ');
            s[1] = s[1].Replace('\n', ' ');
            ListViewItem lvi = new ListViewItem(s);
            // Any other line type keeps the list's default SteelBlue foreground.
            switch (ldt) {
                case LineDisplayTypes.Error:
                    lvi.ForeColor = Color.OrangeRed;
                    break;
                case LineDisplayTypes.Inbound:
                    lvi.ForeColor = Color.SteelBlue;
                    break;
                case LineDisplayTypes.Outbound:
                    lvi.ForeColor = Color.LightGreen;
                    break;
            }
            lvi.BackColor = Color.Black;
            // Add it to the Queue
            lv.Items.Add(lvi);
            // Delete the layer 1 item if we have been running a while
            if (lv.Items.Count > m_nMaxLines) {
                // Exactly one item is added per call, so removing one oldest item keeps the count
                // at m_nMaxLines or below. If the cap is raised, nothing is removed; if it were
                // lowered, only one extra item would go per add.
                lv.Items.RemoveAt(0);
            }
            // Scroll to bottom
            lv.EnsureVisible(lv.Items.Count - 1);
        }

        #endregion

        #region - Message Handling -

        /// <summary>
        /// Resize the description column when this usercontrol is resized
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucCommsView_Layout(object sender, LayoutEventArgs e) {
            // The description column is fitted to the space left after the time column, less a
            // fixed 23 pixels. This only happens while it is not expanded, so an expanded width
            // survives resizing.
            if (m_bExpandDesc == false) {
                colDescription.Width = lv.Width - colTime.Width - 23;
            }

        }

        /// <summary>
        /// Expand/collapse the description column
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lv_ColumnClick(object sender, ColumnClickEventArgs e) {
            // Expand?
            if (m_bExpandDesc) {
                // Collapsing restores the same fitted width that the layout handler uses.
                m_bExpandDesc = false;
                colDescription.Width = lv.Width - colTime.Width - 23;
                return;
            }
            // Expand
            m_bExpandDesc = true;
            // Find widest item
            int iMax = 0;
            // Each description is measured with the hidden auto-sized label, which has the list's
            // font, so PreferredWidth matches the rendered text width. With no items, iMax stays 0
            // and the column becomes zero width.
            foreach (ListViewItem lvi in lv.Items) {
                lblWidth.Text = lvi.SubItems[1].Text;
                if (lblWidth.PreferredWidth > iMax)
                    iMax = lblWidth.PreferredWidth;
            }
            colDescription.Width = iMax;

        }

        /// <summary>
        /// Connect/disconnect the comm object from its device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiConnect_ButtonClick(object sender, EventArgs e) {
            // A click does nothing with no comm object or no connection. Any status other than the
            // four listed is also ignored.
            if (m_Comm != null) {
                IConnection conn = m_Comm.getConnection();
                if (conn != null)
                    switch (conn.getStatus()) {
                        case ConnectionStatus.Connected:
                        case ConnectionStatus.Connecting:
                            m_Comm.Disconnect();
                            break;

                        case ConnectionStatus.Disconnected:
                        case ConnectionStatus.NoResponse:
                            m_Comm.Connect();
                            break;
                    }
            }
        }

        /// <summary>
        /// Toggle between wrapping lines or truncating them
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiWrap_Click(object sender, EventArgs e) {
            // Both Wrap menu items call this handler. The clicked item's checked state is taken
            // as the setting and copied to the other item.
            if (sender == tsmiWrap) {
                m_bWrapLines = tsmiWrap.Checked;
                tsmiWrapLines.Checked = m_bWrapLines;
            } else {
                m_bWrapLines = tsmiWrapLines.Checked;
                tsmiWrap.Checked = m_bWrapLines;
            }
        }

        /// <summary>
        /// Set our title - needed for cross-thread compatibility
        /// </summary>
        private void UpdateTitle() {
            // Setting sTitle from a non-UI thread re-posts this to the UI thread, where it reads
            // the latest m_sTitle.
            if (FormHelper.InvokeRequired(this)) {
                FormHelper.BeginInvoke(this, new Action(UpdateTitle), new object[0]);
                return;
            }
            Text = string.Format("Comms Log - {0}", m_sTitle);
            tssName.Text = string.Format("{0}:", m_sTitle);
        }

        /// <summary>
        /// Just add the message to the display with black background
        /// </summary>
        /// <param name="sSrc">NOT USED</param>
        /// <param name="sMsg">Message to display</param>
        void IMonitor.AddLine(string sSrc, string sMsg) {
            // Cross-thread compatibility
            if (FormHelper.InvokeRequired(this)) {
                // The call goes through the interface because the method is an explicit
                // implementation and cannot be named directly for the delegate.
                IMonitor monitor = this;
                FormHelper.BeginInvoke(this, new Action<string, string>(monitor.AddLine), new object[] { sSrc, sMsg });
                return;
            }
            // Create the new item
            string[] s = new string[2];
            s[0] = GenericWriter.getNow().ToLongTimeString();
            // This overload does no wrapping or shortening against m_nMaxColumn and sets no
            // colour. It also applies the same oldest-first line cap as AddItem.
            s[1] = sMsg.Replace('\r', ' ');
            s[1] = s[1].Replace('\n', ' ');
            // Add it to the Queue
            lv.Items.Add(new ListViewItem(s));
            // Delete the layer 1 item if we have been running a while
            if (lv.Items.Count > m_nMaxLines) {
                lv.Items.RemoveAt(0);
            }
            // Scroll to bottom
            lv.EnsureVisible(lv.Items.Count - 1);
        }

        #region - IMonitor Implementation -

        /// <summary>
        /// Add a line to the display which will appear as either inbound or outbound or error
        /// </summary>
        /// <param name="sSrc">NOT USED</param>
        /// <param name="sMsg">Message to display in the listview</param>
        /// <param name="ldt">Type of line - inbound is blue, outbound is green, error is orange-red</param>
        void IMonitor.AddLine(string sSrc, string sMsg, LineDisplayTypes ldt) {
            // Cross-thread compatibility
            if (FormHelper.InvokeRequired(this)) {
                // The line is re-posted to the UI thread with all three arguments, so any wrapping
                // happens on the UI thread.
                IMonitor monitor = this;
                FormHelper.BeginInvoke(this, new Action<string, string, LineDisplayTypes>(monitor.AddLine), new object[] { sSrc, sMsg, ldt });
                return;
            }
            // Too big for a single line?
            if (sMsg.Length > m_nMaxColumn) {
                // Wrapping splits the message into consecutive m_nMaxColumn-sized rows of the same
                // colour. For example, 250 characters with a limit of 100 give rows of 100, 100
                // and 50.
                if (m_bWrapLines) {
                    // Wrap the message on multiple lines - whilst > max length
                    while (sMsg.Length > m_nMaxColumn) {
                        // Add this subsection
                        AddItem(sMsg.Substring(0, m_nMaxColumn), ldt);
                        // Truncate message & reiterate
                        sMsg = sMsg.Substring(m_nMaxColumn);
                    }
                    // Add remaining message
                    AddItem(sMsg, ldt);
                } else {
                    // Cut out the middle - string is too big
                    sMsg = string.Format("{0}...{1}",
                                sMsg.Substring(0, m_nMaxColumn / 3),
                                sMsg.Substring(sMsg.Length - ((m_nMaxColumn / 3) - 3)));
                    // The head keeps m_nMaxColumn/3 characters and the tail keeps 3 fewer, with
                    // "..." between them. For example, a limit of 100 gives 33 + 3 + 30 = 66
                    // characters.
                    AddItem(sMsg, ldt);
                }
            } else {
                // Not too big - just add it
                AddItem(sMsg, ldt);
            }
        }

        /// <summary>
        /// Respond to status updates from the comms object
        /// </summary>
        /// <param name="conn"></param>
        void IMonitor.ConnectionHandler(ConnectionStatus conn) {
            // Cross-thread compatibility
            if (FormHelper.InvokeRequired(this)) {
                // Status changes can come from the comm object's thread, so the update is
                // re-posted to the UI thread.
                IMonitor monitor = this;
                FormHelper.BeginInvoke(this, new Action<ConnectionStatus>(monitor.ConnectionHandler), new object[] { conn });
                return;
            }
            // Respond to status changes
            tssStatus.Text = conn.ToString();
            // The menu text shows the action the next click will take, matching the switch in
            // tsmiConnect_ButtonClick.
            switch (conn) {
                case ConnectionStatus.Connected:
                case ConnectionStatus.Connecting:
                    tsmiConnect.Text = "Disconnect";
                    break;

                case ConnectionStatus.Disconnected:
                case ConnectionStatus.NoResponse:
                    tsmiConnect.Text = "Connect";
                    break;
            }
        }

        /// <summary>
        /// Clear the displayed log
        /// </summary>
        void IMonitor.Clear() {
            // This clears only the display; log files are left as they are.
            lv.Items.Clear();
        }

        /// <summary>
        /// Title to display in the window or control
        /// </summary>
        string IMonitor.sTitle {
            get { return m_sTitle; }
            set {
                m_sTitle = value;
                UpdateTitle();
            }
        }

        /// <summary>
        /// Comm object to control
        /// </summary>
        ICommsWrap IMonitor.pComm {
            get { return m_Comm; }
            // The comm object is only held here. It is used for the Connect/Disconnect menu and
            // for bLogging.
            set { m_Comm = value; }
        }

        /// <summary>
        /// Wrap long lines onto several lines or truncae into middle and put elipses inbetween
        /// </summary>
        bool IMonitor.bWrapLines {
            get { return m_bWrapLines; }
            // The menu check marks are not updated here, so they can differ from a value set
            // through this property.
            set { m_bWrapLines = value; }
        }

        /// <summary>
        /// Maximum number of lines to dispay in the list
        /// </summary>
        int IMonitor.nMaxLines {
            get { return m_nMaxLines; }
            // Values of 100 or less are silently ignored.
            set { if (value > 100) m_nMaxLines = value; }
        }

        /// <summary>
        /// Maximum number of characters to display in one line
        /// </summary>
        ushort IMonitor.nMaxColumn {
            get { return m_nMaxColumn; }
            // Values of 20 or less are silently ignored. This keeps the truncated form's head and
            // tail from becoming empty or negative in length.
            set { if (value > 20) m_nMaxColumn = value; }
        }

        /// <summary>
        /// Enable/disable logging to file
        /// </summary>
        bool IMonitor.bLogging {
            // This reads the flag of the connection's own logger and returns false when there is
            // no comm object or connection. The setter likewise does nothing without them.
            get {
                bool b = false;
                if (m_Comm != null && m_Comm.getConnection() != null) {
                    b = m_Comm.getConnection().bLogging;
                }
                return b;
            }
            set {
                if (m_Comm != null && m_Comm.getConnection() != null) {
                    m_Comm.getConnection().bLogging = value;
                }
            }
        }

        #endregion

        #endregion

        #region - IObserver Implementation -

        /// <summary>
        /// Completion and errors from the source are deliberately ignored by this view.
        /// </summary>
        void IObserver<string>.OnCompleted() {
        }

        void IObserver<string>.OnError(Exception error) {
        }


        /// <summary>
        /// A message whose second character is '[' is shown as an error; anything else, including
        /// messages of one character or fewer, is shown as inbound.
        /// </summary>
        void IObserver<string>.OnNext(string value) {
            // Use the title as the source
            ((IMonitor)this).AddLine(m_sTitle, value, (value.Length > 1 ? (value[1] == '[' ? LineDisplayTypes.Error : LineDisplayTypes.Inbound) : LineDisplayTypes.Inbound));
        }

        #endregion

        #region - Event Handlers -

        /// <summary>
        /// Flush the logfiles
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiFlush_Click(object sender, EventArgs e) {
            // This flushes the shared log writer, not just this view's lines.
            GenericWriter.Flush();
        }

        /// <summary>
        /// Clear the display
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmsiClear_Click(object sender, EventArgs e) {
            lv.Items.Clear();
        }

        #endregion

        #region - Windows Form Stuff -

        private IContainer components;
        private ToolStripContainer toolStripContainer1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tssName;
        private ToolStripStatusLabel tssStatus;
        private ToolStripDropDownButton tsbtnConfig;
        private ToolStripMenuItem tsmiWrap;
        private ToolStripMenuItem tsmiConnect;
        private ListView lv;
        private ColumnHeader colTime;
        private ColumnHeader colDescription;
        private Label lblWidth;
        private ToolStripMenuItem tsmiFlush;
        private ToolStripMenuItem tmsiClear;
        private ContextMenuStrip conCms;
        private ToolStripMenuItem tsmiClear;
        private ToolStripMenuItem tsmiWrapLines;
        private ToolStripMenuItem tsmiFlushLog;

        public ucCommsView() {
            InitializeComponent();
        }

        /// <summary>
        /// Overridden Dispose method
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            // Exceptions during disposal are swallowed so that closing the host never fails here.
            try {
                if (disposing && (components != null)) {
                    components.Dispose();
                }
                base.Dispose(disposing);
            } catch (Exception) {
            }
        }

        private void InitializeComponent() {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucCommsView));
            toolStripContainer1 = new ToolStripContainer();
            statusStrip1 = new StatusStrip();
            tssName = new ToolStripStatusLabel();
            tssStatus = new ToolStripStatusLabel();
            tsbtnConfig = new ToolStripDropDownButton();
            tsmiWrap = new ToolStripMenuItem();
            tsmiConnect = new ToolStripMenuItem();
            tsmiFlush = new ToolStripMenuItem();
            tmsiClear = new ToolStripMenuItem();
            lblWidth = new Label();
            lv = new ListView();
            colTime = new ColumnHeader();
            colDescription = new ColumnHeader();
            conCms = new ContextMenuStrip(components);
            tsmiClear = new ToolStripMenuItem();
            tsmiWrapLines = new ToolStripMenuItem();
            tsmiFlushLog = new ToolStripMenuItem();
            toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            toolStripContainer1.ContentPanel.SuspendLayout();
            toolStripContainer1.SuspendLayout();
            statusStrip1.SuspendLayout();
            conCms.SuspendLayout();
            SuspendLayout();
            // 
            // toolStripContainer1
            // 
            toolStripContainer1.BottomToolStripPanel.Controls.Add(statusStrip1);
            // 
            // toolStripContainer1.ContentPanel
            // 
            toolStripContainer1.ContentPanel.Controls.Add(lblWidth);
            toolStripContainer1.ContentPanel.Controls.Add(lv);
            toolStripContainer1.ContentPanel.Margin = new Padding(3, 4, 3, 4);
            toolStripContainer1.ContentPanel.Size = new Size(885, 285);
            toolStripContainer1.Dock = DockStyle.Fill;
            toolStripContainer1.LeftToolStripPanelVisible = false;
            toolStripContainer1.Location = new Point(0, 0);
            toolStripContainer1.Margin = new Padding(3, 4, 3, 4);
            toolStripContainer1.Name = "toolStripContainer1";
            toolStripContainer1.RightToolStripPanelVisible = false;
            toolStripContainer1.Size = new Size(885, 311);
            toolStripContainer1.TabIndex = 0;
            toolStripContainer1.Text = "toolStripContainer1";
            toolStripContainer1.TopToolStripPanelVisible = false;
            // 
            // statusStrip1
            // 
            statusStrip1.BackColor = Color.Black;
            statusStrip1.Dock = DockStyle.None;
            statusStrip1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            statusStrip1.Items.AddRange(new ToolStripItem[] {
            tssName,
            tssStatus,
            tsbtnConfig});
            statusStrip1.Location = new Point(0, 0);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.RenderMode = ToolStripRenderMode.ManagerRenderMode;
            statusStrip1.Size = new Size(885, 26);
            statusStrip1.SizingGrip = false;
            statusStrip1.TabIndex = 0;
            // 
            // tssName
            // 
            tssName.ForeColor = Color.SteelBlue;
            tssName.Name = "tssName";
            tssName.Size = new Size(60, 21);
            tssName.Text = "Status:";
            // 
            // tssStatus
            // 
            tssStatus.ForeColor = Color.SteelBlue;
            tssStatus.Name = "tssStatus";
            tssStatus.Size = new Size(688, 21);
            tssStatus.Spring = true;
            tssStatus.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tsbtnConfig
            // 
            tsbtnConfig.DisplayStyle = ToolStripItemDisplayStyle.Text;
            tsbtnConfig.DropDownItems.AddRange(new ToolStripItem[] {
            tsmiWrap,
            tsmiConnect,
            tsmiFlush,
            tmsiClear});
            tsbtnConfig.ForeColor = Color.SteelBlue;
            tsbtnConfig.Image = ((Image)(resources.GetObject("tsbtnConfig.Image")));
            tsbtnConfig.ImageTransparentColor = Color.Magenta;
            tsbtnConfig.Name = "tsbtnConfig";
            tsbtnConfig.Size = new Size(91, 24);
            tsbtnConfig.Text = "Configure";
            // 
            // tsmiWrap
            // 
            tsmiWrap.Checked = true;
            tsmiWrap.CheckOnClick = true;
            tsmiWrap.CheckState = CheckState.Checked;
            tsmiWrap.Name = "tsmiWrap";
            tsmiWrap.Size = new Size(176, 24);
            tsmiWrap.Text = "Wrap Lines";
            tsmiWrap.Click += new EventHandler(tsmiWrap_Click);
            // 
            // tsmiConnect
            // 
            tsmiConnect.Name = "tsmiConnect";
            tsmiConnect.Size = new Size(176, 24);
            tsmiConnect.Text = "Connect";
            tsmiConnect.Click += new EventHandler(tsmiConnect_ButtonClick);
            // 
            // tsmiFlush
            // 
            tsmiFlush.Name = "tsmiFlush";
            tsmiFlush.Size = new Size(176, 24);
            tsmiFlush.Text = "Flush Logfiles";
            tsmiFlush.Click += new EventHandler(tsmiFlush_Click);
            // 
            // tmsiClear
            // 
            tmsiClear.Name = "tmsiClear";
            tmsiClear.Size = new Size(176, 24);
            tmsiClear.Text = "Clear Lines";
            tmsiClear.Click += new EventHandler(tmsiClear_Click);
            // 
            // lblWidth
            // 
            lblWidth.AutoSize = true;
            lblWidth.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblWidth.Location = new Point(147, 106);
            lblWidth.Name = "lblWidth";
            lblWidth.Size = new Size(0, 20);
            lblWidth.TabIndex = 2;
            lblWidth.Visible = false;
            // 
            // lv
            // 
            lv.BackColor = Color.Black;
            lv.Columns.AddRange(new ColumnHeader[] {
            colTime,
            colDescription});
            lv.ContextMenuStrip = conCms;
            lv.Dock = DockStyle.Fill;
            lv.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lv.ForeColor = Color.SteelBlue;
            lv.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lv.Location = new Point(0, 0);
            lv.Margin = new Padding(4);
            lv.Name = "lv";
            lv.Size = new Size(885, 285);
            lv.TabIndex = 1;
            lv.UseCompatibleStateImageBehavior = false;
            lv.View = View.Details;
            lv.ColumnClick += new ColumnClickEventHandler(lv_ColumnClick);
            // 
            // colTime
            // 
            colTime.Text = "Time";
            colTime.Width = 117;
            // 
            // colDescription
            // 
            colDescription.Text = "Description";
            colDescription.Width = 471;
            // 
            // conCms
            // 
            conCms.Items.AddRange(new ToolStripItem[] {
            tsmiClear,
            tsmiWrapLines,
            tsmiFlushLog});
            conCms.Name = "conCms";
            conCms.Size = new Size(147, 70);
            conCms.Text = "cms";
            // 
            // tsmiClear
            // 
            tsmiClear.Name = "tsmiClear";
            tsmiClear.Size = new Size(146, 22);
            tsmiClear.Text = "Clear Lines";
            tsmiClear.Click += new EventHandler(tmsiClear_Click);
            // 
            // tsmiWrapLines
            // 
            tsmiWrapLines.Checked = true;
            tsmiWrapLines.CheckOnClick = true;
            tsmiWrapLines.CheckState = CheckState.Checked;
            tsmiWrapLines.Name = "tsmiWrapLines";
            tsmiWrapLines.Size = new Size(146, 22);
            tsmiWrapLines.Text = "Wrap Lines";
            tsmiWrapLines.Click += new EventHandler(tsmiWrap_Click);
            // 
            // tsmiFlushLog
            // 
            tsmiFlushLog.Name = "tsmiFlushLog";
            tsmiFlushLog.Size = new Size(146, 22);
            tsmiFlushLog.Text = "Flush Logfiles";
            tsmiFlushLog.Click += new EventHandler(tsmiFlush_Click);
            // 
            // ucCommsView
            // 
            AutoScaleDimensions = new SizeF(7F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(toolStripContainer1);
            Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            Margin = new Padding(3, 4, 3, 4);
            Name = "ucCommsView";
            Size = new Size(885, 311);
            Load += new EventHandler(ucCommsView_Load);
            Layout += new LayoutEventHandler(ucCommsView_Layout);
            toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            toolStripContainer1.BottomToolStripPanel.PerformLayout();
            toolStripContainer1.ContentPanel.ResumeLayout(false);
            toolStripContainer1.ContentPanel.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            conCms.ResumeLayout(false);
            ResumeLayout(false);
        }

        private void ucCommsView_Load(object sender, EventArgs e) {
            // This applies a bShowStatus value that was set before the control loaded.
            statusStrip1.Visible = m_bShowStatus;
        }

        #endregion

    }
}
