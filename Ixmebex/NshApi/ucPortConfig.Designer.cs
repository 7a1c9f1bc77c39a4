namespace Ixmebex.NshApi
{
    partial class ucPortConfig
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucPortConfig));
            this.tcConnection = new Ixmebex.UIControls.NavTabControl();
            this.tpSerial = new Ixmebex.UIControls.NavTabPage();
            this.m_btnRefresh = new Ixmebex.UIControls.StandardButton();
            this.cmbPortList = new Ixmebex.WpfControls.WpfValidatingComboBoxHost();
            this.lblStopBits = new Ixmebex.UIControls.StandardLabel();
            this.cmbStop = new Ixmebex.WpfControls.WpfValidatingComboBoxHost();
            this.lblParity = new Ixmebex.UIControls.StandardLabel();
            this.cmbParity = new Ixmebex.WpfControls.WpfValidatingComboBoxHost();
            this.lblDataBits = new Ixmebex.UIControls.StandardLabel();
            this.cmbDataBits = new Ixmebex.WpfControls.WpfValidatingComboBoxHost();
            this.cmbBaud = new Ixmebex.WpfControls.WpfValidatingComboBoxHost();
            this.lblBaud = new Ixmebex.UIControls.StandardLabel();
            this.label2 = new Ixmebex.UIControls.StandardLabel();
            this.tpIP = new Ixmebex.UIControls.NavTabPage();
            this.m_lblIPv4Warning = new Ixmebex.UIControls.StandardLabel();
            this.label1 = new Ixmebex.UIControls.StandardLabel();
            this.label3 = new Ixmebex.UIControls.StandardLabel();
            this.tbSocketId = new Ixmebex.UIControls.StandardTextBox();
            this.tbIpAddress = new Ixmebex.UIControls.StandardTextBox();
            this.tpEmail = new Ixmebex.UIControls.NavTabPage();
            this.tbEmail = new Ixmebex.UIControls.StandardTextBox();
            this.label5 = new Ixmebex.UIControls.StandardLabel();
            this.tpNSH = new Ixmebex.UIControls.NavTabPage();
            this.btnRefresh = new Ixmebex.UIControls.StandardButton();
            this.cmbNshPorts = new Ixmebex.WpfControls.WpfValidatingComboBoxHost();
            this.standardLabel1 = new Ixmebex.UIControls.StandardLabel();
            this.lblNshIP = new Ixmebex.UIControls.StandardLabel();
            this.tbNshIP = new Ixmebex.UIControls.StandardTextBox();
            this.tabDrawerRounded = new Ixmebex.UIControls.RoundedTabDrawer();
            this.btnConnect = new Ixmebex.UIControls.StandardButton();
            this.pbConnectionState = new System.Windows.Forms.PictureBox();
            this.ilConnectionStates = new System.Windows.Forms.ImageList(this.components);
            this.lblStatus = new Ixmebex.UIControls.StandardLabel();
            this.tcConnection.SuspendLayout();
            this.tpSerial.SuspendLayout();
            this.tpIP.SuspendLayout();
            this.tpEmail.SuspendLayout();
            this.tpNSH.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbConnectionState)).BeginInit();
            this.SuspendLayout();
            // 
            // tcConnection
            // 
            this.tcConnection.ActiveColor = System.Drawing.Color.Black;
            this.tcConnection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.tcConnection.BackColor = System.Drawing.Color.Black;
            this.tcConnection.BorderColor = System.Drawing.Color.Black;
            this.tcConnection.Controls.Add(this.tpSerial);
            this.tcConnection.Controls.Add(this.tpIP);
            this.tcConnection.Controls.Add(this.tpEmail);
            this.tcConnection.Controls.Add(this.tpNSH);
            this.tcConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tcConnection.ForeColor = System.Drawing.Color.SteelBlue;
            this.tcConnection.HighlightColor = System.Drawing.Color.SteelBlue;
            this.tcConnection.ImageIndex = -1;
            this.tcConnection.ImageList = null;
            this.tcConnection.InactiveColor = System.Drawing.Color.Black;
            this.tcConnection.Location = new System.Drawing.Point(0, 0);
            this.tcConnection.Name = "tcConnection";
            this.tcConnection.ScrollButtonStyle = Ixmebex.UIControls.NavScrollButtonStyle.MultiLine;
            this.tcConnection.SelectedIndex = 0;
            this.tcConnection.SelectedTab = this.tpSerial;
            this.tcConnection.ShadowColor = System.Drawing.Color.DimGray;
            this.tcConnection.Size = new System.Drawing.Size(327, 196);
            this.tcConnection.TabDock = System.Windows.Forms.DockStyle.Top;
            this.tcConnection.TabDrawer = this.tabDrawerRounded;
            this.tcConnection.TabFont = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tcConnection.TabIndex = 8;
            // 
            // tpSerial
            // 
            this.tpSerial.BackColor = System.Drawing.Color.Black;
            this.tpSerial.Controls.Add(this.m_btnRefresh);
            this.tpSerial.Controls.Add(this.cmbPortList);
            this.tpSerial.Controls.Add(this.lblStopBits);
            this.tpSerial.Controls.Add(this.cmbStop);
            this.tpSerial.Controls.Add(this.lblParity);
            this.tpSerial.Controls.Add(this.cmbParity);
            this.tpSerial.Controls.Add(this.lblDataBits);
            this.tpSerial.Controls.Add(this.cmbDataBits);
            this.tpSerial.Controls.Add(this.cmbBaud);
            this.tpSerial.Controls.Add(this.lblBaud);
            this.tpSerial.Controls.Add(this.label2);
            this.tpSerial.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpSerial.ImageIndex = -1;
            this.tpSerial.Location = new System.Drawing.Point(4, 36);
            this.tpSerial.Name = "tpSerial";
            this.tpSerial.Padding = new System.Windows.Forms.Padding(3);
            this.tpSerial.Size = new System.Drawing.Size(319, 156);
            this.tpSerial.TabIndex = 0;
            this.tpSerial.Text = "Serial";
            // 
            // m_btnRefresh
            // 
            this.m_btnRefresh.BackColor = System.Drawing.Color.Transparent;
            this.m_btnRefresh.BorderWidth = 2;
            this.m_btnRefresh.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.m_btnRefresh.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.m_btnRefresh.Checked = false;
            this.m_btnRefresh.DialogResult = System.Windows.Forms.DialogResult.None;
            this.m_btnRefresh.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.m_btnRefresh.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_btnRefresh.HideImageWhenDisabled = false;
            this.m_btnRefresh.HorizontalImageOverlapWithText = 0;
            this.m_btnRefresh.Image = null;
            this.m_btnRefresh.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnRefresh.InsideBorderMargin = 2;
            this.m_btnRefresh.Label = "Refresh";
            this.m_btnRefresh.Location = new System.Drawing.Point(223, 42);
            this.m_btnRefresh.Margin = new System.Windows.Forms.Padding(1);
            this.m_btnRefresh.Name = "m_btnRefresh";
            this.m_btnRefresh.PressShift = 2;
            this.m_btnRefresh.Size = new System.Drawing.Size(78, 35);
            this.m_btnRefresh.TabIndex = 10;
            this.m_btnRefresh.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_btnRefresh.Toggle = false;
            this.m_btnRefresh.UseButtonPressedBorderColour = true;
            this.m_btnRefresh.VerticalTextShift = 0;
            this.m_btnRefresh.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.m_btnRefresh_Click);
            // 
            // cmbPortList
            // 
            this.cmbPortList.AllowKeyboardInput = true;
            this.cmbPortList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbPortList.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.cmbPortList.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.cmbPortList.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cmbPortList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPortList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbPortList.FormattingEnabled = false;
            this.cmbPortList.HasBorder = true;
            this.cmbPortList.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.cmbPortList.HighlightForeColor = System.Drawing.Color.Black;
            this.cmbPortList.HighlightOnUserModify = true;
            this.cmbPortList.Location = new System.Drawing.Point(104, 8);
            this.cmbPortList.Margin = new System.Windows.Forms.Padding(5);
            this.cmbPortList.Name = "cmbPortList";
            this.cmbPortList.SelectedIndex = -1;
            this.cmbPortList.SelectedItem = null;
            this.cmbPortList.SelectedItemTag = null;
            this.cmbPortList.Size = new System.Drawing.Size(197, 28);
            this.cmbPortList.TabIndex = 0;
            this.cmbPortList.UserModified = false;
            this.cmbPortList.Validate = true;
            this.cmbPortList.Child = null;
            // 
            // lblStopBits
            // 
            this.lblStopBits.AutoSize = true;
            this.lblStopBits.BackColor = System.Drawing.Color.Black;
            this.lblStopBits.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblStopBits.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblStopBits.Location = new System.Drawing.Point(20, 121);
            this.lblStopBits.Name = "lblStopBits";
            this.lblStopBits.Size = new System.Drawing.Size(78, 20);
            this.lblStopBits.TabIndex = 9;
            this.lblStopBits.Text = "Stop Bits:";
            // 
            // cmbStop
            // 
            this.cmbStop.AllowKeyboardInput = true;
            this.cmbStop.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.cmbStop.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.cmbStop.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cmbStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbStop.FormattingEnabled = false;
            this.cmbStop.HasBorder = true;
            this.cmbStop.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.cmbStop.HighlightForeColor = System.Drawing.Color.Black;
            this.cmbStop.HighlightOnUserModify = true;
            this.cmbStop.Location = new System.Drawing.Point(104, 118);
            this.cmbStop.Margin = new System.Windows.Forms.Padding(5);
            this.cmbStop.Name = "cmbStop";
            this.cmbStop.SelectedIndex = -1;
            this.cmbStop.SelectedItem = null;
            this.cmbStop.SelectedItemTag = null;
            this.cmbStop.Size = new System.Drawing.Size(98, 28);
            this.cmbStop.TabIndex = 8;
            this.cmbStop.UserModified = false;
            this.cmbStop.Validate = true;
            this.cmbStop.Child = null;
            // 
            // lblParity
            // 
            this.lblParity.AutoSize = true;
            this.lblParity.BackColor = System.Drawing.Color.Black;
            this.lblParity.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblParity.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblParity.Location = new System.Drawing.Point(46, 94);
            this.lblParity.Name = "lblParity";
            this.lblParity.Size = new System.Drawing.Size(52, 20);
            this.lblParity.TabIndex = 7;
            this.lblParity.Text = "Parity:";
            // 
            // cmbParity
            // 
            this.cmbParity.AllowKeyboardInput = true;
            this.cmbParity.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.cmbParity.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.cmbParity.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cmbParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbParity.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbParity.FormattingEnabled = false;
            this.cmbParity.HasBorder = true;
            this.cmbParity.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.cmbParity.HighlightForeColor = System.Drawing.Color.Black;
            this.cmbParity.HighlightOnUserModify = true;
            this.cmbParity.Location = new System.Drawing.Point(104, 91);
            this.cmbParity.Margin = new System.Windows.Forms.Padding(5);
            this.cmbParity.Name = "cmbParity";
            this.cmbParity.SelectedIndex = -1;
            this.cmbParity.SelectedItem = null;
            this.cmbParity.SelectedItemTag = null;
            this.cmbParity.Size = new System.Drawing.Size(98, 28);
            this.cmbParity.TabIndex = 6;
            this.cmbParity.UserModified = false;
            this.cmbParity.Validate = true;
            this.cmbParity.Child = null;
            // 
            // lblDataBits
            // 
            this.lblDataBits.AutoSize = true;
            this.lblDataBits.BackColor = System.Drawing.Color.Black;
            this.lblDataBits.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblDataBits.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblDataBits.Location = new System.Drawing.Point(19, 67);
            this.lblDataBits.Name = "lblDataBits";
            this.lblDataBits.Size = new System.Drawing.Size(79, 20);
            this.lblDataBits.TabIndex = 5;
            this.lblDataBits.Text = "Data Bits:";
            // 
            // cmbDataBits
            // 
            this.cmbDataBits.AllowKeyboardInput = true;
            this.cmbDataBits.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.cmbDataBits.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.cmbDataBits.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cmbDataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataBits.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbDataBits.FormattingEnabled = false;
            this.cmbDataBits.HasBorder = true;
            this.cmbDataBits.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.cmbDataBits.HighlightForeColor = System.Drawing.Color.Black;
            this.cmbDataBits.HighlightOnUserModify = true;
            this.cmbDataBits.Location = new System.Drawing.Point(104, 64);
            this.cmbDataBits.Margin = new System.Windows.Forms.Padding(5);
            this.cmbDataBits.Name = "cmbDataBits";
            this.cmbDataBits.SelectedIndex = -1;
            this.cmbDataBits.SelectedItem = null;
            this.cmbDataBits.SelectedItemTag = null;
            this.cmbDataBits.Size = new System.Drawing.Size(98, 28);
            this.cmbDataBits.TabIndex = 4;
            this.cmbDataBits.UserModified = false;
            this.cmbDataBits.Validate = true;
            this.cmbDataBits.Child = null;
            // 
            // cmbBaud
            // 
            this.cmbBaud.AllowKeyboardInput = true;
            this.cmbBaud.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.cmbBaud.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.cmbBaud.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cmbBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBaud.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbBaud.FormattingEnabled = false;
            this.cmbBaud.HasBorder = true;
            this.cmbBaud.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.cmbBaud.HighlightForeColor = System.Drawing.Color.Black;
            this.cmbBaud.HighlightOnUserModify = true;
            this.cmbBaud.Location = new System.Drawing.Point(104, 37);
            this.cmbBaud.Margin = new System.Windows.Forms.Padding(5);
            this.cmbBaud.Name = "cmbBaud";
            this.cmbBaud.SelectedIndex = -1;
            this.cmbBaud.SelectedItem = null;
            this.cmbBaud.SelectedItemTag = null;
            this.cmbBaud.Size = new System.Drawing.Size(98, 28);
            this.cmbBaud.TabIndex = 3;
            this.cmbBaud.UserModified = false;
            this.cmbBaud.Validate = true;
            this.cmbBaud.Child = null;
            // 
            // lblBaud
            // 
            this.lblBaud.AutoSize = true;
            this.lblBaud.BackColor = System.Drawing.Color.Black;
            this.lblBaud.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblBaud.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblBaud.Location = new System.Drawing.Point(8, 40);
            this.lblBaud.Name = "lblBaud";
            this.lblBaud.Size = new System.Drawing.Size(90, 20);
            this.lblBaud.TabIndex = 2;
            this.lblBaud.Text = "Baud Rate:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Black;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.label2.ForeColor = System.Drawing.Color.SteelBlue;
            this.label2.Location = new System.Drawing.Point(6, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 20);
            this.label2.TabIndex = 1;
            this.label2.Text = "Comm Port:";
            // 
            // tpIP
            // 
            this.tpIP.Controls.Add(this.m_lblIPv4Warning);
            this.tpIP.Controls.Add(this.label1);
            this.tpIP.Controls.Add(this.label3);
            this.tpIP.Controls.Add(this.tbSocketId);
            this.tpIP.Controls.Add(this.tbIpAddress);
            this.tpIP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpIP.ForeColor = System.Drawing.Color.SteelBlue;
            this.tpIP.ImageIndex = -1;
            this.tpIP.Location = new System.Drawing.Point(4, 36);
            this.tpIP.Name = "tpIP";
            this.tpIP.Padding = new System.Windows.Forms.Padding(3);
            this.tpIP.Size = new System.Drawing.Size(319, 156);
            this.tpIP.TabIndex = 1;
            this.tpIP.Text = "IP";
            // 
            // m_lblIPv4Warning
            // 
            this.m_lblIPv4Warning.AutoSize = true;
            this.m_lblIPv4Warning.BackColor = System.Drawing.Color.Black;
            this.m_lblIPv4Warning.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.m_lblIPv4Warning.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_lblIPv4Warning.Location = new System.Drawing.Point(16, 90);
            this.m_lblIPv4Warning.Name = "m_lblIPv4Warning";
            this.m_lblIPv4Warning.Size = new System.Drawing.Size(269, 20);
            this.m_lblIPv4Warning.TabIndex = 6;
            this.m_lblIPv4Warning.Text = "Host name or IPv4 Address required.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Black;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.label1.ForeColor = System.Drawing.Color.SteelBlue;
            this.label1.Location = new System.Drawing.Point(6, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "IP Address:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Black;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.label3.ForeColor = System.Drawing.Color.SteelBlue;
            this.label3.Location = new System.Drawing.Point(16, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(81, 20);
            this.label3.TabIndex = 2;
            this.label3.Text = "Socket Id:";
            // 
            // tbSocketId
            // 
            this.tbSocketId.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbSocketId.BackColor = System.Drawing.Color.Black;
            this.tbSocketId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbSocketId.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbSocketId.ForeColor = System.Drawing.Color.LightBlue;
            this.tbSocketId.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbSocketId.HighlightForeColor = System.Drawing.Color.Black;
            this.tbSocketId.HighlightOnUserModify = true;
            this.tbSocketId.Location = new System.Drawing.Point(105, 45);
            this.tbSocketId.Margin = new System.Windows.Forms.Padding(5);
            this.tbSocketId.MultilineSupportsEnter = false;
            this.tbSocketId.Name = "tbSocketId";
            this.tbSocketId.Size = new System.Drawing.Size(64, 26);
            this.tbSocketId.TabIndex = 5;
            this.tbSocketId.UserModified = false;
            // 
            // tbIpAddress
            // 
            this.tbIpAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbIpAddress.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbIpAddress.BackColor = System.Drawing.Color.Black;
            this.tbIpAddress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbIpAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbIpAddress.ForeColor = System.Drawing.Color.LightBlue;
            this.tbIpAddress.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbIpAddress.HighlightForeColor = System.Drawing.Color.Black;
            this.tbIpAddress.HighlightOnUserModify = true;
            this.tbIpAddress.Location = new System.Drawing.Point(105, 9);
            this.tbIpAddress.Margin = new System.Windows.Forms.Padding(5);
            this.tbIpAddress.MultilineSupportsEnter = false;
            this.tbIpAddress.Name = "tbIpAddress";
            this.tbIpAddress.Size = new System.Drawing.Size(210, 26);
            this.tbIpAddress.TabIndex = 4;
            this.tbIpAddress.UserModified = false;
            // 
            // tpEmail
            // 
            this.tpEmail.Controls.Add(this.tbEmail);
            this.tpEmail.Controls.Add(this.label5);
            this.tpEmail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpEmail.ImageIndex = -1;
            this.tpEmail.Location = new System.Drawing.Point(4, 36);
            this.tpEmail.Name = "tpEmail";
            this.tpEmail.Padding = new System.Windows.Forms.Padding(3);
            this.tpEmail.Size = new System.Drawing.Size(252, 156);
            this.tpEmail.TabIndex = 2;
            this.tpEmail.Text = "Email";
            // 
            // tbEmail
            // 
            this.tbEmail.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbEmail.BackColor = System.Drawing.Color.Black;
            this.tbEmail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbEmail.ForeColor = System.Drawing.Color.LightBlue;
            this.tbEmail.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbEmail.HighlightForeColor = System.Drawing.Color.Black;
            this.tbEmail.HighlightOnUserModify = true;
            this.tbEmail.Location = new System.Drawing.Point(8, 40);
            this.tbEmail.Margin = new System.Windows.Forms.Padding(5);
            this.tbEmail.MultilineSupportsEnter = false;
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.Size = new System.Drawing.Size(236, 26);
            this.tbEmail.TabIndex = 1;
            this.tbEmail.UserModified = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Black;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.label5.ForeColor = System.Drawing.Color.SteelBlue;
            this.label5.Location = new System.Drawing.Point(8, 15);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(115, 20);
            this.label5.TabIndex = 0;
            this.label5.Text = "Email Address:";
            // 
            // tpNSH
            // 
            this.tpNSH.Controls.Add(this.btnRefresh);
            this.tpNSH.Controls.Add(this.cmbNshPorts);
            this.tpNSH.Controls.Add(this.standardLabel1);
            this.tpNSH.Controls.Add(this.lblNshIP);
            this.tpNSH.Controls.Add(this.tbNshIP);
            this.tpNSH.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpNSH.ImageIndex = -1;
            this.tpNSH.Location = new System.Drawing.Point(4, 36);
            this.tpNSH.Name = "tpNSH";
            this.tpNSH.Size = new System.Drawing.Size(319, 156);
            this.tpNSH.TabIndex = 3;
            this.tpNSH.Text = "NSH";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.BackColor = System.Drawing.Color.Transparent;
            this.btnRefresh.BorderWidth = 2;
            this.btnRefresh.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnRefresh.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnRefresh.Checked = false;
            this.btnRefresh.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnRefresh.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.btnRefresh.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnRefresh.HideImageWhenDisabled = false;
            this.btnRefresh.HorizontalImageOverlapWithText = 0;
            this.btnRefresh.Image = null;
            this.btnRefresh.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRefresh.InsideBorderMargin = 2;
            this.btnRefresh.Label = "Refresh";
            this.btnRefresh.Location = new System.Drawing.Point(227, 40);
            this.btnRefresh.Margin = new System.Windows.Forms.Padding(1);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.PressShift = 2;
            this.btnRefresh.Size = new System.Drawing.Size(85, 35);
            this.btnRefresh.TabIndex = 9;
            this.btnRefresh.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRefresh.Toggle = false;
            this.btnRefresh.UseButtonPressedBorderColour = true;
            this.btnRefresh.VerticalTextShift = 0;
            this.btnRefresh.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnRefresh_Click);
            // 
            // cmbNshPorts
            // 
            this.cmbNshPorts.AllowKeyboardInput = true;
            this.cmbNshPorts.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.cmbNshPorts.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.cmbNshPorts.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cmbNshPorts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNshPorts.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbNshPorts.FormattingEnabled = false;
            this.cmbNshPorts.HasBorder = true;
            this.cmbNshPorts.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.cmbNshPorts.HighlightForeColor = System.Drawing.Color.Black;
            this.cmbNshPorts.HighlightOnUserModify = true;
            this.cmbNshPorts.Location = new System.Drawing.Point(102, 44);
            this.cmbNshPorts.Margin = new System.Windows.Forms.Padding(5);
            this.cmbNshPorts.Name = "cmbNshPorts";
            this.cmbNshPorts.SelectedIndex = -1;
            this.cmbNshPorts.SelectedItem = null;
            this.cmbNshPorts.SelectedItemTag = null;
            this.cmbNshPorts.Size = new System.Drawing.Size(100, 28);
            this.cmbNshPorts.TabIndex = 7;
            this.cmbNshPorts.UserModified = false;
            this.cmbNshPorts.Validate = true;
            this.cmbNshPorts.Child = null;
            // 
            // standardLabel1
            // 
            this.standardLabel1.AutoSize = true;
            this.standardLabel1.BackColor = System.Drawing.Color.Black;
            this.standardLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.standardLabel1.ForeColor = System.Drawing.Color.SteelBlue;
            this.standardLabel1.Location = new System.Drawing.Point(4, 49);
            this.standardLabel1.Name = "standardLabel1";
            this.standardLabel1.Size = new System.Drawing.Size(92, 20);
            this.standardLabel1.TabIndex = 8;
            this.standardLabel1.Text = "Comm Port:";
            // 
            // lblNshIP
            // 
            this.lblNshIP.AutoSize = true;
            this.lblNshIP.BackColor = System.Drawing.Color.Black;
            this.lblNshIP.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblNshIP.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblNshIP.Location = new System.Drawing.Point(3, 11);
            this.lblNshIP.Name = "lblNshIP";
            this.lblNshIP.Size = new System.Drawing.Size(91, 20);
            this.lblNshIP.TabIndex = 5;
            this.lblNshIP.Text = "IP Address:";
            // 
            // tbNshIP
            // 
            this.tbNshIP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbNshIP.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbNshIP.BackColor = System.Drawing.Color.Black;
            this.tbNshIP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbNshIP.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbNshIP.ForeColor = System.Drawing.Color.LightBlue;
            this.tbNshIP.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbNshIP.HighlightForeColor = System.Drawing.Color.Black;
            this.tbNshIP.HighlightOnUserModify = true;
            this.tbNshIP.Location = new System.Drawing.Point(102, 8);
            this.tbNshIP.Margin = new System.Windows.Forms.Padding(5);
            this.tbNshIP.MultilineSupportsEnter = false;
            this.tbNshIP.Name = "tbNshIP";
            this.tbNshIP.Size = new System.Drawing.Size(210, 26);
            this.tbNshIP.TabIndex = 6;
            this.tbNshIP.UserModified = false;
            // 
            // btnConnect
            // 
            this.btnConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnConnect.BackColor = System.Drawing.Color.Transparent;
            this.btnConnect.BorderWidth = 2;
            this.btnConnect.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnConnect.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnConnect.Checked = false;
            this.btnConnect.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnConnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.btnConnect.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnConnect.HideImageWhenDisabled = false;
            this.btnConnect.HorizontalImageOverlapWithText = 0;
            this.btnConnect.Image = null;
            this.btnConnect.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnConnect.InsideBorderMargin = 2;
            this.btnConnect.Label = "Connect";
            this.btnConnect.Location = new System.Drawing.Point(244, 202);
            this.btnConnect.Margin = new System.Windows.Forms.Padding(1);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.PressShift = 2;
            this.btnConnect.Size = new System.Drawing.Size(85, 35);
            this.btnConnect.TabIndex = 7;
            this.btnConnect.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnConnect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnConnect.Toggle = false;
            this.btnConnect.UseButtonPressedBorderColour = true;
            this.btnConnect.VerticalTextShift = 0;
            this.btnConnect.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnConnect_Click);
            // 
            // pbConnectionState
            // 
            this.pbConnectionState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pbConnectionState.Image = ((System.Drawing.Image)(resources.GetObject("pbConnectionState.Image")));
            this.pbConnectionState.InitialImage = ((System.Drawing.Image)(resources.GetObject("pbConnectionState.InitialImage")));
            this.pbConnectionState.Location = new System.Drawing.Point(4, 202);
            this.pbConnectionState.Name = "pbConnectionState";
            this.pbConnectionState.Size = new System.Drawing.Size(32, 32);
            this.pbConnectionState.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbConnectionState.TabIndex = 10;
            this.pbConnectionState.TabStop = false;
            this.pbConnectionState.Visible = false;
            // 
            // ilConnectionStates
            // 
            this.ilConnectionStates.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilConnectionStates.ImageStream")));
            this.ilConnectionStates.TransparentColor = System.Drawing.Color.Transparent;
            this.ilConnectionStates.Images.SetKeyName(0, "red.ico");
            this.ilConnectionStates.Images.SetKeyName(1, "amber.ico");
            this.ilConnectionStates.Images.SetKeyName(2, "green.ico");
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblStatus.BackColor = System.Drawing.Color.Black;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblStatus.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblStatus.Location = new System.Drawing.Point(51, 217);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(87, 17);
            this.lblStatus.TabIndex = 11;
            // 
            // ucPortConfig
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.pbConnectionState);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.tcConnection);
            this.ForeColor = System.Drawing.Color.SteelBlue;
            this.MinimumSize = new System.Drawing.Size(263, 238);
            this.Name = "ucPortConfig";
            this.Size = new System.Drawing.Size(330, 238);
            this.Load += new System.EventHandler(this.ucPortConfig_Load);
            this.Leave += new System.EventHandler(this.ucPortConfig_Leave);
            this.tcConnection.ResumeLayout(false);
            this.tpSerial.ResumeLayout(false);
            this.tpSerial.PerformLayout();
            this.tpIP.ResumeLayout(false);
            this.tpIP.PerformLayout();
            this.tpEmail.ResumeLayout(false);
            this.tpEmail.PerformLayout();
            this.tpNSH.ResumeLayout(false);
            this.tpNSH.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbConnectionState)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private UIControls.NavTabControl tcConnection;
        private UIControls.NavTabPage tpSerial;
        private Ixmebex.WpfControls.WpfValidatingComboBoxHost cmbBaud;
        private Ixmebex.UIControls.StandardLabel lblBaud;
        private Ixmebex.UIControls.StandardLabel label2;
        private Ixmebex.WpfControls.WpfValidatingComboBoxHost cmbPortList;
        private Ixmebex.UIControls.NavTabPage tpIP;
        private Ixmebex.UIControls.StandardLabel label1;
        private Ixmebex.UIControls.StandardLabel label3;
        private Ixmebex.UIControls.StandardTextBox tbSocketId;
        private Ixmebex.UIControls.StandardTextBox tbIpAddress;
        private Ixmebex.UIControls.StandardLabel lblStopBits;
        private Ixmebex.WpfControls.WpfValidatingComboBoxHost cmbStop;
        private Ixmebex.UIControls.StandardLabel lblParity;
        private Ixmebex.WpfControls.WpfValidatingComboBoxHost cmbParity;
        private Ixmebex.UIControls.StandardLabel lblDataBits;
        private Ixmebex.WpfControls.WpfValidatingComboBoxHost cmbDataBits;
        private Ixmebex.UIControls.StandardButton btnConnect;
        private System.Windows.Forms.PictureBox pbConnectionState;
        private System.Windows.Forms.ImageList ilConnectionStates;
        private Ixmebex.UIControls.StandardLabel lblStatus;
        private Ixmebex.UIControls.NavTabPage tpEmail;
        private Ixmebex.UIControls.StandardTextBox tbEmail;
        private Ixmebex.UIControls.StandardLabel label5;
        private Ixmebex.UIControls.RoundedTabDrawer tabDrawerRounded;
        private Ixmebex.UIControls.NavTabPage tpNSH;
        private Ixmebex.WpfControls.WpfValidatingComboBoxHost cmbNshPorts;
        private Ixmebex.UIControls.StandardLabel standardLabel1;
        private Ixmebex.UIControls.StandardLabel lblNshIP;
        private Ixmebex.UIControls.StandardTextBox tbNshIP;
        private Ixmebex.UIControls.StandardButton btnRefresh;
        private Ixmebex.UIControls.StandardLabel m_lblIPv4Warning;
        private UIControls.StandardButton m_btnRefresh;


    }
}
