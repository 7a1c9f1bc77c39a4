namespace Ixmebex.CommsLib6G {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Colours;
    using HubComms;
    using UIControls;
    using HubHelper;

    /// <summary>
    /// User control which wraps a ucRichText, allowing custom colour text and other
    /// functionality, surrounding it in an IMonitor interface.
    /// </summary>
    public class ucMonitor : BaseUserControl, ILogging, IMonitor, IObserver<string> {
        #region - Fields & Properties -

        /// <summary>
        /// File logging belongs to this control, unlike ucCommsView, which delegates logging to the
        /// connection.
        /// </summary>
        private IFileLogger m_Log = new FileWriter();    // File Logger
        public string m_sTitle = "";	// Title of the window

        #endregion
        #region - Constructor -

        /// <summary>
        /// Constructor
        /// </summary>
        public ucMonitor() {
            InitializeComponent();
            // The file type is set once at construction, before any line can be written.
            m_Log.FileType = EFileType.TextData;
            conCms.Items.SetMenuItemColours_Managed();
        }

        private void ucMonitor_Load(object sender, EventArgs e) {
            // Update Title
            if (string.IsNullOrEmpty(m_sTitle) == false) {
                // The title is applied only at load, so setting sTitle afterwards does not change
                // Text.
                Text = m_sTitle;
            }
        }

        #endregion
        #region - ILogging Implementation -

        /// <summary>
        /// Enable/Disable logging to file
        /// </summary>
        public bool bLogging {
            get { return m_Log.bLogging; }
            set { m_Log.bLogging = value; }
        }

        /// <summary>
        /// Path of log file
        /// </summary>
        string ILogging.sLogPath {
            get { return m_Log.sLogPath; }
            set { m_Log.sLogPath = value; }
        }

        /// <summary>
        /// Logger suffix
        /// </summary>
        string ILogging.sLogSuffix {
            get { return m_Log.sLogSuffix; }
            set { m_Log.sLogSuffix = value; }
        }

        /// <summary>
        /// Logging period - not supported (NOT USED)
        /// </summary>
        ushort ILogging.nLogPeriod {
            // Both accessors throw, so callers must not read or set the log period on this
            // control.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        #endregion
        #region - IMonitor Implementation -

        /// <summary>
        /// Add a line with no colour
        /// </summary>
        /// <param name="sSrc">Source of the line</param>
        /// <param name="sMsg">Line to add</param>
        void IMonitor.AddLine(string sSrc, string sMsg) {
            ((IMonitor)this).AddLine(sSrc, sMsg, LineDisplayTypes.Inbound);
        }

        /// <summary>
        /// Add a line 
        /// </summary>
        /// <param name="sSrc">Source of the line</param>
        /// <param name="sMsg">Line to add</param>
        /// <param name="ldt">Type of line - inbound, outbound, or error</param>
        void IMonitor.AddLine(string sSrc, string sMsg, LineDisplayTypes ldt) {
            string[] s = new string[3];
            // The log line is time, source and message, separated by tabs, with line breaks
            // flattened so that each entry stays on one file line.
            s[0] = GenericWriter.getNow().ToLongTimeString();
            s[1] = sSrc;
            s[2] = sMsg.Replace('\r', ' ');
            s[2] = s[2].Replace('\n', ' ');
            if (bLogging) {
                m_Log.WriteLn(string.Format("{0}\t{1}\t{2}", s[0], s[1], s[2]));
            }
            // Add it
            rtbView.AddLine(sSrc, sMsg, ldt);
        }

        /// <summary>
        /// Clear the display of all text.
        /// </summary>
        void IMonitor.Clear() {
            rtbView.Clear();
        }

        /// <summary>
        /// Respond to changes in the comms ojects connection - not supported
        /// </summary>
        /// <param name="conn"></param>
        void IMonitor.ConnectionHandler(ConnectionStatus conn) {
            // Callers must not forward connection status to this monitor, because the call throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Title for the window
        /// </summary>
        string IMonitor.sTitle {
            get { return m_sTitle; }
            // The setter only stores the title; it is shown on Text only if it is set before Load.
            set { m_sTitle = value; }
        }

        /// <summary>
        /// Communications object (NOT USED)
        /// </summary>
        ICommsWrap IMonitor.pComm {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Wrap lines instead of truncating
        /// </summary>
        bool IMonitor.bWrapLines {
            // This always reports false and ignores sets, because line handling belongs to
            // ucRichText.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Maximum number of chcacters to display in one line (NOT USED)
        /// </summary>
        ushort IMonitor.nMaxColumn {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// Maximum number of lines to display
        /// </summary>
        int IMonitor.nMaxLines {
            get {
                return rtbView.MaxLines;
            }
            set {
                // The cap is passed straight to ucRichText, with none of the lower bound that
                // ucCommsView applies.
                rtbView.MaxLines = value;
            }
        }

        #endregion
        #region - IObserver Implementation -

        void IObserver<string>.OnCompleted() {
            // This view cannot be used as an observer; all three IObserver methods throw.
            throw new NotSupportedException();
        }

        void IObserver<string>.OnError(Exception error) {
            throw new NotSupportedException();
        }

        void IObserver<string>.OnNext(string value) {
            throw new NotSupportedException();
        }

        #endregion
        #region - Event Handlers -

        /// <summary>
        /// Clear the log
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmsiClear_Click(object sender, EventArgs e) {
            rtbView.Clear();
        }

        #endregion
        #region - Windows Form Stuff -

        private IContainer components;
        private ContextMenuStrip conCms;
        private ToolStripMenuItem tmsiClear;
        private ucRichText rtbView;

        /// <summary>
        /// Overridden Dispose method
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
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
            conCms = new ContextMenuStrip(components);
            tmsiClear = new ToolStripMenuItem();
            rtbView = new ucRichText();
            conCms.SuspendLayout();
            SuspendLayout();
            // 
            // conCms
            // 
            conCms.Items.AddRange(new ToolStripItem[] {
            tmsiClear});
            conCms.Name = "conCms";
            conCms.Size = new Size(132, 26);
            conCms.Text = "cms";
            // 
            // tmsiClear
            // 
            tmsiClear.Name = "tmsiClear";
            tmsiClear.Size = new Size(131, 22);
            tmsiClear.Text = "Clear Lines";
            tmsiClear.Click += new EventHandler(tmsiClear_Click);
            // 
            // rtbView
            // 
            rtbView.BackColor = Color.Black;
            rtbView.ContextMenuStrip = conCms;
            rtbView.Dock = DockStyle.Fill;
            rtbView.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            rtbView.ForeColor = Color.SteelBlue;
            rtbView.Location = new Point(0, 0);
            rtbView.Name = "rtbView";
            rtbView.Size = new Size(740, 196);
            rtbView.TabIndex = 1;
            rtbView.Text = "";
            // 
            // ucMonitor
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(rtbView);
            Name = "ucMonitor";
            Size = new Size(740, 196);
            Load += new EventHandler(ucMonitor_Load);
            conCms.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
