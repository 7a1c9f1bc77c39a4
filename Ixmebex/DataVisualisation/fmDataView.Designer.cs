namespace Ixmebex.DataVisualisation
{
    partial class fmDataView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Ixmebex.UIControls.StandardButton btnClose;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.btnClose = new Ixmebex.UIControls.StandardButton();
            this.ucDv = new DataVisualisation.ucDataView();
            this.lvErrors = new Ixmebex.UIControls.StandardListView();
            this.lblErrors = new Ixmebex.UIControls.StandardLabel();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.BorderWidth = 2;
            this.btnClose.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnClose.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnClose.Checked = false;
            this.btnClose.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnClose.HideImageWhenDisabled = false;
            this.btnClose.HorizontalImageOverlapWithText = 0;
            this.btnClose.Image = null;
            this.btnClose.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnClose.InsideBorderMargin = 2;
            this.btnClose.Label = "Close";
            this.btnClose.Location = new System.Drawing.Point(476, 330);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.PressShift = 2;
            this.btnClose.Size = new System.Drawing.Size(85, 44);
            this.btnClose.TabIndex = 0;
            this.btnClose.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClose.Toggle = false;
            this.btnClose.UseButtonPressedBorderColour = true;
            this.btnClose.VerticalTextShift = 0;
            this.btnClose.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnClose_Click);
            // 
            // ucDv
            // 
            this.ucDv.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucDv.Location = new System.Drawing.Point(1, 0);
            this.ucDv.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucDv.Name = "ucDv";
            this.ucDv.Size = new System.Drawing.Size(572, 314);
            this.ucDv.TabIndex = 1;
            // 
            // lvErrors
            // 
            this.lvErrors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvErrors.BackColor = System.Drawing.Color.Black;
            this.lvErrors.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvErrors.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvErrors.ForeColor = System.Drawing.Color.SteelBlue;
            this.lvErrors.FullRowSelect = true;
            this.lvErrors.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.lvErrors.HeaderLineColor = System.Drawing.Color.DimGray;
            this.lvErrors.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvErrors.HideSelection = false;
            this.lvErrors.HorizontalPadding = 2;
            this.lvErrors.Location = new System.Drawing.Point(65, 321);
            this.lvErrors.MultiSelect = false;
            this.lvErrors.Name = "lvErrors";
            this.lvErrors.OwnerDraw = true;
            this.lvErrors.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(99)))));
            this.lvErrors.Size = new System.Drawing.Size(405, 56);
            this.lvErrors.TabIndex = 2;
            this.lvErrors.UseCompatibleStateImageBehavior = false;
            this.lvErrors.View = System.Windows.Forms.View.Details;
            this.lvErrors.Visible = false;
            // 
            // lblErrors
            // 
            this.lblErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblErrors.AutoSize = true;
            this.lblErrors.BackColor = System.Drawing.Color.Black;
            this.lblErrors.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrors.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblErrors.Location = new System.Drawing.Point(5, 321);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(54, 18);
            this.lblErrors.TabIndex = 3;
            this.lblErrors.Text = "Errors:";
            this.lblErrors.Visible = false;
            // 
            // fmDataView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(575, 389);
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.lvErrors);
            this.Controls.Add(this.ucDv);
            this.Controls.Add(this.btnClose);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fmDataView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Temperature Data";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fmDataView_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ucDataView ucDv;
        private Ixmebex.UIControls.StandardListView lvErrors;
        private Ixmebex.UIControls.StandardLabel lblErrors;
    }
}
