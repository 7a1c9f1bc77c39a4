/*
 * Builds a device page from one handler object per operation. Each button writes a "running" line
 * and starts its handler. Each handler's completion callback calls ShowResult, which moves to the
 * UI thread, lists the outcome and any extra lines, may stamp a time on the node, and then
 * notifies subscribers. m_ns and m_bn, which the button handlers read, stay null until RefreshPage
 * loads the node store and the current node. The protected constructor lets a subclass keep only
 * Test and add its own buttons through AddButton.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Ixmebex.DalneTo;
using Ixmebex.Helpers;
using Ixmebex.MessageHandler;
using Ixmebex.Pages;
using Ixmebex.UIControls;

namespace Ixmebex.LoggerExpress
{
    /// <summary>
    /// Device tab for Logger jobs: sets up the selected node with one button per operation and
    /// lists each operation's progress and results.
    /// </summary>
    public class ucNodeStatus : UserControl, IucTabPage
    {
        #region [   D A T A   ]

        protected IBaseNodeStore m_ns;
        /// <summary>
        /// The node the operations act on; it is null when the store finds no node for the current
        /// id.
        /// </summary>
        protected IBaseNode m_bn;

        private TestConnection m_Test = new TestConnection();
        private SetConfig m_Config = new SetConfig("");
        private StopLogging m_StopLogging = new StopLogging();
        private MemoryClear m_MemoryClear = new MemoryClear();
        private Acquire m_Acquire = new Acquire();
        private SvpStatus m_SvpStatus = new SvpStatus();

        /// <summary>
        /// Fired after each operation, once its result is shown.
        /// </summary>
        private Action m_actComplete;

        #endregion

        #region [   C O N S T R U C T O R   ]

        public ucNodeStatus() : this(true)
        {
        }

        /// <summary>
        /// Every device page has Test; bLogger adds the logger set-up operations.
        /// </summary>
        protected ucNodeStatus(bool bLogger)
        {
            InitializeComponent();

            // A successful Test stamps eTimeTest on the node and lists the unit kind and its four
            // status strings.
            m_Test.SubscribeToComplete(() => ShowResult("Test", m_Test, eTimeType.eTimeTest, "Unit: " + (m_Test.isTransceiver ? "Transceiver" : "Transponder"),
                "FS: " + m_Test.sFS, "VS: " + m_Test.sVS, "CS: " + m_Test.sCS, "MS: " + m_Test.sMS));
            AddButton("btnTest", "Test", (s, e) => RunTest());

            if (bLogger)
            {
                // Of the logger operations, only Configure stamps a time (eTimeProgram); the
                // others pass null.
                m_Config.SubscribeToComplete(() => ShowResult("Configure", m_Config, eTimeType.eTimeProgram));
                m_Config.SubscribeToLoggingStarted(() => ShowResult("Start Logging", m_Config, null));
                m_StopLogging.SubscribeToComplete(() => ShowResult("Stop Logging", m_StopLogging, null));
                m_MemoryClear.SubscribeToComplete(() => ShowResult("Clear Memory", m_MemoryClear, null));
                m_Acquire.SubscribeToComplete(() => ShowResult("Status", m_Acquire, null, m_Acquire.getResponses().ToArray()));
                m_SvpStatus.SubscribeToComplete(() => ShowResult("SVP Status", m_SvpStatus, null, "Memory: " + m_SvpStatus.m_sMemSize, "Used: " + m_SvpStatus.m_sMemUsed,
                    "Page: " + m_SvpStatus.m_sPage, "State: " + m_SvpStatus.m_sFlags, "Clock: " + m_SvpStatus.m_dtCurrentTime.ToString("dd/MM/yy HH:mm:ss")));

                // Configure is handed the address that the last Test read; if no Test has run, it
                // gets whatever m_sAddress holds.
                AddButton("btnConfig", "Configure", (s, e) => { m_Config.updateOldAddress(m_Test.m_sAddress); Start("Configure"); m_Config.Run(m_bn, true); });
                AddButton("btnStartLog", "Start Logging", (s, e) => { Start("Start Logging"); m_Config.StartLogging(m_bn); });
                AddButton("btnStopLog", "Stop Logging", (s, e) => { Start("Stop Logging"); m_StopLogging.Run(m_bn); });
                AddButton("btnClear", "Clear Memory", (s, e) => { Start("Clear Memory"); m_MemoryClear.Run(m_bn); });
                // Acquire reads the unit on the cable, so it is given no node.
                AddButton("btnStatus", "Status", (s, e) => { Start("Status"); m_Acquire.Run(null); });
                AddButton("btnSvp", "SVP Status", (s, e) => { Start("SVP Status"); m_SvpStatus.Run(m_bn); });
                AddButton("btnAdvanced", "Advanced...", (s, e) => new fmAdvCfg(m_bn).ShowDialog());
            }
        }

        #endregion

        #region [   P U B L I C   ]

        public void SubscribeToComplete(Action act)
        {
            // Several callbacks may be added; all of them run after each operation's result,
            // successful or not, on the UI thread.
            m_actComplete += act;
        }

        /// <summary>
        /// Tests the unit on the command link: identifies it and authenticates it.
        /// </summary>
        public void RunTest()
        {
            Start("Test");
            // Test takes no node, unlike most of the other operations.
            m_Test.Test();
        }

        public void RefreshPage()
        {
            m_ns = BaseNodeStore.getNodeStore();
            // findNodeFromId may return null, which disables the operations below and shows the
            // "No Transponder selected" title.
            m_bn = m_ns.findNodeFromId(m_ns.getCurrentNode());

            // The operations act on the selected node, so they are offered only while one is.
            gbOperations.Enabled = m_ns.isCurrentNodeSelected() && m_bn != null;
            gbOperations.Text = m_bn == null ? "No Transponder selected" : string.Format("Transponder {0}", m_bn.getAddress());
            // Results listed for the previous node are dropped on each refresh.
            lbResults.Items.Clear();
        }

        #endregion

        #region [   R E S U L T S   ]

        protected void AddButton(string sName, string sLabel, StandardButton.StandardButtonDelegate click)
        {
            StandardButton btn = new StandardButton();
            btn.ForeColor = Color.SteelBlue;
            btn.BorderWidth = 2;
            btn.Label = sLabel;
            btn.Name = sName;
            btn.Size = new Size(130, 32);
            // Buttons join the flow panel in call order, so a subclass's buttons follow Test.
            btn.Click += click;
            flpButtons.Controls.Add(btn);
        }

        protected void Start(string sOperation)
        {
            lbResults.Items.Add(string.Format("{0}: running", sOperation));
        }

        /// <summary>
        /// Called from the comms side when an operation ends. A successful operation stamps the
        /// node with eMark's time, if given.
        /// </summary>
        protected void ShowResult(string sOperation, CommonHandling ch, eTimeType? eMark, params string[] saResults)
        {
            // The handlers report from the comms side, so the call is posted to the UI thread with
            // the same four arguments.
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action<string, CommonHandling, eTimeType?, string[]>(ShowResult), sOperation, ch, eMark, saResults);
            else
            {
                // A null or empty m_sError counts as success; for example, m_sError "Timeout" on
                // Configure lists "Configure: Timeout".
                bool bOk = string.IsNullOrEmpty(ch.m_sError);
                lbResults.Items.Add(string.Format("{0}: {1}", sOperation, bOk ? "complete" : ch.m_sError));
                lbResults.Items.AddRange(saResults);
                lbResults.TopIndex = lbResults.Items.Count - 1;

                // The time is stamped only on success, only when a mark is given, and only while a
                // node is selected.
                if (bOk && eMark.HasValue && m_bn != null)
                    m_bn.getTest().setTime(eMark.Value);

                if (m_actComplete != null)
                    m_actComplete();
            }
        }

        #endregion

        #region [   D E S I G N E R   ]

        protected StandardGroupBox gbOperations;
        protected FlowLayoutPanel flpButtons;
        protected ListBox lbResults;

        /// <summary>
        /// lbResults is added before gbOperations, so the top-docked group box takes its 120-pixel
        /// height first and the filled list gets the rest.
        /// </summary>
        private void InitializeComponent()
        {
            gbOperations = new StandardGroupBox();
            flpButtons = new FlowLayoutPanel();
            lbResults = new ListBox();
            gbOperations.SuspendLayout();
            SuspendLayout();

            // gbOperations
            gbOperations.Controls.Add(flpButtons);
            gbOperations.Dock = DockStyle.Top;
            gbOperations.ForeColor = Color.SteelBlue;
            gbOperations.Name = "gbOperations";
            gbOperations.Size = new Size(600, 120);
            gbOperations.Text = "No Transponder selected";

            // flpButtons
            flpButtons.Dock = DockStyle.Fill;
            flpButtons.Name = "flpButtons";

            // lbResults
            lbResults.BackColor = Color.Black;
            lbResults.BorderStyle = BorderStyle.FixedSingle;
            lbResults.Dock = DockStyle.Fill;
            lbResults.ForeColor = Color.LightSteelBlue;
            lbResults.HorizontalScrollbar = true;
            lbResults.Name = "lbResults";

            // ucNodeStatus
            BackColor = Color.Black;
            Controls.Add(lbResults);
            Controls.Add(gbOperations);
            Name = "ucNodeStatus";
            Size = new Size(600, 344);
            gbOperations.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
