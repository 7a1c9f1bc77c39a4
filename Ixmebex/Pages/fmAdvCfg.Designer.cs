namespace Ixmebex.Pages
{
    partial class fmAdvCfg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ixmebex.Pages.fmAdvCfg));
            this.tcAdvanced = new Ixmebex.UIControls.NavTabControl();
            this.tpLogging = new Ixmebex.UIControls.NavTabPage();
            this.ucLogging1 = new Ixmebex.Pages.ucLogging();
            this.tpSensors = new Ixmebex.UIControls.NavTabPage();
            this.tpAcoustics = new Ixmebex.UIControls.NavTabPage();
            this.btnUpdate = new Ixmebex.UIControls.StandardButton();
            this.btnSend = new Ixmebex.UIControls.StandardButton();
            this.btnRetrieve = new Ixmebex.UIControls.StandardButton();
            this.ucAcoustic1 = new Ixmebex.Commands6G.ucAcoustic();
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
            this.tcAdvanced.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            this.tcAdvanced.Controls.Add(this.tpLogging);
            this.tcAdvanced.Controls.Add(this.tpSensors);
            this.tcAdvanced.Controls.Add(this.tpAcoustics);
            this.tcAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tcAdvanced.ForeColor = System.Drawing.Color.SteelBlue;
            this.tcAdvanced.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.tcAdvanced.ImageIndex = -1;
            this.tcAdvanced.ImageList = null;
            this.tcAdvanced.InactiveColor = System.Drawing.Color.Black;
            this.tcAdvanced.Location = new System.Drawing.Point(3, 3);
            this.tcAdvanced.Name = "tcAdvanced";
            this.tcAdvanced.ScrollButtonStyle = Ixmebex.UIControls.NavScrollButtonStyle.AllButtons;
            this.tcAdvanced.SelectedIndex = 0;
            this.tcAdvanced.SelectedTab = this.tpLogging;
            this.tcAdvanced.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.tcAdvanced.Size = new System.Drawing.Size(605, 461);
            this.tcAdvanced.TabDock = System.Windows.Forms.DockStyle.Top;
            this.tcAdvanced.TabDrawer = this.tabDrawerRounded1;
            this.tcAdvanced.TabFont = new System.Drawing.Font("Microsoft Sans Serif", 12F);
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
            this.ucLogging1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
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
            this.tpSensors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpSensors.ImageIndex = -1;
            this.tpSensors.Location = new System.Drawing.Point(4, 36);
            this.tpSensors.Name = "tpSensors";
            this.tpSensors.Padding = new System.Windows.Forms.Padding(3);
            this.tpSensors.Size = new System.Drawing.Size(597, 421);
            this.tpSensors.TabIndex = 1;
            this.tpSensors.Text = "Sensors";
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
            this.btnUpdate.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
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
            this.btnSend.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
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
            this.btnRetrieve.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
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
            this.ucAcoustic1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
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
            this.ucAcoustic1.TransceiverType = Ixmebex.Commands6G.eTransceiver.Master;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.BorderWidth = 2;
            this.btnCancel.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnCancel.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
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
            this.btnOk.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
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

        #endregion
        private Ixmebex.UIControls.NavTabControl tcAdvanced;
        private Ixmebex.UIControls.NavTabPage tpLogging;
        private ucLogging ucLogging1;
        private Ixmebex.UIControls.NavTabPage tpSensors;
        private Ixmebex.UIControls.NavTabPage tpAcoustics;
        private Ixmebex.UIControls.StandardButton btnCancel;
        private Ixmebex.UIControls.StandardButton btnOk;
        private Ixmebex.Commands6G.ucAcoustic ucAcoustic1;
        private Ixmebex.UIControls.StandardButton btnSend;
        private Ixmebex.UIControls.StandardButton btnRetrieve;
        private Ixmebex.UIControls.StandardButton btnUpdate;
        private Ixmebex.UIControls.RoundedTabDrawer tabDrawerRounded1;

    }
}
