namespace Ixmebex.Pages
{
    partial class ucTcvr
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucTcvr));
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label1 = new Ixmebex.UIControls.StandardLabel();
            this.tbDepth = new Ixmebex.UIControls.StandardTextBox();
            this.btnTestLink = new Ixmebex.UIControls.StandardButton();
            this.btnAdvanced = new Ixmebex.UIControls.StandardButton();
            this.ucDiagTcvr = new Ixmebex.UIControls.DiagLights();
            this.ucBeacon = new Ixmebex.UIControls.DiagLights();
            this.gbRange = new Ixmebex.UIControls.StandardGroupBox();
            this.m_btnTrack = new Ixmebex.UIControls.StandardButton();
            this.tbRange = new Ixmebex.UIControls.StandardTextBox();
            this.btnPing = new Ixmebex.UIControls.StandardButton();
            this.gbRelease = new Ixmebex.UIControls.StandardGroupBox();
            this.lblArming = new Ixmebex.UIControls.StandardLabel();
            this.btnJiggle = new Ixmebex.UIControls.StandardButton();
            this.btnStatus = new Ixmebex.UIControls.StandardButton();
            this.tbStatus = new Ixmebex.UIControls.StandardTextBox();
            this.tbAction = new Ixmebex.UIControls.StandardTextBox();
            this.btnRelease = new Ixmebex.UIControls.StandardButton();
            this.btnArm = new Ixmebex.UIControls.StandardButton();
            this.gbSound = new Ixmebex.UIControls.StandardGroupBox();
            this.label2 = new Ixmebex.UIControls.StandardLabel();
            this.nudSoundSpeed = new Ixmebex.UIControls.NumericBox();
            this.btnNoisePlot = new Ixmebex.UIControls.StandardButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.m_btnScrewClose = new Ixmebex.UIControls.StandardButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.gbRange.SuspendLayout();
            this.gbRelease.SuspendLayout();
            this.gbSound.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox4
            // 
            this.pictureBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(3, 138);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(137, 138);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox4.TabIndex = 63;
            this.pictureBox4.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Black;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.SteelBlue;
            this.label1.Location = new System.Drawing.Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(135, 18);
            this.label1.TabIndex = 64;
            this.label1.Text = "Selected Depth (A):";
            // 
            // tbDepth
            // 
            this.tbDepth.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbDepth.BackColor = System.Drawing.Color.Black;
            this.tbDepth.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbDepth.ForeColor = System.Drawing.Color.LightBlue;
            this.tbDepth.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbDepth.HighlightForeColor = System.Drawing.Color.Black;
            this.tbDepth.HighlightOnUserModify = true;
            this.tbDepth.Location = new System.Drawing.Point(139, 6);
            this.tbDepth.Margin = new System.Windows.Forms.Padding(5);
            this.tbDepth.MultilineSupportsEnter = false;
            this.tbDepth.Name = "tbDepth";
            this.tbDepth.ReadOnly = true;
            this.tbDepth.Size = new System.Drawing.Size(99, 26);
            this.tbDepth.TabIndex = 65;
            this.tbDepth.TabStop = false;
            this.tbDepth.UserModified = false;
            // 
            // btnTestLink
            // 
            this.btnTestLink.BackColor = System.Drawing.Color.Transparent;
            this.btnTestLink.BorderWidth = 2;
            this.btnTestLink.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnTestLink.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnTestLink.Checked = false;
            this.btnTestLink.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnTestLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTestLink.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnTestLink.HideImageWhenDisabled = false;
            this.btnTestLink.HorizontalImageOverlapWithText = 0;
            this.btnTestLink.Image = null;
            this.btnTestLink.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnTestLink.InsideBorderMargin = 2;
            this.btnTestLink.Label = "Test Acoustic Link";
            this.btnTestLink.Location = new System.Drawing.Point(0, 44);
            this.btnTestLink.Margin = new System.Windows.Forms.Padding(1);
            this.btnTestLink.Name = "btnTestLink";
            this.btnTestLink.PressShift = 2;
            this.btnTestLink.Size = new System.Drawing.Size(115, 51);
            this.btnTestLink.TabIndex = 66;
            this.btnTestLink.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnTestLink.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTestLink.Toggle = false;
            this.btnTestLink.UseButtonPressedBorderColour = true;
            this.btnTestLink.VerticalTextShift = 0;
            this.btnTestLink.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnTestLink_Click);
            // 
            // btnAdvanced
            // 
            this.btnAdvanced.BackColor = System.Drawing.Color.Transparent;
            this.btnAdvanced.BorderWidth = 2;
            this.btnAdvanced.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnAdvanced.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnAdvanced.Checked = false;
            this.btnAdvanced.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAdvanced.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnAdvanced.HideImageWhenDisabled = false;
            this.btnAdvanced.HorizontalImageOverlapWithText = 0;
            this.btnAdvanced.Image = null;
            this.btnAdvanced.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnAdvanced.InsideBorderMargin = 2;
            this.btnAdvanced.Label = "Advanced";
            this.btnAdvanced.Location = new System.Drawing.Point(117, 44);
            this.btnAdvanced.Margin = new System.Windows.Forms.Padding(1);
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.PressShift = 2;
            this.btnAdvanced.Size = new System.Drawing.Size(115, 51);
            this.btnAdvanced.TabIndex = 67;
            this.btnAdvanced.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnAdvanced.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAdvanced.Toggle = false;
            this.btnAdvanced.UseButtonPressedBorderColour = true;
            this.btnAdvanced.VerticalTextShift = 0;
            this.btnAdvanced.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnAdvanced_Click);
            // 
            // ucDiagTcvr
            // 
            this.ucDiagTcvr.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.ucDiagTcvr.BackColor = System.Drawing.Color.Black;
            this.ucDiagTcvr.bTCVR = true;
            this.ucDiagTcvr.DBV = ((short)(0));
            this.ucDiagTcvr.ForeColor = System.Drawing.Color.SteelBlue;
            this.ucDiagTcvr.Location = new System.Drawing.Point(150, 107);
            this.ucDiagTcvr.MinimumSize = new System.Drawing.Size(202, 86);
            this.ucDiagTcvr.Name = "ucDiagTcvr";
            this.ucDiagTcvr.On = false;
            this.ucDiagTcvr.ShowText = false;
            this.ucDiagTcvr.Size = new System.Drawing.Size(230, 100);
            this.ucDiagTcvr.SNR = ((short)(0));
            this.ucDiagTcvr.TabIndex = 70;
            this.ucDiagTcvr.TabStop = false;
            this.toolTip1.SetToolTip(this.ucDiagTcvr, "Diagnostic Info");
            this.ucDiagTcvr.XC = ((short)(0));
            // 
            // ucBeacon
            // 
            this.ucBeacon.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.ucBeacon.BackColor = System.Drawing.Color.Black;
            this.ucBeacon.bTCVR = false;
            this.ucBeacon.DBV = ((short)(0));
            this.ucBeacon.ForeColor = System.Drawing.Color.SteelBlue;
            this.ucBeacon.Location = new System.Drawing.Point(150, 213);
            this.ucBeacon.MinimumSize = new System.Drawing.Size(202, 86);
            this.ucBeacon.Name = "ucBeacon";
            this.ucBeacon.On = false;
            this.ucBeacon.ShowText = false;
            this.ucBeacon.Size = new System.Drawing.Size(230, 104);
            this.ucBeacon.SNR = ((short)(0));
            this.ucBeacon.TabIndex = 71;
            this.ucBeacon.TabStop = false;
            this.toolTip1.SetToolTip(this.ucBeacon, "More Diagnostic Info");
            this.ucBeacon.XC = ((short)(0));
            // 
            // gbRange
            // 
            this.gbRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbRange.BackColor = System.Drawing.Color.Black;
            this.gbRange.Controls.Add(this.m_btnTrack);
            this.gbRange.Controls.Add(this.tbRange);
            this.gbRange.Controls.Add(this.btnPing);
            this.gbRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbRange.ForeColor = System.Drawing.Color.SteelBlue;
            this.gbRange.Location = new System.Drawing.Point(393, 7);
            this.gbRange.Name = "gbRange";
            this.gbRange.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.gbRange.Size = new System.Drawing.Size(186, 88);
            this.gbRange.TabIndex = 72;
            this.gbRange.TabStop = false;
            this.gbRange.Text = "Range Check";
            // 
            // m_btnTrack
            // 
            this.m_btnTrack.BackColor = System.Drawing.Color.Transparent;
            this.m_btnTrack.BorderWidth = 2;
            this.m_btnTrack.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.m_btnTrack.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.m_btnTrack.Checked = false;
            this.m_btnTrack.DialogResult = System.Windows.Forms.DialogResult.None;
            this.m_btnTrack.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnTrack.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_btnTrack.HideImageWhenDisabled = false;
            this.m_btnTrack.HorizontalImageOverlapWithText = 0;
            this.m_btnTrack.Image = null;
            this.m_btnTrack.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnTrack.InsideBorderMargin = 2;
            this.m_btnTrack.Label = "Track...";
            this.m_btnTrack.Location = new System.Drawing.Point(82, 20);
            this.m_btnTrack.Margin = new System.Windows.Forms.Padding(1);
            this.m_btnTrack.Name = "m_btnTrack";
            this.m_btnTrack.PressShift = 2;
            this.m_btnTrack.Size = new System.Drawing.Size(96, 33);
            this.m_btnTrack.TabIndex = 67;
            this.m_btnTrack.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnTrack.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_btnTrack.Toggle = false;
            this.m_btnTrack.UseButtonPressedBorderColour = true;
            this.m_btnTrack.VerticalTextShift = 0;
            this.m_btnTrack.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.m_btnTrack_Click);
            // 
            // tbRange
            // 
            this.tbRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbRange.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbRange.BackColor = System.Drawing.Color.Black;
            this.tbRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbRange.ForeColor = System.Drawing.Color.LightBlue;
            this.tbRange.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbRange.HighlightForeColor = System.Drawing.Color.Black;
            this.tbRange.HighlightOnUserModify = true;
            this.tbRange.Location = new System.Drawing.Point(6, 53);
            this.tbRange.Margin = new System.Windows.Forms.Padding(5);
            this.tbRange.MultilineSupportsEnter = false;
            this.tbRange.Name = "tbRange";
            this.tbRange.ReadOnly = true;
            this.tbRange.Size = new System.Drawing.Size(170, 26);
            this.tbRange.TabIndex = 66;
            this.tbRange.TabStop = false;
            this.tbRange.UserModified = false;
            // 
            // btnPing
            // 
            this.btnPing.BackColor = System.Drawing.Color.Transparent;
            this.btnPing.BorderWidth = 2;
            this.btnPing.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnPing.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnPing.Checked = false;
            this.btnPing.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnPing.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPing.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnPing.HideImageWhenDisabled = false;
            this.btnPing.HorizontalImageOverlapWithText = 0;
            this.btnPing.Image = null;
            this.btnPing.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnPing.InsideBorderMargin = 2;
            this.btnPing.Label = "Ping";
            this.btnPing.Location = new System.Drawing.Point(6, 20);
            this.btnPing.Margin = new System.Windows.Forms.Padding(1);
            this.btnPing.Name = "btnPing";
            this.btnPing.PressShift = 2;
            this.btnPing.Size = new System.Drawing.Size(74, 33);
            this.btnPing.TabIndex = 0;
            this.btnPing.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnPing.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnPing.Toggle = false;
            this.btnPing.UseButtonPressedBorderColour = true;
            this.btnPing.VerticalTextShift = 0;
            this.btnPing.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnPing_Click);
            // 
            // gbRelease
            // 
            this.gbRelease.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbRelease.BackColor = System.Drawing.Color.Black;
            this.gbRelease.Controls.Add(this.m_btnScrewClose);
            this.gbRelease.Controls.Add(this.lblArming);
            this.gbRelease.Controls.Add(this.btnJiggle);
            this.gbRelease.Controls.Add(this.btnStatus);
            this.gbRelease.Controls.Add(this.tbStatus);
            this.gbRelease.Controls.Add(this.tbAction);
            this.gbRelease.Controls.Add(this.btnRelease);
            this.gbRelease.Controls.Add(this.btnArm);
            this.gbRelease.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbRelease.ForeColor = System.Drawing.Color.SteelBlue;
            this.gbRelease.Location = new System.Drawing.Point(393, 99);
            this.gbRelease.Name = "gbRelease";
            this.gbRelease.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.gbRelease.Size = new System.Drawing.Size(186, 218);
            this.gbRelease.TabIndex = 73;
            this.gbRelease.TabStop = false;
            this.gbRelease.Text = "Release";
            this.gbRelease.Visible = false;
            // 
            // lblArming
            // 
            this.lblArming.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblArming.BackColor = System.Drawing.Color.Black;
            this.lblArming.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblArming.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblArming.Location = new System.Drawing.Point(5, 141);
            this.lblArming.Name = "lblArming";
            this.lblArming.Size = new System.Drawing.Size(174, 69);
            this.lblArming.TabIndex = 7;
            this.lblArming.Text = "label3";
            // 
            // btnJiggle
            // 
            this.btnJiggle.BackColor = System.Drawing.Color.Transparent;
            this.btnJiggle.BorderWidth = 2;
            this.btnJiggle.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnJiggle.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnJiggle.Checked = false;
            this.btnJiggle.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnJiggle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnJiggle.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnJiggle.HideImageWhenDisabled = false;
            this.btnJiggle.HorizontalImageOverlapWithText = 0;
            this.btnJiggle.Image = null;
            this.btnJiggle.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnJiggle.InsideBorderMargin = 2;
            this.btnJiggle.Label = "Jiggle";
            this.btnJiggle.Location = new System.Drawing.Point(94, 114);
            this.btnJiggle.Margin = new System.Windows.Forms.Padding(1);
            this.btnJiggle.Name = "btnJiggle";
            this.btnJiggle.PressShift = 2;
            this.btnJiggle.Size = new System.Drawing.Size(87, 36);
            this.btnJiggle.TabIndex = 6;
            this.btnJiggle.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnJiggle.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnJiggle.Toggle = false;
            this.btnJiggle.UseButtonPressedBorderColour = true;
            this.btnJiggle.VerticalTextShift = 0;
            this.btnJiggle.Visible = false;
            this.btnJiggle.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnJiggle_Click);
            // 
            // btnStatus
            // 
            this.btnStatus.BackColor = System.Drawing.Color.Transparent;
            this.btnStatus.BorderWidth = 2;
            this.btnStatus.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnStatus.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnStatus.Checked = false;
            this.btnStatus.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStatus.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnStatus.HideImageWhenDisabled = false;
            this.btnStatus.HorizontalImageOverlapWithText = 0;
            this.btnStatus.Image = null;
            this.btnStatus.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnStatus.InsideBorderMargin = 2;
            this.btnStatus.Label = "Status";
            this.btnStatus.Location = new System.Drawing.Point(94, 79);
            this.btnStatus.Margin = new System.Windows.Forms.Padding(1);
            this.btnStatus.Name = "btnStatus";
            this.btnStatus.PressShift = 2;
            this.btnStatus.Size = new System.Drawing.Size(87, 36);
            this.btnStatus.TabIndex = 5;
            this.btnStatus.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnStatus.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnStatus.Toggle = false;
            this.btnStatus.UseButtonPressedBorderColour = true;
            this.btnStatus.VerticalTextShift = 0;
            this.btnStatus.Visible = false;
            this.btnStatus.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnStatus_Click);
            // 
            // tbStatus
            // 
            this.tbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbStatus.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbStatus.BackColor = System.Drawing.Color.Black;
            this.tbStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbStatus.ForeColor = System.Drawing.Color.LightBlue;
            this.tbStatus.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbStatus.HighlightForeColor = System.Drawing.Color.Black;
            this.tbStatus.HighlightOnUserModify = true;
            this.tbStatus.Location = new System.Drawing.Point(97, 47);
            this.tbStatus.Margin = new System.Windows.Forms.Padding(5);
            this.tbStatus.MultilineSupportsEnter = false;
            this.tbStatus.Name = "tbStatus";
            this.tbStatus.ReadOnly = true;
            this.tbStatus.Size = new System.Drawing.Size(81, 26);
            this.tbStatus.TabIndex = 4;
            this.tbStatus.TabStop = false;
            this.tbStatus.UserModified = false;
            // 
            // tbAction
            // 
            this.tbAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAction.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbAction.BackColor = System.Drawing.Color.Black;
            this.tbAction.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbAction.ForeColor = System.Drawing.Color.LightBlue;
            this.tbAction.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbAction.HighlightForeColor = System.Drawing.Color.Black;
            this.tbAction.HighlightOnUserModify = true;
            this.tbAction.Location = new System.Drawing.Point(97, 20);
            this.tbAction.Margin = new System.Windows.Forms.Padding(5);
            this.tbAction.MultilineSupportsEnter = false;
            this.tbAction.Name = "tbAction";
            this.tbAction.ReadOnly = true;
            this.tbAction.Size = new System.Drawing.Size(81, 26);
            this.tbAction.TabIndex = 3;
            this.tbAction.TabStop = false;
            this.tbAction.UserModified = false;
            // 
            // btnRelease
            // 
            this.btnRelease.BackColor = System.Drawing.Color.Transparent;
            this.btnRelease.BorderWidth = 2;
            this.btnRelease.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnRelease.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnRelease.Checked = false;
            this.btnRelease.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnRelease.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRelease.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnRelease.HideImageWhenDisabled = false;
            this.btnRelease.HorizontalImageOverlapWithText = 0;
            this.btnRelease.Image = null;
            this.btnRelease.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRelease.InsideBorderMargin = 2;
            this.btnRelease.Label = "Release";
            this.btnRelease.Location = new System.Drawing.Point(6, 62);
            this.btnRelease.Margin = new System.Windows.Forms.Padding(1);
            this.btnRelease.Name = "btnRelease";
            this.btnRelease.PressShift = 2;
            this.btnRelease.Size = new System.Drawing.Size(87, 36);
            this.btnRelease.TabIndex = 1;
            this.btnRelease.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRelease.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRelease.Toggle = false;
            this.btnRelease.UseButtonPressedBorderColour = true;
            this.btnRelease.VerticalTextShift = 0;
            this.btnRelease.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnRelease_Click);
            // 
            // btnArm
            // 
            this.btnArm.BackColor = System.Drawing.Color.Transparent;
            this.btnArm.BorderWidth = 2;
            this.btnArm.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnArm.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnArm.Checked = false;
            this.btnArm.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnArm.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnArm.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnArm.HideImageWhenDisabled = false;
            this.btnArm.HorizontalImageOverlapWithText = 0;
            this.btnArm.Image = null;
            this.btnArm.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnArm.InsideBorderMargin = 2;
            this.btnArm.Label = "Arm";
            this.btnArm.Location = new System.Drawing.Point(6, 20);
            this.btnArm.Margin = new System.Windows.Forms.Padding(1);
            this.btnArm.Name = "btnArm";
            this.btnArm.PressShift = 2;
            this.btnArm.Size = new System.Drawing.Size(87, 36);
            this.btnArm.TabIndex = 0;
            this.btnArm.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnArm.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnArm.Toggle = false;
            this.btnArm.UseButtonPressedBorderColour = true;
            this.btnArm.VerticalTextShift = 0;
            this.btnArm.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnArm_Click);
            // 
            // gbSound
            // 
            this.gbSound.BackColor = System.Drawing.Color.Black;
            this.gbSound.Controls.Add(this.label2);
            this.gbSound.Controls.Add(this.nudSoundSpeed);
            this.gbSound.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbSound.ForeColor = System.Drawing.Color.SteelBlue;
            this.gbSound.Location = new System.Drawing.Point(244, 7);
            this.gbSound.Name = "gbSound";
            this.gbSound.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.gbSound.Size = new System.Drawing.Size(143, 79);
            this.gbSound.TabIndex = 74;
            this.gbSound.TabStop = false;
            this.gbSound.Text = "Sound Speed";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Black;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.SteelBlue;
            this.label2.Location = new System.Drawing.Point(103, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 18);
            this.label2.TabIndex = 1;
            this.label2.Text = "m/s";
            // 
            // nudSoundSpeed
            // 
            this.nudSoundSpeed.AllowNegative = true;
            this.nudSoundSpeed.BackColor = System.Drawing.Color.Black;
            this.nudSoundSpeed.DecimalPlaces = 2u;
            this.nudSoundSpeed.FireUACChangeEventOnUpdate = false;
            this.nudSoundSpeed.Font = new System.Drawing.Font("Arial", 12F);
            this.nudSoundSpeed.ForeColor = System.Drawing.Color.LightBlue;
            this.nudSoundSpeed.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.nudSoundSpeed.HighlightForeColor = System.Drawing.Color.Black;
            this.nudSoundSpeed.HighlightOnUserModify = true;
            this.nudSoundSpeed.Increment = 1D;
            this.nudSoundSpeed.InvalidValue = "";
            this.nudSoundSpeed.Location = new System.Drawing.Point(6, 26);
            this.nudSoundSpeed.Margin = new System.Windows.Forms.Padding(5);
            this.nudSoundSpeed.MaxValue = 1600D;
            this.nudSoundSpeed.MinValue = 1400D;
            this.nudSoundSpeed.Name = "nudSoundSpeed";
            this.nudSoundSpeed.Size = new System.Drawing.Size(89, 26);
            this.nudSoundSpeed.TabIndex = 0;
            this.nudSoundSpeed.Text = "1400.00";
            this.nudSoundSpeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudSoundSpeed.UnitType = default(Ixmebex.UIControls.UnitType);
            this.nudSoundSpeed.UnitValue = default(Ixmebex.UIControls.UnitValue);
            this.nudSoundSpeed.UserModified = false;
            this.nudSoundSpeed.Valid = true;
            this.nudSoundSpeed.Value = 1400D;
            this.nudSoundSpeed.WordWrap = false;
            this.nudSoundSpeed.UnitAwareControlChangeEvent += new Ixmebex.UIControls.UnitAwareControlChangeDelegate(this.nudSoundSpeed_ValueChanged);
            // 
            // btnNoisePlot
            // 
            this.btnNoisePlot.BackColor = System.Drawing.Color.Transparent;
            this.btnNoisePlot.BorderWidth = 2;
            this.btnNoisePlot.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnNoisePlot.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnNoisePlot.Checked = false;
            this.btnNoisePlot.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnNoisePlot.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNoisePlot.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnNoisePlot.HideImageWhenDisabled = false;
            this.btnNoisePlot.HorizontalImageOverlapWithText = 0;
            this.btnNoisePlot.Image = null;
            this.btnNoisePlot.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnNoisePlot.InsideBorderMargin = 2;
            this.btnNoisePlot.Label = "Noise Plot";
            this.btnNoisePlot.Location = new System.Drawing.Point(0, 97);
            this.btnNoisePlot.Margin = new System.Windows.Forms.Padding(1);
            this.btnNoisePlot.Name = "btnNoisePlot";
            this.btnNoisePlot.PressShift = 2;
            this.btnNoisePlot.Size = new System.Drawing.Size(115, 35);
            this.btnNoisePlot.TabIndex = 75;
            this.btnNoisePlot.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnNoisePlot.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnNoisePlot.Toggle = false;
            this.btnNoisePlot.UseButtonPressedBorderColour = true;
            this.btnNoisePlot.VerticalTextShift = 0;
            this.btnNoisePlot.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnNoisePlot_Click);
            // 
            // m_btnScrewClose
            // 
            this.m_btnScrewClose.BackColor = System.Drawing.Color.Transparent;
            this.m_btnScrewClose.BorderWidth = 2;
            this.m_btnScrewClose.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.m_btnScrewClose.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.m_btnScrewClose.Checked = false;
            this.m_btnScrewClose.DialogResult = System.Windows.Forms.DialogResult.None;
            this.m_btnScrewClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnScrewClose.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_btnScrewClose.HideImageWhenDisabled = false;
            this.m_btnScrewClose.HorizontalImageOverlapWithText = 0;
            this.m_btnScrewClose.Image = null;
            this.m_btnScrewClose.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnScrewClose.InsideBorderMargin = 2;
            this.m_btnScrewClose.Label = "Screw";
            this.m_btnScrewClose.Location = new System.Drawing.Point(6, 100);
            this.m_btnScrewClose.Margin = new System.Windows.Forms.Padding(1);
            this.m_btnScrewClose.Name = "m_btnScrewClose";
            this.m_btnScrewClose.PressShift = 2;
            this.m_btnScrewClose.Size = new System.Drawing.Size(87, 36);
            this.m_btnScrewClose.TabIndex = 8;
            this.m_btnScrewClose.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnScrewClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_btnScrewClose.Toggle = false;
            this.m_btnScrewClose.UseButtonPressedBorderColour = true;
            this.m_btnScrewClose.VerticalTextShift = 0;
            this.m_btnScrewClose.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.m_btnScrewClose_Click);
            // 
            // ucTcvr
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.btnNoisePlot);
            this.Controls.Add(this.gbSound);
            this.Controls.Add(this.gbRelease);
            this.Controls.Add(this.gbRange);
            this.Controls.Add(this.ucBeacon);
            this.Controls.Add(this.ucDiagTcvr);
            this.Controls.Add(this.btnAdvanced);
            this.Controls.Add(this.btnTestLink);
            this.Controls.Add(this.tbDepth);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox4);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(590, 320);
            this.Name = "ucTcvr";
            this.Size = new System.Drawing.Size(590, 320);
            this.Load += new System.EventHandler(this.ucTcvr_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.gbRange.ResumeLayout(false);
            this.gbRange.PerformLayout();
            this.gbRelease.ResumeLayout(false);
            this.gbRelease.PerformLayout();
            this.gbSound.ResumeLayout(false);
            this.gbSound.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox4;
        private Ixmebex.UIControls.StandardLabel label1;
        private Ixmebex.UIControls.StandardTextBox tbDepth;
        private Ixmebex.UIControls.StandardButton btnTestLink;
        private Ixmebex.UIControls.StandardButton btnAdvanced;
        private Ixmebex.UIControls.DiagLights ucDiagTcvr;
        private Ixmebex.UIControls.DiagLights ucBeacon;
        private Ixmebex.UIControls.StandardGroupBox gbRange;
        private Ixmebex.UIControls.StandardTextBox tbRange;
        private Ixmebex.UIControls.StandardButton btnPing;
        private Ixmebex.UIControls.StandardGroupBox gbRelease;
        private Ixmebex.UIControls.StandardButton btnRelease;
        private Ixmebex.UIControls.StandardButton btnArm;
        private Ixmebex.UIControls.StandardGroupBox gbSound;
        private Ixmebex.UIControls.StandardLabel label2;
        private Ixmebex.UIControls.NumericBox nudSoundSpeed;
        private Ixmebex.UIControls.StandardTextBox tbStatus;
        private Ixmebex.UIControls.StandardTextBox tbAction;
        private Ixmebex.UIControls.StandardButton btnJiggle;
        private Ixmebex.UIControls.StandardButton btnStatus;
        private Ixmebex.UIControls.StandardLabel lblArming;
        private Ixmebex.UIControls.StandardButton btnNoisePlot;
        private System.Windows.Forms.ToolTip toolTip1;
        private Ixmebex.UIControls.StandardButton m_btnTrack;
        private Ixmebex.UIControls.StandardButton m_btnScrewClose;
    }
}
