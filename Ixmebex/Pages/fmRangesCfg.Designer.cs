namespace Ixmebex.Pages
{
    partial class fmRangesCfg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmRangesCfg));
            this.lblIntro = new Ixmebex.UIControls.StandardLabel();
            this.cmbBeacons = new Ixmebex.WpfControls.WpfValidatingComboBoxHost();
            this.lblSelectNode = new Ixmebex.UIControls.StandardLabel();
            this.btnCancel = new Ixmebex.UIControls.StandardButton();
            this.btnApply = new Ixmebex.UIControls.StandardButton();
            this.btnOk = new Ixmebex.UIControls.StandardButton();
            this.ucRanges1 = new ucRanges();
            this.SuspendLayout();
            // 
            // lblIntro
            // 
            this.lblIntro.BackColor = System.Drawing.Color.Black;
            this.lblIntro.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblIntro.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIntro.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblIntro.Location = new System.Drawing.Point(0, 0);
            this.lblIntro.Name = "lblIntro";
            this.lblIntro.Size = new System.Drawing.Size(651, 62);
            this.lblIntro.TabIndex = 0;
            this.lblIntro.Text = resources.GetString("lblIntro.Text");
            // 
            // cmbBeacons
            // 
            this.cmbBeacons.AllowKeyboardInput = true;
            this.cmbBeacons.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.cmbBeacons.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.cmbBeacons.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cmbBeacons.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBeacons.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbBeacons.FormattingEnabled = false;
            this.cmbBeacons.HasBorder = true;
            this.cmbBeacons.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.cmbBeacons.HighlightForeColor = System.Drawing.Color.Black;
            this.cmbBeacons.HighlightOnUserModify = true;
            this.cmbBeacons.Location = new System.Drawing.Point(234, 66);
            this.cmbBeacons.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmbBeacons.Name = "cmbBeacons";
            this.cmbBeacons.SelectedIndex = -1;
            this.cmbBeacons.SelectedItem = null;
            this.cmbBeacons.SelectedItemTag = null;
            this.cmbBeacons.Size = new System.Drawing.Size(111, 24);
            this.cmbBeacons.TabIndex = 1;
            this.cmbBeacons.UserModified = false;
            this.cmbBeacons.SelectedIndexChanged += new System.EventHandler(this.cmbBeacons_SelectedIndexChanged);
            this.cmbBeacons.Child = null;
            // 
            // lblSelectNode
            // 
            this.lblSelectNode.AutoSize = true;
            this.lblSelectNode.BackColor = System.Drawing.Color.Black;
            this.lblSelectNode.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelectNode.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblSelectNode.Location = new System.Drawing.Point(12, 69);
            this.lblSelectNode.Name = "lblSelectNode";
            this.lblSelectNode.Size = new System.Drawing.Size(216, 18);
            this.lblSelectNode.TabIndex = 2;
            this.lblSelectNode.Text = "Transponder to Set Ranges for:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.BorderWidth = 2;
            this.btnCancel.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnCancel.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnCancel.Checked = false;
            this.btnCancel.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnCancel.HideImageWhenDisabled = false;
            this.btnCancel.HorizontalImageOverlapWithText = 0;
            this.btnCancel.Image = null;
            this.btnCancel.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancel.InsideBorderMargin = 2;
            this.btnCancel.Label = "Cancel";
            this.btnCancel.Location = new System.Drawing.Point(550, 394);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(1);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PressShift = 2;
            this.btnCancel.Size = new System.Drawing.Size(89, 47);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancel.Toggle = false;
            this.btnCancel.UseButtonPressedBorderColour = true;
            this.btnCancel.VerticalTextShift = 0;
            this.btnCancel.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnCancel_Click);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.BackColor = System.Drawing.Color.Transparent;
            this.btnApply.BorderWidth = 2;
            this.btnApply.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnApply.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnApply.Checked = false;
            this.btnApply.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnApply.HideImageWhenDisabled = false;
            this.btnApply.HorizontalImageOverlapWithText = 0;
            this.btnApply.Image = null;
            this.btnApply.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnApply.InsideBorderMargin = 2;
            this.btnApply.Label = "Apply";
            this.btnApply.Location = new System.Drawing.Point(455, 394);
            this.btnApply.Margin = new System.Windows.Forms.Padding(1);
            this.btnApply.Name = "btnApply";
            this.btnApply.PressShift = 2;
            this.btnApply.Size = new System.Drawing.Size(89, 47);
            this.btnApply.TabIndex = 5;
            this.btnApply.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnApply.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnApply.Toggle = false;
            this.btnApply.UseButtonPressedBorderColour = true;
            this.btnApply.VerticalTextShift = 0;
            this.btnApply.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnApply_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.BorderWidth = 2;
            this.btnOk.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnOk.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnOk.Checked = false;
            this.btnOk.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnOk.HideImageWhenDisabled = false;
            this.btnOk.HorizontalImageOverlapWithText = 0;
            this.btnOk.Image = null;
            this.btnOk.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOk.InsideBorderMargin = 2;
            this.btnOk.Label = "OK";
            this.btnOk.Location = new System.Drawing.Point(360, 394);
            this.btnOk.Margin = new System.Windows.Forms.Padding(1);
            this.btnOk.Name = "btnOk";
            this.btnOk.PressShift = 2;
            this.btnOk.Size = new System.Drawing.Size(89, 47);
            this.btnOk.TabIndex = 6;
            this.btnOk.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOk.Toggle = false;
            this.btnOk.UseButtonPressedBorderColour = true;
            this.btnOk.VerticalTextShift = 0;
            this.btnOk.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnOk_Click);
            // 
            // ucRanges1
            // 
            this.ucRanges1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucRanges1.BackColor = System.Drawing.Color.Black;
            this.ucRanges1.ForeColor = System.Drawing.Color.SteelBlue;
            this.ucRanges1.Location = new System.Drawing.Point(12, 98);
            this.ucRanges1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucRanges1.Name = "ucRanges1";
            this.ucRanges1.nThisBeacon = 0;
            this.ucRanges1.Size = new System.Drawing.Size(627, 291);
            this.ucRanges1.TabIndex = 3;
            // 
            // fmRangesCfg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(651, 453);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.ucRanges1);
            this.Controls.Add(this.lblSelectNode);
            this.Controls.Add(this.cmbBeacons);
            this.Controls.Add(this.lblIntro);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(667, 491);
            this.Name = "fmRangesCfg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Configure Ranges";
            this.Load += new System.EventHandler(this.fmRangesCfg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private UIControls.StandardLabel lblIntro;
        private WpfControls.WpfValidatingComboBoxHost cmbBeacons;
        private UIControls.StandardLabel lblSelectNode;
        private ucRanges ucRanges1;
        private UIControls.StandardButton btnCancel;
        private UIControls.StandardButton btnApply;
        private UIControls.StandardButton btnOk;
    }
}
