/*
 * Main window of the monitoring tool. The constructor wires the comms text view and status
 * monitor, starts a splash screen and gets the node store. Load then builds the command
 * connection, optionally through an NSH controller, and subscribes to reports, progress,
 * diagnostics and auth-failure callbacks. It also fills the transponder list and shows the tab
 * pages that suit the job type. The store's current node is the shared state: a list selection
 * writes it, and the store's current-node subscription calls SelectTransponder to mark the row,
 * with m_bNodeSelectionProgress stopping the list events that call raises. Callbacks that may come
 * from other threads are marshalled to the UI thread before they touch controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using CommsLib6G;
using HubComms;
using MessageHandler;
using DalneTo;
using NewJobWizard;
using Ixmebex.Colours;
using Ixmebex.Helpers;
using Ixmebex.NshApi;
using Ixmebex.UIControls;

using Pages;
using System.Windows.Forms;

namespace LoggerExpress
{
    public partial class fmMain : BaseForm
    {
        private DateTime m_dt = DateTime.UtcNow;
        private TimeSpan[] m_ts = new TimeSpan[6];

        /// <summary>
        /// Used as the log suffix, the data-directory name for templates and job files, and the
        /// source name in reports.
        /// </summary>
        private string m_sName = "Monitor";
        /// <summary>
        /// Written by ConnectionHandler and read by UpdateConnectionState, which runs on the UI
        /// thread.
        /// </summary>
        private Ixmebex.HubHelper.ConnectionStatus m_ConnectionState = Ixmebex.HubHelper.ConnectionStatus.NotConnected;
        /// <summary>
        /// Comes from Settings in the constructor. InitComms and UpdateTitle skip their work when
        /// it is null.
        /// </summary>
        private IBaseNodeStore m_ns;
        /// <summary>
        /// Created in InitComms. The same instance is handed to CommonHandling, ucTcvr1,
        /// ucRetrieveData1 and the manual-command form.
        /// </summary>
        private Comms6G m_Command;
        /// <summary>
        /// Created on the first ShowProgress call and reused for every later operation; inProgress
        /// checks its visibility.
        /// </summary>
        private fmProgress m_Progress;

        /// <summary>
        /// Set to ucComms1, the view that Comms6G writes traffic to.
        /// </summary>
        private IMonitor m_imComms;
        /// <summary>
        /// m_imLogging and m_logMonitor both refer to ucMonitor1, seen through two interfaces: one
        /// for file logging and one for line display.
        /// </summary>
        private ILogging m_imLogging;

        private IMonitor m_logMonitor;

        /// <summary>
        /// The order must match the images in ilConnectionStates (red, green, amber at indices 0 to
        /// 2), because UpdateConnectionState casts the value to an image index.
        /// </summary>
        private enum eConnectionImages
        {
            eConnectionNot,
            eConnectionOn,
            eConnectionProgress
        };
        private Controller m_NshController;
        /// <summary>
        /// Found in cbNshChanged by the command config's socket id. It is null until found and is
        /// cleared again by DisconnectNSH and on closing.
        /// </summary>
        private NshPort m_NshPort;
        private SplashScreenForm m_SplashScreenForm = null;
        /// <summary>
        /// Created only by CreatePage when a Modem job is shown, so it stays null for Logger jobs,
        /// and setPages checks for that.
        /// </summary>
        private Pages.ucModem ucModem1;

        /// <summary>
        /// Each ReportTimings snapshot marks a stage of start-up; Load prints them all when the
        /// program gets the -timing argument.
        /// </summary>
        public fmMain()
        {
            ReportTimings.snapshot("fmMain", "form constructor started");

            // Must run before the assignments below, since they read the controls it creates.
            InitializeComponent();
            FormHelper.SetMainUIWindow(this);

            ReportTimings.snapshot("fmMain", "form components initialised");

            m_imComms = ucComms1;
            m_imLogging = ucMonitor1;
            m_logMonitor = ucMonitor1;

            // Sets the status log to keep 100 unwrapped lines with no column limit and no port
            // attached.
            m_logMonitor.sTitle = "";
            m_logMonitor.bWrapLines = false;
            m_logMonitor.nMaxColumn = 0;
            m_logMonitor.nMaxLines = 100;
            m_logMonitor.pComm = null;

            // Turns on logging for the status monitor, with "Monitor" as the log suffix.
            m_imLogging.bLogging = true;
            m_imLogging.sLogSuffix = m_sName;

            // Sets the global level to Verbose, so the most detailed CommsLib reports reach
            // StatusHandler once Load subscribes it.
            CommsLib.s_DbgLevel = DbgLevel.Verbose;

            ReportTimings.snapshot("fmMain", "splash started");
            // The splash stays up through the rest of construction and Load; closeSplash is called
            // near the end of fmMain_Load.
            startSplash();

            m_ns = Settings.getNodeStore();
            ReportTimings.snapshot("fmMain", "form constructor completed");
        }

        /// <summary>
        /// The splash is owned by the main form and starts in splash mode with an initial status
        /// text.
        /// </summary>
        private void startSplash()
        {
            m_SplashScreenForm = new SplashScreenForm();
            m_SplashScreenForm.Owner = this;
            m_SplashScreenForm.StartSplashScreenMode();
            m_SplashScreenForm.StatusText = "Initialising...";
            m_SplashScreenForm.Show();
        }

        private void closeSplash()
        {
            m_SplashScreenForm.Close();
        }
        #region Event Handlers
        private void Log(string s)
        {
        }

        /// <summary>
        /// Selects the first row when the list has any. Unless m_bNodeSelectionProgress is set,
        /// this raises lvTransponders_SelectedIndexChanged, which makes that node current. An empty
        /// list leaves things unchanged.
        /// </summary>
        private void SetDefaultNode()
        {
            if (lvTransponders.Items.Count > 0)
                lvTransponders.Items[0].Selected = true;
        }

        #region Text Display and Progress
        /// <summary>
        /// From a worker thread the call is re-posted with BeginInvoke, so the caller does not wait
        /// for the label update.
        /// </summary>
        private void UpdateStatusText(string sMsg)
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action<string>(UpdateStatusText), sMsg);
                return;
            }

            tssStatus.Text = sMsg;
        }

        /// <summary>
        /// Receives every CommsLib report. Messages starting with "&gt;[" are kept out of the log
        /// view, but a warning among them still reaches the status bar.
        /// </summary>
        private void StatusHandler(string sSrc, string sMsg, bool bWarning)
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action<string, string, bool>(StatusHandler), sSrc, sMsg, bWarning);
                return;
            }

            if (!sMsg.StartsWith(">["))
            {
                // While subscribed to a connected NSH controller, a source containing the
                // controller's IP address is relabelled with the port name, or with "NSH" before
                // the port is found.
                if (m_bNshSubscribed && m_NshController.isConnected && sSrc.Contains(m_NshController.IpAddress.ToString()))
                {
                    if (m_NshPort == null)
                    {
                        sSrc = "NSH";
                    }
                    else
                    {
                        sSrc = m_NshPort.ToString();
                    }
                }

                // Warnings are drawn in colour; other lines in the normal style.
                m_logMonitor.AddLine(sSrc, sMsg, bWarning ? LineDisplayTypes.Colour : LineDisplayTypes.Normal);
            }

            if (bWarning)
            {
                UpdateStatusText(sMsg);
            }
        }

        /// <summary>
        /// Shows the latest diagnostics string in the status bar.
        /// </summary>
        private void DiagnosticsHandler(string sDiag)
        {

            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action<string>(DiagnosticsHandler), sDiag);
                return;
            }

            // Removes leading and trailing CR and LF characters only, so "Link OK\r\n" is shown as
            // "Link OK".
            tsslDiagnostics.Text = sDiag.Trim("\n\r".ToArray());
        }

        /// <summary>
        /// Builds the caption "Monitor - &lt;job&gt;      : &lt;node&gt;", where the node part is
        /// "Configuring &lt;address&gt;" or "No Transponder selected".
        /// </summary>
        private void UpdateTitle()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(UpdateTitle));
                return;
            }

            if (m_ns != null)
            {
                string sNode = "No Transponder selected";
                if (m_ns.isCurrentNodeSelected())
                {
                    BaseNode node = m_ns.findNodeFromId(m_ns.getCurrentNode());
                    if (node != null)
                    {
                        sNode = string.Format("Configuring {0}", node.getAddress());
                    }
                }
                Text = string.Format("Monitor - {0}      : {1}", m_ns.GetJobName(),  sNode);

                // Every title refresh also calls setPages, so the tab set follows the job type and
                // the connected device.
                setPages();
            }
        }
        #endregion

        #region Configureation
        /// <summary>
        /// For an NSH-client port, the controller is fetched and connected to the port's IP before
        /// the Comms6G instance is built on the same port config.
        /// </summary>
        private void InitComms()
        {
            if (m_ns != null)
            {
                IPortConfig Port = m_ns.getCommandCfg();

                if (Port.IsType(StreamFormat.NshClient))
                {
                    INetClient Net = Port as INetClient;
                    m_NshController = Controller.getController();

                    ConnectToNSH(Net.GetIpAddress().ToString());
                }

                m_Command = new Comms6G(bLogAllPackets: true, sPort: "Command", Port: Port, imonitorPort: m_imComms);
                // ConnectionHandler receives each status change of the command link.
                m_Command.SubscribeToConnection(ConnectionHandler);

                bool bAutoStart = true;
                // The link is opened only when TryHeaderParam leaves bAutoStart true for the
                // CmdAutoConnect header parameter.
                m_ns.TryHeaderParam("CmdAutoConnect", true, out bAutoStart);
                if (bAutoStart)
                    m_Command.Connect();

                tpComms.Text = m_imComms.sTitle;

                // The comms view gets a larger buffer than the status log: 250 lines, wrapped at
                // 120 columns.
                m_imComms.nMaxColumn = 120;
                m_imComms.nMaxLines = 250;
                m_imComms.bWrapLines = true;

                MessageHandler.CommonHandling.SetConnection(m_Command);

                ucTcvr1.m_Command = m_Command;
            }
        }


        /// <summary>
        /// Runs when ucNodeStatus1 reports completion. It writes the selected node's test time into
        /// the row's second cell, or adds that cell when the row holds only its address. The eTime
        /// value is found by casting tcMain.TabIndex.
        /// </summary>
        private void UpdateNode()
        {
            if (lvTransponders.SelectedItems.Count > 0)
            {
                ListViewItem lvi = lvTransponders.SelectedItems[0];
                BaseNode node = lvi.Tag as BaseNode;
                if (node != null)
                {
                    if (node.m_Test != null)
                    {
                        if (lvi.SubItems.Count > 1)
                        {
                            lvi.SubItems[1].Text = node.m_Test.getTime((NodeTest.eTime)tcMain.TabIndex);
                        }
                        else
                        {
                            lvi.SubItems.Add(node.m_Test.getTime((NodeTest.eTime)tcMain.TabIndex));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from the node store and resets the current node to index 0.
        /// </summary>
        private void PopulateNodes()
        {
            m_ns.NodeList();		//have to recalc the id's
            m_ns.setCurrentNode(0);

            // Sorts by the address string, not by number, so "100" comes before "20".
            var nodes =
                from node in m_ns.NodeList().Cast<BaseNode>()
                orderby node.getAddress()
                select node;

            lvTransponders.Items.Clear();
            ListViewItem lvi = null;
            string[] saItem = new string[5];
            foreach(BaseNode node in nodes)
            {
                saItem[0] = node.getAddress();
                // The row text is the first element of getAddressAndTimes. FindLviFromAddress
                // matches it against getAddress, so the two must agree.
                lvi = new ListViewItem(node.getAddressAndTimes());
                lvi.Tag = node;
                // State image 0 marks an unselected row; SelectTransponder sets 2 on the selected
                // one.
                lvi.StateImageIndex = 0;
                lvTransponders.Items.Add(lvi);
            }
        }
        #endregion
        #endregion

        #region Comms
        /// <summary>
        /// Can be called from the comms thread. Invoke blocks that thread until the status icon and
        /// label are updated.
        /// </summary>
        private void ConnectionHandler(Ixmebex.HubHelper.ConnectionStatus conn)
        {
            m_ConnectionState = conn;

            Invoke(new Action(UpdateConnectionState));
        }

        /// <summary>
        /// Returns true only when the command config implements ISerialConfig. In that case sBaud
        /// gets its baud rate; otherwise it is empty.
        /// </summary>
        private bool isSerial(out string sBaud)
        {
            ISerialConfig SerialCfg = m_Command.getConfig() as ISerialConfig;
            bool bSerial = SerialCfg != null;
            sBaud = "";
            if (bSerial)
                sBaud = SerialCfg.GetBaudRate();
            
            return bSerial;
        }

        private void UpdateConnectionState()
        {
            // Error and NotConnected both show red, Connected shows green, and Connecting shows
            // amber (index 2).
            eConnectionImages status = eConnectionImages.eConnectionNot;
            switch (m_ConnectionState)
            {
                case Ixmebex.HubHelper.ConnectionStatus.Error:
                case Ixmebex.HubHelper.ConnectionStatus.NotConnected: status = eConnectionImages.eConnectionNot; break;
                case Ixmebex.HubHelper.ConnectionStatus.Connected: status = eConnectionImages.eConnectionOn; break;
                case Ixmebex.HubHelper.ConnectionStatus.Connecting: status = eConnectionImages.eConnectionProgress; break;
            }

            // On Error, the last error is reported, the connection is reset, and any visible
            // progress operation is aborted through CommonHandling.
            if (m_ConnectionState == Ixmebex.HubHelper.ConnectionStatus.Error)
            {
                CommsLib.Report(DbgLevel.Error, "Comms", m_Command.getLastError());
                m_Command.ResetConnection();

                if (inProgress())
                {
                    ProgressAbort();
                }
            }

            tsslStatus.Image = ilConnectionStates.Images[(int)status];
            string sBaud;
            if (isSerial(out sBaud))
            {
                // A serial link with baud "9600" gives the label "(9600) Status:".
                tsslStatus.Text = string.Format("({0}) Status:", sBaud);
            }
            else
            {
                tsslStatus.Text = "Status:";
            }
        }

        #region NSH
        /// <summary>
        /// Set once ConnectToNSH has subscribed. It prevents duplicate subscriptions and tells
        /// StatusHandler when to relabel report sources.
        /// </summary>
        private bool m_bNshSubscribed;

        /// <summary>
        /// Subscribes to the controller's events only the first time, but calls Connect every time
        /// it is used.
        /// </summary>
        private void ConnectToNSH(string sAddress)
        {
            if (m_NshController == null)
            {
                m_NshController = Controller.getController();
            }

            if (!m_bNshSubscribed)
            {
                m_NshController.SubscribeToConnected(cbNshConnect);
                m_NshController.SubscribeToChanged(cbNshChanged);
            }

            m_NshController.Connect(sAddress);
            m_bNshSubscribed = true;
        }
        

        /// <summary>
        /// Unsubscribes, sets the port's power value to "0", disconnects the controller and forgets
        /// the port, so cbNshChanged looks it up again after the next connect.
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
                {
                    m_NshPort.setPower("0");
                }
                m_NshController.Disconnect();
                m_NshPort = null;
            }
        }

        /// <summary>
        /// Sends controller connection changes to the status log as non-warnings.
        /// </summary>
        private void cbNshConnect(Ixmebex.HubHelper.ConnectionStatus conn)
        {
            StatusHandler("NSH", string.Format("Nsh connection fired - Controller {0}", conn), false);
        }

        /// <summary>
        /// When the controller reports a change, and the command config is an NSH client whose port
        /// has not yet been found, it looks the port up by socket id. On success it sets the power
        /// value to "0" and then "48", and names the comms tab after the port. Once found, later
        /// changes do nothing until DisconnectNSH clears the port.
        /// </summary>
        private void cbNshChanged()
        {
            INetClient Net = m_ns.getCommandCfg() as INetClient;

            if (Net != null && Net.GetFormat().HasFlag(StreamFormat.NshClient) && m_NshPort == null)
            {
                m_NshPort = m_NshController.findPort(Net.GetSocketId());
                if (m_NshPort != null)
                {
                    CommsLib.Report(DbgLevel.Verbose, "NSH", string.Format("Set power for {0}", m_NshPort.ToString()));
                    m_NshPort.setPower("0");
                    m_NshPort.setPower("48");
                    updateCommsTab(m_NshPort.ToString());
                }
            }
        }

        /// <summary>
        /// Marshals the tab caption change to the UI thread.
        /// </summary>
        private void updateCommsTab(string sTitle)
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action<string>(updateCommsTab), sTitle);
                return;
            }

            tpComms.Text = sTitle;
        }

        #endregion

        #endregion

        #region Common Handling

        /// <summary>
        /// The order matters here. StatusHandler is subscribed before InitComms so connection
        /// reports are logged, and InitComms must run before ListenForDiagnostics because that call
        /// takes m_Command.
        /// </summary>
        private void fmMain_Load(object sender, EventArgs e)
        {
            ReportTimings.snapshot("fmMain", "form load started");

            CommsLib.SubscribeToReports(StatusHandler);
            InitComms();

            MessageHandler.CommonHandling.setProgress(ShowProgress, ProgressDone);
            MessageHandler.CommonHandling.subscribeToDiagnostics(DiagnosticsHandler);
            ucRetrieveData1.ListenForDiagnostics(m_Command);

            MessageHandler.CommonHandling.SubscribeToAuthFailed(OnAuthFailed);

            lvTransponders.Dock = DockStyle.Fill;
            lvTransponders.Visible = true;

            PopulateNodes();
            // Here the designer's five columns are still present, so PopulateColumn only resizes
            // them; UpdateTab below trims them to two.
            setPages();

            // From here on, each change of the store's current node calls SelectTransponder.
            m_ns.SubscribeToCurrentNode(SelectTransponder);
            UpdateNewJobList();

            ApplicationColours.AssignColoursToMenuStrip_Managed(menuStrip1);
            ApplicationColours.AssignColoursToStatusStrip_Managed(statusStrip1);

            ucNodeStatus1.SubscribeToComplete(UpdateNode);


            // Moves the working directory to the job file's folder, but only when the file exists.
            if (File.Exists(m_ns.GetFileName()))
            {
                Directory.SetCurrentDirectory(Path.GetDirectoryName(m_ns.GetFileName()));
            }

            // These tags tell PopulateColumn which test time each column shows.
            colConfigured.Tag = NodeTest.eTime.eConfigured;
            colChecked.Tag = NodeTest.eTime.eChecked;
            colRetrieved.Tag = NodeTest.eTime.eRetrieved;
            colPinged.Tag = NodeTest.eTime.eTcvrPinged;

            m_ns.setCurrentNode(0);
            UpdateTab();
            UpdateTitle();

            ReportTimings.snapshot("fmMain", "form load completed");

            string[] saArgs = Environment.GetCommandLineArgs();
            // GetCommandLineArgs includes the program path, so any argument equal to "-timing"
            // triggers the report.
            if (saArgs.Length > 0 && saArgs.Contains("-timing"))
            {
                ReportTimings.ReportSnaps();
            }

            closeSplash();
            tcMain.SelectedIndex = 0;

            // The saved ColourScheme value is used as an index into the Brightness submenu: 0
            // Night, 1 Twilight, 2 Day, 3 Bright.
            var Brightness = Ixmebex.UIControls.Properties.Settings.Default.ColourScheme;
            ToolStripMenuItem tsm = tsmiBrightSelect.DropDownItems[Brightness] as ToolStripMenuItem;
            if (tsm != null)
            {
                tsm.Checked = true;
            }

        }

        /// <summary>
        /// Switches to the first tab and reruns the test on whichever of the node-status or modem
        /// pages is visible.
        /// </summary>
        private void OnAuthFailed()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(OnAuthFailed));
                return;
            }
            if (tcMain.SelectedIndex > 0)
            {
                tcMain.SelectedIndex = 0;
            }

            if ( ucNodeStatus1.Visible )
            {
                ucNodeStatus1.RunTest();
            }
            else if (ucModem1.Visible)
            {
                ucModem1.RunTest();
            }
        }

        /// <summary>
        /// Logger jobs show ucNodeStatus1 and make sure Check sits at index 1 and Retrieve Data at
        /// 2. Modem jobs show ucModem1 and remove both. Other job types leave those tabs unchanged.
        /// </summary>
        private void setPages()
        {
            switch (m_ns.getJobType())
            {
                case "Logger":
                    {
                        ucNodeStatus1.Visible = true;
                        if (ucModem1 != null)
                        {
                            ucModem1.Visible = false;
                        }

                        if (!tcMain.TabPages.Contains(tpCheck))
                        {
                            tcMain.InsertPage(1, tpCheck);
                        }

                        if (!tcMain.TabPages.Contains(tpRetrieve))
                            tcMain.InsertPage(2, tpRetrieve);
                    }
                    break;
                case "Modem":
                    CreatePage();
                    ucNodeStatus1.Visible = false;
                    ucModem1.Visible = true;
                    if (tcMain.TabPages.Contains(tpRetrieve))
                        tcMain.RemovePage(tpRetrieve);

                    if (tcMain.TabPages.Contains(tpCheck) )
                        tcMain.RemovePage(tpCheck);

                    break;

            }
            // The Link tab is removed while the connected device is a Transponder and is put back
            // for any other device type.
            if (tcMain.TabPages.Contains(tpTcvr) && m_ns.getConnectedDevice() == enumConnectionType.Transponder)
            {
                tcMain.RemovePage(tpTcvr);
            }
            else if (!tcMain.TabPages.Contains(tpTcvr) && m_ns.getConnectedDevice() != enumConnectionType.Transponder)
            {
                tcMain.AddPage(tpTcvr);
            }

            PopulateColumn();
            // The Timeouts menu item is shown only when the node store asks for it.
            tsmiSetTimeout.Visible = m_ns.bShowTimeoutForm;
        }

        /// <summary>
        /// Creates the modem page once, on the Device tab beside ucNodeStatus1; setPages switches
        /// between the two by visibility.
        /// </summary>
        private void CreatePage()
        {
            if (ucModem1 == null)
            {
                ucModem1 = new Pages.ucModem();
                tpSetNode.Controls.Add(ucModem1);
                ucModem1.Dock = System.Windows.Forms.DockStyle.Fill;
                ucModem1.Location = new System.Drawing.Point(3, 3);
                ucModem1.Name = "ucModem1";
                ucModem1.TabIndex = 1;
            }
        }



        /// <summary>
        /// Adds one Job Wizard submenu item for each template ending in "tpl.xml", in any case.
        /// When two entries give the same name, the first one wins.
        /// </summary>
        private void UpdateNewJobList()
        {
            string Templates = @"Templates";
            string sDirectory = string.Format("{0}\\{1}", FileWriter.GetDataDirectory(m_sName), Templates);

            ucBasicJob.CreateTemplates(Templates);
            ucBasicJob.ListTemplates(sDirectory);

            ToolStripMenuItem tsmi = null;
            string sMenuText = ""; 

            List<string> Done = new List<string>();
            foreach (string sMenuItem in ucBasicJob.s_saTemplateList)
            {
                if (sMenuItem.ToLower().EndsWith("tpl.xml"))
                {
                    tsmi = new ToolStripMenuItem();
                    // For "NewJobWizard.LoggerTpl.xml", the text after the first dot is
                    // "LoggerTpl.xml", which is cut at "tpl" to give "Logger".
                    if (sMenuItem.StartsWith("NewJobWizard"))
                    {
                        sMenuText = sMenuItem.Substring(sMenuItem.IndexOf('.') + 1);
                        sMenuText = sMenuText.Substring(0, sMenuText.ToLower().IndexOf("tpl"));
                    }
                    else
                    {
                        // For "Templates\ModemTpl.xml", the part after the last backslash is cut
                        // at "tpl" to give "Modem".
                        int nPos = sMenuItem.LastIndexOf('\\');
                        if (nPos > -1)
                        {
                            sMenuText = sMenuItem.Substring(nPos + 1);
                            sMenuText = sMenuText.Substring(0, sMenuText.ToLower().IndexOf("tpl"));
                        }
                    }
                    if (!Done.Contains(sMenuText))
                    {
                        Done.Add(sMenuText);
                        tsmi.Text = string.Format("{0}...", sMenuText);
                        tsmi.Size = new System.Drawing.Size(201, 22);
                        // The full template entry is stored in Tag for tsmi_Click to pass to the
                        // wizard.
                        tsmi.Tag = sMenuItem;
                        tsmi.Click += new EventHandler(tsmi_Click);
                        tsmiNewJob.DropDownItems.Add(tsmi);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the store's configuration with the wizard's job, saves it, and rebuilds the
        /// title, list, pages and views.
        /// </summary>
        private void CreateJob(fmNewJob fm)
        {
            m_ns.ResetConfiguration(fm.m_sJobName, fm.m_Job);

            m_ns.SaveXml(null);
            UpdateTitle();

            PopulateNodes();
            setPages();
            m_imComms.Clear();
            m_logMonitor.Clear();

            UpdateTab();
        }

        /// <summary>
        /// Runs the wizard on the clicked template. On OK it creates the job, then points both the
        /// working directory and the store's paths at the new job file's folder.
        /// </summary>
        private void tsmi_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                string target = item.Tag as string;
                
                if (!string.IsNullOrEmpty(target))
                {                   
                    fmNewJob fm = new fmNewJob();
                    fm.m_sTemplate = target;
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

        private void tsmiComms_Click(object sender, EventArgs e)
        {
            fmComms fm = new fmComms();
            fm.bShowNsh = true;
            fm.m_sTitle = "Connection to Device";
            fm.m_PortCfg = m_ns.getCommandCfg();
            // Turns on every log flag except the inbound and outbound packet flags before the
            // dialog opens.
            fm.m_PortCfg.SetLogFlags(LogFlags.All & ~(LogFlags.InPacket | LogFlags.OutPacket));
            fm.m_PortCfg.bLogging = true;
            fm.bEnableBaud = false;
            if (fm.ShowDialog() == DialogResult.OK)
            {
                // Both links are closed before the new config is applied, and the command link is
                // reopened at the end.
                m_Command.Disconnect();
                DisconnectNSH();

                m_ns.setCommandCfg(m_Command.UpdateConfig(fm.m_NewPortCfg));
                // The device type is reset to Unknown, so UpdateTab shows the Link tab until a
                // device is identified.
                m_ns.setConnectedDevice(enumConnectionType.Unknown);

                if (fm.m_NewPortCfg.IsType(StreamFormat.NshClient))
                {
                    INetClient Net = fm.m_NewPortCfg as INetClient;
                    m_NshController = Controller.getController();

                    ConnectToNSH(Net.GetIpAddress().ToString());
                }
                else
	            {
                    tpComms.Text = m_Command.getConfig().getSummary();
	            }



                SetDefaultNode();

                UpdateTab();

                m_Command.Connect();   //auto-connect to comms
            }
        }

        /// <summary>
        /// Created once and reused, so the dialog keeps its state between uses.
        /// </summary>
        private fmManualCmd m_fmManual;
        private void tsmiManual_Click(object sender, EventArgs e)
        {
            if (m_fmManual == null)
            {
                m_fmManual = new fmManualCmd(m_Command);
            }

            m_fmManual.setCmdList(m_ns.getCmdHistory());
            m_fmManual.setComms(m_Command);

            m_fmManual.ShowDialog();

            // Reads the command history back after the dialog closes, limited by the store's
            // CmdHistoryCount.
            m_ns.setCmdHistory(m_fmManual.getCmdList(m_ns.CmdHistoryCount));
        }

        /// <summary>
        /// Called by CommonHandling when an operation starts. It updates the status text, creates
        /// the progress form on first use with ProgressAbort as its abort action, and logs the
        /// message under the message's name.
        /// </summary>
        private void ShowProgress(string sMsg, GenericMsg gm)
        {
            if (!string.IsNullOrEmpty(sMsg))
            {
                UpdateStatusText(sMsg);
            }

            if (m_Progress == null)
            {
                m_Progress = new fmProgress();
                m_Progress.setAbort(ProgressAbort);
            }

            m_Progress.sMessage = sMsg;
            CommsLib.Report(DbgLevel.Information, gm.sName, sMsg);
    
            // From a worker thread, Show is posted and the method returns before the wait cursor
            // is set.
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new CommonUtils.PropertyChanged(m_Progress.Show));
                return;
            }

            m_Progress.Show();
            UseWaitCursor = true;
        }

        /// <summary>
        /// True while SelectTransponder runs, so the list events it triggers do not write the
        /// current node back to the store.
        /// </summary>
        private bool m_bNodeSelectionProgress = false;
        /// <summary>
        /// Closes the progress form, shows the reason or "Complete", clears the wait cursor and,
        /// through Invoke, re-runs setPages on the UI thread.
        /// </summary>
        private void ProgressDone(string sReason)
        {
            if (m_Progress != null)
            {
                m_Progress.Done();
                if (!string.IsNullOrEmpty(sReason))
                {
                    UpdateStatusText(sReason);
                }
                else
                {
                    UpdateStatusText("Complete");
                }
            }
            
            ClearCursor();

            Invoke(new Action(setPages));
        }

        /// <summary>
        /// An operation counts as running only while the progress form exists and is visible.
        /// </summary>
        private bool inProgress()
        {
            bool bInProgress = false;
            if ( m_Progress != null && m_Progress.Visible ) 
            {
                bInProgress = true;
            }
            return bInProgress;
        }

        private void ProgressAbort()
        {
            CommonHandling.AbortCommand();
        }

        private void ClearCursor()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(ClearCursor));
                return;
            }

            UseWaitCursor = false;
            Cursor = this.DefaultCursor;
        }

        /// <summary>
        /// A WinForms timer fires once a second on the UI thread, so Invoke runs UpdateTime at
        /// once.
        /// </summary>
        private void m_tmTick_Tick(object sender, EventArgs e)
        {
            Invoke(new Action(UpdateTime));
        }

        private void UpdateTime()
        {
            // Shows UTC time, for example "14:05:09", and passes the tick on to the retrieve and
            // link pages.
            tssTime.Text = DateTime.UtcNow.ToString("HH:mm:ss");
            ucRetrieveData1.UpdateTime();
            ucTcvr1.UpdateTime();
        }

        /// <summary>
        /// Loads the chosen job, moves the working directory to its folder, and resets the title,
        /// current node, list, pages and both log views.
        /// </summary>
        private void tsmiOpenJob_Click(object sender, EventArgs e)
        {
            ofd.InitialDirectory = FileWriter.GetDataDirectory(m_sName);
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                m_ns.LoadXml(ofd.FileName);
                Directory.SetCurrentDirectory(Path.GetDirectoryName(ofd.FileName));
                UpdateTitle();
                m_ns.setCurrentNode(0);
                PopulateNodes();
                setPages();
                m_imComms.Clear();
                m_logMonitor.Clear();

                UpdateTab();

            }
        }

        /// <summary>
        /// Fills the cells only when the list has exactly the address column and one tagged time
        /// column, which is the layout UpdateTab leaves. It then stretches the last column.
        /// </summary>
        private void PopulateColumn()
        {
            if (lvTransponders.Columns.Count == 2 && lvTransponders.Columns[1].Tag != null)
            {
                NodeTest.eTime time = (NodeTest.eTime)lvTransponders.Columns[1].Tag;
                BaseNode node;
                foreach (ListViewItem lvi in lvTransponders.Items)
                {
                    node = lvi.Tag as BaseNode;
                    if (node != null)
                    {
                        lvi.SubItems[1].Text = node.m_Test.getTime(time);
                    }
                }
            }
            lvTransponders.AutoSetLastColumnWidth();
        }

        private void UpdateTab()
        {
            //remove extra columns
            while (lvTransponders.Columns.Count > 1)
            {
                lvTransponders.Columns.RemoveAt(1);
            }

            // The match is on the tab captions set in the designer, so renaming a tab stops its
            // column from being added.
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

            bool bRefresh = false;
            // Keeps the Link tab in step with the device type, as setPages does, and asks for a
            // repaint only when the tab set changed.
            if (m_ns.getConnectedDevice() == enumConnectionType.Transponder)
            {
                if (tcMain.TabPages.Contains(tpTcvr))
                {
                    tcMain.RemovePage(tpTcvr);
                    bRefresh = true;
                }
            }
            else if (!tcMain.TabPages.Contains(tpTcvr))
            {
                tcMain.AddPage(tpTcvr);
                bRefresh = true;
            }



            // The Device tab can hold both ucNodeStatus1 and ucModem1, so the loop looks for a
            // visible child that implements IucTabPage and refreshes it.
            IucTabPage iucurrent = tcMain.SelectedTab.Controls[0] as IucTabPage;
            foreach (Control c in tcMain.SelectedTab.Controls)
            {
                if (c.Visible)
                {
                    iucurrent = c as IucTabPage;
                    if (iucurrent != null)
                        break;
                }
            }
            
            if (iucurrent != null)
            {
                iucurrent.RefreshPage();
            }

            if (bRefresh)
            {
                tcMain.Refresh();
            }

        }

        /// <summary>
        /// Index of the row that carries the selection marker, or -1 when none does.
        /// </summary>
        private int m_nOldIndex = -1;
        /// <summary>
        /// Clears the marker on the previous row if that index is still in range, then records the
        /// new one.
        /// </summary>
        private void DeselectTransponder(int newSelection)
        {
            if (m_nOldIndex > -1 && lvTransponders.Items.Count > m_nOldIndex)
            {
                lvTransponders.Items[m_nOldIndex].StateImageIndex = 0;
            }

            m_nOldIndex = newSelection;
        }

        /// <summary>
        /// Called with the store's new current-node id. It marks and selects the matching row,
        /// checks for a transceiver address clash, updates the title and saves the job. If no row
        /// matches, it selects the first row and clears the marker.
        /// </summary>
        private void SelectTransponder(int nIndex)
        {
            m_bNodeSelectionProgress = true;

            BaseNode node = m_ns.findNodeFromId(nIndex);
            ListViewItem lvi = node == null ? null : FindLviFromAddress(node.getAddress());

            if (lvi != null)
            {
                DeselectTransponder(lvi.Index);
                lvi.Selected = true;
                lvi.StateImageIndex = 2;
                CheckTransceiverAddress(node.getAddress());
                UpdateTitle();
                m_ns.SaveXml(null);
            }
            else
            {
                CommsLib.Report( DbgLevel.Verbose, this.m_sName, "No Transponder Selected" );
                SetDefaultNode();
                DeselectTransponder(-1);
            }
            // The tab contents are rebuilt only when the store's current node no longer equals the
            // id passed in.
            if (m_ns.getCurrentNode() != nIndex)
            {
                UpdateTab();
            }

            m_bNodeSelectionProgress = false;
        }

        /// <summary>
        /// Returns the first row whose text equals the address, or null when there is none.
        /// </summary>
        ListViewItem FindLviFromAddress(string sAddress)
        {
            ListViewItem lvi = null;
            foreach (ListViewItem li in lvTransponders.Items)
            {
                if (li.Text == sAddress)
                {
                    lvi = li;
                    break;
                }
            }
            return lvi;
        }


        /// <summary>
        /// When the saved TcvrAddress equals the selected transponder's address and the device is a
        /// transceiver, it reports an error and switches the header value: "1714" becomes "3014",
        /// and any other value becomes "1714".
        /// </summary>
        private void CheckTransceiverAddress(string sAddress)
        {
            string sTcvr = m_ns.FindHeaderParam("TcvrAddress");
            if (sTcvr == sAddress && m_ns.getConnectedDevice() == enumConnectionType.Transceiver)
            {
                CommsLib.Report(DbgLevel.Error, m_sName, "Transceiver address clashes with selected Transponder - please run 'Test' again");

                if (sTcvr == "1714")
                {
                    sTcvr = "3014";
                }
                else
                {
                    sTcvr = "1714";
                }

                m_ns.setHeaderParam(new BaseNodeParam("TcvrAddress", sTcvr));
            }

        }

        /// <summary>
        /// A user selection resets a Transponder device type to Unknown and makes the row's node
        /// current. An event with no selected row, as on deselection, is ignored.
        /// </summary>
        private void lvTransponders_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_bNodeSelectionProgress)
            {
                if (lvTransponders.SelectedItems.Count > 0)
                {
                    ListViewItem lvi = lvTransponders.SelectedItems[0];
                    BaseNode node = lvi.Tag as BaseNode;
                    if (node != null)
                    {
                        if (m_ns.getConnectedDevice() == enumConnectionType.Transponder)
                        {
                            m_ns.setConnectedDevice(enumConnectionType.Unknown);
                        }
                        m_ns.setCurrentNode(node.Id);
                    }
                    UpdateTab();
                    UpdateTitle();
                }

            }
        }

        /// <summary>
        /// Covers a click on a row that is already selected. The node is made current only when it
        /// differs from the store's current node, and the device type is left unchanged.
        /// </summary>
        private void lvTransponders_MouseClick(object sender, MouseEventArgs e)
        {
            if (!m_bNodeSelectionProgress)
            {
                if (lvTransponders.SelectedItems.Count > 0)
                {
                    ListViewItem lvi = lvTransponders.SelectedItems[0];
                    BaseNode node = lvi.Tag as BaseNode;
                    if (node != null && m_ns.getCurrentNode() != node.Id)
                    {
                        m_ns.setCurrentNode(node.Id);
                        UpdateTab();
                        UpdateTitle();
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// Hooked to the tab control's TabChanged event.
        /// </summary>
        private void tcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateTab();
        }

        private void tsmiFlush_Click(object sender, EventArgs e)
        {
            GenericWriter.Flush();
        }

        private void tsmiAbout_Click(object sender, EventArgs e)
        {
            SplashScreenForm form = new SplashScreenForm();
            form.StartAboutBoxMode();
            form.ShowDialog();
        }

        /// <summary>
        /// The three comms settings are written back only when the dialog returns OK.
        /// </summary>
        private void tsmiSetTimeout_Click(object sender, EventArgs e)
        {
            fmTimeout fm = new fmTimeout();
            fm.m_nTimeout = m_ns.nTimeout;
            fm.m_nRetry = m_ns.nRetry;
            fm.m_dDelay = m_ns.decCommsDelay;
            if (fm.ShowDialog() == DialogResult.OK)
            {
                m_ns.nTimeout = fm.m_nTimeout;
                m_ns.nRetry = fm.m_nRetry;
                m_ns.decCommsDelay = fm.m_dDelay;
            }
        }

        private void tsmiExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The context menu opens only when the store has a current node.
        /// </summary>
        private void cmsNodeList_Opening(object sender, CancelEventArgs e)
        {
            e.Cancel = !m_ns.isCurrentNodeSelected();
        }

        /// <summary>
        /// Gives the current node empty test results and an empty UID, then rebuilds the list,
        /// which also resets the current node to 0.
        /// </summary>
        private void cmsNodeList_Click(object sender, EventArgs e)
        {
            BaseNode node = m_ns.findNodeFromId(m_ns.getCurrentNode());
            if (node != null)
            {
                node.m_Test = new NodeTest();
                node.setUID("");

                PopulateNodes();
            }
        }

        /// <summary>
        /// Sets the NSH port's power value to "0" before the form closes. The controller itself is
        /// not disconnected.
        /// </summary>
        private void fmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_NshPort != null)
            {
                m_NshPort.setPower("0");
                m_NshPort = null;
            }
        }

        private void tsmiBrightSelect_Click(object sender, EventArgs e)
        {
            // get the tsm
            ToolStripMenuItem tsm = (sender as ToolStripMenuItem);
            // Clicking Day gives index 2, which becomes the saved ColourScheme that Load uses to
            // re-check that item.
            if (tsm != null)
            {
                // get the index of the tsm we've been clicked on
                int nIndex = tsmiBrightSelect.DropDownItems.IndexOf(tsm);

                // uncheck the previously selected tsm
                ToolStripMenuItem tsmCurrent = tsmiBrightSelect.DropDownItems[Ixmebex.UIControls.Properties.Settings.Default.ColourScheme] as ToolStripMenuItem;
                if (tsmCurrent != null)
                {
                    tsmCurrent.Checked = false;
                }

                // Then set the system colours
                Ixmebex.UIControls.Properties.Settings.Default.ColourScheme = nIndex;
                // Saves the choice so it lasts past this run; Invalidate then repaints only this
                // form.
                Ixmebex.UIControls.Properties.Settings.Default.Save();
                Invalidate();

                // check the clicked tsm
                tsm.Checked = true;
            }
        }
    }
}
