/*
 * Shows a dialog for one node's logging, sensor and acoustic settings, spread over three tabs. The
 * constructor removes the logging and sensor tabs when the node does not need them. Load then
 * fills the acoustic pane from the node and from the node store's "CS" and "MS" parameters, and
 * enables Get and Set only while a device is connected. OK writes back the logging and sensor tabs
 * that are still present. Update Job merges the acoustic strings into the stored CS and MS
 * commands and saves the store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using MessageHandler;
using DalneTo;
using Commands6G;


namespace Pages
{
    public class fmAdvCfg : Ixmebex.UIControls.BaseForm
    {
        protected BaseNode m_bn;
        /// <summary>
        /// Node store, fetched once in the constructor and read by Load and Update Job.
        /// </summary>
        protected IBaseNodeStore    m_ns;
        /// <summary>
        /// Set in Load; it enables Get and Set and decides whether Update Job insists on a Set
        /// first.
        /// </summary>
        protected bool              m_bConnected;
        /// <summary>
        /// These three hold the CS, MS and port strings from the last Set and stay empty until Set
        /// is pressed.
        /// </summary>
        protected string            m_sUpdatedCS = "";
        protected string            m_sUpdatedMS = "";
        protected string            m_sUpdatedPort = "";

        private System.ComponentModel.IContainer components;
        private Ixmebex.UIControls.NavTabControl tcAdvanced;
        private Ixmebex.UIControls.NavTabPage tpLogging;
        private ucLogging ucLogging1;
        private Ixmebex.UIControls.NavTabPage tpSensors;
        private ucSensorCfg ucSensorCfg1;
        private Ixmebex.UIControls.NavTabPage tpAcoustics;
        private Ixmebex.UIControls.StandardButton btnCancel;
        private Ixmebex.UIControls.StandardButton btnOk;
        private Commands6G.ucAcoustic ucAcoustic1;
        private Ixmebex.UIControls.StandardButton btnSend;
        private Ixmebex.UIControls.StandardButton btnRetrieve;
        private Ixmebex.UIControls.StandardButton btnUpdate;
        private Ixmebex.UIControls.RoundedTabDrawer tabDrawerRounded1;

        /// <summary>
        /// This starts the advanced configuration window
        /// </summary>
        /// <param name="bn">The node to view</param>
        public fmAdvCfg(BaseNode bn)
        {
            // Must run first, because the tab and user-control fields it creates are used below.
            // The else branches also run when a tab is already absent.
            InitializeComponent();
            m_bn = bn;

            // see if we need logging tab
            if( !m_bn.isLoggingRequired() && tcAdvanced.TabPages.Contains(tpLogging))
                tcAdvanced.TabPages.Remove(tpLogging);
            else
                ucLogging1.setConfig( bn );

            // see if we need sensors tab
            if( !m_bn.hasSensors() && tcAdvanced.TabPages.Contains(tpSensors))
                tcAdvanced.TabPages.Remove(tpSensors);
            else
                ucSensorCfg1.setConfig(bn);

            // store for easy access
            m_ns = BaseNodeStore.getNodeStore();
        }       
      
        /// <summary>
        /// This exits the advanced configuration window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The tab checks skip controls whose tabs were removed in the constructor and
            // therefore never got setConfig.
            if( tcAdvanced.TabPages.Contains(tpLogging))
                ucLogging1.UpdateNode(m_bn);

            if( tcAdvanced.TabPages.Contains(tpSensors))
                ucSensorCfg1.updateConfig(m_bn);

            Close(); 
        }

        /// <summary>
        /// This gets the live acoustics settings from transponder
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRetrieve_Click(object sender, EventArgs e)
        {
            // Timeout is reset to 0 before each Get and Set; the designer starts it at 1.
            ucAcoustic1.Timeout = 0;
            ucAcoustic1.GetCfg();
        }

        /// <summary>
        /// This sets the acoustics settings in transponder
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSend_Click(object sender, EventArgs e)
        {
            ucAcoustic1.Timeout = 0;
            string sCS, sMS, sPort;
            // Passes true here, while Update Job passes false; the three outputs are kept in the
            // fields.
            ucAcoustic1.SetCfg(true, out sCS, out sMS, out sPort);
            m_sUpdatedCS = sCS;
            m_sUpdatedMS = sMS;
            m_sUpdatedPort = sPort;
        }

        private void fmAdvCfg_Load(object sender, EventArgs e)
        {
            // initialise acoustic pane
            ucAcoustic1.setCommand( MessageHandler.CommonHandling.getConnection() );
            ucAcoustic1.bShowPort1 = m_ns.bShowPort1;
            ucAcoustic1.Tat = m_bn.TAT.ToString(); // these may be updated later with transponder values
            // The pane starts from the node's stored FS response and the store's CS and MS
            // strings; the TAT shown may later be replaced by transponder values.
            ucAcoustic1.ProcessFS(m_bn.getUID(), m_bn.getAddress(), m_bn.FSresponse );
            ucAcoustic1.ProcessCS(m_ns.getParam(m_bn, "CS"));
            ucAcoustic1.ProcessMS(m_ns.getParam(m_bn, "MS"));

            ucAcoustic1.sAddress = m_bn.getAddress(); // this needs upating all the time in case address changes
            // Connected means any connection type other than Null.
            m_bConnected = m_ns.getConnectedDevice() != enumConnectionType.Null;
            btnRetrieve.Enabled = m_bConnected;
            btnSend.Enabled = m_bConnected;

            this.Text = string.Format("Advanced Configuration - Transponder {0}", m_bn.getAddress());
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Only applies while connected: offline edits can go straight into the job without a
            // Set.
            if( ucAcoustic1.isDifferent() && m_bConnected )
            {
                MessageBox.Show("These settings should be sent to the transponder first", "Advanced Acoustic Configuration", MessageBoxButtons.OK);
                return;
            }

            if( MessageBox.Show("This may change the wizard generated settings\r\nDo you want to continue?", "Advanced Acoustic Configuration",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.OK )
            {
                string sCS, sMS, sBB;
                // The third output is not used here.
                ucAcoustic1.SetCfg(false, out sCS, out sMS, out sBB);

                // fall back to the current settings where nothing was returned
                if( string.IsNullOrEmpty(sCS))
                    sCS = ucAcoustic1.sCurrentCS;
                // An empty result falls back to the pane's current string, so only empty current
                // values skip the CS or MS update below.
                if( string.IsNullOrEmpty(sMS ))
                    sMS = ucAcoustic1.sCurrentMS;

                string sCmd;
                if( !string.IsNullOrEmpty(sCS))
                {
                    // update the CS command
                    sCmd = m_ns.getParam(m_bn, "CS");
                    sCS = AcousticCfg.stripDiag(sCS);
                    sCS = AcousticCfg.stripRange(sCS);

                    // Adds an SPL field copying the three characters after TPL when SPL is
                    // missing. For example "X,TPL123,Y" gives i=2, keeps "X,TPL123", inserts
                    // ",SPL123" and appends ",Y", producing "X,TPL123,SPL123,Y". At least three
                    // characters must follow TPL.
                    if( sCS.Contains("TPL") && !sCS.Contains("SPL"))
                    {
                        int i = sCS.IndexOf("TPL");
                        sCS = sCS.Substring(0, i+6) + string.Format(",SPL{0}", sCS.Substring(i+3, 3)) + sCS.Substring(i+6);
                    }
                                
                    // Merges the cleaned string into the stored command through ref, then writes
                    // the command back to the node's CS parameter.
                    AcousticCfg.UpdateCommand(ref sCmd, sCS);
                    m_ns.setParam(m_bn, "CS", sCmd);
                }

                if( !string.IsNullOrEmpty(sMS))
                {
                    // update command
                    sCmd = m_ns.getParam(m_bn, "MS");
                    sMS = AcousticCfg.stripDiag(sMS);
                    sMS = AcousticCfg.stripRange(sMS);
                    // Only MS has its buffer part stripped; CS gets just the diag and range
                    // stripping.
                    sMS = AcousticCfg.stripBuffer(sMS);
                    AcousticCfg.UpdateCommand(ref sCmd, sMS);
                    m_ns.setParam(m_bn, "MS", sCmd);
                }

                // Saves the store after any OK confirmation, even when neither command changed.
                m_ns.SaveXml(null);          
            }
        }

        /// <summary>
        /// Wired to TabChanged. When the Sensors tab is opened, it takes the logging tab's log
        /// period so both tabs agree; nothing is copied while the sensor job is null.
        /// </summary>
        private void tcAdvanced_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The log period is copied across, while both the logging and sensors tabs are shown,
            // so the sensors tab matches the logging tab.
            if( ucSensorCfg1.m_Job != null && tcAdvanced.SelectedTab == tpSensors && tcAdvanced.TabPages.Contains(tpLogging) )
                ucSensorCfg1.nLogPeriod = ucLogging1.m_nLogPeriod;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-held components only on an explicit dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tabs in the order Logging, Sensors, Acoustics, with Logging selected. The
        /// designer values Tat "200", Timeout 1 and sAddress "" are overwritten by Load and the Get
        /// and Set handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmAdvCfg));
            this.tcAdvanced = new Ixmebex.UIControls.NavTabControl();
            this.tpLogging = new Ixmebex.UIControls.NavTabPage();
            this.ucLogging1 = new ucLogging();
            this.tpSensors = new Ixmebex.UIControls.NavTabPage();
            this.ucSensorCfg1 = new ucSensorCfg();
            this.tpAcoustics = new Ixmebex.UIControls.NavTabPage();
            this.btnUpdate = new Ixmebex.UIControls.StandardButton();
            this.btnSend = new Ixmebex.UIControls.StandardButton();
            this.btnRetrieve = new Ixmebex.UIControls.StandardButton();
            this.ucAcoustic1 = new Commands6G.ucAcoustic();
            this.tabDrawerRounded1 = new Ixmebex.UIControls.RoundedTabDrawer();
            this.btnCancel = new Ixmebex.UIControls.StandardButton();
            this.btnOk = new Ixmebex.UIControls.StandardButton();
            this.tcAdvanced.SuspendLayout();
            this.tpLogging.SuspendLayout();
            this.tpSensors.SuspendLayout();
            this.tpAcoustics.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcAdvanced
            // 
            this.tcAdvanced.ActiveColor = System.Drawing.Color.Black;
            this.tcAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tcAdvanced.BackColor = System.Drawing.Color.Black;
            this.tcAdvanced.BorderColor = System.Drawing.Color.FromArgb(169, 169, 169);
            this.tcAdvanced.Controls.Add(this.tpLogging);
            this.tcAdvanced.Controls.Add(this.tpSensors);
            this.tcAdvanced.Controls.Add(this.tpAcoustics);
            this.tcAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tcAdvanced.ForeColor = System.Drawing.Color.SteelBlue;
            this.tcAdvanced.HighlightColor = System.Drawing.Color.FromArgb(127, 127, 127);
            this.tcAdvanced.ImageIndex = -1;
            this.tcAdvanced.ImageList = null;
            this.tcAdvanced.InactiveColor = System.Drawing.Color.Black;
            this.tcAdvanced.Location = new System.Drawing.Point(3, 3);
            this.tcAdvanced.Name = "tcAdvanced";
            this.tcAdvanced.ScrollButtonStyle = Ixmebex.UIControls.NavScrollButtonStyle.Always;
            this.tcAdvanced.SelectedIndex = 0;
            this.tcAdvanced.SelectedTab = this.tpLogging;
            this.tcAdvanced.ShadowColor = System.Drawing.Color.FromArgb(80, 80, 80);
            this.tcAdvanced.Size = new System.Drawing.Size(605, 461);
            this.tcAdvanced.TabDock = System.Windows.Forms.DockStyle.Top;
            this.tcAdvanced.TabDrawer = this.tabDrawerRounded1;
            this.tcAdvanced.TabFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tcAdvanced.TabIndex = 0;
            this.tcAdvanced.TabChanged += new System.EventHandler(this.tcAdvanced_SelectedIndexChanged);
            // 
            // tpLogging
            // 
            this.tpLogging.Controls.Add(this.ucLogging1);
            this.tpLogging.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpLogging.ImageIndex = -1;
            this.tpLogging.Location = new System.Drawing.Point(4, 36);
            this.tpLogging.Name = "tpLogging";
            this.tpLogging.Padding = new System.Windows.Forms.Padding(3);
            this.tpLogging.Size = new System.Drawing.Size(597, 421);
            this.tpLogging.TabIndex = 0;
            this.tpLogging.Text = "Logging";
            // 
            // ucLogging1
            // 
            this.ucLogging1.BackColor = System.Drawing.Color.Black;
            this.ucLogging1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucLogging1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucLogging1.ForeColor = System.Drawing.Color.SteelBlue;
            this.ucLogging1.Location = new System.Drawing.Point(3, 3);
            this.ucLogging1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucLogging1.MinimumSize = new System.Drawing.Size(390, 243);
            this.ucLogging1.Name = "ucLogging1";
            this.ucLogging1.Size = new System.Drawing.Size(591, 415);
            this.ucLogging1.TabIndex = 0;
            // 
            // tpSensors
            // 
            this.tpSensors.Controls.Add(this.ucSensorCfg1);
            this.tpSensors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpSensors.ImageIndex = -1;
            this.tpSensors.Location = new System.Drawing.Point(4, 36);
            this.tpSensors.Name = "tpSensors";
            this.tpSensors.Padding = new System.Windows.Forms.Padding(3);
            this.tpSensors.Size = new System.Drawing.Size(597, 421);
            this.tpSensors.TabIndex = 1;
            this.tpSensors.Text = "Sensors";
            // 
            // ucSensorCfg1
            // 
            this.ucSensorCfg1.BackColor = System.Drawing.Color.Black;
            this.ucSensorCfg1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucSensorCfg1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucSensorCfg1.ForeColor = System.Drawing.Color.SteelBlue;
            this.ucSensorCfg1.Location = new System.Drawing.Point(3, 3);
            this.ucSensorCfg1.MinimumSize = new System.Drawing.Size(370, 173);
            this.ucSensorCfg1.Name = "ucSensorCfg1";
            this.ucSensorCfg1.Size = new System.Drawing.Size(591, 415);
            this.ucSensorCfg1.TabIndex = 0;
            // 
            // tpAcoustics
            // 
            this.tpAcoustics.Controls.Add(this.btnUpdate);
            this.tpAcoustics.Controls.Add(this.btnSend);
            this.tpAcoustics.Controls.Add(this.btnRetrieve);
            this.tpAcoustics.Controls.Add(this.ucAcoustic1);
            this.tpAcoustics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpAcoustics.ImageIndex = -1;
            this.tpAcoustics.Location = new System.Drawing.Point(4, 36);
            this.tpAcoustics.Name = "tpAcoustics";
            this.tpAcoustics.Size = new System.Drawing.Size(597, 421);
            this.tpAcoustics.TabIndex = 2;
            this.tpAcoustics.Text = "Acoustics";
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnUpdate.BackColor = System.Drawing.Color.Transparent;
            this.btnUpdate.BorderWidth = 2;
            this.btnUpdate.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnUpdate.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(255, 170, 0);
            this.btnUpdate.Checked = false;
            this.btnUpdate.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnUpdate.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnUpdate.HideImageWhenDisabled = false;
            this.btnUpdate.HorizontalImageOverlapWithText = 0;
            this.btnUpdate.Image = null;
            this.btnUpdate.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnUpdate.InsideBorderMargin = 2;
            this.btnUpdate.Label = "Update Job";
            this.btnUpdate.Location = new System.Drawing.Point(173, 375);
            this.btnUpdate.Margin = new System.Windows.Forms.Padding(1);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.PressShift = 2;
            this.btnUpdate.Size = new System.Drawing.Size(102, 43);
            this.btnUpdate.TabIndex = 3;
            this.btnUpdate.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnUpdate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnUpdate.Toggle = false;
            this.btnUpdate.UseButtonPressedBorderColour = true;
            this.btnUpdate.VerticalTextShift = 0;
            this.btnUpdate.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnUpdate_Click);
            // 
            // btnSend
            // 
            this.btnSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSend.BackColor = System.Drawing.Color.Transparent;
            this.btnSend.BorderWidth = 2;
            this.btnSend.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnSend.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(255, 170, 0);
            this.btnSend.Checked = false;
            this.btnSend.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnSend.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnSend.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnSend.HideImageWhenDisabled = false;
            this.btnSend.HorizontalImageOverlapWithText = 0;
            this.btnSend.Image = null;
            this.btnSend.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSend.InsideBorderMargin = 2;
            this.btnSend.Label = "Set";
            this.btnSend.Location = new System.Drawing.Point(89, 375);
            this.btnSend.Margin = new System.Windows.Forms.Padding(1);
            this.btnSend.Name = "btnSend";
            this.btnSend.PressShift = 2;
            this.btnSend.Size = new System.Drawing.Size(78, 43);
            this.btnSend.TabIndex = 2;
            this.btnSend.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSend.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSend.Toggle = false;
            this.btnSend.UseButtonPressedBorderColour = true;
            this.btnSend.VerticalTextShift = 0;
            this.btnSend.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnSend_Click);
            // 
            // btnRetrieve
            // 
            this.btnRetrieve.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRetrieve.BackColor = System.Drawing.Color.Transparent;
            this.btnRetrieve.BorderWidth = 2;
            this.btnRetrieve.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnRetrieve.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(255, 170, 0);
            this.btnRetrieve.Checked = false;
            this.btnRetrieve.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnRetrieve.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnRetrieve.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnRetrieve.HideImageWhenDisabled = false;
            this.btnRetrieve.HorizontalImageOverlapWithText = 0;
            this.btnRetrieve.Image = null;
            this.btnRetrieve.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRetrieve.InsideBorderMargin = 2;
            this.btnRetrieve.Label = "Get";
            this.btnRetrieve.Location = new System.Drawing.Point(5, 375);
            this.btnRetrieve.Margin = new System.Windows.Forms.Padding(1);
            this.btnRetrieve.Name = "btnRetrieve";
            this.btnRetrieve.PressShift = 2;
            this.btnRetrieve.Size = new System.Drawing.Size(78, 43);
            this.btnRetrieve.TabIndex = 1;
            this.btnRetrieve.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRetrieve.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRetrieve.Toggle = false;
            this.btnRetrieve.UseButtonPressedBorderColour = true;
            this.btnRetrieve.VerticalTextShift = 0;
            this.btnRetrieve.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnRetrieve_Click);
            // 
            // ucAcoustic1
            // 
            this.ucAcoustic1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucAcoustic1.BackColor = System.Drawing.Color.Black;
            this.ucAcoustic1.bShowPort1 = true;
            this.ucAcoustic1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucAcoustic1.ForeColor = System.Drawing.Color.SteelBlue;
            this.ucAcoustic1.Location = new System.Drawing.Point(5, 3);
            this.ucAcoustic1.MinimumSize = new System.Drawing.Size(487, 337);
            this.ucAcoustic1.Name = "ucAcoustic1";
            this.ucAcoustic1.sAddress = "";
            this.ucAcoustic1.Size = new System.Drawing.Size(589, 415);
            this.ucAcoustic1.sUid = "";
            this.ucAcoustic1.TabIndex = 0;
            this.ucAcoustic1.TabStop = false;
            this.ucAcoustic1.Tat = "200";
            this.ucAcoustic1.Timeout = 1;
            this.ucAcoustic1.TransceiverType = Commands6G.eTransceiver.Default;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.BorderWidth = 2;
            this.btnCancel.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnCancel.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(255, 170, 0);
            this.btnCancel.Checked = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnCancel.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnCancel.HideImageWhenDisabled = false;
            this.btnCancel.HorizontalImageOverlapWithText = 0;
            this.btnCancel.Image = null;
            this.btnCancel.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancel.InsideBorderMargin = 2;
            this.btnCancel.Label = "Cancel";
            this.btnCancel.Location = new System.Drawing.Point(523, 475);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(1);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PressShift = 2;
            this.btnCancel.Size = new System.Drawing.Size(78, 37);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancel.Toggle = false;
            this.btnCancel.UseButtonPressedBorderColour = true;
            this.btnCancel.VerticalTextShift = 0;
            this.btnCancel.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.BorderWidth = 2;
            this.btnOk.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnOk.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(255, 170, 0);
            this.btnOk.Checked = false;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnOk.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnOk.HideImageWhenDisabled = false;
            this.btnOk.HorizontalImageOverlapWithText = 0;
            this.btnOk.Image = null;
            this.btnOk.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOk.InsideBorderMargin = 2;
            this.btnOk.Label = "OK";
            this.btnOk.Location = new System.Drawing.Point(443, 475);
            this.btnOk.Margin = new System.Windows.Forms.Padding(1);
            this.btnOk.Name = "btnOk";
            this.btnOk.PressShift = 2;
            this.btnOk.Size = new System.Drawing.Size(78, 37);
            this.btnOk.TabIndex = 2;
            this.btnOk.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOk.Toggle = false;
            this.btnOk.UseButtonPressedBorderColour = true;
            this.btnOk.VerticalTextShift = 0;
            this.btnOk.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnOk_Click);
            // 
            // fmAdvCfg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(611, 522);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tcAdvanced);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(617, 530);
            this.Name = "fmAdvCfg";
            this.ShowInTaskbar = false;
            this.Text = "Advanced Configuration";
            this.Load += new System.EventHandler(this.fmAdvCfg_Load);
            this.tcAdvanced.ResumeLayout(false);
            this.tpLogging.ResumeLayout(false);
            this.tpSensors.ResumeLayout(false);
            this.tpAcoustics.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
