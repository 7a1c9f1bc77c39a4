namespace LoggerExpress
{
    partial class fmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmMain));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslDiagnostics = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.lvTransponders = new Ixmebex.UIControls.StandardListView();
            this.colTpdr = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colConfigured = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colChecked = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colRetrieved = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colPinged = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.cmsNodeList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsClearCfg = new System.Windows.Forms.ToolStripMenuItem();
            this.ilTree = new System.Windows.Forms.ImageList(this.components);
            this.tcMain = new Ixmebex.UIControls.NavTabControl();
            this.tpSetNode = new Ixmebex.UIControls.NavTabPage();
            this.ucNodeStatus1 = new Pages.ucNodeStatus();
            this.tpCheck = new Ixmebex.UIControls.NavTabPage();
            this.ucCheckCfg1 = new Pages.ucCheckCfg();
            this.tpRetrieve = new Ixmebex.UIControls.NavTabPage();
            this.ucRetrieveData1 = new Pages.ucRetrieveData();
            this.tpTcvr = new Ixmebex.UIControls.NavTabPage();
            this.ucTcvr1 = new Pages.ucTcvr();
            this.tabDrawerRounded1 = new Ixmebex.UIControls.RoundedTabDrawer();
            this.tcMonitor = new Ixmebex.UIControls.NavTabControl();
            this.tpStatus = new Ixmebex.UIControls.NavTabPage();
            this.ucMonitor1 = new CommsLib6G.ucMonitor();
            this.tpComms = new Ixmebex.UIControls.NavTabPage();
            this.ucComms1 = new CommsLib6G.ucTextView();
            this.tabDrawerRounded2 = new Ixmebex.UIControls.RoundedTabDrawer();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.jobsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiNewJob = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOpenJob = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiComMain = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiComms = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSetTimeout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiManual = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFlush = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiBrightSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiNight = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTwilight = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDay = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiBright = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.ilConnectionStates = new System.Windows.Forms.ImageList(this.components);
            this.m_tmTick = new System.Windows.Forms.Timer(this.components);
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.cmsNodeList.SuspendLayout();
            this.tcMain.SuspendLayout();
            this.tpSetNode.SuspendLayout();
            this.tpCheck.SuspendLayout();
            this.tpRetrieve.SuspendLayout();
            this.tpTcvr.SuspendLayout();
            this.tcMonitor.SuspendLayout();
            this.tpStatus.SuspendLayout();
            this.tpComms.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
            this.toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(817, 549);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(817, 602);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslStatus,
            this.tssStatus,
            this.tsslDiagnostics,
            this.tssTime});
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.statusStrip1.Size = new System.Drawing.Size(817, 25);
            this.statusStrip1.TabIndex = 0;
            // 
            // tsslStatus
            // 
            this.tsslStatus.ForeColor = System.Drawing.Color.SteelBlue;
            this.tsslStatus.Image = global::LoggerExpress.Properties.Resources.red;
            this.tsslStatus.Name = "tsslStatus";
            this.tsslStatus.Size = new System.Drawing.Size(76, 20);
            this.tsslStatus.Text = "Status:";
            // 
            // tssStatus
            // 
            this.tssStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tssStatus.ForeColor = System.Drawing.Color.LightSteelBlue;
            this.tssStatus.Name = "tssStatus";
            this.tssStatus.Size = new System.Drawing.Size(556, 20);
            this.tssStatus.Spring = true;
            this.tssStatus.Text = "Ready";
            this.tssStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslDiagnostics
            // 
            this.tsslDiagnostics.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslDiagnostics.ForeColor = System.Drawing.Color.SteelBlue;
            this.tsslDiagnostics.Name = "tsslDiagnostics";
            this.tsslDiagnostics.Size = new System.Drawing.Size(92, 20);
            this.tsslDiagnostics.Text = "Diagnostics";
            // 
            // tssTime
            // 
            this.tssTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tssTime.ForeColor = System.Drawing.Color.SteelBlue;
            this.tssTime.Name = "tssTime";
            this.tssTime.Size = new System.Drawing.Size(78, 20);
            this.tssTime.Text = "DateTime";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tcMonitor);
            this.splitContainer1.Size = new System.Drawing.Size(817, 549);
            this.splitContainer1.SplitterDistance = 392;
            this.splitContainer1.SplitterWidth = 6;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.lvTransponders);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tcMain);
            this.splitContainer2.Size = new System.Drawing.Size(817, 392);
            this.splitContainer2.SplitterDistance = 196;
            this.splitContainer2.SplitterWidth = 5;
            this.splitContainer2.TabIndex = 0;
            // 
            // lvTransponders
            // 
            this.lvTransponders.BackColor = System.Drawing.Color.Black;
            this.lvTransponders.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvTransponders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTpdr,
            this.colConfigured,
            this.colChecked,
            this.colRetrieved,
            this.colPinged});
            this.lvTransponders.ContextMenuStrip = this.cmsNodeList;
            this.lvTransponders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvTransponders.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvTransponders.ForeColor = System.Drawing.Color.SteelBlue;
            this.lvTransponders.FullRowSelect = true;
            this.lvTransponders.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.lvTransponders.HeaderLineColor = System.Drawing.Color.DimGray;
            this.lvTransponders.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvTransponders.HideSelection = false;
            this.lvTransponders.HorizontalPadding = 2;
            this.lvTransponders.Location = new System.Drawing.Point(0, 0);
            this.lvTransponders.Margin = new System.Windows.Forms.Padding(4);
            this.lvTransponders.MultiSelect = false;
            this.lvTransponders.Name = "lvTransponders";
            this.lvTransponders.OwnerDraw = true;
            this.lvTransponders.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(99)))));
            this.lvTransponders.ShowItemToolTips = true;
            this.lvTransponders.Size = new System.Drawing.Size(196, 392);
            this.lvTransponders.SmallImageList = this.ilTree;
            this.lvTransponders.StateImageList = this.ilTree;
            this.lvTransponders.TabIndex = 1;
            this.lvTransponders.UseCompatibleStateImageBehavior = false;
            this.lvTransponders.View = System.Windows.Forms.View.Details;
            this.lvTransponders.Visible = false;
            this.lvTransponders.SelectedIndexChanged += new System.EventHandler(this.lvTransponders_SelectedIndexChanged);
            this.lvTransponders.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lvTransponders_MouseClick);
            // 
            // colTpdr
            // 
            this.colTpdr.Text = "Address";
            this.colTpdr.Width = 89;
            // 
            // colConfigured
            // 
            this.colConfigured.Text = "Configured";
            this.colConfigured.Width = 100;
            // 
            // colChecked
            // 
            this.colChecked.Text = "Last Checked";
            // 
            // colRetrieved
            // 
            this.colRetrieved.Text = "Last Retrieved";
            // 
            // colPinged
            // 
            this.colPinged.Text = "Link Status";
            this.colPinged.Width = 25;
            // 
            // cmsNodeList
            // 
            this.cmsNodeList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmsClearCfg});
            this.cmsNodeList.Name = "cmsNodeList";
            this.cmsNodeList.Size = new System.Drawing.Size(179, 26);
            this.cmsNodeList.Text = "cms";
            this.cmsNodeList.Opening += new System.ComponentModel.CancelEventHandler(this.cmsNodeList_Opening);
            this.cmsNodeList.Click += new System.EventHandler(this.cmsNodeList_Click);
            // 
            // cmsClearCfg
            // 
            this.cmsClearCfg.Name = "cmsClearCfg";
            this.cmsClearCfg.Size = new System.Drawing.Size(178, 22);
            this.cmsClearCfg.Text = "Clear Configuration";
            // 
            // ilTree
            // 
            this.ilTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTree.ImageStream")));
            this.ilTree.TransparentColor = System.Drawing.Color.Transparent;
            this.ilTree.Images.SetKeyName(0, "Empty.ico");
            this.ilTree.Images.SetKeyName(1, "green.ico");
            this.ilTree.Images.SetKeyName(2, "arrow.ico");
            this.ilTree.Images.SetKeyName(3, "icOK.ico");
            this.ilTree.Images.SetKeyName(4, "Empty.ico");
            // 
            // tcMain
            // 
            this.tcMain.ActiveColor = System.Drawing.Color.Black;
            this.tcMain.BackColor = System.Drawing.Color.Black;
            this.tcMain.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            this.tcMain.Controls.Add(this.tpSetNode);
            this.tcMain.Controls.Add(this.tpCheck);
            this.tcMain.Controls.Add(this.tpRetrieve);
            this.tcMain.Controls.Add(this.tpTcvr);
            this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tcMain.ForeColor = System.Drawing.Color.SteelBlue;
            this.tcMain.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.tcMain.ImageIndex = -1;
            this.tcMain.ImageList = null;
            this.tcMain.InactiveColor = System.Drawing.Color.Black;
            this.tcMain.Location = new System.Drawing.Point(0, 0);
            this.tcMain.MinimumSize = new System.Drawing.Size(604, 385);
            this.tcMain.Name = "tcMain";
            this.tcMain.ScrollButtonStyle = Ixmebex.UIControls.NavScrollButtonStyle.Angular;
            this.tcMain.SelectedIndex = 0;
            this.tcMain.SelectedTab = this.tpSetNode;
            this.tcMain.ShadowColor = System.Drawing.Color.SteelBlue;
            this.tcMain.Size = new System.Drawing.Size(616, 392);
            this.tcMain.TabDock = System.Windows.Forms.DockStyle.Top;
            this.tcMain.TabDrawer = this.tabDrawerRounded1;
            this.tcMain.TabFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tcMain.TabIndex = 0;
            this.tcMain.TabChanged += new System.EventHandler(this.tcMain_SelectedIndexChanged);
            // 
            // tpSetNode
            // 
            this.tpSetNode.Controls.Add(this.ucNodeStatus1);
            this.tpSetNode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpSetNode.ImageIndex = -1;
            this.tpSetNode.Location = new System.Drawing.Point(4, 36);
            this.tpSetNode.Margin = new System.Windows.Forms.Padding(4);
            this.tpSetNode.Name = "tpSetNode";
            this.tpSetNode.Padding = new System.Windows.Forms.Padding(4);
            this.tpSetNode.Size = new System.Drawing.Size(608, 352);
            this.tpSetNode.TabIndex = 0;
            this.tpSetNode.Text = "Device";
            // 
            // ucNodeStatus1
            // 
            this.ucNodeStatus1.BackColor = System.Drawing.Color.Black;
            this.ucNodeStatus1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucNodeStatus1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucNodeStatus1.Location = new System.Drawing.Point(4, 4);
            this.ucNodeStatus1.Margin = new System.Windows.Forms.Padding(4);
            this.ucNodeStatus1.MinimumSize = new System.Drawing.Size(580, 258);
            this.ucNodeStatus1.Name = "ucNodeStatus1";
            this.ucNodeStatus1.Size = new System.Drawing.Size(600, 344);
            this.ucNodeStatus1.TabIndex = 0;
            // 
            // tpCheck
            // 
            this.tpCheck.Controls.Add(this.ucCheckCfg1);
            this.tpCheck.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpCheck.ImageIndex = -1;
            this.tpCheck.Location = new System.Drawing.Point(4, 36);
            this.tpCheck.Margin = new System.Windows.Forms.Padding(4);
            this.tpCheck.Name = "tpCheck";
            this.tpCheck.Size = new System.Drawing.Size(598, 352);
            this.tpCheck.TabIndex = 3;
            this.tpCheck.Text = "Check";
            // 
            // ucCheckCfg1
            // 
            this.ucCheckCfg1.BackColor = System.Drawing.Color.Black;
            this.ucCheckCfg1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucCheckCfg1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucCheckCfg1.ForeColor = System.Drawing.Color.SteelBlue;
            this.ucCheckCfg1.Location = new System.Drawing.Point(0, 0);
            this.ucCheckCfg1.Margin = new System.Windows.Forms.Padding(4);
            this.ucCheckCfg1.MinimumSize = new System.Drawing.Size(597, 345);
            this.ucCheckCfg1.Name = "ucCheckCfg1";
            this.ucCheckCfg1.Size = new System.Drawing.Size(598, 352);
            this.ucCheckCfg1.TabIndex = 0;
            // 
            // tpRetrieve
            // 
            this.tpRetrieve.Controls.Add(this.ucRetrieveData1);
            this.tpRetrieve.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpRetrieve.ImageIndex = -1;
            this.tpRetrieve.Location = new System.Drawing.Point(4, 36);
            this.tpRetrieve.Margin = new System.Windows.Forms.Padding(4);
            this.tpRetrieve.Name = "tpRetrieve";
            this.tpRetrieve.Size = new System.Drawing.Size(598, 352);
            this.tpRetrieve.TabIndex = 2;
            this.tpRetrieve.Text = "Retrieve Data";
            // 
            // ucRetrieveData1
            // 
            this.ucRetrieveData1.BackColor = System.Drawing.Color.Black;
            this.ucRetrieveData1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucRetrieveData1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucRetrieveData1.ForeColor = System.Drawing.Color.SteelBlue;
            this.ucRetrieveData1.Location = new System.Drawing.Point(0, 0);
            this.ucRetrieveData1.Margin = new System.Windows.Forms.Padding(4);
            this.ucRetrieveData1.MinimumSize = new System.Drawing.Size(746, 322);
            this.ucRetrieveData1.Name = "ucRetrieveData1";
            this.ucRetrieveData1.Size = new System.Drawing.Size(746, 352);
            this.ucRetrieveData1.TabIndex = 0;
            // 
            // tpTcvr
            // 
            this.tpTcvr.Controls.Add(this.ucTcvr1);
            this.tpTcvr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpTcvr.ImageIndex = -1;
            this.tpTcvr.Location = new System.Drawing.Point(4, 36);
            this.tpTcvr.Margin = new System.Windows.Forms.Padding(4);
            this.tpTcvr.Name = "tpTcvr";
            this.tpTcvr.Size = new System.Drawing.Size(602, 352);
            this.tpTcvr.TabIndex = 4;
            this.tpTcvr.Text = "Link";
            // 
            // ucTcvr1
            // 
            this.ucTcvr1.BackColor = System.Drawing.Color.Black;
            this.ucTcvr1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucTcvr1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucTcvr1.Location = new System.Drawing.Point(0, 0);
            this.ucTcvr1.Margin = new System.Windows.Forms.Padding(4);
            this.ucTcvr1.MinimumSize = new System.Drawing.Size(590, 320);
            this.ucTcvr1.Name = "ucTcvr1";
            this.ucTcvr1.Size = new System.Drawing.Size(602, 352);
            this.ucTcvr1.TabIndex = 0;
            // 
            // tcMonitor
            // 
            this.tcMonitor.ActiveColor = System.Drawing.Color.Black;
            this.tcMonitor.BackColor = System.Drawing.Color.Black;
            this.tcMonitor.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            this.tcMonitor.Controls.Add(this.tpStatus);
            this.tcMonitor.Controls.Add(this.tpComms);
            this.tcMonitor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcMonitor.ForeColor = System.Drawing.Color.SteelBlue;
            this.tcMonitor.HighlightColor = System.Drawing.Color.SteelBlue;
            this.tcMonitor.ImageIndex = -1;
            this.tcMonitor.ImageList = null;
            this.tcMonitor.InactiveColor = System.Drawing.Color.Black;
            this.tcMonitor.Location = new System.Drawing.Point(0, 0);
            this.tcMonitor.Name = "tcMonitor";
            this.tcMonitor.ScrollButtonStyle = Ixmebex.UIControls.NavScrollButtonStyle.Angular;
            this.tcMonitor.SelectedIndex = 0;
            this.tcMonitor.SelectedTab = this.tpStatus;
            this.tcMonitor.ShadowColor = System.Drawing.Color.SteelBlue;
            this.tcMonitor.Size = new System.Drawing.Size(817, 151);
            this.tcMonitor.TabDock = System.Windows.Forms.DockStyle.Top;
            this.tcMonitor.TabDrawer = this.tabDrawerRounded2;
            this.tcMonitor.TabFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tcMonitor.TabIndex = 0;
            // 
            // tpStatus
            // 
            this.tpStatus.Controls.Add(this.ucMonitor1);
            this.tpStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpStatus.ImageIndex = -1;
            this.tpStatus.Location = new System.Drawing.Point(4, 36);
            this.tpStatus.Margin = new System.Windows.Forms.Padding(4);
            this.tpStatus.Name = "tpStatus";
            this.tpStatus.Padding = new System.Windows.Forms.Padding(4);
            this.tpStatus.Size = new System.Drawing.Size(809, 111);
            this.tpStatus.TabIndex = 0;
            this.tpStatus.Text = "Status Log";
            // 
            // ucMonitor1
            // 
            this.ucMonitor1.bLogging = false;
            this.ucMonitor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucMonitor1.Location = new System.Drawing.Point(4, 4);
            this.ucMonitor1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucMonitor1.Name = "ucMonitor1";
            this.ucMonitor1.Size = new System.Drawing.Size(801, 103);
            this.ucMonitor1.TabIndex = 0;
            this.ucMonitor1.TabStop = false;
            // 
            // tpComms
            // 
            this.tpComms.Controls.Add(this.ucComms1);
            this.tpComms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpComms.ImageIndex = -1;
            this.tpComms.Location = new System.Drawing.Point(5, 28);
            this.tpComms.Margin = new System.Windows.Forms.Padding(4);
            this.tpComms.Name = "tpComms";
            this.tpComms.Padding = new System.Windows.Forms.Padding(4);
            this.tpComms.Size = new System.Drawing.Size(1018, 126);
            this.tpComms.TabIndex = 1;
            this.tpComms.Text = "Comms";
            // 
            // ucComms1
            // 
            this.ucComms1.bLogging = false;
            this.ucComms1.bShowStatus = false;
            this.ucComms1.bWrapLines = false;
            this.ucComms1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucComms1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucComms1.Location = new System.Drawing.Point(4, 4);
            this.ucComms1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucComms1.Name = "ucComms1";
            this.ucComms1.nMaxColumn = ((ushort)(0));
            this.ucComms1.nMaxLines = 100;
            this.ucComms1.pComm = null;
            this.ucComms1.Size = new System.Drawing.Size(1010, 118);
            this.ucComms1.sTitle = "";
            this.ucComms1.TabIndex = 0;
            this.ucComms1.TabStop = false;
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.DarkBlue;
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.jobsToolStripMenuItem,
            this.tsmiComMain,
            this.tsmiView,
            this.tsmiAbout});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(817, 28);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // jobsToolStripMenuItem
            // 
            this.jobsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiNewJob,
            this.tsmiOpenJob,
            this.toolStripSeparator1,
            this.tsmiExit});
            this.jobsToolStripMenuItem.ForeColor = System.Drawing.Color.SteelBlue;
            this.jobsToolStripMenuItem.Name = "jobsToolStripMenuItem";
            this.jobsToolStripMenuItem.Size = new System.Drawing.Size(55, 24);
            this.jobsToolStripMenuItem.Text = "Jobs";
            // 
            // tsmiNewJob
            // 
            this.tsmiNewJob.BackColor = System.Drawing.Color.Black;
            this.tsmiNewJob.ForeColor = System.Drawing.Color.SteelBlue;
            this.tsmiNewJob.Name = "tsmiNewJob";
            this.tsmiNewJob.Size = new System.Drawing.Size(169, 24);
            this.tsmiNewJob.Text = "Job Wizard...";
            // 
            // tsmiOpenJob
            // 
            this.tsmiOpenJob.BackColor = System.Drawing.Color.Black;
            this.tsmiOpenJob.ForeColor = System.Drawing.Color.SteelBlue;
            this.tsmiOpenJob.Name = "tsmiOpenJob";
            this.tsmiOpenJob.Size = new System.Drawing.Size(169, 24);
            this.tsmiOpenJob.Text = "Open Job...";
            this.tsmiOpenJob.Click += new System.EventHandler(this.tsmiOpenJob_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.BackColor = System.Drawing.Color.Black;
            this.toolStripSeparator1.ForeColor = System.Drawing.Color.LightBlue;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(166, 6);
            // 
            // tsmiExit
            // 
            this.tsmiExit.BackColor = System.Drawing.Color.Black;
            this.tsmiExit.ForeColor = System.Drawing.Color.SteelBlue;
            this.tsmiExit.Name = "tsmiExit";
            this.tsmiExit.Size = new System.Drawing.Size(169, 24);
            this.tsmiExit.Text = "Exit";
            this.tsmiExit.Click += new System.EventHandler(this.tsmiExit_Click);
            // 
            // tsmiComMain
            // 
            this.tsmiComMain.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiComms,
            this.tsmiSetTimeout,
            this.toolStripSeparator2,
            this.tsmiManual,
            this.tsmiFlush});
            this.tsmiComMain.ForeColor = System.Drawing.Color.SteelBlue;
            this.tsmiComMain.Name = "tsmiComMain";
            this.tsmiComMain.Size = new System.Drawing.Size(75, 24);
            this.tsmiComMain.Text = "Comms";
            // 
            // tsmiComms
            // 
            this.tsmiComms.BackColor = System.Drawing.Color.Black;
            this.tsmiComms.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsmiComms.ForeColor = System.Drawing.Color.SteelBlue;
            this.tsmiComms.Name = "tsmiComms";
            this.tsmiComms.Size = new System.Drawing.Size(223, 24);
            this.tsmiComms.Text = "Comms...";
            this.tsmiComms.Click += new System.EventHandler(this.tsmiComms_Click);
            // 
            // tsmiSetTimeout
            // 
            this.tsmiSetTimeout.BackColor = System.Drawing.Color.Black;
            this.tsmiSetTimeout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsmiSetTimeout.ForeColor = System.Drawing.Color.SteelBlue;
            this.tsmiSetTimeout.Name = "tsmiSetTimeout";
            this.tsmiSetTimeout.Size = new System.Drawing.Size(223, 24);
            this.tsmiSetTimeout.Text = "Timeouts...";
            this.tsmiSetTimeout.Visible = false;
            this.tsmiSetTimeout.Click += new System.EventHandler(this.tsmiSetTimeout_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.BackColor = System.Drawing.Color.Black;
            this.toolStripSeparator2.ForeColor = System.Drawing.Color.SteelBlue;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(220, 6);
            // 
            // tsmiManual
            // 
            this.tsmiManual.BackColor = System.Drawing.Color.Black;
            this.tsmiManual.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsmiManual.ForeColor = System.Drawing.Color.SteelBlue;
            this.tsmiManual.Name = "tsmiManual";
            this.tsmiManual.Size = new System.Drawing.Size(223, 24);
            this.tsmiManual.Text = "Manual Commands..";
            this.tsmiManual.Click += new System.EventHandler(this.tsmiManual_Click);
            // 
            // tsmiFlush
            // 
            this.tsmiFlush.BackColor = System.Drawing.Color.Black;
            this.tsmiFlush.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsmiFlush.ForeColor = System.Drawing.Color.SteelBlue;
            this.tsmiFlush.Name = "tsmiFlush";
            this.tsmiFlush.Size = new System.Drawing.Size(223, 24);
            this.tsmiFlush.Text = "Flush Logfiles";
            this.tsmiFlush.Click += new System.EventHandler(this.tsmiFlush_Click);
            // 
            // tsmiView
            // 
            this.tsmiView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiBrightSelect});
            this.tsmiView.Name = "tsmiView";
            this.tsmiView.Size = new System.Drawing.Size(55, 24);
            this.tsmiView.Text = "View";
            // 
            // tsmiBrightSelect
            // 
            this.tsmiBrightSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiNight,
            this.tsmiTwilight,
            this.tsmiDay,
            this.tsmiBright});
            this.tsmiBrightSelect.Name = "tsmiBrightSelect";
            this.tsmiBrightSelect.Size = new System.Drawing.Size(166, 24);
            this.tsmiBrightSelect.Text = "Brightness...";
            this.tsmiBrightSelect.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            // 
            // tsmiNight
            // 
            this.tsmiNight.Name = "tsmiNight";
            this.tsmiNight.Size = new System.Drawing.Size(130, 24);
            this.tsmiNight.Text = "Night";
            this.tsmiNight.Click += new System.EventHandler(this.tsmiBrightSelect_Click);
            // 
            // tsmiTwilight
            // 
            this.tsmiTwilight.Name = "tsmiTwilight";
            this.tsmiTwilight.Size = new System.Drawing.Size(130, 24);
            this.tsmiTwilight.Text = "Twilight";
            this.tsmiTwilight.Click += new System.EventHandler(this.tsmiBrightSelect_Click);
            // 
            // tsmiDay
            // 
            this.tsmiDay.Name = "tsmiDay";
            this.tsmiDay.Size = new System.Drawing.Size(130, 24);
            this.tsmiDay.Text = "Day";
            this.tsmiDay.Click += new System.EventHandler(this.tsmiBrightSelect_Click);
            // 
            // tsmiBright
            // 
            this.tsmiBright.Name = "tsmiBright";
            this.tsmiBright.Size = new System.Drawing.Size(130, 24);
            this.tsmiBright.Text = "Bright";
            this.tsmiBright.Click += new System.EventHandler(this.tsmiBrightSelect_Click);
            // 
            // tsmiAbout
            // 
            this.tsmiAbout.ForeColor = System.Drawing.Color.SteelBlue;
            this.tsmiAbout.Name = "tsmiAbout";
            this.tsmiAbout.Size = new System.Drawing.Size(76, 24);
            this.tsmiAbout.Text = "About...";
            this.tsmiAbout.Click += new System.EventHandler(this.tsmiAbout_Click);
            // 
            // ilConnectionStates
            // 
            this.ilConnectionStates.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilConnectionStates.ImageStream")));
            this.ilConnectionStates.TransparentColor = System.Drawing.Color.Transparent;
            this.ilConnectionStates.Images.SetKeyName(0, "red.ico");
            this.ilConnectionStates.Images.SetKeyName(1, "green.ico");
            this.ilConnectionStates.Images.SetKeyName(2, "amber.ico");
            // 
            // m_tmTick
            // 
            this.m_tmTick.Enabled = true;
            this.m_tmTick.Interval = 1000;
            this.m_tmTick.Tick += new System.EventHandler(this.m_tmTick_Tick);
            // 
            // ofd
            // 
            this.ofd.FileName = "*.xml";
            this.ofd.Filter = "xml files|*.xml";
            this.ofd.Title = "Open AMT Configuration";
            // 
            // sfd
            // 
            this.sfd.Filter = "xml files|*.xml";
            this.sfd.Title = "Save Job file";
            // 
            // fmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(817, 602);
            this.Controls.Add(this.toolStripContainer1);
            this.ForeColor = System.Drawing.Color.SteelBlue;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MinimumSize = new System.Drawing.Size(800, 640);
            this.Name = "fmMain";
            this.Text = "Logger 6G";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fmMain_FormClosing);
            this.Load += new System.EventHandler(this.fmMain_Load);
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.cmsNodeList.ResumeLayout(false);
            this.tcMain.ResumeLayout(false);
            this.tpSetNode.ResumeLayout(false);
            this.tpCheck.ResumeLayout(false);
            this.tpRetrieve.ResumeLayout(false);
            this.tpTcvr.ResumeLayout(false);
            this.tcMonitor.ResumeLayout(false);
            this.tpStatus.ResumeLayout(false);
            this.tpComms.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem jobsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiNewJob;
        private System.Windows.Forms.ToolStripMenuItem tsmiExit;
        private System.Windows.Forms.ToolStripMenuItem tsmiOpenJob;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private Ixmebex.UIControls.NavTabControl tcMonitor;
        private Ixmebex.UIControls.NavTabPage tpStatus;
        private Ixmebex.UIControls.NavTabPage tpComms;
        private System.Windows.Forms.ToolStripStatusLabel tsslStatus;
        private Ixmebex.UIControls.NavTabControl tcMain;
        private Ixmebex.UIControls.NavTabPage tpSetNode;
        private Ixmebex.UIControls.NavTabPage tpRetrieve;
        private Pages.ucNodeStatus ucNodeStatus1;
        private Pages.ucRetrieveData ucRetrieveData1;
        private Ixmebex.UIControls.NavTabPage tpCheck;
        private System.Windows.Forms.ToolStripStatusLabel tssStatus;
        private CommsLib6G.ucTextView ucComms1;
        private System.Windows.Forms.ImageList ilConnectionStates;
        private System.Windows.Forms.ToolStripStatusLabel tssTime;
        private System.Windows.Forms.Timer m_tmTick;
        private System.Windows.Forms.OpenFileDialog ofd;
        private Pages.ucCheckCfg ucCheckCfg1;
        private Ixmebex.UIControls.NavTabPage tpTcvr;
        private Pages.ucTcvr ucTcvr1;
        private System.Windows.Forms.ImageList ilTree;
        private System.Windows.Forms.ToolStripStatusLabel tsslDiagnostics;
        private System.Windows.Forms.ToolStripMenuItem tsmiAbout;
        private System.Windows.Forms.ToolStripMenuItem tsmiComMain;
        private System.Windows.Forms.ToolStripMenuItem tsmiComms;
        private System.Windows.Forms.ToolStripMenuItem tsmiSetTimeout;
        private System.Windows.Forms.SaveFileDialog sfd;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmiManual;
        private System.Windows.Forms.ToolStripMenuItem tsmiFlush;
        private Ixmebex.UIControls.StandardListView lvTransponders;
        private System.Windows.Forms.ColumnHeader colTpdr;
        private System.Windows.Forms.ColumnHeader colConfigured;
        private System.Windows.Forms.ContextMenuStrip cmsNodeList;
        private System.Windows.Forms.ToolStripMenuItem cmsClearCfg;
        private System.Windows.Forms.ColumnHeader colChecked;
        private System.Windows.Forms.ColumnHeader colRetrieved;
        private System.Windows.Forms.ColumnHeader colPinged;
        private CommsLib6G.ucMonitor ucMonitor1;
        private Ixmebex.UIControls.RoundedTabDrawer tabDrawerRounded1;
        private Ixmebex.UIControls.RoundedTabDrawer tabDrawerRounded2;
        private System.Windows.Forms.ToolStripMenuItem tsmiView;
        private System.Windows.Forms.ToolStripMenuItem tsmiBrightSelect;
        private System.Windows.Forms.ToolStripMenuItem tsmiNight;
        private System.Windows.Forms.ToolStripMenuItem tsmiTwilight;
        private System.Windows.Forms.ToolStripMenuItem tsmiDay;
        private System.Windows.Forms.ToolStripMenuItem tsmiBright;
    }
}
