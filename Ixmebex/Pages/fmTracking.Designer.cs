namespace Ixmebex.Pages
{
	partial class fmTracking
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_lvTrack = new Ixmebex.UIControls.StandardListView();
            this.m_colTime = new System.Windows.Forms.ColumnHeader();
            this.m_colDepth = new System.Windows.Forms.ColumnHeader();
            this.m_colHrange = new System.Windows.Forms.ColumnHeader();
            this.m_colRange = new System.Windows.Forms.ColumnHeader();
            this.m_colInclinometer = new System.Windows.Forms.ColumnHeader();
            this.m_btnClose = new Ixmebex.UIControls.StandardButton();
            this.m_btnUpdate = new Ixmebex.UIControls.StandardButton();
            this.m_nudUpdateRate = new Ixmebex.UIControls.NumericBox();
            this.m_lblSeconds = new Ixmebex.UIControls.StandardLabel();
            this.m_lblUpdateRate = new Ixmebex.UIControls.StandardLabel();
            this.m_tmRefresh = new System.Windows.Forms.Timer(this.components);
            this.m_cbInclinometer = new Ixmebex.UIControls.StandardCheckBox();
            this.SuspendLayout();
            // 
            // m_lvTrack
            // 
            this.m_lvTrack.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lvTrack.BackColor = System.Drawing.Color.Black;
            this.m_lvTrack.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_lvTrack.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_colTime,
            this.m_colDepth,
            this.m_colHrange,
            this.m_colRange,
            this.m_colInclinometer});
            this.m_lvTrack.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lvTrack.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_lvTrack.FullRowSelect = true;
            this.m_lvTrack.GridColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.m_lvTrack.GridLines = true;
            this.m_lvTrack.HeaderLineColor = System.Drawing.Color.DimGray;
            this.m_lvTrack.HideSelection = false;
            this.m_lvTrack.HorizontalPadding = 2;
            this.m_lvTrack.Location = new System.Drawing.Point(13, 13);
            this.m_lvTrack.Margin = new System.Windows.Forms.Padding(4);
            this.m_lvTrack.MultiSelect = false;
            this.m_lvTrack.Name = "m_lvTrack";
            this.m_lvTrack.OwnerDraw = true;
            this.m_lvTrack.SelectedRowColor = System.Drawing.Color.FromArgb(0, 0, 99);
            this.m_lvTrack.Size = new System.Drawing.Size(607, 284);
            this.m_lvTrack.TabIndex = 0;
            this.m_lvTrack.UseCompatibleStateImageBehavior = false;
            this.m_lvTrack.View = System.Windows.Forms.View.Details;
            // 
            // m_colTime
            // 
            this.m_colTime.Text = "Time";
            this.m_colTime.Width = 120;
            // 
            // m_colDepth
            // 
            this.m_colDepth.Text = "Depth";
            this.m_colDepth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_colDepth.Width = 120;
            // 
            // m_colHrange
            // 
            this.m_colHrange.Text = "H.Range";
            this.m_colHrange.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_colHrange.Width = 120;
            // 
            // m_colRange
            // 
            this.m_colRange.Text = "Slant Range";
            this.m_colRange.Width = 120;
            // 
            // m_colInclinometer
            // 
            this.m_colInclinometer.Text = "Inclinometer";
            this.m_colInclinometer.Width = 126;
            // 
            // m_btnClose
            // 
            this.m_btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnClose.BackColor = System.Drawing.Color.Transparent;
            this.m_btnClose.BorderWidth = 2;
            this.m_btnClose.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.m_btnClose.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(255, 170, 0);
            this.m_btnClose.Checked = false;
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.m_btnClose.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_btnClose.HideImageWhenDisabled = false;
            this.m_btnClose.HorizontalImageOverlapWithText = 0;
            this.m_btnClose.Image = null;
            this.m_btnClose.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnClose.InsideBorderMargin = 2;
            this.m_btnClose.Label = "Close";
            this.m_btnClose.Location = new System.Drawing.Point(524, 321);
            this.m_btnClose.Margin = new System.Windows.Forms.Padding(1);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.PressShift = 2;
            this.m_btnClose.Size = new System.Drawing.Size(100, 47);
            this.m_btnClose.TabIndex = 1;
            this.m_btnClose.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_btnClose.Toggle = false;
            this.m_btnClose.UseButtonPressedBorderColour = true;
            this.m_btnClose.VerticalTextShift = 0;
            // 
            // m_btnUpdate
            // 
            this.m_btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnUpdate.BackColor = System.Drawing.Color.Transparent;
            this.m_btnUpdate.BorderWidth = 2;
            this.m_btnUpdate.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.m_btnUpdate.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(255, 170, 0);
            this.m_btnUpdate.Checked = false;
            this.m_btnUpdate.DialogResult = System.Windows.Forms.DialogResult.None;
            this.m_btnUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.m_btnUpdate.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_btnUpdate.HideImageWhenDisabled = false;
            this.m_btnUpdate.HorizontalImageOverlapWithText = 0;
            this.m_btnUpdate.Image = null;
            this.m_btnUpdate.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnUpdate.InsideBorderMargin = 2;
            this.m_btnUpdate.Label = "Update";
            this.m_btnUpdate.Location = new System.Drawing.Point(416, 321);
            this.m_btnUpdate.Margin = new System.Windows.Forms.Padding(1);
            this.m_btnUpdate.Name = "m_btnUpdate";
            this.m_btnUpdate.PressShift = 2;
            this.m_btnUpdate.Size = new System.Drawing.Size(100, 47);
            this.m_btnUpdate.TabIndex = 2;
            this.m_btnUpdate.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnUpdate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_btnUpdate.Toggle = false;
            this.m_btnUpdate.UseButtonPressedBorderColour = true;
            this.m_btnUpdate.VerticalTextShift = 0;
            this.m_btnUpdate.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.m_btnUpdate_Click);
            // 
            // m_nudUpdateRate
            // 
            this.m_nudUpdateRate.AllowNegative = true;
            this.m_nudUpdateRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_nudUpdateRate.BackColor = System.Drawing.Color.Black;
            this.m_nudUpdateRate.DecimalPlaces = 0u;
            this.m_nudUpdateRate.FireUACChangeEventOnUpdate = false;
            this.m_nudUpdateRate.Font = new System.Drawing.Font("Arial", 12F);
            this.m_nudUpdateRate.ForeColor = System.Drawing.Color.LightBlue;
            this.m_nudUpdateRate.HighlightBackColor = System.Drawing.Color.FromArgb(255, 164, 0);
            this.m_nudUpdateRate.HighlightForeColor = System.Drawing.Color.Black;
            this.m_nudUpdateRate.HighlightOnUserModify = true;
            this.m_nudUpdateRate.Increment = 1D;
            this.m_nudUpdateRate.InvalidValue = "";
            this.m_nudUpdateRate.Location = new System.Drawing.Point(113, 318);
            this.m_nudUpdateRate.Margin = new System.Windows.Forms.Padding(7);
            this.m_nudUpdateRate.MaxValue = 360D;
            this.m_nudUpdateRate.MinValue = 20D;
            this.m_nudUpdateRate.Name = "m_nudUpdateRate";
            this.m_nudUpdateRate.Size = new System.Drawing.Size(53, 26);
            this.m_nudUpdateRate.TabIndex = 3;
            this.m_nudUpdateRate.Text = "60";
            this.m_nudUpdateRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_nudUpdateRate.UnitType = Ixmebex.UIControls.UnitType.None;
            this.m_nudUpdateRate.UnitValue = Ixmebex.UIControls.UnitValue.None;
            this.m_nudUpdateRate.UserModified = false;
            this.m_nudUpdateRate.Valid = true;
            this.m_nudUpdateRate.Value = 60D;
            this.m_nudUpdateRate.WordWrap = false;
            this.m_nudUpdateRate.UnitAwareControlChangeEvent += new Ixmebex.UIControls.UnitAwareControlChangeDelegate(this.m_nudUpdateRate_UnitAwareControlChangeEvent);
            // 
            // m_lblSeconds
            // 
            this.m_lblSeconds.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lblSeconds.AutoSize = true;
            this.m_lblSeconds.BackColor = System.Drawing.Color.Black;
            this.m_lblSeconds.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblSeconds.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_lblSeconds.Location = new System.Drawing.Point(177, 321);
            this.m_lblSeconds.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lblSeconds.Name = "m_lblSeconds";
            this.m_lblSeconds.Size = new System.Drawing.Size(66, 17);
            this.m_lblSeconds.TabIndex = 4;
            this.m_lblSeconds.Text = "Seconds";
            // 
            // m_lblUpdateRate
            // 
            this.m_lblUpdateRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lblUpdateRate.AutoSize = true;
            this.m_lblUpdateRate.BackColor = System.Drawing.Color.Black;
            this.m_lblUpdateRate.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblUpdateRate.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_lblUpdateRate.Location = new System.Drawing.Point(13, 321);
            this.m_lblUpdateRate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lblUpdateRate.Name = "m_lblUpdateRate";
            this.m_lblUpdateRate.Size = new System.Drawing.Size(89, 17);
            this.m_lblUpdateRate.TabIndex = 5;
            this.m_lblUpdateRate.Text = "Update Rate";
            // 
            // m_tmRefresh
            // 
            this.m_tmRefresh.Interval = 1000;
            this.m_tmRefresh.Tick += new System.EventHandler(this.m_tmRefresh_Tick);
            // 
            // m_cbInclinometer
            // 
            this.m_cbInclinometer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_cbInclinometer.AutoSize = true;
            this.m_cbInclinometer.BackColor = System.Drawing.Color.Black;
            this.m_cbInclinometer.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbInclinometer.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_cbInclinometer.HighlightBackColor = System.Drawing.Color.FromArgb(255, 164, 0);
            this.m_cbInclinometer.HighlightForeColor = System.Drawing.Color.Black;
            this.m_cbInclinometer.HighlightOnUserModify = true;
            this.m_cbInclinometer.Location = new System.Drawing.Point(16, 348);
            this.m_cbInclinometer.Margin = new System.Windows.Forms.Padding(5);
            this.m_cbInclinometer.Name = "m_cbInclinometer";
            this.m_cbInclinometer.Size = new System.Drawing.Size(142, 20);
            this.m_cbInclinometer.TabIndex = 6;
            this.m_cbInclinometer.Text = "Use Inclinometer";
            this.m_cbInclinometer.UserModified = false;
            this.m_cbInclinometer.UseVisualStyleBackColor = true;
            this.m_cbInclinometer.CheckedChanged += new System.EventHandler(this.m_cbInclinometer_CheckedChanged);
            // 
            // fmTracking
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 384);
            this.Controls.Add(this.m_cbInclinometer);
            this.Controls.Add(this.m_lblUpdateRate);
            this.Controls.Add(this.m_lblSeconds);
            this.Controls.Add(this.m_nudUpdateRate);
            this.Controls.Add(this.m_btnUpdate);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_lvTrack);
            this.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(532, 382);
            this.Name = "fmTracking";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Tracking";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fmTracking_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Ixmebex.UIControls.StandardListView m_lvTrack;
        private Ixmebex.UIControls.StandardButton m_btnClose;
        private Ixmebex.UIControls.StandardButton m_btnUpdate;
        private Ixmebex.UIControls.NumericBox m_nudUpdateRate;
        private Ixmebex.UIControls.StandardLabel m_lblSeconds;
        private Ixmebex.UIControls.StandardLabel m_lblUpdateRate;
        private System.Windows.Forms.Timer m_tmRefresh;
        private System.Windows.Forms.ColumnHeader m_colTime;
        private System.Windows.Forms.ColumnHeader m_colDepth;
        private System.Windows.Forms.ColumnHeader m_colHrange;
        private System.Windows.Forms.ColumnHeader m_colRange;
        private System.Windows.Forms.ColumnHeader m_colInclinometer;
        private Ixmebex.UIControls.StandardCheckBox m_cbInclinometer;
	}
}
