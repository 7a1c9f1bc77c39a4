namespace Ixmebex.CommsLib6G
{
    partial class fmComms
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmComms));
            this.btnCancel = new Ixmebex.UIControls.StandardButton();
            this.btnOK = new Ixmebex.UIControls.StandardButton();
            this.ucPc = new Ixmebex.NshApi.ucPortConfig();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.BorderWidth = 2;
            this.btnCancel.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnCancel.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnCancel.Checked = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.btnCancel.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnCancel.HideImageWhenDisabled = false;
            this.btnCancel.HorizontalImageOverlapWithText = 0;
            this.btnCancel.Image = null;
            this.btnCancel.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancel.InsideBorderMargin = 2;
            this.btnCancel.Label = "Cancel";
            this.btnCancel.Location = new System.Drawing.Point(266, 331);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PressShift = 2;
            this.btnCancel.Size = new System.Drawing.Size(106, 43);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancel.Toggle = false;
            this.btnCancel.UseButtonPressedBorderColour = true;
            this.btnCancel.VerticalTextShift = 0;
            this.btnCancel.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.BorderWidth = 2;
            this.btnOK.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnOK.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnOK.Checked = false;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnOK.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnOK.HideImageWhenDisabled = false;
            this.btnOK.HorizontalImageOverlapWithText = 0;
            this.btnOK.Image = null;
            this.btnOK.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOK.InsideBorderMargin = 2;
            this.btnOK.Label = "OK";
            this.btnOK.Location = new System.Drawing.Point(150, 331);
            this.btnOK.Margin = new System.Windows.Forms.Padding(2);
            this.btnOK.Name = "btnOK";
            this.btnOK.PressShift = 2;
            this.btnOK.Size = new System.Drawing.Size(106, 43);
            this.btnOK.TabIndex = 1;
            this.btnOK.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOK.Toggle = false;
            this.btnOK.UseButtonPressedBorderColour = true;
            this.btnOK.VerticalTextShift = 0;
            this.btnOK.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnOK_Click);
            // 
            // ucPc
            // 
            this.ucPc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucPc.BackColor = System.Drawing.Color.Black;
            this.ucPc.BaseFormat = Ixmebex.HubComms.StreamFormat.Plain;
            this.ucPc.BaudId = 3;
            this.ucPc.bNsh = false;
            this.ucPc.bShowEmail = false;
            this.ucPc.Connection = null;
            this.ucPc.DataBitsId = 1;
            this.ucPc.DefaultIpAddress = "";
            this.ucPc.DefaultSocket = 4000;
            this.ucPc.EnableBaud = true;
            this.ucPc.ForeColor = System.Drawing.Color.SteelBlue;
            this.ucPc.Location = new System.Drawing.Point(3, 2);
            this.ucPc.MinimumSize = new System.Drawing.Size(236, 199);
            this.ucPc.Name = "ucPc";
            this.ucPc.ParityId = 0;
            this.ucPc.sEmail = "";
            this.ucPc.SerialId = 0;
            this.ucPc.ShowAdvanced = false;
            this.ucPc.ShowConnection = false;
            this.ucPc.ShowFullSerial = false;
            this.ucPc.ShowNsh = false;
            this.ucPc.sIpAddress = "";
            this.ucPc.Size = new System.Drawing.Size(390, 308);
            this.ucPc.sSocket = "";
            this.ucPc.StartingTab = 0;
            this.ucPc.StopBits = 1;
            this.ucPc.TabIndex = 0;
            // 
            // fmComms
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(395, 386);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.ucPc);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(408, 408);
            this.Name = "fmComms";
            this.ShowIcon = false;
            this.Text = "Communications To Node";
            this.Load += new System.EventHandler(this.fmComms_Load);
            this.ResumeLayout(false);

        }

        #endregion


        private Ixmebex.NshApi.ucPortConfig ucPc;
        private Ixmebex.UIControls.StandardButton btnCancel;
        private Ixmebex.UIControls.StandardButton btnOK;
    }
}
