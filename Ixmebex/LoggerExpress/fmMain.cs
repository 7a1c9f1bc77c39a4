/*
 * Runs the main window for a job of logger or modem nodes: it takes the job's node store, lists
 * its transponders sorted by address, and opens one shared Comms6G command connection, plus an NSH
 * controller when the job's command config is of the NSH stream format. Status reports,
 * diagnostics, connection changes and progress callbacks can arrive off the UI thread, so they are
 * marshalled through FormHelper or Invoke before they touch controls. The node store, the command
 * connection and the NSH port are shared by the menu, list and tab handlers. List selection and
 * the store's current node feed each other, and m_bNodeSelectionProgress stops that loop. The
 * constructor must run InitializeComponent before it wires the monitors, and Load must create the
 * connection before pages subscribe to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms;

using Ixmebex.CommsLib6G;
using Ixmebex.Helpers;
using Ixmebex.HubComms;
using Ixmebex.MessageHandler;
using Ixmebex.DalneTo;
using Ixmebex.NewJobWizard;
using Ixmebex.NshApi;
using Ixmebex.Pages;
using Ixmebex.UIControls;
using Ixmebex.Wpf;

using SysDrawing = System.Drawing;

namespace Ixmebex.LoggerExpress
{
    public class fmMain : BaseForm
    {
        #region [   D A T A   ]

        #region [   S T A T U S   ]

        /// <summary>
        /// The members' integer values index ilConnectionStates, whose designer keys are red at 0,
        /// green at 1 and amber at 2, so reordering them changes which icon UpdateConnectionState
        /// shows.
        /// </summary>
        private enum eConnectionImages
        {
            eConnectionNot,
            eConnectionOn,
            eConnectionProgress,
        }

        #endregion

        /// <summary>
        /// Filled once in the constructor from Settings.getNodeStore; only UpdateTitle and
        /// InitComms check it for null, and every other handler uses it directly.
        /// </summary>
        private IBaseNodeStore m_ns;

        private ISplashScreenSettings m_Product = new SplashScreenSettings();

        #region [   C O M M S  ]

        /// <summary>
        /// Created only by InitComms, and only when the node store exists. The menu, progress and
        /// connection handlers dereference it afterwards.
        /// </summary>
        private Comms6G m_Command;
        /// <summary>
        /// Starts as connFailPause, so the status icon reads not-connected until ConnectionHandler
        /// stores a newer state.
        /// </summary>
        private HubHelper.ConnectionStatus m_ConnectionState = HubHelper.ConnectionStatus.connFailPause;

        /// <summary>
        /// Created on the first ShowProgress call and reused afterwards; inProgress treats the
        /// operation as running while this form is visible.
        /// </summary>
        private fmProgress m_Progress = null;

        // Instances of the Transponder and messages
        private IMonitor m_imComms;
        /// <summary>
        /// Points at the same ucMonitor1 control as m_logMonitor, seen through its logging
        /// interface.
        /// </summary>
        private ILogging m_imLogging;
        private IMonitor m_logMonitor;

        /// <summary>
        /// Obtained from Controller.getController whenever an NSH config is applied at start-up, in
        /// the Comms dialog or on job open, and lazily in ConnectToNSH.
        /// </summary>
        private Controller  m_NshController;            // Controller valid only when NSH-W is used
        /// <summary>
        /// Found in cbNshChanged by the config's socket id. It is set back to null on a failed NSH
        /// connection, on DisconnectNSH and on form close, which lets the next change callback look
        /// it up again.
        /// </summary>
        private NshPort     m_NshPort;

        #endregion

        #region [   N S H   ]

        /// <summary>
        /// Created only by CreatePage for Modem jobs and left null until then, which is why
        /// setPages checks it before hiding it.
        /// </summary>
        private ucModem ucModem1;
        /// <summary>
        /// Records that cbNshConnect and cbNshChanged are attached to the controller, so
        /// ConnectToNSH attaches them once and DisconnectNSH detaches them once.
        /// </summary>
        private bool m_bNshSubscribed;
        /// <summary>
        /// Kept across openings once created; its command list is still reloaded from the node
        /// store each time it is shown.
        /// </summary>
        private fmManualCmd m_fmManual = null;

        #endregion

        #region [   M I S C   ]

        /// <summary>
        /// Index of the list row whose state image was set to the arrow by SelectTransponder, or -1
        /// when none is marked.
        /// </summary>
        private int m_nOldIndex = -1;
        /// <summary>
        /// True while SelectTransponder changes the list selection in code, so the list's click and
        /// selection handlers ignore that change instead of writing the current node back to the
        /// store.
        /// </summary>
        private bool m_bNodeSelectionProgress = false;

        #endregion

        #endregion

        #region [   C O N S T R U C T O R   ]

        /// <summary>
        /// Builds the controls, then configures the monitor views and fetches the node store.
        /// Connections are made later, in Load.
        /// </summary>
        public fmMain()
        {
            ReportTimings.snapshot("fmMain", "form constructor started");

            // Must come first, because ucComms1 and ucMonitor1 are created here and are assigned
            // to the interface fields straight after.
            InitializeComponent();

            // Registers this form as the target that FormHelper uses when marshalling calls onto
            // the UI thread.
            FormHelper.SetMainUIWindow(this);           // Set the form for invoke purposes.

            ReportTimings.snapshot("fmMain", "form components initialised");

            // The comms text view becomes the monitor passed to Comms6G in InitComms; the status
            // view serves both as the log writer and as the line display.
            m_imComms = ucComms1;
            m_imLogging = ucMonitor1;
            m_logMonitor = ucMonitor1;
            m_logMonitor.sTitle = "";
            m_logMonitor.bWrapLines = false;
            m_logMonitor.nMaxColumn = 0;
            // The status log keeps 100 lines without wrapping. InitComms gives the comms view its
            // own 250-line, 120-column, wrapping settings.
            m_logMonitor.nMaxLines = 100;
            m_logMonitor.pComm = null;
            m_imLogging.bLogging = true;
            // Log output for the status view is tagged with the product name from the splash
            // settings object.
            m_imLogging.sLogSuffix = m_Product.ProductName;

            // Set level of debug information
            CommsLib.s_DbgLevel = DbgLevel.eDbgInfo;

            // Retrieve the node store instance
            m_ns = Settings.getNodeStore();

            ReportTimings.snapshot("fmMain", "form constructor completed");
        }

        #endregion

        #region [   G E N E R I C   ]

        private void Log(string s)
        {
        }

        #endregion

        #region [   U I   ]

        #region [   U I   S T A T U S   ]

        /// <summary>
        /// Setting Selected raises lvTransponders_SelectedIndexChanged, which makes the first row's
        /// node current unless a selection is already in progress. An empty list is left
        /// unselected.
        /// </summary>
        private void SetDefaultNode()
        {
            if (lvTransponders.Items.Count > 0)
                lvTransponders.Items[0].Selected = true;
        }

        /// <summary>
        /// Called from worker threads; BeginInvoke queues the update, so the caller returns before
        /// the label changes.
        /// </summary>
        private void UpdateStatusText(string sMsg)
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action<string>(UpdateStatusText), sMsg);
            else
            {
                tssStatus.Text = sMsg;
            }
        }

        /// <summary>
        /// Subscribed to CommsLib reports in Load. It writes every report except "&gt;[" lines to
        /// the status log, and it also pushes warnings to the status bar.
        /// </summary>
        private void StatusHandler(string sSrc, string sMsg, bool bWarning)
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action<string, string, bool>(StatusHandler), sSrc, sMsg, bWarning);
            else
            {
                // Lines starting with ">[" are kept out of the log, but a warning among them still
                // reaches the status bar below.
                if (!sMsg.StartsWith(">["))
                {
                    // Reports from the NSH controller's IP address are relabelled with the port
                    // name, or with "NSH" before a port is found. m_bNshSubscribed guards the
                    // controller reference.
                    if (m_bNshSubscribed && m_NshController.isConnected && sSrc.Contains(m_NshController.IpAddress.ToString()))
                    {
                        if (m_NshPort == null)
                            sSrc = "NSH";
                        else
                            sSrc = m_NshPort.ToString();
                    }

                    // Suppress 'At Connect Time' typical message since is confusing to user
                    if (sMsg.Contains("Exception"))
                    {
                        // Example: "System.IO.IOException: Port closed\r\n at ..." keeps the text
                        // after the first colon and cuts it at the first line break, giving " Port
                        // closed". A colon or break at index 0 leaves the text as it is.
                        int n = sMsg.IndexOf(':');
                        if (n > 0)
                        {
                            sMsg = sMsg.Substring(n + 1);
                            n = sMsg.IndexOfAny("\r\n".ToCharArray());
                            if (n > 0)
                                sMsg = sMsg.Substring(0, n);
                        }
                    }

                    m_logMonitor.AddLine(sSrc, sMsg, bWarning ? LineDisplayTypes.eWarning : LineDisplayTypes.eInfo);
                }
                // Only warnings replace the status bar text; info lines stay in the log.
                if (bWarning)
                {
                    UpdateStatusText(sMsg);
                }
            }
        }

        private void DiagnosticsHandler(string sDiag)
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action<string>(DiagnosticsHandler), sDiag);
            else
            {
                // Drops leading and trailing line breaks so a multi-line diagnostic does not grow
                // the status strip.
                tsslDiagnostics.Text = sDiag.Trim("\n\r".ToArray());
            }
        }

        /// <summary>
        /// Builds a title such as "Monitor - JobA      : Configuring 12" from the job name and the
        /// current node's address, and rebuilds the tab set from the job type each time.
        /// </summary>
        private void UpdateTitle()
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action(UpdateTitle));

            else if (m_ns != null)
            {
                string sNew = "No Transponder selected";
                if (m_ns.isCurrentNodeSelected())
                {
                    // A current-node id with no matching node keeps the "No Transponder selected"
                    // text.
                    IBaseNode node = m_ns.findNodeFromId(m_ns.getCurrentNode());
                    if (node != null)
                        sNew = string.Format("Configuring {0}", node.getAddress());
                }

                Text = string.Format("Monitor - {0}      : {1}", m_ns.GetJobName(), sNew);

                // Calling setPages here keeps the tabs in step whenever the job, the node or
                // progress changes the title.
                setPages();
            }
        }

        #endregion

        #region [   P O P U L A T E   ]

        /// <summary>
        /// Creates the single command connection from the job's command config and shares it with
        /// CommonHandling and the Link page.
        /// </summary>
        private void InitComms()
        {
            if (m_ns != null)
            {
                IPortConfig cfg = m_ns.getCommandCfg();
                // For NSH configs the controller is asked to connect to the config's IP address
                // before Comms6G is created on the same config.
                if (cfg.IsType(StreamFormat.eSfNsh))
                {
                    INetClient netCfg = cfg as INetClient;
                    m_NshController = Controller.getController();
                    ConnectToNSH(netCfg.GetIpAddress().ToString());
                }

                // ConnectionHandler receives every later change of connection state for this
                // connection.
                m_Command = new Comms6G(true,"Command", cfg, m_imComms);
                m_Command.SubscribeToConnection(ConnectionHandler);

                // Connect is called only when the job's CmdAutoConnect header resolves to true.
                // Otherwise the connection opens only after the Comms menu or Open Job, both of
                // which call Connect.
                bool bAutoConnect = true;
                m_ns.TryHeaderParam("CmdAutoConnect", true, out bAutoConnect);
                if (bAutoConnect)
                    m_Command.Connect();

                // The comms tab caption is copied from the text view's title after Comms6G has
                // been given that view.
                tpComms.Text = m_imComms.sTitle;

                m_imComms.nMaxColumn = 120;
                m_imComms.nMaxLines = 250;
                m_imComms.bWrapLines = true;

                // Registers the same Comms6G with CommonHandling and gives it to the Link page
                // control, so they all work on one connection.
                CommonHandling.SetConnection(m_Command);

                ucTcvr1.m_Command = m_Command;
            }
        }

        /// <summary>
        /// Runs when ucNodeStatus1 reports completion, then rewrites the selected row's time column
        /// from the node's test record. It adds the subitem when the row only holds the address.
        /// </summary>
        private void UpdateNode()
        {
            if (lvTransponders.SelectedItems.Count > 0)
            {
                ListViewItem lvi = lvTransponders.SelectedItems[0];
                BaseNode tpdr = lvi.Tag as BaseNode;

                if (tpdr != null)
                {
                    INodeTest test = tpdr.getTest();

                    if (lvi.SubItems.Count > 1)
                        lvi.SubItems[1].Text = test.getTime((eTimeType)tcMain.TabIndex);
                    else
                        lvi.SubItems.Add(test.getTime((eTimeType)tcMain.TabIndex));
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from the node store and resets the current node to 0. Each row's Tag
        /// holds its BaseNode, which the selection, column and context-menu handlers read back.
        /// </summary>
        private void PopulateNodes()
        {
            m_ns.NodeList();

            m_ns.setCurrentNode(0);

            // Addresses are ordered as strings, so "10" sorts before "9".
            var bns = m_ns.NodeList().Cast<BaseNode>().OrderBy(bn => bn.getAddress());
            
            // Clearing drops every row and its selection, and m_nOldIndex may then point past the
            // end; DeselectTransponder's bounds check covers that.
            lvTransponders.Items.Clear();

            ListViewItem lvi = null;
            string[] sa = new string[5];
            foreach (BaseNode node in bns)
            {
                sa[0] = node.getAddress();
                lvi = new ListViewItem(node.getAddressAndTimes());
                lvi.Tag = node;
                // State image 0 is the designer's "Empty.ico" entry, the unmarked state
                // SelectTransponder later replaces with the arrow.
                lvi.StateImageIndex = 0;
                lvTransponders.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Called by Comms6G possibly off the UI thread. The state is stored first, and the
        /// synchronous Invoke then blocks the caller until the status strip has been updated.
        /// </summary>
        private void ConnectionHandler(HubHelper.ConnectionStatus conn)
        {
            m_ConnectionState = conn;

            Invoke(new Action(UpdateConnectionState));
        }

        /// <summary>
        /// Check the connection type to see if it 
        /// is a Serial port
        /// </summary>
        /// <param name="sBaud"></param>
        /// <returns></returns>
        private bool isSerial(out string sBaud)
        {
            // Any config that does not implement ISerialConfig counts as non-serial, and the baud
            // text is then left empty.
            ISerialConfig ser = m_Command.getConfig() as ISerialConfig;
            bool bSerial = ser != null;
            sBaud = "";
            if (bSerial)
                sBaud = ser.GetBaudRate();

            return bSerial;
        }

        /// <summary>
        /// Maps the stored state to an icon and a status prefix. On a hard failure it also logs the
        /// last error, resets the connection and aborts any visible progress.
        /// </summary>
        private void UpdateConnectionState()
        {
            eConnectionImages which = eConnectionImages.eConnectionNot;
            switch (m_ConnectionState)
            {
                case HubHelper.ConnectionStatus.connFailed:
                case HubHelper.ConnectionStatus.connFailPause:
                    which = eConnectionImages.eConnectionNot;
                    break;

                case HubHelper.ConnectionStatus.connConnected:
                    which = eConnectionImages.eConnectionOn;
                    break;

                case HubHelper.ConnectionStatus.connInProgress:
                    which = eConnectionImages.eConnectionProgress;
                    break;
            }

            // Only connFailed resets the connection; connFailPause shows the same red icon but
            // leaves the connection untouched.
            if (m_ConnectionState == HubHelper.ConnectionStatus.connFailed)
            {
                CommsLib.Report(DbgLevel.eDbgGeneral, "Comms", m_Command.getLastError());
                m_Command.ResetConnection();
                if (inProgress())
                    ProgressAbort();
            }

            tsslStatus.Image = ilConnectionStates.Images[(int)which];

            string sBaud;
            // Serial links show their baud in the prefix, for example "(9600) Status:", while
            // network links show plain "Status:".
            if (isSerial(out sBaud))
                tsslStatus.Text = string.Format("({0}) Status:", sBaud);
            else
                tsslStatus.Text = "Status:";
        }

        #endregion

        #region [   N S H   ]

        /// <summary>
        /// The controller is fetched on demand; the callbacks are attached only once, but Connect
        /// is issued on every call.
        /// </summary>
        private void ConnectToNSH(string sAddress)
        {
            if (m_NshController == null)
                m_NshController = Controller.getController();

            if (!m_bNshSubscribed)
            {
                m_NshController.SubscribeToConnected(cbNshConnect);
                m_NshController.SubscribeToChanged(cbNshChanged);
            }

            m_NshController.Connect(sAddress);

            m_bNshSubscribed = true;
        }

        /// <summary>
        /// Detaches the callbacks, turns the port power to "0" and disconnects, then forgets the
        /// port so the next cbNshChanged looks it up again.
        /// </summary>
        private void DisconnectNSH()
        {
            if (m_NshController != null)
            {
                if (m_bNshSubscribed)
                {
                    m_NshController.UnsubscribeToConnected(cbNshConnect);
                    m_NshController.UnsubscribeToChanged(cbNshChanged);
                    m_bNshSubscribed = false;
                }

                if (m_NshPort != null)
                    m_NshPort.setPower("0");
                
                m_NshController.Disconnect();
                m_NshPort = null;
            }
        }

        /// <summary>
        /// Logs every controller connection change as an info line; after a failure the port is
        /// dropped so that it is looked up again.
        /// </summary>
        void cbNshConnect(HubHelper.ConnectionStatus conn)
        {
            StatusHandler("NSH", string.Format("Nsh connection fired - Controller {0}", conn), false);
            if (conn == HubHelper.ConnectionStatus.connFailed)
                m_NshPort = null;
        }

        /// <summary>
        /// Acts only while the job's command config is a network client flagged for NSH. Because
        /// the lookup runs only while m_NshPort is null, the power sequence and the tab rename
        /// happen once per found port.
        /// </summary>
        void cbNshChanged()
        {
            INetClient net = m_ns.getCommandCfg() as INetClient;
            if (net != null && net.GetFormat().HasFlag(StreamFormat.eSfNsh))
            {
                if (m_NshPort == null)
                {
                    // A socket id with no matching port leaves m_NshPort null, and the next change
                    // callback tries again.
                    m_NshPort = m_NshController.findPort(net.GetSocketId());
                    if (m_NshPort != null)
                    {
                        CommsLib.Report(DbgLevel.eDbgInfo, "NSH", string.Format("Set power for {0}", m_NshPort.ToString()));
                        m_NshPort.setPower("0");
                        m_NshPort.setPower("48");
                        updateCommsTab(m_NshPort.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Can be reached from the NSH change callback, so it is marshalled onto the UI thread
        /// before the caption changes.
        /// </summary>
        void updateCommsTab(string sTitle)
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action<string>(updateCommsTab), sTitle);
            else
            {
                tpComms.Text = sTitle;
            }
        }

        #endregion

        #endregion

        #region [   E V E N T   H A N D L E R S   ]

        #region [   F O R M   ]

        /// <summary>
        /// Startup order matters: InitComms must create m_Command before ucRetrieveData1 listens on
        /// it, and the list must be filled before the current-node subscription lets
        /// SelectTransponder search its rows.
        /// </summary>
        private void fmMain_Load(object sender, System.EventArgs e)
        {
            ReportTimings.snapshot("fmMain", "form load started");

            ImageProvider.InitializeWpfImages();
            CommsLib.SubscribeToReports(StatusHandler);

            // Shows a dialog when the job has no nodes.
            InitComms();        // Create connection for communications

            // Set up handling for progress bar.
            CommonHandling.setProgress(ShowProgress, ProgressDone);

            // Set up the genericDiagnostics is displayed onto the property page
            CommonHandling.subscribeToDiagnostics(DiagnosticsHandler);

            // Subscribe to Diagnostics messages from Logger 6G to update the bad lines field
            ucRetrieveData1.ListenForDiagnostics(m_Command);

            // Handle authentication failures
            CommonHandling.SubscribeToAuthFailed(OnAuthFailed);

            // Populate Unit List
            lvTransponders.Dock = DockStyle.Fill;
            // The designer creates the list hidden, and it becomes visible only here, after the
            // rest of the form is set up.
            lvTransponders.Visible = true;
            PopulateNodes();
            setPages();

            // Subscribe to Current Node Notifications
            m_ns.SubscribeToCurrentNode(SelectTransponder);

            // Fills the Job Wizard submenu from the template files on disk.
            UpdateNewJobList();             // Populate the New Job Wizard Dropdown.

            Colours.ApplicationColours.AssignColoursToMenuStrip_Managed(menuStrip1);
            Colours.ApplicationColours.AssignColoursToStatusStrip_Managed(statusStrip1);

            // Refreshes the selected row's time column whenever the Device page reports that its
            // work is done.
            ucNodeStatus1.SubscribeToComplete(UpdateNode);

            // Keep the Program Files directory unlocked so don't need to have Admin priviledges
            if (File.Exists(m_ns.GetFileName()))
                Directory.SetCurrentDirectory(Path.GetDirectoryName(m_ns.GetFileName()));

            // Each time column carries its eTimeType in Tag, and PopulateColumn reads that value
            // back to choose which node time to display.
            colConfigured.Tag = eTimeType.eTimeProgram;
            colChecked.Tag = eTimeType.eTimeTest;
            colRetrieved.Tag = eTimeType.eTimeRetrieve;
            colPinged.Tag = eTimeType.eTimePinged;

            // Prepare tab for page
            m_ns.setCurrentNode(0);     // Make sure the first node is selected

            // Adds the time column that belongs to the first tab, then the title and tab set
            // follow.
            UpdateTab();
            UpdateTitle();              // Updating to Schedule name

            ReportTimings.snapshot("fmMain", "form load completed");
            // The start-up timing snapshots are reported only when the process was started with
            // the "-timing" argument.
            if (Environment.GetCommandLineArgs().Length > 0 && Environment.GetCommandLineArgs().Contains("-timing"))
                ReportTimings.ReportSnaps();


            tcMain.SelectedIndex = 0;

            // The saved ColourScheme value is used as an index into the Brightness submenu, in
            // designer order Night, Twilight, Day, Bright.
            ToolStripMenuItem tsmi = tsmiBrightSelect.DropDownItems[UIControls.Properties.Settings.Default.ColourScheme] as ToolStripMenuItem;
            if (tsmi != null)
                tsmi.Checked = true;

            // An empty node list means no job is loaded, so the user is told to create or open
            // one.
            if (m_ns.NodeList().Length == 0)
            {
                UIControls.MessageForm.ShowDialog("No Job selected.  Please Create or Open a job to proceed.", MessageBoxButtons.OK, false);
            }
        }

        /// <summary>
        /// Runs on an authentication failure. It moves to the first tab and reruns the test on
        /// whichever of the node-status or modem panel is showing.
        /// </summary>
        private void OnAuthFailed()
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action(OnAuthFailed));

            else
            {
                if (tcMain.SelectedIndex > 0)
                    tcMain.SelectedIndex = 0;

                if (ucNodeStatus1.Visible)
                    ucNodeStatus1.RunTest();

                else if (ucModem1.Visible)
                    ucModem1.RunTest();
            }
        }

        /// <summary>
        /// Job type "Modem" shows the modem panel and drops the Check and Retrieve tabs, while
        /// "Logger" restores them. Any other type leaves those pages as they are. The Link tab is
        /// removed while an NSH device is connected.
        /// </summary>
        private void setPages()
        {
            switch (m_ns.getJobType())
            {
                case "Modem":
                    CreatePage();
                    ucNodeStatus1.Visible = false;
                    ucModem1.Visible = true;
                    if (tcMain.TabPages.Contains(tpRetrieve))
                        tcMain.RemovePage(tpRetrieve);
                    if (tcMain.TabPages.Contains(tpCheck))
                        tcMain.RemovePage(tpCheck);
                    break;

                case "Logger":
                    ucNodeStatus1.Visible = true;
                    if (ucModem1 != null)
                        ucModem1.Visible = false;
                    // Inserting at 1 and then at 2 restores the order Device, Check, Retrieve
                    // Data, with Link after them.
                    if (!tcMain.TabPages.Contains(tpCheck))
                        tcMain.InsertPage(1, tpCheck);
                    if (!tcMain.TabPages.Contains(tpRetrieve))
                        tcMain.InsertPage(2, tpRetrieve);
                    break;
            }

            if (tcMain.TabPages.Contains(tpTcvr) && m_ns.getConnectedDevice() == enumConnectionType.eConnectNsh)
                tcMain.RemovePage(tpTcvr);
            else if (!tcMain.TabPages.Contains(tpTcvr) && m_ns.getConnectedDevice() != enumConnectionType.eConnectNsh)
                tcMain.AddPage(tpTcvr);

            PopulateColumn();

            // The Timeouts menu entry is shown or hidden by the job's own flag.
            tsmiSetTimeout.Visible = m_ns.bShowTimeoutForm;
        }

        /// <summary>
        /// Builds the modem panel the first time a Modem job needs it and docks it into the Device
        /// tab next to ucNodeStatus1.
        /// </summary>
        private void CreatePage()
        {
            if (ucModem1 == null)
            {
                ucModem1 = new ucModem();
                tpSetNode.Controls.Add(ucModem1);
                ucModem1.Dock = DockStyle.Fill;
                ucModem1.Location = new SysDrawing.Point(3, 3);
                ucModem1.Name = "ucModem1";
                ucModem1.TabIndex = 1;
            }
        }

        #endregion

        #region [   M E N U   ]

        #region [   J O B   ]

        /// <summary>
        /// Adds one menu entry per distinct template name, where the name is the file name cut
        /// before "tpl". Among entries with the same name, the first one found wins.
        /// </summary>
        private void UpdateNewJobList()
        {
            string sDir = "Templates";
            // The template folder is the per-product data directory with "\Templates" appended.
            string sPath = string.Format("{0}\\{1}", FileWriter.GetDataDirectory(true, m_Product.ProductName), sDir);

            // Templates are created under the relative "Templates" folder before the absolute
            // folder is listed into the shared template list.
            ucBasicJob.CreateTemplates(sDir);
            ucBasicJob.ListTemplates(sPath);

            // Generate the New Job Wizard submenu contents.
            ToolStripMenuItem tsmi = null;
            string sName = "";
            List<string> lsTemps = new List<string>();              // Filter list
            foreach (string sTemplate in ucBasicJob.s_saTemplateList)
            {
                if (sTemplate.ToLower().EndsWith("tpl.xml"))
                {
                    tsmi = new ToolStripMenuItem();

                    if (sTemplate.StartsWith("NewJobWizard"))
                    {
                        // Example: "NewJobWizard.SurveyTpl.xml" drops everything up to the first
                        // dot and then cuts at "tpl", giving "Survey".
                        sName = sTemplate.Substring(sTemplate.IndexOf('.') + 1);
                        sName = sName.Substring(0, sName.ToLower().IndexOf("tpl"));
                    }
                    else
                    {
                        // File from application folder
                        int n = sTemplate.LastIndexOf('\\');
                        if (n > -1)
                        {
                            // Example: a path ending in "\BasicTpl.xml" keeps "BasicTpl.xml" after
                            // the last backslash and cuts it to "Basic".
                            sName = sTemplate.Substring(n + 1);
                            sName = sName.Substring(0, sName.ToLower().IndexOf("tpl"));
                        }
                    }

                    if (!lsTemps.Contains(sName))
                    {
                        lsTemps.Add(sName);

                        tsmi.Text = string.Format("{0}...", sName);
                        tsmi.Size = new SysDrawing.Size(201, 22);
                        // The full template string is stored in Tag so that
                        // tsmiNewJobTemplate_Click can hand it to the wizard.
                        tsmi.Tag = sTemplate;
                        tsmi.Click += new EventHandler(tsmiNewJobTemplate_Click);

                        tsmiNewJob.DropDownItems.Add(tsmi);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the store's configuration with the wizard's job, saves it, then rebuilds the
        /// title, the node list, the tabs and both logs.
        /// </summary>
        private void CreateJob(fmNewJob fm)
        {
            m_ns.ResetConfiguration(fm.sJobName, fm.m_Job);
            m_ns.SaveXml();
            UpdateTitle();
            PopulateNodes();
            setPages();
            m_imComms.Clear();
            m_logMonitor.Clear();
            UpdateTab();
        }

        /// <summary>
        /// Runs the wizard for the clicked template. After the new job is saved, the working
        /// directory and the store's paths move to the job file's folder.
        /// </summary>
        void tsmiNewJobTemplate_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (tsmi != null)
            {
                string sTemplate = tsmi.Tag as string;
                if (!string.IsNullOrEmpty(sTemplate))
                {
                    fmNewJob fm = new fmNewJob();
                    fm.m_sTemplate = sTemplate;

                    if (fm.ShowDialog() == DialogResult.OK)
                    {
                        CreateJob(fm);

                        Directory.SetCurrentDirectory(Path.GetDirectoryName(m_ns.GetFileName()));
                        m_ns.UpdatePaths(Path.GetDirectoryName(m_ns.GetFileName()));

                        m_imComms.Clear();
                        m_logMonitor.Clear();

                        UpdateTab();
                    }
                }
            }
        }

        #endregion

        #region [   C O M M S   ]

        #region [   C O M M I S   ]

        /// <summary>
        /// Edits the command port settings. On OK it tears down both the command and the NSH links,
        /// stores the updated config, and reconnects last so that the new settings are used.
        /// </summary>
        private void tsmiComms_Click(object sender, EventArgs e)
        {
            fmComms fm = new fmComms();

            fm.bShowNsh = true;
            fm.m_sTitle = "Connection to Device";
            fm.m_PortCfg = m_ns.getCommandCfg();
            // Status, timestamp, transmit and receive logging are switched on for the current
            // config before the dialog opens.
            fm.m_PortCfg.SetLogFlags(LogFlags.eLfStatus | LogFlags.eLfTimeStamp | LogFlags.eLfTx | LogFlags.eLfRx);
            fm.m_PortCfg.bLogging = true;
            fm.bEnableBaud = false;

            if (fm.ShowDialog() == DialogResult.OK)
            {
                m_Command.Disconnect();

                DisconnectNSH();

                IPortConfig cfg = fm.m_NewPortCfg;

                // The config returned by UpdateConfig, not the dialog's own object, is saved back
                // into the node store.
                m_ns.setCommandCfg(m_Command.UpdateConfig(cfg));

                // The device type is set to eConnectAmt after any port change; UpdateTab then
                // reads it to show the Link tab again.
                m_ns.setConnectedDevice(enumConnectionType.eConnectAmt);

                if (cfg.IsType(StreamFormat.eSfNsh))
                {
                    INetClient netCfg = cfg as INetClient;
                    m_NshController = Controller.getController();
                    ConnectToNSH(netCfg.GetIpAddress().ToString());
                }
                else
                    tpComms.Text = m_Command.getConfig().getSummary();

                SetDefaultNode();
                UpdateTab();

                m_Command.Connect();
            }
        }

        #endregion

        #region [   M A N U A L   ]

        /// <summary>
        /// Shows the manual command dialog on the shared connection, reading history from the job
        /// first and writing it back capped at CmdHistoryCount.
        /// </summary>
        private void tsmiManual_Click(object sender, EventArgs e)
        {
            if (m_fmManual == null)
                m_fmManual = new fmManualCmd(m_Command);

            m_fmManual.setCmdList(m_ns.getCmdHistory());
            m_fmManual.setComms(m_Command);

            m_fmManual.ShowDialog();

            m_ns.setCmdHistory(m_fmManual.getCmdList(m_ns.CmdHistoryCount));
        }

        #endregion

        #region [   P R O G R E S S   ]

        /// <summary>
        /// Registered with CommonHandling as the progress start callback. It shows the progress
        /// form and, when on the UI thread, locks the node list and shows the wait cursor.
        /// </summary>
        private void ShowProgress(string sMsg, GenericMsg gm)
        {
            if (!string.IsNullOrEmpty(sMsg))
                UpdateStatusText(sMsg);

            if (m_Progress == null)
            {
                m_Progress = new fmProgress();
                // The progress form's abort button ends up in CommonHandling.AbortCommand through
                // ProgressAbort.
                m_Progress.setAbort(ProgressAbort);
            }

            m_Progress.sMessage = sMsg;
            CommsLib.Report(DbgLevel.eDbgDetail, gm.sName, sMsg);

            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new CommonUtils.PropertyChanged(m_Progress.Show));
            else
            {
                m_Progress.Show();
                m_splitDevices.Panel1.Enabled = false;
                UseWaitCursor = true;
            }
        }

        /// <summary>
        /// Registered as the progress end callback. It closes the progress form, shows the reason
        /// or "Complete", unlocks the list, then rebuilds the tabs synchronously on the UI thread.
        /// </summary>
        private void ProgressDone(string sReason)
        {
            if (m_Progress != null)
            {
                m_Progress.Done();
                if (!string.IsNullOrEmpty(sReason))
                    UpdateStatusText(sReason);
                else
                    UpdateStatusText("Complete");
            }
            ClearCursorAndEnableUnitList();
            Invoke(new Action(setPages));
        }

        /// <summary>
        /// UpdateConnectionState uses this to decide whether a failed connection must also abort
        /// the running command.
        /// </summary>
        private bool inProgress()
        {
            bool bInProgress = false;
            if (m_Progress != null && m_Progress.Visible)
                bInProgress = true;

            return bInProgress;
        }

        private void ProgressAbort()
        {
            CommonHandling.AbortCommand();
        }

        /// <summary>
        /// Undoes what ShowProgress set: the wait cursor and the disabled node list panel.
        /// </summary>
        private void ClearCursorAndEnableUnitList()
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action(ClearCursorAndEnableUnitList));

            else
            {
                UseWaitCursor = false;
                Cursor = DefaultCursor;
                m_splitDevices.Panel1.Enabled = true;
            }
        }


        #endregion

        #region [   T I M E R   ]

        /// <summary>
        /// The designer timer fires every 1000 ms while enabled and drives the clock and the time
        /// displays of two pages.
        /// </summary>
        private void m_tmTick_Tick(object sender, EventArgs e)
        {
            Invoke(new Action(UpdateTime));
        }

        private void UpdateTime()
        {
            // The status bar clock shows UTC time, not local time.
            tssTime.Text = DateTime.UtcNow.ToString("HH:mm:ss");
            ucRetrieveData1.UpdateTime();
            ucTcvr1.UpdateTime();
        }

        #endregion

        #region [   M I S C   ]

        /// <summary>
        /// Loads a job XML, rebuilds the whole view, then replaces the connection: it disconnects,
        /// applies the job's command config and connects again.
        /// </summary>
        private void tsmiOpenJob_Click(object sender, EventArgs e)
        {
            // Loader 6G needs to have libraries installed in the Program Files directory
            // But when file locations ar stored to a retrograde system, will not have
            // rights to create and save to those Program Files Directories
            ofd.InitialDirectory = FileWriter.GetDataDirectory(true, m_Product.ProductName);
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                m_ns.LoadXml(ofd.FileName);
                // The working directory follows the opened file's folder, so relative paths
                // resolve next to the job.
                Directory.SetCurrentDirectory(Path.GetDirectoryName(ofd.FileName));
                UpdateTitle();
                m_ns.setCurrentNode(0);
                PopulateNodes();
                setPages();
                m_imComms.Clear();
                m_logMonitor.Clear();
                UpdateTab();

                m_Command.Disconnect();

                DisconnectNSH();

                IPortConfig cmdCfg = m_ns.getCommandCfg();
                if (cmdCfg.IsType(StreamFormat.eSfNsh))
                {
                    INetClient netCfg = cmdCfg as INetClient;
                    m_NshController = Controller.getController();
                    ConnectToNSH(netCfg.GetIpAddress().ToString());
                }
                else
                    tpComms.Text = cmdCfg.getSummary();

                m_Command.UpdateConfig(cmdCfg);

                m_Command.Connect();
            }
        }

        /// <summary>
        /// Fills the second column of each row with the node time named by that column's Tag.
        /// Nothing is filled unless the list has exactly the address column plus one time column.
        /// </summary>
        private void PopulateColumn()
        {
            if (lvTransponders.Columns.Count == 2 && lvTransponders.Columns[1].Tag != null)
            {
                eTimeType which = (eTimeType)lvTransponders.Columns[1].Tag;
                BaseNode tpdr = null;
                foreach (ListViewItem lvi in lvTransponders.Items)
                {
                    tpdr = lvi.Tag as BaseNode;
                    if (tpdr != null)
                        lvi.SubItems[1].Text = tpdr.getTest().getTime(which);
                }
            }
            // Stretches the last column to fill the remaining width after its text changes.
            lvTransponders.AutoSetLastColumnWidth();
        }

        #endregion

        #endregion

        #endregion

        #region [   U I   ]

        /// <summary>
        /// Rebuilds the list's time column for the selected tab, adds or removes the Link tab for
        /// NSH, and refreshes the tab's page.
        /// </summary>
        private void UpdateTab()
        {
            while (lvTransponders.Columns.Count > 1)
                lvTransponders.Columns.RemoveAt(1);

            // These cases must match the tab texts set in the designer, and a tab with other text
            // gets no time column.
            switch (tcMain.SelectedTab.Text)
            {
                case "Device":
                    lvTransponders.Columns.Add(colConfigured);
                    break;
                case "Check":
                    lvTransponders.Columns.Add(colChecked);
                    break;
                case "Retrieve Data":
                    lvTransponders.Columns.Add(colRetrieved);
                    break;
                case "Link":
                    lvTransponders.Columns.Add(colPinged);
                    break;
            }

            PopulateColumn();

            bool bRedraw = false;
            if (m_ns.getConnectedDevice() == enumConnectionType.eConnectNsh)
            {
                if (tcMain.TabPages.Contains(tpTcvr))
                {
                    tcMain.RemovePage(tpTcvr);
                    bRedraw = true;
                }
            }
            else if (!tcMain.TabPages.Contains(tpTcvr))
            {
                tcMain.AddPage(tpTcvr);
                bRedraw = true;
            }

            // The first visible control on the tab that implements IucTabPage is refreshed. This
            // picks the modem panel or the node-status panel on the Device tab, whichever is
            // showing.
            IucTabPage page = tcMain.SelectedTab.Controls[0] as IucTabPage;
            foreach (Control c in tcMain.SelectedTab.Controls)
            {
                if (c.Visible)
                {
                    page = c as IucTabPage;
                    if (page != null)
                        break;
                }
            }
            if (page != null)
                page.RefreshPage();
            // The tab strip is redrawn only when the Link tab was actually added or removed.
            if (bRedraw)
                tcMain.Refresh();
        }

        /// <summary>
        /// Clears the arrow from the previously marked row, if that row still exists, and records
        /// the new index, where -1 means no row is marked.
        /// </summary>
        private void DeselectTransponder(int newSelection)
        {
            if (m_nOldIndex > -1 && lvTransponders.Items.Count > m_nOldIndex)
                lvTransponders.Items[m_nOldIndex].StateImageIndex = 0;

            m_nOldIndex = newSelection;
        }

        /// <summary>
        /// Handles the store's current-node notification by marking the matching row with the
        /// arrow, checking the transceiver address, updating the title and saving the job.
        /// </summary>
        private void SelectTransponder(int nIndex)
        {
            m_bNodeSelectionProgress = true;

            IBaseNode node = m_ns.findNodeFromId(nIndex);
            // A row is found by the node's address, so a node that is not in the list falls
            // through to the first-row default.
            ListViewItem item = node == null ? null : FindLviFromAddress(node.getAddress());

            if (item != null)
            {
                DeselectTransponder(item.Index);

                // Find entry in list and select it
                item.Selected = true;
                // State image 2 is the designer's "arrow.ico" entry.
                item.StateImageIndex = 2;

                CheckTransceiverAddress(node.getAddress());

                UpdateTitle();

                // Each successful selection writes the job file.
                m_ns.SaveXml();
            }
            else
            {
                CommsLib.Report(DbgLevel.eDbgInfo, m_Product.ProductName, "No Transponder Selected");
                SetDefaultNode();
                DeselectTransponder(-1);
            }

            // In case this is the first time in, update tab
            if (m_ns.getCurrentNode() != nIndex)
                UpdateTab();

            m_bNodeSelectionProgress = false;
        }

        /// <summary>
        /// Returns the first row whose first-column text equals the address exactly, or null if no
        /// row matches.
        /// </summary>
        private ListViewItem FindLviFromAddress(string sAddress)
        {
            ListViewItem item = null;

            foreach (ListViewItem lvi in lvTransponders.Items)
            {
                if (lvi.Text == sAddress)
                {
                    item = lvi;
                    break;
                }
            }
            return item;
        }

        /// <summary>
        /// While an eConnectAcom device is in use, if the job's TcvrAddress equals the selected
        /// node's address it is switched: "1714" becomes "3014", and any other value becomes
        /// "1714".
        /// </summary>
        private void CheckTransceiverAddress(string sAddress)
        {
            string currentTcvrAddress = m_ns.FindHeaderParam("TcvrAddress");

            if (currentTcvrAddress == sAddress && m_ns.getConnectedDevice() == enumConnectionType.eConnectAcom)
            {
                CommsLib.Report(DbgLevel.eDbgGeneral, m_Product.ProductName, "Transceiver address clashes with selected Transponder - please run 'Test' again");

                if (currentTcvrAddress == "1714")
                    currentTcvrAddress = "3014";
                else
                    currentTcvrAddress = "1714";

                m_ns.setHeaderParam(new BaseNodeParam("TcvrAddress", currentTcvrAddress));
            }
        }

        /// <summary>
        /// Writes a user's row choice back to the store as the current node; changes made by
        /// SelectTransponder are skipped. An NSH device setting is replaced with eConnectAmt when a
        /// node is picked.
        /// </summary>
        private void lvTransponders_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_bNodeSelectionProgress)
            {
                if (lvTransponders.SelectedItems.Count > 0)
                {
                    ListViewItem lvi = lvTransponders.SelectedItems[0];
                    BaseNode tpdr = lvi.Tag as BaseNode;
                    if (tpdr != null)
                    {
                        if (m_ns.getConnectedDevice() == enumConnectionType.eConnectNsh)
                            m_ns.setConnectedDevice(enumConnectionType.eConnectAmt);

                        m_ns.setCurrentNode(tpdr.Id);
                    }
                    UpdateTab();
                    UpdateTitle();
                }
            }
        }

        /// <summary>
        /// Covers clicks that leave the selection unchanged, which raise no SelectedIndexChanged
        /// event. The store is updated only if the clicked node differs from the current one.
        /// </summary>
        private void lvTransponders_MouseClick(object sender, MouseEventArgs e)
        {
            if (!m_bNodeSelectionProgress)
            { 
                if (lvTransponders.SelectedItems.Count > 0)
                {
                    ListViewItem lvi = lvTransponders.SelectedItems[0];
                    BaseNode tpdr = lvi.Tag as BaseNode;
                    if (tpdr != null && m_ns.getCurrentNode() != tpdr.Id)
                    {
                        m_ns.setCurrentNode(tpdr.Id);
                        UpdateTab();
                        UpdateTitle();
                    }
                }
            }
        }

        private void tcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateTab();
        }

        #endregion

        private void tsmiFlush_Click(object sender, EventArgs e)
        {
            GenericWriter.Flush();
        }

        private void tsmiAbout_Click(object sender, EventArgs e)
        {
            WpfSplashWindow ai = new WpfSplashWindow(m_Product);
            ai.StartAboutBoxMode();
            ai.HideOptions();
            ai.ShowDialog();
        }

        /// <summary>
        /// The job's timeout, retry and delay values are copied to the dialog and written back only
        /// when it returns OK.
        /// </summary>
        private void tsmiSetTimeout_Click(object sender, EventArgs e)
        {
            fmTimeout fm = new fmTimeout();
            fm.m_nTimeout = m_ns.nTimeout;
            fm.m_nRetry   = m_ns.nRetry;
            fm.m_dDelay   = m_ns.decCommsDelay;

            if (fm.ShowDialog() == DialogResult.OK)
            {
                m_ns.nTimeout       = fm.m_nTimeout;
                m_ns.nRetry         = fm.m_nRetry;
                m_ns.decCommsDelay  = fm.m_dDelay;
            }
        }

        private void tsmiExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The context menu does not open unless the store has a current node.
        /// </summary>
        private void cmsNodeList_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !m_ns.isCurrentNodeSelected();
        }

        /// <summary>
        /// Resets the current node's UID and rebuilds the list so that the row text is regenerated;
        /// the rebuild also sets the current node back to 0.
        /// </summary>
        private void cmsNodeList_Click(object sender, EventArgs e)
        {
            IBaseNode node = m_ns.findNodeFromId(m_ns.getCurrentNode());
            if (node != null)
            {
                node.setUID("");
                PopulateNodes();
            }
        }

        /// <summary>
        /// Sets an NSH port that is still held to power "0" before the window closes.
        /// </summary>
        private void fmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_NshPort != null)
            {
                m_NshPort.setPower("0");
                m_NshPort = null;
            }
        }

        /// <summary>
        /// The clicked entry's position in the Brightness submenu becomes the saved ColourScheme.
        /// The previous entry is unchecked through the old saved index before the new value is
        /// stored.
        /// </summary>
        private void tsmiBrightSelect_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (tsmi != null)
            {
                int i = tsmiBrightSelect.DropDownItems.IndexOf(tsmi);

                // Turn off current
                ToolStripMenuItem current = tsmiBrightSelect.DropDownItems[UIControls.Properties.Settings.Default.ColourScheme] as ToolStripMenuItem;
                if (current != null)
                    current.Checked = false;

                // And set new
                UIControls.Properties.Settings.Default.ColourScheme = i;
                UIControls.Properties.Settings.Default.Save();
                // Invalidate repaints the form after the scheme setting is saved.
                Invalidate();

                // Turn on new
                tsmi.Checked = true;
            }
        }

        #endregion

        #region [   D E S I G N E R   ]

        private System.ComponentModel.IContainer components = null;

        private ToolStripContainer toolStripContainer1;
        private StatusStrip statusStrip1;
        private SplitContainer splitContainer1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem jobsToolStripMenuItem;
        private ToolStripMenuItem tsmiNewJob;
        private ToolStripMenuItem tsmiExit;
        private ToolStripMenuItem tsmiOpenJob;
        private SplitContainer m_splitDevices;
        private ToolStripSeparator toolStripSeparator1;
        private NavTabControl tcMonitor;
        private NavTabPage tpStatus;
        private NavTabPage tpComms;
        private ToolStripStatusLabel tsslStatus;
        private NavTabControl tcMain;
        private NavTabPage tpSetNode;
        private NavTabPage tpRetrieve;
        private ucNodeStatus ucNodeStatus1;
        private ucRetrieveData ucRetrieveData1;
        private NavTabPage tpCheck;
        private ToolStripStatusLabel tssStatus;
        private ucTextView ucComms1;
        private ImageList ilConnectionStates;
        private ToolStripStatusLabel tssTime;
        /// <summary>
        /// Designer timer with a 1000 ms interval, enabled from start-up.
        /// </summary>
        private System.Windows.Forms.Timer m_tmTick;
        private OpenFileDialog ofd;
        private ucCheckCfg ucCheckCfg1;
        private NavTabPage tpTcvr;
        private ucTcvr ucTcvr1;
        private ImageList ilTree;
        private ToolStripStatusLabel tsslDiagnostics;
        private ToolStripMenuItem tsmiAbout;
        private ToolStripMenuItem tsmiComMain;
        private ToolStripMenuItem tsmiComms;
        private ToolStripMenuItem tsmiSetTimeout;
        private SaveFileDialog sfd;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem tsmiManual;
        private ToolStripMenuItem tsmiFlush;
        /// <summary>
        /// Holds the node rows. Its designer columns are the address plus four time columns, and
        /// UpdateTab trims these to the address plus one.
        /// </summary>
        private StandardListView lvTransponders;
        private ColumnHeader colTpdr;
        private ColumnHeader colConfigured;
        private ContextMenuStrip cmsNodeList;
        private ToolStripMenuItem cmsClearCfg;
        private ColumnHeader colChecked;
        private ColumnHeader colRetrieved;
        private ColumnHeader colPinged;
        private ucMonitor ucMonitor1;
        private RoundedTabDrawer tabDrawerRounded1;
        private RoundedTabDrawer tabDrawerRounded2;
        private ToolStripMenuItem tsmiView;
        private ToolStripMenuItem tsmiBrightSelect;
        private ToolStripMenuItem tsmiNight;
        private ToolStripMenuItem tsmiTwilight;
        private ToolStripMenuItem tsmiDay;
        private ToolStripMenuItem tsmiBright;

        /// <summary>
        /// Disposes the designer's component container (image lists, timer, context menu) along
        /// with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds all controls, places the node list and the main tabs over the monitor tabs, hooks
        /// the event handlers, and loads the icon lists whose indices the code above relies on.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmMain));

            toolStripContainer1 = new ToolStripContainer();
            statusStrip1 = new StatusStrip();
            tsslStatus = new ToolStripStatusLabel();
            tssStatus = new ToolStripStatusLabel();
            tsslDiagnostics = new ToolStripStatusLabel();
            tssTime = new ToolStripStatusLabel();
            splitContainer1 = new SplitContainer();
            m_splitDevices = new SplitContainer();
            lvTransponders = new StandardListView();
            colTpdr = new ColumnHeader();
            colConfigured = new ColumnHeader();
            colChecked = new ColumnHeader();
            colRetrieved = new ColumnHeader();
            colPinged = new ColumnHeader();
            cmsNodeList = new ContextMenuStrip(components);
            cmsClearCfg = new ToolStripMenuItem();
            ilTree = new ImageList(components);
            tcMain = new NavTabControl();
            tpSetNode = new NavTabPage();
            tpCheck = new NavTabPage();
            tpRetrieve = new NavTabPage();
            tpTcvr = new NavTabPage();
            tabDrawerRounded1 = new RoundedTabDrawer();
            tcMonitor = new NavTabControl();
            tpStatus = new NavTabPage();
            ucMonitor1 = new ucMonitor();
            tpComms = new NavTabPage();
            ucComms1 = new ucTextView();
            tabDrawerRounded2 = new RoundedTabDrawer();
            menuStrip1 = new MenuStrip();
            jobsToolStripMenuItem = new ToolStripMenuItem();
            tsmiNewJob = new ToolStripMenuItem();
            tsmiOpenJob = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            tsmiExit = new ToolStripMenuItem();
            tsmiComMain = new ToolStripMenuItem();
            tsmiComms = new ToolStripMenuItem();
            tsmiSetTimeout = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            tsmiManual = new ToolStripMenuItem();
            tsmiFlush = new ToolStripMenuItem();
            tsmiView = new ToolStripMenuItem();
            tsmiBrightSelect = new ToolStripMenuItem();
            tsmiNight = new ToolStripMenuItem();
            tsmiTwilight = new ToolStripMenuItem();
            tsmiDay = new ToolStripMenuItem();
            tsmiBright = new ToolStripMenuItem();
            ilConnectionStates = new ImageList(components);
            m_tmTick = new System.Windows.Forms.Timer(components);
            ofd = new OpenFileDialog();
            sfd = new SaveFileDialog();
            ucNodeStatus1 = new ucNodeStatus();
            ucCheckCfg1 = new ucCheckCfg();
            ucRetrieveData1 = new ucRetrieveData();
            ucTcvr1 = new ucTcvr();

            toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            toolStripContainer1.ContentPanel.SuspendLayout();
            toolStripContainer1.TopToolStripPanel.SuspendLayout();
            toolStripContainer1.SuspendLayout();
            statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)m_splitDevices).BeginInit();
            m_splitDevices.Panel1.SuspendLayout();
            m_splitDevices.Panel2.SuspendLayout();
            m_splitDevices.SuspendLayout();
            cmsNodeList.SuspendLayout();
            tcMain.SuspendLayout();
            tpSetNode.SuspendLayout();
            tpCheck.SuspendLayout();
            tpRetrieve.SuspendLayout();
            tpTcvr.SuspendLayout();
            tcMonitor.SuspendLayout();
            tpStatus.SuspendLayout();
            tpComms.SuspendLayout();
            menuStrip1.SuspendLayout();
            SuspendLayout();

            // toolStripContainer1
            toolStripContainer1.BottomToolStripPanel.Controls.Add(statusStrip1);
            toolStripContainer1.ContentPanel.Controls.Add(splitContainer1);
            toolStripContainer1.ContentPanel.Margin = new Padding(4, 5, 4, 5);
            toolStripContainer1.ContentPanel.Size = new SysDrawing.Size(817, 549);
            toolStripContainer1.Dock = DockStyle.Fill;
            toolStripContainer1.Location = new SysDrawing.Point(0, 0);
            toolStripContainer1.Margin = new Padding(4, 5, 4, 5);
            toolStripContainer1.Name = "toolStripContainer1";
            toolStripContainer1.Size = new SysDrawing.Size(817, 602);
            toolStripContainer1.TabIndex = 0;
            toolStripContainer1.Text = "toolStripContainer1";
            toolStripContainer1.TopToolStripPanel.Controls.Add(menuStrip1);

            // statusStrip1
            statusStrip1.Dock = DockStyle.None;
            statusStrip1.Font = new SysDrawing.Font("Microsoft Sans Serif", 12F, SysDrawing.FontStyle.Regular, SysDrawing.GraphicsUnit.Point, 0);
            statusStrip1.Items.AddRange(new ToolStripItem[] { tsslStatus, tssStatus, tsslDiagnostics, tssTime });
            statusStrip1.Location = new SysDrawing.Point(0, 0);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.RenderMode = ToolStripRenderMode.ManagerRenderMode;
            statusStrip1.Size = new SysDrawing.Size(817, 25);
            statusStrip1.TabIndex = 0;

            // tsslStatus
            tsslStatus.ForeColor = SysDrawing.Color.SteelBlue;
            tsslStatus.Image = global::LoggerExpress.Properties.Resources.red;
            tsslStatus.Name = "tsslStatus";
            tsslStatus.Size = new SysDrawing.Size(76, 20);
            tsslStatus.Text = "Status:";

            // tssStatus
            tssStatus.Font = new SysDrawing.Font("Microsoft Sans Serif", 12F, SysDrawing.FontStyle.Bold, SysDrawing.GraphicsUnit.Point, 0);
            tssStatus.ForeColor = SysDrawing.Color.LightSteelBlue;
            tssStatus.Name = "tssStatus";
            tssStatus.Size = new SysDrawing.Size(556, 20);
            tssStatus.Spring = true;
            tssStatus.Text = "Ready";
            tssStatus.TextAlign = SysDrawing.ContentAlignment.MiddleLeft;

            // tsslDiagnostics
            tsslDiagnostics.BorderStyle = Border3DStyle.Sunken;
            tsslDiagnostics.ForeColor = SysDrawing.Color.SteelBlue;
            tsslDiagnostics.Name = "tsslDiagnostics";
            tsslDiagnostics.Size = new SysDrawing.Size(92, 20);
            tsslDiagnostics.Text = "Diagnostics";

            // tssTime
            tssTime.Font = new SysDrawing.Font("Microsoft Sans Serif", 12F, SysDrawing.FontStyle.Regular, SysDrawing.GraphicsUnit.Point, 0);
            tssTime.ForeColor = SysDrawing.Color.SteelBlue;
            tssTime.Name = "tssTime";
            tssTime.Size = new SysDrawing.Size(78, 20);
            tssTime.Text = "DateTime";

            // splitContainer1
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.FixedPanel = FixedPanel.Panel1;
            splitContainer1.Location = new SysDrawing.Point(0, 0);
            splitContainer1.Margin = new Padding(4, 5, 4, 5);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.Panel1.Controls.Add(m_splitDevices);
            splitContainer1.Panel2.Controls.Add(tcMonitor);
            splitContainer1.Size = new SysDrawing.Size(817, 549);
            splitContainer1.SplitterDistance = 392;
            splitContainer1.SplitterWidth = 6;
            splitContainer1.TabIndex = 0;

            // m_splitDevices
            m_splitDevices.Dock = DockStyle.Fill;
            m_splitDevices.FixedPanel = FixedPanel.Panel2;
            m_splitDevices.Location = new SysDrawing.Point(0, 0);
            m_splitDevices.Margin = new Padding(4);
            m_splitDevices.Name = "m_splitDevices";
            m_splitDevices.Panel1.Controls.Add(lvTransponders);
            m_splitDevices.Panel2.Controls.Add(tcMain);
            m_splitDevices.Size = new SysDrawing.Size(817, 392);
            m_splitDevices.SplitterDistance = 195;
            m_splitDevices.SplitterWidth = 5;
            m_splitDevices.TabIndex = 0;

            // lvTransponders
            lvTransponders.BackColor = SysDrawing.Color.Black;
            lvTransponders.BorderStyle = BorderStyle.FixedSingle;
            lvTransponders.Columns.AddRange(new ColumnHeader[] { colTpdr, colConfigured, colChecked, colRetrieved, colPinged });
            lvTransponders.ContextMenuStrip = cmsNodeList;
            lvTransponders.Dock = DockStyle.Fill;
            lvTransponders.Font = new SysDrawing.Font("Microsoft Sans Serif", 12F, SysDrawing.FontStyle.Regular, SysDrawing.GraphicsUnit.Point, 0);
            lvTransponders.ForeColor = SysDrawing.Color.SteelBlue;
            lvTransponders.FullRowSelect = true;
            lvTransponders.GridColor = SysDrawing.Color.FromArgb(48, 48, 48);
            lvTransponders.HeaderLineColor = SysDrawing.Color.DimGray;
            lvTransponders.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvTransponders.HideSelection = false;
            lvTransponders.HorizontalPadding = 2;
            lvTransponders.Location = new SysDrawing.Point(0, 0);
            lvTransponders.Margin = new Padding(4);
            lvTransponders.MultiSelect = false;
            lvTransponders.Name = "lvTransponders";
            lvTransponders.OwnerDraw = true;
            lvTransponders.SelectedRowColor = SysDrawing.Color.FromArgb(0, 0, 99);
            lvTransponders.ShowItemToolTips = true;
            lvTransponders.Size = new SysDrawing.Size(195, 392);
            lvTransponders.SmallImageList = ilTree;
            lvTransponders.StateImageList = ilTree;
            lvTransponders.TabIndex = 1;
            lvTransponders.UseCompatibleStateImageBehavior = false;
            lvTransponders.View = View.Details;
            lvTransponders.Visible = false;
            lvTransponders.SelectedIndexChanged += new EventHandler(lvTransponders_SelectedIndexChanged);
            lvTransponders.MouseClick += new MouseEventHandler(lvTransponders_MouseClick);

            // columns
            colTpdr.Text = "Address";
            colTpdr.Width = 89;
            colConfigured.Text = "Configured";
            colConfigured.Width = 100;
            colChecked.Text = "Last Checked";
            colRetrieved.Text = "Last Retrieved";
            colPinged.Text = "Link Status";
            colPinged.Width = 25;

            // cmsNodeList
            cmsNodeList.Items.AddRange(new ToolStripItem[] { cmsClearCfg });
            cmsNodeList.Name = "cmsNodeList";
            cmsNodeList.Size = new SysDrawing.Size(179, 26);
            cmsNodeList.Text = "cms";
            cmsNodeList.Opening += new System.ComponentModel.CancelEventHandler(cmsNodeList_Opening);
            cmsNodeList.Click += new EventHandler(cmsNodeList_Click);

            // cmsClearCfg
            cmsClearCfg.Name = "cmsClearCfg";
            cmsClearCfg.Size = new SysDrawing.Size(178, 22);
            cmsClearCfg.Text = "Clear Configuration";

            // ilTree
            ilTree.ImageStream = (ImageListStreamer)resources.GetObject("ilTree.ImageStream");
            ilTree.TransparentColor = SysDrawing.Color.Transparent;
            ilTree.Images.SetKeyName(0, "Empty.ico");
            ilTree.Images.SetKeyName(1, "green.ico");
            ilTree.Images.SetKeyName(2, "arrow.ico");
            ilTree.Images.SetKeyName(3, "icOK.ico");
            ilTree.Images.SetKeyName(4, "Empty.ico");

            // tcMain
            tcMain.ActiveColor = SysDrawing.Color.Black;
            tcMain.BackColor = SysDrawing.Color.Black;
            tcMain.BorderColor = SysDrawing.Color.FromArgb(169, 169, 169);
            tcMain.Controls.Add(tpSetNode);
            tcMain.Controls.Add(tpCheck);
            tcMain.Controls.Add(tpRetrieve);
            tcMain.Controls.Add(tpTcvr);
            tcMain.Dock = DockStyle.Fill;
            tcMain.Font = new SysDrawing.Font("Microsoft Sans Serif", 12F, SysDrawing.FontStyle.Regular, SysDrawing.GraphicsUnit.Point, 0);
            tcMain.ForeColor = SysDrawing.Color.SteelBlue;
            tcMain.HighlightColor = SysDrawing.Color.FromArgb(127, 127, 127);
            tcMain.ImageIndex = -1;
            tcMain.ImageList = null;
            tcMain.InactiveColor = SysDrawing.Color.Black;
            tcMain.Location = new SysDrawing.Point(0, 0);
            tcMain.MinimumSize = new SysDrawing.Size(604, 385);
            tcMain.Name = "tcMain";
            tcMain.ScrollButtonStyle = NavScrollButtonStyle.Always;
            tcMain.SelectedIndex = 0;
            tcMain.SelectedTab = tpSetNode;
            tcMain.ShadowColor = SysDrawing.Color.SteelBlue;
            tcMain.Size = new SysDrawing.Size(617, 392);
            tcMain.TabDock = DockStyle.Top;
            tcMain.TabDrawer = tabDrawerRounded1;
            tcMain.TabFont = new SysDrawing.Font("Microsoft Sans Serif", 12F, SysDrawing.FontStyle.Regular, SysDrawing.GraphicsUnit.Point, 0);
            tcMain.TabIndex = 0;
            tcMain.TabChanged += new EventHandler(tcMain_SelectedIndexChanged);

            // tpSetNode
            tpSetNode.Controls.Add(ucNodeStatus1);
            tpSetNode.Dock = DockStyle.Fill;
            tpSetNode.ImageIndex = -1;
            tpSetNode.Location = new SysDrawing.Point(4, 36);
            tpSetNode.Margin = new Padding(4);
            tpSetNode.Name = "tpSetNode";
            tpSetNode.Padding = new Padding(4);
            tpSetNode.Size = new SysDrawing.Size(609, 352);
            tpSetNode.TabIndex = 0;
            tpSetNode.Text = "Device";

            // tpCheck
            tpCheck.Controls.Add(ucCheckCfg1);
            tpCheck.Dock = DockStyle.Fill;
            tpCheck.ImageIndex = -1;
            tpCheck.Location = new SysDrawing.Point(4, 36);
            tpCheck.Margin = new Padding(4);
            tpCheck.Name = "tpCheck";
            tpCheck.Size = new SysDrawing.Size(598, 352);
            tpCheck.TabIndex = 3;
            tpCheck.Text = "Check";

            // tpRetrieve
            tpRetrieve.Controls.Add(ucRetrieveData1);
            tpRetrieve.Dock = DockStyle.Fill;
            tpRetrieve.ImageIndex = -1;
            tpRetrieve.Location = new SysDrawing.Point(4, 36);
            tpRetrieve.Margin = new Padding(4);
            tpRetrieve.Name = "tpRetrieve";
            tpRetrieve.Size = new SysDrawing.Size(598, 352);
            tpRetrieve.TabIndex = 2;
            tpRetrieve.Text = "Retrieve Data";

            // tpTcvr
            tpTcvr.Controls.Add(ucTcvr1);
            tpTcvr.Dock = DockStyle.Fill;
            tpTcvr.ImageIndex = -1;
            tpTcvr.Location = new SysDrawing.Point(4, 36);
            tpTcvr.Margin = new Padding(4);
            tpTcvr.Name = "tpTcvr";
            tpTcvr.Size = new SysDrawing.Size(602, 352);
            tpTcvr.TabIndex = 4;
            tpTcvr.Text = "Link";

            // tcMonitor
            tcMonitor.ActiveColor = SysDrawing.Color.Black;
            tcMonitor.BackColor = SysDrawing.Color.Black;
            tcMonitor.BorderColor = SysDrawing.Color.FromArgb(169, 169, 169);
            tcMonitor.Controls.Add(tpStatus);
            tcMonitor.Controls.Add(tpComms);
            tcMonitor.Dock = DockStyle.Fill;
            tcMonitor.ForeColor = SysDrawing.Color.SteelBlue;
            tcMonitor.HighlightColor = SysDrawing.Color.SteelBlue;
            tcMonitor.ImageIndex = -1;
            tcMonitor.ImageList = null;
            tcMonitor.InactiveColor = SysDrawing.Color.Black;
            tcMonitor.Location = new SysDrawing.Point(0, 0);
            tcMonitor.Name = "tcMonitor";
            tcMonitor.ScrollButtonStyle = NavScrollButtonStyle.Always;
            tcMonitor.SelectedIndex = 0;
            tcMonitor.SelectedTab = tpStatus;
            tcMonitor.ShadowColor = SysDrawing.Color.SteelBlue;
            tcMonitor.Size = new SysDrawing.Size(817, 151);
            tcMonitor.TabDock = DockStyle.Top;
            tcMonitor.TabDrawer = tabDrawerRounded2;
            tcMonitor.TabFont = new SysDrawing.Font("Microsoft Sans Serif", 12F, SysDrawing.FontStyle.Regular, SysDrawing.GraphicsUnit.Point, 0);
            tcMonitor.TabIndex = 0;

            // tpStatus
            tpStatus.Controls.Add(ucMonitor1);
            tpStatus.Dock = DockStyle.Fill;
            tpStatus.ImageIndex = -1;
            tpStatus.Location = new SysDrawing.Point(4, 36);
            tpStatus.Margin = new Padding(4);
            tpStatus.Name = "tpStatus";
            tpStatus.Padding = new Padding(4);
            tpStatus.Size = new SysDrawing.Size(809, 111);
            tpStatus.TabIndex = 0;
            tpStatus.Text = "Status Log";

            // ucMonitor1
            ucMonitor1.bLogging = false;
            ucMonitor1.Dock = DockStyle.Fill;
            ucMonitor1.Location = new SysDrawing.Point(4, 4);
            ucMonitor1.Margin = new Padding(4, 5, 4, 5);
            ucMonitor1.Name = "ucMonitor1";
            ucMonitor1.Size = new SysDrawing.Size(801, 103);
            ucMonitor1.TabIndex = 0;
            ucMonitor1.TabStop = false;

            // tpComms
            tpComms.Controls.Add(ucComms1);
            tpComms.Dock = DockStyle.Fill;
            tpComms.ImageIndex = -1;
            tpComms.Location = new SysDrawing.Point(5, 28);
            tpComms.Margin = new Padding(4);
            tpComms.Name = "tpComms";
            tpComms.Padding = new Padding(4);
            tpComms.Size = new SysDrawing.Size(1018, 126);
            tpComms.TabIndex = 1;
            tpComms.Text = "Comms";

            // ucComms1
            ucComms1.bLogging = false;
            ucComms1.bShowStatus = false;
            ucComms1.bWrapLines = false;
            ucComms1.Dock = DockStyle.Fill;
            ucComms1.Font = new SysDrawing.Font("Arial", 9.75F, SysDrawing.FontStyle.Regular, SysDrawing.GraphicsUnit.Point, 0);
            ucComms1.Location = new SysDrawing.Point(4, 4);
            ucComms1.Margin = new Padding(4, 5, 4, 5);
            ucComms1.Name = "ucComms1";
            ucComms1.nMaxColumn = 0;
            ucComms1.nMaxLines = 100;
            ucComms1.pComm = null;
            ucComms1.Size = new SysDrawing.Size(1010, 118);
            ucComms1.sTitle = "";
            ucComms1.TabIndex = 0;
            ucComms1.TabStop = false;

            // menuStrip1
            menuStrip1.BackColor = SysDrawing.Color.DarkBlue;
            menuStrip1.Dock = DockStyle.None;
            menuStrip1.Font = new SysDrawing.Font("Microsoft Sans Serif", 12F, SysDrawing.FontStyle.Regular, SysDrawing.GraphicsUnit.Point, 0);
            menuStrip1.Items.AddRange(new ToolStripItem[] { jobsToolStripMenuItem, tsmiComMain, tsmiView, tsmiAbout });
            menuStrip1.Location = new SysDrawing.Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new SysDrawing.Size(817, 28);
            menuStrip1.TabIndex = 0;
            menuStrip1.Text = "menuStrip1";

            // jobsToolStripMenuItem
            jobsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { tsmiNewJob, tsmiOpenJob, toolStripSeparator1, tsmiExit });
            jobsToolStripMenuItem.ForeColor = SysDrawing.Color.SteelBlue;
            jobsToolStripMenuItem.Name = "jobsToolStripMenuItem";
            jobsToolStripMenuItem.Size = new SysDrawing.Size(55, 24);
            jobsToolStripMenuItem.Text = "Jobs";

            // tsmiNewJob
            tsmiNewJob.BackColor = SysDrawing.Color.Black;
            tsmiNewJob.ForeColor = SysDrawing.Color.SteelBlue;
            tsmiNewJob.Name = "tsmiNewJob";
            tsmiNewJob.Size = new SysDrawing.Size(169, 24);
            tsmiNewJob.Text = "Job Wizard...";

            // tsmiOpenJob
            tsmiOpenJob.BackColor = SysDrawing.Color.Black;
            tsmiOpenJob.ForeColor = SysDrawing.Color.SteelBlue;
            tsmiOpenJob.Name = "tsmiOpenJob";
            tsmiOpenJob.Size = new SysDrawing.Size(169, 24);
            tsmiOpenJob.Text = "Open Job...";
            tsmiOpenJob.Click += new EventHandler(tsmiOpenJob_Click);

            // toolStripSeparator1
            toolStripSeparator1.BackColor = SysDrawing.Color.Black;
            toolStripSeparator1.ForeColor = SysDrawing.Color.LightBlue;
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new SysDrawing.Size(166, 6);

            // tsmiExit
            tsmiExit.BackColor = SysDrawing.Color.Black;
            tsmiExit.ForeColor = SysDrawing.Color.SteelBlue;
            tsmiExit.Name = "tsmiExit";
            tsmiExit.Size = new SysDrawing.Size(169, 24);
            tsmiExit.Text = "Exit";
            tsmiExit.Click += new EventHandler(tsmiExit_Click);

            // tsmiComMain
            tsmiComMain.DropDownItems.AddRange(new ToolStripItem[] { tsmiComms, tsmiSetTimeout, toolStripSeparator2, tsmiManual, tsmiFlush });
            tsmiComMain.ForeColor = SysDrawing.Color.SteelBlue;
            tsmiComMain.Name = "tsmiComMain";
            tsmiComMain.Size = new SysDrawing.Size(75, 24);
            tsmiComMain.Text = "Comms";

            // tsmiComms
            tsmiComms.BackColor = SysDrawing.Color.Black;
            tsmiComms.DisplayStyle = ToolStripItemDisplayStyle.Text;
            tsmiComms.ForeColor = SysDrawing.Color.SteelBlue;
            tsmiComms.Name = "tsmiComms";
            tsmiComms.Size = new SysDrawing.Size(223, 24);
            tsmiComms.Text = "Comms...";
            tsmiComms.Click += new EventHandler(tsmiComms_Click);

            // tsmiSetTimeout
            tsmiSetTimeout.BackColor = SysDrawing.Color.Black;
            tsmiSetTimeout.DisplayStyle = ToolStripItemDisplayStyle.Text;
            tsmiSetTimeout.ForeColor = SysDrawing.Color.SteelBlue;
            tsmiSetTimeout.Name = "tsmiSetTimeout";
            tsmiSetTimeout.Size = new SysDrawing.Size(223, 24);
            tsmiSetTimeout.Text = "Timeouts...";
            tsmiSetTimeout.Visible = false;
            tsmiSetTimeout.Click += new EventHandler(tsmiSetTimeout_Click);

            // toolStripSeparator2
            toolStripSeparator2.BackColor = SysDrawing.Color.Black;
            toolStripSeparator2.ForeColor = SysDrawing.Color.SteelBlue;
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new SysDrawing.Size(220, 6);

            // tsmiManual
            tsmiManual.BackColor = SysDrawing.Color.Black;
            tsmiManual.DisplayStyle = ToolStripItemDisplayStyle.Text;
            tsmiManual.ForeColor = SysDrawing.Color.SteelBlue;
            tsmiManual.Name = "tsmiManual";
            tsmiManual.Size = new SysDrawing.Size(223, 24);
            tsmiManual.Text = "Manual Commands..";
            tsmiManual.Click += new EventHandler(tsmiManual_Click);

            // tsmiFlush
            tsmiFlush.BackColor = SysDrawing.Color.Black;
            tsmiFlush.DisplayStyle = ToolStripItemDisplayStyle.Text;
            tsmiFlush.ForeColor = SysDrawing.Color.SteelBlue;
            tsmiFlush.Name = "tsmiFlush";
            tsmiFlush.Size = new SysDrawing.Size(223, 24);
            tsmiFlush.Text = "Flush Logfiles";
            tsmiFlush.Click += new EventHandler(tsmiFlush_Click);

            // tsmiView
            tsmiView.DropDownItems.AddRange(new ToolStripItem[] { tsmiBrightSelect });
            tsmiView.Name = "tsmiView";
            tsmiView.Size = new SysDrawing.Size(55, 24);
            tsmiView.Text = "View";

            // tsmiBrightSelect
            tsmiBrightSelect.DropDownItems.AddRange(new ToolStripItem[] { tsmiNight, tsmiTwilight, tsmiDay, tsmiBright });
            tsmiBrightSelect.Name = "tsmiBrightSelect";
            tsmiBrightSelect.Size = new SysDrawing.Size(166, 24);
            tsmiBrightSelect.Text = "Brightness...";
            tsmiBrightSelect.TextDirection = ToolStripTextDirection.Horizontal;

            // tsmiNight
            tsmiNight.Name = "tsmiNight";
            tsmiNight.Size = new SysDrawing.Size(130, 24);
            tsmiNight.Text = "Night";
            tsmiNight.Click += new EventHandler(tsmiBrightSelect_Click);

            // tsmiTwilight
            tsmiTwilight.Name = "tsmiTwilight";
            tsmiTwilight.Size = new SysDrawing.Size(130, 24);
            tsmiTwilight.Text = "Twilight";
            tsmiTwilight.Click += new EventHandler(tsmiBrightSelect_Click);

            // tsmiDay
            tsmiDay.Name = "tsmiDay";
            tsmiDay.Size = new SysDrawing.Size(130, 24);
            tsmiDay.Text = "Day";
            tsmiDay.Click += new EventHandler(tsmiBrightSelect_Click);

            // tsmiBright
            tsmiBright.Name = "tsmiBright";
            tsmiBright.Size = new SysDrawing.Size(130, 24);
            tsmiBright.Text = "Bright";
            tsmiBright.Click += new EventHandler(tsmiBrightSelect_Click);

            // tsmiAbout
            tsmiAbout.ForeColor = SysDrawing.Color.SteelBlue;
            tsmiAbout.Name = "tsmiAbout";
            tsmiAbout.Size = new SysDrawing.Size(76, 24);
            tsmiAbout.Text = "About...";
            tsmiAbout.Click += new EventHandler(tsmiAbout_Click);

            // ilConnectionStates
            ilConnectionStates.ImageStream = (ImageListStreamer)resources.GetObject("ilConnectionStates.ImageStream");
            ilConnectionStates.TransparentColor = SysDrawing.Color.Transparent;
            ilConnectionStates.Images.SetKeyName(0, "red.ico");
            ilConnectionStates.Images.SetKeyName(1, "green.ico");
            ilConnectionStates.Images.SetKeyName(2, "amber.ico");

            // m_tmTick
            m_tmTick.Enabled = true;
            m_tmTick.Interval = 1000;
            m_tmTick.Tick += new EventHandler(m_tmTick_Tick);

            // ofd
            ofd.FileName = "*.xml";
            ofd.Filter = "xml files|*.xml";
            ofd.Title = "Open AMT Configuration";

            // sfd
            sfd.Filter = "xml files|*.xml";
            sfd.Title = "Save Job file";

            // ucNodeStatus1
            ucNodeStatus1.BackColor = SysDrawing.Color.Black;
            ucNodeStatus1.Dock = DockStyle.Fill;
            ucNodeStatus1.Font = new SysDrawing.Font("Arial", 9F, SysDrawing.FontStyle.Regular, SysDrawing.GraphicsUnit.Point, 0);
            ucNodeStatus1.Location = new SysDrawing.Point(4, 4);
            ucNodeStatus1.Margin = new Padding(4);
            ucNodeStatus1.MinimumSize = new SysDrawing.Size(580, 258);
            ucNodeStatus1.Name = "ucNodeStatus1";
            ucNodeStatus1.Size = new SysDrawing.Size(601, 344);
            ucNodeStatus1.TabIndex = 0;

            // ucCheckCfg1
            ucCheckCfg1.BackColor = SysDrawing.Color.Black;
            ucCheckCfg1.Dock = DockStyle.Fill;
            ucCheckCfg1.Font = new SysDrawing.Font("Microsoft Sans Serif", 12F, SysDrawing.FontStyle.Regular, SysDrawing.GraphicsUnit.Point, 0);
            ucCheckCfg1.ForeColor = SysDrawing.Color.SteelBlue;
            ucCheckCfg1.Location = new SysDrawing.Point(0, 0);
            ucCheckCfg1.Margin = new Padding(4);
            ucCheckCfg1.MinimumSize = new SysDrawing.Size(597, 345);
            ucCheckCfg1.Name = "ucCheckCfg1";
            ucCheckCfg1.Size = new SysDrawing.Size(598, 352);
            ucCheckCfg1.TabIndex = 0;

            // ucRetrieveData1
            ucRetrieveData1.BackColor = SysDrawing.Color.Black;
            ucRetrieveData1.Dock = DockStyle.Fill;
            ucRetrieveData1.Font = new SysDrawing.Font("Arial", 9F, SysDrawing.FontStyle.Regular, SysDrawing.GraphicsUnit.Point, 0);
            ucRetrieveData1.ForeColor = SysDrawing.Color.SteelBlue;
            ucRetrieveData1.Location = new SysDrawing.Point(0, 0);
            ucRetrieveData1.Margin = new Padding(4);
            ucRetrieveData1.MinimumSize = new SysDrawing.Size(746, 322);
            ucRetrieveData1.Name = "ucRetrieveData1";
            ucRetrieveData1.Size = new SysDrawing.Size(746, 352);
            ucRetrieveData1.TabIndex = 0;

            // ucTcvr1
            ucTcvr1.BackColor = SysDrawing.Color.Black;
            ucTcvr1.Dock = DockStyle.Fill;
            ucTcvr1.Font = new SysDrawing.Font("Arial", 9F, SysDrawing.FontStyle.Regular, SysDrawing.GraphicsUnit.Point, 0);
            ucTcvr1.Location = new SysDrawing.Point(0, 0);
            ucTcvr1.Margin = new Padding(4);
            ucTcvr1.MinimumSize = new SysDrawing.Size(590, 320);
            ucTcvr1.Name = "ucTcvr1";
            ucTcvr1.Size = new SysDrawing.Size(602, 352);
            ucTcvr1.TabIndex = 0;

            // fmMain
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new SysDrawing.Size(817, 602);
            Controls.Add(toolStripContainer1);
            ForeColor = SysDrawing.Color.SteelBlue;
            Icon = (SysDrawing.Icon)resources.GetObject("$this.Icon");
            MainMenuStrip = menuStrip1;
            Margin = new Padding(4, 5, 4, 5);
            MinimumSize = new SysDrawing.Size(800, 640);
            Name = "fmMain";
            Text = "Logger 6G";
            FormClosing += new FormClosingEventHandler(fmMain_FormClosing);
            Load += new EventHandler(fmMain_Load);

            toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            toolStripContainer1.BottomToolStripPanel.PerformLayout();
            toolStripContainer1.ContentPanel.ResumeLayout(false);
            toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            toolStripContainer1.TopToolStripPanel.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            m_splitDevices.Panel1.ResumeLayout(false);
            m_splitDevices.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)m_splitDevices).EndInit();
            m_splitDevices.ResumeLayout(false);
            cmsNodeList.ResumeLayout(false);
            tcMain.ResumeLayout(false);
            tpSetNode.ResumeLayout(false);
            tpCheck.ResumeLayout(false);
            tpRetrieve.ResumeLayout(false);
            tpTcvr.ResumeLayout(false);
            tcMonitor.ResumeLayout(false);
            tpStatus.ResumeLayout(false);
            tpComms.ResumeLayout(false);
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
