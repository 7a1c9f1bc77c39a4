namespace Ixmebex.Modem
{
    partial class fmExport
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
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.btnCancel = new Ixmebex.UIControls.StandardButton();
            this.btnOk = new Ixmebex.UIControls.StandardButton();
            this.grpDataOptions = new Ixmebex.UIControls.StandardGroupBox();
            this.cbInsertRetrieval = new Ixmebex.UIControls.StandardCheckBox();
            this.lblSelectFile = new Ixmebex.UIControls.StandardLabel();
            this.tbSaveFile = new Ixmebex.UIControls.StandardTextBox();
            this.btnBrowse = new Ixmebex.UIControls.StandardButton();
            this.grpDataOptions.SuspendLayout();
            this.SuspendLayout();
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
            this.btnCancel.Location = new System.Drawing.Point(417, 122);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(1);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PressShift = 2;
            this.btnCancel.Size = new System.Drawing.Size(84, 43);
            this.btnCancel.TabIndex = 0;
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
            this.btnOk.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnOk.HideImageWhenDisabled = false;
            this.btnOk.HorizontalImageOverlapWithText = 0;
            this.btnOk.Image = null;
            this.btnOk.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOk.InsideBorderMargin = 2;
            this.btnOk.Label = "OK";
            this.btnOk.Location = new System.Drawing.Point(327, 122);
            this.btnOk.Margin = new System.Windows.Forms.Padding(1);
            this.btnOk.Name = "btnOk";
            this.btnOk.PressShift = 2;
            this.btnOk.Size = new System.Drawing.Size(84, 43);
            this.btnOk.TabIndex = 1;
            this.btnOk.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOk.Toggle = false;
            this.btnOk.UseButtonPressedBorderColour = true;
            this.btnOk.VerticalTextShift = 0;
            this.btnOk.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnOk_Click);
            // 
            // grpDataOptions
            // 
            this.grpDataOptions.BackColor = System.Drawing.Color.Black;
            this.grpDataOptions.Controls.Add(this.cbInsertRetrieval);
            this.grpDataOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpDataOptions.ForeColor = System.Drawing.Color.SteelBlue;
            this.grpDataOptions.Location = new System.Drawing.Point(119, 12);
            this.grpDataOptions.Name = "grpDataOptions";
            this.grpDataOptions.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.grpDataOptions.Size = new System.Drawing.Size(292, 70);
            this.grpDataOptions.TabIndex = 2;
            this.grpDataOptions.TabStop = false;
            this.grpDataOptions.Text = "Data Options";
            // 
            // cbInsertRetrieval
            // 
            this.cbInsertRetrieval.AutoSize = true;
            this.cbInsertRetrieval.BackColor = System.Drawing.Color.Black;
            this.cbInsertRetrieval.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbInsertRetrieval.ForeColor = System.Drawing.Color.LightBlue;
            this.cbInsertRetrieval.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.cbInsertRetrieval.HighlightForeColor = System.Drawing.Color.Black;
            this.cbInsertRetrieval.HighlightOnUserModify = true;
            this.cbInsertRetrieval.Location = new System.Drawing.Point(6, 20);
            this.cbInsertRetrieval.Margin = new System.Windows.Forms.Padding(5);
            this.cbInsertRetrieval.Name = "cbInsertRetrieval";
            this.cbInsertRetrieval.Size = new System.Drawing.Size(159, 22);
            this.cbInsertRetrieval.TabIndex = 0;
            this.cbInsertRetrieval.Text = "Insert Retrieval Date";
            this.cbInsertRetrieval.UserModified = false;
            this.cbInsertRetrieval.UseVisualStyleBackColor = true;
            // 
            // lblSelectFile
            // 
            this.lblSelectFile.AutoSize = true;
            this.lblSelectFile.BackColor = System.Drawing.Color.Black;
            this.lblSelectFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelectFile.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblSelectFile.Location = new System.Drawing.Point(15, 64);
            this.lblSelectFile.Name = "lblSelectFile";
            this.lblSelectFile.Size = new System.Drawing.Size(76, 18);
            this.lblSelectFile.TabIndex = 3;
            this.lblSelectFile.Text = "Select File";
            // 
            // tbSaveFile
            // 
            this.tbSaveFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSaveFile.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbSaveFile.BackColor = System.Drawing.Color.Black;
            this.tbSaveFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbSaveFile.ForeColor = System.Drawing.Color.LightBlue;
            this.tbSaveFile.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbSaveFile.HighlightForeColor = System.Drawing.Color.Black;
            this.tbSaveFile.HighlightOnUserModify = true;
            this.tbSaveFile.Location = new System.Drawing.Point(18, 90);
            this.tbSaveFile.Margin = new System.Windows.Forms.Padding(5);
            this.tbSaveFile.MultilineSupportsEnter = false;
            this.tbSaveFile.Name = "tbSaveFile";
            this.tbSaveFile.Size = new System.Drawing.Size(447, 26);
            this.tbSaveFile.TabIndex = 4;
            this.tbSaveFile.Text = "Save File";
            this.tbSaveFile.UserModified = false;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowse.BorderWidth = 2;
            this.btnBrowse.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnBrowse.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnBrowse.Checked = false;
            this.btnBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowse.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnBrowse.HideImageWhenDisabled = false;
            this.btnBrowse.HorizontalImageOverlapWithText = 0;
            this.btnBrowse.Image = null;
            this.btnBrowse.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBrowse.InsideBorderMargin = 2;
            this.btnBrowse.Label = "...";
            this.btnBrowse.Location = new System.Drawing.Point(471, 90);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(1);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.PressShift = 2;
            this.btnBrowse.Size = new System.Drawing.Size(30, 30);
            this.btnBrowse.TabIndex = 5;
            this.btnBrowse.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBrowse.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnBrowse.Toggle = false;
            this.btnBrowse.UseButtonPressedBorderColour = true;
            this.btnBrowse.VerticalTextShift = 0;
            this.btnBrowse.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnBrowse_Click);
            // 
            // fmExport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(513, 177);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.tbSaveFile);
            this.Controls.Add(this.lblSelectFile);
            this.Controls.Add(this.grpDataOptions);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.SteelBlue;
            this.Name = "fmExport";
            this.Text = "Exporting Data";
            this.grpDataOptions.ResumeLayout(false);
            this.grpDataOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SaveFileDialog sfd;
        private Ixmebex.UIControls.StandardButton btnCancel;
        private Ixmebex.UIControls.StandardButton btnOk;
        private Ixmebex.UIControls.StandardGroupBox grpDataOptions;
        private Ixmebex.UIControls.StandardCheckBox cbInsertRetrieval;
        private Ixmebex.UIControls.StandardLabel lblSelectFile;
        private Ixmebex.UIControls.StandardTextBox tbSaveFile;
        private Ixmebex.UIControls.StandardButton btnBrowse;
    }
}
