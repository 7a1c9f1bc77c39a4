namespace Ixmebex.Pages
{
    partial class ucCheckCfg
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucCheckCfg));
            this.gbInfo = new Ixmebex.UIControls.StandardGroupBox();
            this.lvInfo = new Ixmebex.UIControls.StandardListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colValue = new System.Windows.Forms.ColumnHeader();
            this.gbOperations = new Ixmebex.UIControls.StandardGroupBox();
            this.cmbTarget = new Ixmebex.WpfControls.WpfValidatingComboBoxHost();
            this.pbBaselines = new System.Windows.Forms.PictureBox();
            this.pbSensors = new System.Windows.Forms.PictureBox();
            this.pbTime = new System.Windows.Forms.PictureBox();
            this.pbCheckCfg = new System.Windows.Forms.PictureBox();
            this.btnTime = new Ixmebex.UIControls.StandardButton();
            this.lblTarget = new Ixmebex.UIControls.StandardLabel();
            this.btnRange = new Ixmebex.UIControls.StandardButton();
            this.btnRangeAll = new Ixmebex.UIControls.StandardButton();
            this.btnSensors = new Ixmebex.UIControls.StandardButton();
            this.btnCfg = new Ixmebex.UIControls.StandardButton();
            this.pbRange = new System.Windows.Forms.PictureBox();
            this.lblRange = new Ixmebex.UIControls.StandardLabel();
            this.tbRange = new Ixmebex.UIControls.StandardTextBox();
            this.ilResults = new System.Windows.Forms.ImageList(this.components);
            this.lblBattery = new Ixmebex.UIControls.StandardLabel();
            this.tbBattery = new Ixmebex.UIControls.StandardTextBox();
            this.gbInfo.SuspendLayout();
            this.gbOperations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbBaselines)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSensors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCheckCfg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRange)).BeginInit();
            this.SuspendLayout();
            // 
            // gbInfo
            // 
            this.gbInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbInfo.BackColor = System.Drawing.Color.Black;
            this.gbInfo.Controls.Add(this.lvInfo);
            this.gbInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbInfo.ForeColor = System.Drawing.Color.SteelBlue;
            this.gbInfo.Location = new System.Drawing.Point(3, 3);
            this.gbInfo.Name = "gbInfo";
            this.gbInfo.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.gbInfo.Size = new System.Drawing.Size(355, 248);
            this.gbInfo.TabIndex = 0;
            this.gbInfo.TabStop = false;
            this.gbInfo.Text = "Information";
            // 
            // lvInfo
            // 
            this.lvInfo.BackColor = System.Drawing.Color.Black;
            this.lvInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colValue});
            this.lvInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvInfo.ForeColor = System.Drawing.Color.SteelBlue;
            this.lvInfo.FullRowSelect = true;
            this.lvInfo.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.lvInfo.HeaderLineColor = System.Drawing.Color.DimGray;
            this.lvInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvInfo.HideSelection = false;
            this.lvInfo.HorizontalPadding = 2;
            this.lvInfo.Location = new System.Drawing.Point(1, 18);
            this.lvInfo.MultiSelect = false;
            this.lvInfo.Name = "lvInfo";
            this.lvInfo.OwnerDraw = true;
            this.lvInfo.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(99)))));
            this.lvInfo.Size = new System.Drawing.Size(349, 223);
            this.lvInfo.TabIndex = 0;
            this.lvInfo.UseCompatibleStateImageBehavior = false;
            this.lvInfo.View = System.Windows.Forms.View.Details;
            this.lvInfo.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvInfo_ColumnWidthChanged);
            this.lvInfo.Resize += new System.EventHandler(this.lvInfo_Resize);
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 160;
            // 
            // colValue
            // 
            this.colValue.Text = "Value";
            this.colValue.Width = 188;
            // 
            // gbOperations
            // 
            this.gbOperations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbOperations.BackColor = System.Drawing.Color.Black;
            this.gbOperations.Controls.Add(this.cmbTarget);
            this.gbOperations.Controls.Add(this.pbBaselines);
            this.gbOperations.Controls.Add(this.pbSensors);
            this.gbOperations.Controls.Add(this.pbTime);
            this.gbOperations.Controls.Add(this.pbCheckCfg);
            this.gbOperations.Controls.Add(this.btnTime);
            this.gbOperations.Controls.Add(this.lblTarget);
            this.gbOperations.Controls.Add(this.btnRange);
            this.gbOperations.Controls.Add(this.btnRangeAll);
            this.gbOperations.Controls.Add(this.btnSensors);
            this.gbOperations.Controls.Add(this.btnCfg);
            this.gbOperations.Controls.Add(this.pbRange);
            this.gbOperations.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbOperations.ForeColor = System.Drawing.Color.SteelBlue;
            this.gbOperations.Location = new System.Drawing.Point(364, 3);
            this.gbOperations.Name = "gbOperations";
            this.gbOperations.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.gbOperations.Size = new System.Drawing.Size(222, 313);
            this.gbOperations.TabIndex = 1;
            this.gbOperations.TabStop = false;
            this.gbOperations.Text = "Check Operations";
            // 
            // cmbTarget
            // 
            this.cmbTarget.AllowKeyboardInput = true;
            this.cmbTarget.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.cmbTarget.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.cmbTarget.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cmbTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTarget.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbTarget.FormattingEnabled = false;
            this.cmbTarget.HasBorder = true;
            this.cmbTarget.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.cmbTarget.HighlightForeColor = System.Drawing.Color.Black;
            this.cmbTarget.HighlightOnUserModify = true;
            this.cmbTarget.Location = new System.Drawing.Point(137, 276);
            this.cmbTarget.Margin = new System.Windows.Forms.Padding(5);
            this.cmbTarget.Name = "cmbTarget";
            this.cmbTarget.SelectedIndex = -1;
            this.cmbTarget.SelectedItem = null;
            this.cmbTarget.SelectedItemTag = null;
            this.cmbTarget.Size = new System.Drawing.Size(77, 23);
            this.cmbTarget.TabIndex = 33;
            this.cmbTarget.UserModified = false;
            this.cmbTarget.Validate = false;
            this.cmbTarget.Child = null;
            // 
            // pbBaselines
            // 
            this.pbBaselines.Image = global::Ixmebex.Pages.Properties.Resources.icOK;
            this.pbBaselines.InitialImage = global::Ixmebex.Pages.Properties.Resources.icOK;
            this.pbBaselines.Location = new System.Drawing.Point(145, 175);
            this.pbBaselines.Name = "pbBaselines";
            this.pbBaselines.Size = new System.Drawing.Size(34, 35);
            this.pbBaselines.TabIndex = 31;
            this.pbBaselines.TabStop = false;
            this.pbBaselines.Visible = false;
            // 
            // pbSensors
            // 
            this.pbSensors.Image = global::Ixmebex.Pages.Properties.Resources.icOK;
            this.pbSensors.InitialImage = global::Ixmebex.Pages.Properties.Resources.icOK;
            this.pbSensors.Location = new System.Drawing.Point(145, 124);
            this.pbSensors.Name = "pbSensors";
            this.pbSensors.Size = new System.Drawing.Size(34, 35);
            this.pbSensors.TabIndex = 30;
            this.pbSensors.TabStop = false;
            this.pbSensors.Visible = false;
            // 
            // pbTime
            // 
            this.pbTime.Image = global::Ixmebex.Pages.Properties.Resources.icOK;
            this.pbTime.InitialImage = global::Ixmebex.Pages.Properties.Resources.icOK;
            this.pbTime.Location = new System.Drawing.Point(145, 73);
            this.pbTime.Name = "pbTime";
            this.pbTime.Size = new System.Drawing.Size(34, 35);
            this.pbTime.TabIndex = 29;
            this.pbTime.TabStop = false;
            this.pbTime.Visible = false;
            // 
            // pbCheckCfg
            // 
            this.pbCheckCfg.Image = global::Ixmebex.Pages.Properties.Resources.icOK;
            this.pbCheckCfg.InitialImage = global::Ixmebex.Pages.Properties.Resources.icOK;
            this.pbCheckCfg.Location = new System.Drawing.Point(145, 23);
            this.pbCheckCfg.Name = "pbCheckCfg";
            this.pbCheckCfg.Size = new System.Drawing.Size(34, 35);
            this.pbCheckCfg.TabIndex = 28;
            this.pbCheckCfg.TabStop = false;
            this.pbCheckCfg.Visible = false;
            // 
            // btnTime
            // 
            this.btnTime.BackColor = System.Drawing.Color.Transparent;
            this.btnTime.BorderWidth = 2;
            this.btnTime.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnTime.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnTime.Checked = false;
            this.btnTime.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnTime.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnTime.HideImageWhenDisabled = false;
            this.btnTime.HorizontalImageOverlapWithText = 0;
            this.btnTime.Image = null;
            this.btnTime.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnTime.InsideBorderMargin = 2;
            this.btnTime.Label = "Check Time and Logging";
            this.btnTime.Location = new System.Drawing.Point(7, 73);
            this.btnTime.Margin = new System.Windows.Forms.Padding(1);
            this.btnTime.Name = "btnTime";
            this.btnTime.PressShift = 2;
            this.btnTime.Size = new System.Drawing.Size(134, 49);
            this.btnTime.TabIndex = 6;
            this.btnTime.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnTime.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTime.Toggle = false;
            this.btnTime.UseButtonPressedBorderColour = true;
            this.btnTime.VerticalTextShift = 0;
            this.btnTime.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnTime_Click);
            // 
            // lblTarget
            // 
            this.lblTarget.AutoSize = true;
            this.lblTarget.BackColor = System.Drawing.Color.Black;
            this.lblTarget.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTarget.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblTarget.Location = new System.Drawing.Point(49, 276);
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.Size = new System.Drawing.Size(88, 18);
            this.lblTarget.TabIndex = 4;
            this.lblTarget.Text = "Target Addr:";
            // 
            // btnRange
            // 
            this.btnRange.BackColor = System.Drawing.Color.Transparent;
            this.btnRange.BorderWidth = 2;
            this.btnRange.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnRange.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnRange.Checked = false;
            this.btnRange.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnRange.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnRange.HideImageWhenDisabled = false;
            this.btnRange.HorizontalImageOverlapWithText = 0;
            this.btnRange.Image = null;
            this.btnRange.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRange.InsideBorderMargin = 2;
            this.btnRange.Label = "Range to Address";
            this.btnRange.Location = new System.Drawing.Point(7, 226);
            this.btnRange.Margin = new System.Windows.Forms.Padding(1);
            this.btnRange.Name = "btnRange";
            this.btnRange.PressShift = 2;
            this.btnRange.Size = new System.Drawing.Size(134, 49);
            this.btnRange.TabIndex = 3;
            this.btnRange.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRange.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRange.Toggle = false;
            this.btnRange.UseButtonPressedBorderColour = true;
            this.btnRange.VerticalTextShift = 0;
            this.btnRange.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnRange_Click);
            // 
            // btnRangeAll
            // 
            this.btnRangeAll.BackColor = System.Drawing.Color.Transparent;
            this.btnRangeAll.BorderWidth = 2;
            this.btnRangeAll.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnRangeAll.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnRangeAll.Checked = false;
            this.btnRangeAll.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnRangeAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnRangeAll.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnRangeAll.HideImageWhenDisabled = false;
            this.btnRangeAll.HorizontalImageOverlapWithText = 0;
            this.btnRangeAll.Image = null;
            this.btnRangeAll.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRangeAll.InsideBorderMargin = 2;
            this.btnRangeAll.Label = "Measure All Baselines";
            this.btnRangeAll.Location = new System.Drawing.Point(7, 175);
            this.btnRangeAll.Margin = new System.Windows.Forms.Padding(1);
            this.btnRangeAll.Name = "btnRangeAll";
            this.btnRangeAll.PressShift = 2;
            this.btnRangeAll.Size = new System.Drawing.Size(134, 49);
            this.btnRangeAll.TabIndex = 2;
            this.btnRangeAll.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRangeAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRangeAll.Toggle = false;
            this.btnRangeAll.UseButtonPressedBorderColour = true;
            this.btnRangeAll.VerticalTextShift = 0;
            this.btnRangeAll.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnRangeAll_Click);
            // 
            // btnSensors
            // 
            this.btnSensors.BackColor = System.Drawing.Color.Transparent;
            this.btnSensors.BorderWidth = 2;
            this.btnSensors.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnSensors.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnSensors.Checked = false;
            this.btnSensors.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnSensors.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnSensors.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnSensors.HideImageWhenDisabled = false;
            this.btnSensors.HorizontalImageOverlapWithText = 0;
            this.btnSensors.Image = null;
            this.btnSensors.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSensors.InsideBorderMargin = 2;
            this.btnSensors.Label = "Check Sensors";
            this.btnSensors.Location = new System.Drawing.Point(7, 124);
            this.btnSensors.Margin = new System.Windows.Forms.Padding(1);
            this.btnSensors.Name = "btnSensors";
            this.btnSensors.PressShift = 2;
            this.btnSensors.Size = new System.Drawing.Size(134, 49);
            this.btnSensors.TabIndex = 1;
            this.btnSensors.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSensors.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSensors.Toggle = false;
            this.btnSensors.UseButtonPressedBorderColour = true;
            this.btnSensors.VerticalTextShift = 0;
            this.btnSensors.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnSensors_Click);
            // 
            // btnCfg
            // 
            this.btnCfg.BackColor = System.Drawing.Color.Transparent;
            this.btnCfg.BorderWidth = 2;
            this.btnCfg.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnCfg.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnCfg.Checked = false;
            this.btnCfg.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnCfg.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnCfg.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnCfg.HideImageWhenDisabled = false;
            this.btnCfg.HorizontalImageOverlapWithText = 0;
            this.btnCfg.Image = null;
            this.btnCfg.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCfg.InsideBorderMargin = 2;
            this.btnCfg.Label = "Check Configuration";
            this.btnCfg.Location = new System.Drawing.Point(7, 22);
            this.btnCfg.Margin = new System.Windows.Forms.Padding(1);
            this.btnCfg.Name = "btnCfg";
            this.btnCfg.PressShift = 2;
            this.btnCfg.Size = new System.Drawing.Size(134, 49);
            this.btnCfg.TabIndex = 0;
            this.btnCfg.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCfg.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCfg.Toggle = false;
            this.btnCfg.UseButtonPressedBorderColour = true;
            this.btnCfg.VerticalTextShift = 0;
            this.btnCfg.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnCfg_Click);
            // 
            // pbRange
            // 
            this.pbRange.Image = global::Ixmebex.Pages.Properties.Resources.icOK;
            this.pbRange.InitialImage = global::Ixmebex.Pages.Properties.Resources.icOK;
            this.pbRange.Location = new System.Drawing.Point(145, 226);
            this.pbRange.Name = "pbRange";
            this.pbRange.Size = new System.Drawing.Size(34, 35);
            this.pbRange.TabIndex = 32;
            this.pbRange.TabStop = false;
            this.pbRange.Visible = false;
            // 
            // lblRange
            // 
            this.lblRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRange.AutoSize = true;
            this.lblRange.BackColor = System.Drawing.Color.Black;
            this.lblRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRange.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblRange.Location = new System.Drawing.Point(3, 259);
            this.lblRange.Name = "lblRange";
            this.lblRange.Size = new System.Drawing.Size(141, 18);
            this.lblRange.TabIndex = 2;
            this.lblRange.Text = "Approximate Range:";
            // 
            // tbRange
            // 
            this.tbRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tbRange.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbRange.BackColor = System.Drawing.Color.Black;
            this.tbRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbRange.ForeColor = System.Drawing.Color.LightBlue;
            this.tbRange.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbRange.HighlightForeColor = System.Drawing.Color.Black;
            this.tbRange.HighlightOnUserModify = true;
            this.tbRange.Location = new System.Drawing.Point(152, 255);
            this.tbRange.Margin = new System.Windows.Forms.Padding(5);
            this.tbRange.MultilineSupportsEnter = false;
            this.tbRange.Name = "tbRange";
            this.tbRange.ReadOnly = true;
            this.tbRange.Size = new System.Drawing.Size(100, 26);
            this.tbRange.TabIndex = 3;
            this.tbRange.TabStop = false;
            this.tbRange.UserModified = false;
            // 
            // ilResults
            // 
            this.ilResults.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilResults.ImageStream")));
            this.ilResults.TransparentColor = System.Drawing.Color.Transparent;
            this.ilResults.Images.SetKeyName(0, "icOK.ico");
            this.ilResults.Images.SetKeyName(1, "icFailed.ico");
            // 
            // lblBattery
            // 
            this.lblBattery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblBattery.AutoSize = true;
            this.lblBattery.BackColor = System.Drawing.Color.Black;
            this.lblBattery.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBattery.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblBattery.Location = new System.Drawing.Point(86, 292);
            this.lblBattery.Name = "lblBattery";
            this.lblBattery.Size = new System.Drawing.Size(58, 18);
            this.lblBattery.TabIndex = 4;
            this.lblBattery.Text = "Battery:";
            this.lblBattery.Visible = false;
            // 
            // tbBattery
            // 
            this.tbBattery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tbBattery.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbBattery.BackColor = System.Drawing.Color.Black;
            this.tbBattery.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbBattery.ForeColor = System.Drawing.Color.LightBlue;
            this.tbBattery.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbBattery.HighlightForeColor = System.Drawing.Color.Black;
            this.tbBattery.HighlightOnUserModify = true;
            this.tbBattery.Location = new System.Drawing.Point(152, 288);
            this.tbBattery.Margin = new System.Windows.Forms.Padding(5);
            this.tbBattery.MultilineSupportsEnter = false;
            this.tbBattery.Name = "tbBattery";
            this.tbBattery.ReadOnly = true;
            this.tbBattery.Size = new System.Drawing.Size(100, 26);
            this.tbBattery.TabIndex = 5;
            this.tbBattery.TabStop = false;
            this.tbBattery.UserModified = false;
            this.tbBattery.Visible = false;
            // 
            // ucCheckCfg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.tbBattery);
            this.Controls.Add(this.lblBattery);
            this.Controls.Add(this.tbRange);
            this.Controls.Add(this.lblRange);
            this.Controls.Add(this.gbOperations);
            this.Controls.Add(this.gbInfo);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.SteelBlue;
            this.MinimumSize = new System.Drawing.Size(590, 320);
            this.Name = "ucCheckCfg";
            this.Size = new System.Drawing.Size(590, 320);
            this.gbInfo.ResumeLayout(false);
            this.gbOperations.ResumeLayout(false);
            this.gbOperations.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbBaselines)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSensors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCheckCfg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRange)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Ixmebex.UIControls.StandardGroupBox gbInfo;
        private Ixmebex.UIControls.StandardGroupBox gbOperations;
        private Ixmebex.UIControls.StandardButton btnCfg;
        private Ixmebex.UIControls.StandardButton btnSensors;
        private Ixmebex.UIControls.StandardButton btnTime;
        private Ixmebex.UIControls.StandardLabel lblTarget;
        private Ixmebex.UIControls.StandardButton btnRange;
        private Ixmebex.UIControls.StandardButton btnRangeAll;
        private Ixmebex.UIControls.StandardListView lvInfo;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colValue;
        private Ixmebex.UIControls.StandardLabel lblRange;
        private Ixmebex.UIControls.StandardTextBox tbRange;
        private Ixmebex.WpfControls.WpfValidatingComboBoxHost cmbTarget;
        private System.Windows.Forms.PictureBox pbBaselines;
        private System.Windows.Forms.PictureBox pbSensors;
        private System.Windows.Forms.PictureBox pbTime;
        private System.Windows.Forms.PictureBox pbCheckCfg;
        private System.Windows.Forms.PictureBox pbRange;
        private System.Windows.Forms.ImageList ilResults;
        private Ixmebex.UIControls.StandardLabel lblBattery;
        private Ixmebex.UIControls.StandardTextBox tbBattery;
    }
}
