namespace Ixmebex.Pages
{
    partial class ucRetrieveData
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucRetrieveData));
            this.ilResults = new System.Windows.Forms.ImageList(this.components);
            this.gbProgress = new Ixmebex.UIControls.StandardGroupBox();
            this.ucBeacon = new Ixmebex.UIControls.DiagLights();
            this.pBar = new System.Windows.Forms.ProgressBar();
            this.label9 = new Ixmebex.UIControls.StandardLabel();
            this.tbTimeToComplete = new Ixmebex.UIControls.StandardTextBox();
            this.label8 = new Ixmebex.UIControls.StandardLabel();
            this.gbRetrieve = new Ixmebex.UIControls.StandardGroupBox();
            this.cbVisualiseData = new Ixmebex.UIControls.StandardCheckBox();
            this.pbRetrieve = new System.Windows.Forms.PictureBox();
            this.btnExport = new Ixmebex.UIControls.StandardButton();
            this.tbTS = new Ixmebex.UIControls.StandardTextBox();
            this.gbTelem = new Ixmebex.UIControls.StandardGroupBox();
            this.btnUpdateTS = new Ixmebex.UIControls.StandardButton();
            this.lblTelemSet = new Ixmebex.UIControls.StandardLabel();
            this.tbPagesTotal = new Ixmebex.UIControls.StandardTextBox();
            this.label5 = new Ixmebex.UIControls.StandardLabel();
            this.btnRetrieve = new Ixmebex.UIControls.StandardButton();
            this.gbPages = new Ixmebex.UIControls.StandardGroupBox();
            this.nudLastPage = new Ixmebex.UIControls.NumericBox();
            this.nudFirstPage = new Ixmebex.UIControls.NumericBox();
            this.btnBookmarks = new Ixmebex.UIControls.StandardButton();
            this.label4 = new Ixmebex.UIControls.StandardLabel();
            this.label3 = new Ixmebex.UIControls.StandardLabel();
            this.gbSelectPages = new Ixmebex.UIControls.StandardGroupBox();
            this.btnLastPage = new Ixmebex.UIControls.StandardButton();
            this.btnFirstPage = new Ixmebex.UIControls.StandardButton();
            this.label2 = new Ixmebex.UIControls.StandardLabel();
            this.dtpLastPage = new Ixmebex.UIControls.StandardDateTimePicker();
            this.label1 = new Ixmebex.UIControls.StandardLabel();
            this.dtpFirstPage = new Ixmebex.UIControls.StandardDateTimePicker();
            this.ttptoolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbProgress.SuspendLayout();
            this.gbRetrieve.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbRetrieve)).BeginInit();
            this.gbTelem.SuspendLayout();
            this.gbPages.SuspendLayout();
            this.gbSelectPages.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilResults
            // 
            this.ilResults.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilResults.ImageStream")));
            this.ilResults.TransparentColor = System.Drawing.Color.Transparent;
            this.ilResults.Images.SetKeyName(0, "icOK.ico");
            this.ilResults.Images.SetKeyName(1, "icFailed.ico");
            // 
            // gbProgress
            // 
            this.gbProgress.BackColor = System.Drawing.Color.Black;
            this.gbProgress.Controls.Add(this.ucBeacon);
            this.gbProgress.Controls.Add(this.pBar);
            this.gbProgress.Controls.Add(this.label9);
            this.gbProgress.Controls.Add(this.tbTimeToComplete);
            this.gbProgress.Controls.Add(this.label8);
            this.gbProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.gbProgress.ForeColor = System.Drawing.Color.SteelBlue;
            this.gbProgress.Location = new System.Drawing.Point(284, 123);
            this.gbProgress.Name = "gbProgress";
            this.gbProgress.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.gbProgress.Size = new System.Drawing.Size(303, 194);
            this.gbProgress.TabIndex = 3;
            this.gbProgress.TabStop = false;
            this.gbProgress.Text = "Progress";
            // 
            // ucBeacon
            // 
            this.ucBeacon.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.ucBeacon.BackColor = System.Drawing.Color.Black;
            this.ucBeacon.bTCVR = false;
            this.ucBeacon.DBV = ((short)(0));
            this.ucBeacon.ForeColor = System.Drawing.Color.SteelBlue;
            this.ucBeacon.Location = new System.Drawing.Point(6, 65);
            this.ucBeacon.MinimumSize = new System.Drawing.Size(202, 86);
            this.ucBeacon.Name = "ucBeacon";
            this.ucBeacon.On = false;
            this.ucBeacon.ShowText = false;
            this.ucBeacon.Size = new System.Drawing.Size(291, 123);
            this.ucBeacon.SNR = ((short)(0));
            this.ucBeacon.TabIndex = 72;
            this.ucBeacon.TabStop = false;
            this.ucBeacon.Visible = false;
            this.ucBeacon.XC = ((short)(0));
            // 
            // pBar
            // 
            this.pBar.Location = new System.Drawing.Point(90, 51);
            this.pBar.Name = "pBar";
            this.pBar.Size = new System.Drawing.Size(192, 13);
            this.pBar.Step = 1;
            this.pBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pBar.TabIndex = 3;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.Black;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.label9.ForeColor = System.Drawing.Color.SteelBlue;
            this.label9.Location = new System.Drawing.Point(11, 46);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(73, 18);
            this.label9.TabIndex = 2;
            this.label9.Text = "Progress:";
            // 
            // tbTimeToComplete
            // 
            this.tbTimeToComplete.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbTimeToComplete.BackColor = System.Drawing.Color.Black;
            this.tbTimeToComplete.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbTimeToComplete.ForeColor = System.Drawing.Color.LightBlue;
            this.tbTimeToComplete.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbTimeToComplete.HighlightForeColor = System.Drawing.Color.Black;
            this.tbTimeToComplete.HighlightOnUserModify = true;
            this.tbTimeToComplete.Location = new System.Drawing.Point(137, 18);
            this.tbTimeToComplete.Margin = new System.Windows.Forms.Padding(5);
            this.tbTimeToComplete.MultilineSupportsEnter = false;
            this.tbTimeToComplete.Name = "tbTimeToComplete";
            this.tbTimeToComplete.ReadOnly = true;
            this.tbTimeToComplete.Size = new System.Drawing.Size(145, 26);
            this.tbTimeToComplete.TabIndex = 1;
            this.tbTimeToComplete.UserModified = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Black;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.label8.ForeColor = System.Drawing.Color.SteelBlue;
            this.label8.Location = new System.Drawing.Point(3, 22);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(130, 18);
            this.label8.TabIndex = 0;
            this.label8.Text = "Time to Complete:";
            // 
            // gbRetrieve
            // 
            this.gbRetrieve.BackColor = System.Drawing.Color.Black;
            this.gbRetrieve.Controls.Add(this.cbVisualiseData);
            this.gbRetrieve.Controls.Add(this.pbRetrieve);
            this.gbRetrieve.Controls.Add(this.btnExport);
            this.gbRetrieve.Controls.Add(this.tbTS);
            this.gbRetrieve.Controls.Add(this.gbTelem);
            this.gbRetrieve.Controls.Add(this.lblTelemSet);
            this.gbRetrieve.Controls.Add(this.tbPagesTotal);
            this.gbRetrieve.Controls.Add(this.label5);
            this.gbRetrieve.Controls.Add(this.btnRetrieve);
            this.gbRetrieve.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.gbRetrieve.ForeColor = System.Drawing.Color.SteelBlue;
            this.gbRetrieve.Location = new System.Drawing.Point(3, 123);
            this.gbRetrieve.Name = "gbRetrieve";
            this.gbRetrieve.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.gbRetrieve.Size = new System.Drawing.Size(275, 194);
            this.gbRetrieve.TabIndex = 2;
            this.gbRetrieve.TabStop = false;
            this.gbRetrieve.Text = "Retrieve Data";
            // 
            // cbVisualiseData
            // 
            this.cbVisualiseData.AutoSize = true;
            this.cbVisualiseData.BackColor = System.Drawing.Color.Black;
            this.cbVisualiseData.Checked = true;
            this.cbVisualiseData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbVisualiseData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.cbVisualiseData.ForeColor = System.Drawing.Color.LightBlue;
            this.cbVisualiseData.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.cbVisualiseData.HighlightForeColor = System.Drawing.Color.Black;
            this.cbVisualiseData.HighlightOnUserModify = true;
            this.cbVisualiseData.Location = new System.Drawing.Point(24, 161);
            this.cbVisualiseData.Margin = new System.Windows.Forms.Padding(5);
            this.cbVisualiseData.Name = "cbVisualiseData";
            this.cbVisualiseData.Size = new System.Drawing.Size(105, 20);
            this.cbVisualiseData.TabIndex = 29;
            this.cbVisualiseData.Text = "Visualise Data";
            this.cbVisualiseData.UserModified = false;
            this.cbVisualiseData.UseVisualStyleBackColor = true;
            this.cbVisualiseData.CheckedChanged += new System.EventHandler(this.cbVisualiseData_CheckedChanged);
            // 
            // pbRetrieve
            // 
            this.pbRetrieve.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbRetrieve.Image = global::Ixmebex.Pages.Properties.Resources.icOK;
            this.pbRetrieve.InitialImage = global::Ixmebex.Pages.Properties.Resources.icOK;
            this.pbRetrieve.Location = new System.Drawing.Point(235, 80);
            this.pbRetrieve.Name = "pbRetrieve";
            this.pbRetrieve.Size = new System.Drawing.Size(34, 35);
            this.pbRetrieve.TabIndex = 28;
            this.pbRetrieve.TabStop = false;
            this.pbRetrieve.Visible = false;
            // 
            // btnExport
            // 
            this.btnExport.BackColor = System.Drawing.Color.Transparent;
            this.btnExport.BorderWidth = 2;
            this.btnExport.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnExport.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnExport.Checked = false;
            this.btnExport.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnExport.Font = new System.Drawing.Font("Arial", 11.25F);
            this.btnExport.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnExport.HideImageWhenDisabled = false;
            this.btnExport.HorizontalImageOverlapWithText = 0;
            this.btnExport.Image = null;
            this.btnExport.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnExport.InsideBorderMargin = 2;
            this.btnExport.Label = "Export";
            this.btnExport.Location = new System.Drawing.Point(138, 137);
            this.btnExport.Margin = new System.Windows.Forms.Padding(1);
            this.btnExport.Name = "btnExport";
            this.btnExport.PressShift = 2;
            this.btnExport.Size = new System.Drawing.Size(93, 43);
            this.btnExport.TabIndex = 9;
            this.btnExport.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnExport.Toggle = false;
            this.ttptoolTip1.SetToolTip(this.btnExport, "Merge retrieved DAT files into 1 CSV file");
            this.btnExport.UseButtonPressedBorderColour = true;
            this.btnExport.VerticalTextShift = 0;
            this.btnExport.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnExport_Click);
            // 
            // tbTS
            // 
            this.tbTS.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbTS.BackColor = System.Drawing.Color.Black;
            this.tbTS.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbTS.ForeColor = System.Drawing.Color.LightBlue;
            this.tbTS.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbTS.HighlightForeColor = System.Drawing.Color.Black;
            this.tbTS.HighlightOnUserModify = true;
            this.tbTS.Location = new System.Drawing.Point(140, 42);
            this.tbTS.Margin = new System.Windows.Forms.Padding(5);
            this.tbTS.MultilineSupportsEnter = false;
            this.tbTS.Name = "tbTS";
            this.tbTS.ReadOnly = true;
            this.tbTS.Size = new System.Drawing.Size(91, 26);
            this.tbTS.TabIndex = 5;
            this.tbTS.UserModified = false;
            // 
            // gbTelem
            // 
            this.gbTelem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gbTelem.BackColor = System.Drawing.Color.Black;
            this.gbTelem.Controls.Add(this.btnUpdateTS);
            this.gbTelem.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.gbTelem.ForeColor = System.Drawing.Color.SteelBlue;
            this.gbTelem.Location = new System.Drawing.Point(9, 67);
            this.gbTelem.Name = "gbTelem";
            this.gbTelem.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.gbTelem.Size = new System.Drawing.Size(119, 86);
            this.gbTelem.TabIndex = 4;
            this.gbTelem.TabStop = false;
            this.gbTelem.Text = "Set Telemetry";
            // 
            // btnUpdateTS
            // 
            this.btnUpdateTS.BackColor = System.Drawing.Color.Transparent;
            this.btnUpdateTS.BorderWidth = 2;
            this.btnUpdateTS.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnUpdateTS.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnUpdateTS.Checked = false;
            this.btnUpdateTS.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnUpdateTS.Font = new System.Drawing.Font("Arial", 11.25F);
            this.btnUpdateTS.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnUpdateTS.HideImageWhenDisabled = false;
            this.btnUpdateTS.HorizontalImageOverlapWithText = 0;
            this.btnUpdateTS.Image = null;
            this.btnUpdateTS.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnUpdateTS.InsideBorderMargin = 2;
            this.btnUpdateTS.Label = "Set...";
            this.btnUpdateTS.Location = new System.Drawing.Point(10, 39);
            this.btnUpdateTS.Margin = new System.Windows.Forms.Padding(1);
            this.btnUpdateTS.Name = "btnUpdateTS";
            this.btnUpdateTS.PressShift = 2;
            this.btnUpdateTS.Size = new System.Drawing.Size(98, 40);
            this.btnUpdateTS.TabIndex = 1;
            this.btnUpdateTS.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnUpdateTS.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnUpdateTS.Toggle = false;
            this.btnUpdateTS.UseButtonPressedBorderColour = true;
            this.btnUpdateTS.VerticalTextShift = 0;
            this.btnUpdateTS.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnUpdateTS_Click);
            // 
            // lblTelemSet
            // 
            this.lblTelemSet.AutoSize = true;
            this.lblTelemSet.BackColor = System.Drawing.Color.Black;
            this.lblTelemSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.lblTelemSet.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblTelemSet.Location = new System.Drawing.Point(6, 46);
            this.lblTelemSet.Name = "lblTelemSet";
            this.lblTelemSet.Size = new System.Drawing.Size(126, 18);
            this.lblTelemSet.TabIndex = 3;
            this.lblTelemSet.Text = "Telemetry Setting:";
            // 
            // tbPagesTotal
            // 
            this.tbPagesTotal.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbPagesTotal.BackColor = System.Drawing.Color.Black;
            this.tbPagesTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbPagesTotal.ForeColor = System.Drawing.Color.LightBlue;
            this.tbPagesTotal.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbPagesTotal.HighlightForeColor = System.Drawing.Color.Black;
            this.tbPagesTotal.HighlightOnUserModify = true;
            this.tbPagesTotal.Location = new System.Drawing.Point(140, 14);
            this.tbPagesTotal.Margin = new System.Windows.Forms.Padding(5);
            this.tbPagesTotal.MultilineSupportsEnter = false;
            this.tbPagesTotal.Name = "tbPagesTotal";
            this.tbPagesTotal.ReadOnly = true;
            this.tbPagesTotal.Size = new System.Drawing.Size(91, 26);
            this.tbPagesTotal.TabIndex = 2;
            this.tbPagesTotal.UserModified = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Black;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.label5.ForeColor = System.Drawing.Color.SteelBlue;
            this.label5.Location = new System.Drawing.Point(43, 18);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(89, 18);
            this.label5.TabIndex = 1;
            this.label5.Text = "Total pages:";
            // 
            // btnRetrieve
            // 
            this.btnRetrieve.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRetrieve.BackColor = System.Drawing.Color.Transparent;
            this.btnRetrieve.BorderWidth = 2;
            this.btnRetrieve.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnRetrieve.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnRetrieve.Checked = false;
            this.btnRetrieve.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnRetrieve.Font = new System.Drawing.Font("Arial", 11.25F);
            this.btnRetrieve.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnRetrieve.HideImageWhenDisabled = false;
            this.btnRetrieve.HorizontalImageOverlapWithText = 0;
            this.btnRetrieve.Image = null;
            this.btnRetrieve.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRetrieve.InsideBorderMargin = 2;
            this.btnRetrieve.Label = "Retrieve";
            this.btnRetrieve.Location = new System.Drawing.Point(138, 74);
            this.btnRetrieve.Margin = new System.Windows.Forms.Padding(1);
            this.btnRetrieve.Name = "btnRetrieve";
            this.btnRetrieve.PressShift = 2;
            this.btnRetrieve.Size = new System.Drawing.Size(93, 43);
            this.btnRetrieve.TabIndex = 0;
            this.btnRetrieve.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRetrieve.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRetrieve.Toggle = false;
            this.btnRetrieve.UseButtonPressedBorderColour = true;
            this.btnRetrieve.VerticalTextShift = 0;
            this.btnRetrieve.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnRetrieve_Click);
            // 
            // gbPages
            // 
            this.gbPages.BackColor = System.Drawing.Color.Black;
            this.gbPages.Controls.Add(this.nudLastPage);
            this.gbPages.Controls.Add(this.nudFirstPage);
            this.gbPages.Controls.Add(this.btnBookmarks);
            this.gbPages.Controls.Add(this.label4);
            this.gbPages.Controls.Add(this.label3);
            this.gbPages.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.gbPages.ForeColor = System.Drawing.Color.SteelBlue;
            this.gbPages.Location = new System.Drawing.Point(384, 3);
            this.gbPages.Name = "gbPages";
            this.gbPages.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.gbPages.Size = new System.Drawing.Size(203, 117);
            this.gbPages.TabIndex = 1;
            this.gbPages.TabStop = false;
            this.gbPages.Text = "Page Range";
            // 
            // nudLastPage
            // 
            this.nudLastPage.AllowNegative = true;
            this.nudLastPage.BackColor = System.Drawing.Color.Black;
            this.nudLastPage.DecimalPlaces = ((uint)(0u));
            this.nudLastPage.FireUACChangeEventOnUpdate = true;
            this.nudLastPage.Font = new System.Drawing.Font("Arial", 12F);
            this.nudLastPage.ForeColor = System.Drawing.Color.LightBlue;
            this.nudLastPage.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.nudLastPage.HighlightForeColor = System.Drawing.Color.Black;
            this.nudLastPage.HighlightOnUserModify = true;
            this.nudLastPage.Increment = 1D;
            this.nudLastPage.InvalidValue = "";
            this.nudLastPage.Location = new System.Drawing.Point(98, 53);
            this.nudLastPage.Margin = new System.Windows.Forms.Padding(5);
            this.nudLastPage.MaxValue = 65535D;
            this.nudLastPage.MinValue = 1D;
            this.nudLastPage.Name = "nudLastPage";
            this.nudLastPage.Size = new System.Drawing.Size(84, 26);
            this.nudLastPage.TabIndex = 3;
            this.nudLastPage.Text = "1";
            this.nudLastPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudLastPage.UnitType = Ixmebex.UIControls.UnitType.Angle;
            this.nudLastPage.UnitValue = Ixmebex.UIControls.UnitValue.Deg;
            this.nudLastPage.UserModified = false;
            this.nudLastPage.Valid = true;
            this.nudLastPage.Value = 1D;
            this.nudLastPage.WordWrap = false;
            this.nudLastPage.UnitAwareControlChangeEvent += new Ixmebex.UIControls.UnitAwareControlChangeDelegate(this.nudUpdatePageTotal);
            // 
            // nudFirstPage
            // 
            this.nudFirstPage.AllowNegative = true;
            this.nudFirstPage.BackColor = System.Drawing.Color.Black;
            this.nudFirstPage.DecimalPlaces = ((uint)(0u));
            this.nudFirstPage.FireUACChangeEventOnUpdate = true;
            this.nudFirstPage.Font = new System.Drawing.Font("Arial", 12F);
            this.nudFirstPage.ForeColor = System.Drawing.Color.LightBlue;
            this.nudFirstPage.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.nudFirstPage.HighlightForeColor = System.Drawing.Color.Black;
            this.nudFirstPage.HighlightOnUserModify = true;
            this.nudFirstPage.Increment = 1D;
            this.nudFirstPage.InvalidValue = "";
            this.nudFirstPage.Location = new System.Drawing.Point(98, 20);
            this.nudFirstPage.Margin = new System.Windows.Forms.Padding(5);
            this.nudFirstPage.MaxValue = 65535D;
            this.nudFirstPage.MinValue = 1D;
            this.nudFirstPage.Name = "nudFirstPage";
            this.nudFirstPage.Size = new System.Drawing.Size(84, 26);
            this.nudFirstPage.TabIndex = 2;
            this.nudFirstPage.Text = "1";
            this.nudFirstPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudFirstPage.UnitType = Ixmebex.UIControls.UnitType.Angle;
            this.nudFirstPage.UnitValue = Ixmebex.UIControls.UnitValue.Deg;
            this.nudFirstPage.UserModified = false;
            this.nudFirstPage.Valid = true;
            this.nudFirstPage.Value = 1D;
            this.nudFirstPage.WordWrap = false;
            this.nudFirstPage.UnitAwareControlChangeEvent += new Ixmebex.UIControls.UnitAwareControlChangeDelegate(this.nudUpdatePageTotal);
            // 
            // btnBookmarks
            // 
            this.btnBookmarks.BackColor = System.Drawing.Color.Transparent;
            this.btnBookmarks.BorderWidth = 2;
            this.btnBookmarks.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnBookmarks.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnBookmarks.Checked = false;
            this.btnBookmarks.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnBookmarks.Font = new System.Drawing.Font("Arial", 11.25F);
            this.btnBookmarks.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnBookmarks.HideImageWhenDisabled = false;
            this.btnBookmarks.HorizontalImageOverlapWithText = 0;
            this.btnBookmarks.Image = null;
            this.btnBookmarks.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBookmarks.InsideBorderMargin = 2;
            this.btnBookmarks.Label = "Get Bookmarks";
            this.btnBookmarks.Location = new System.Drawing.Point(9, 81);
            this.btnBookmarks.Margin = new System.Windows.Forms.Padding(1);
            this.btnBookmarks.Name = "btnBookmarks";
            this.btnBookmarks.PressShift = 2;
            this.btnBookmarks.Size = new System.Drawing.Size(124, 32);
            this.btnBookmarks.TabIndex = 0;
            this.btnBookmarks.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBookmarks.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnBookmarks.Toggle = false;
            this.btnBookmarks.UseButtonPressedBorderColour = true;
            this.btnBookmarks.VerticalTextShift = 0;
            this.btnBookmarks.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnBookmarks_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Black;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.label4.ForeColor = System.Drawing.Color.SteelBlue;
            this.label4.Location = new System.Drawing.Point(22, 56);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 18);
            this.label4.TabIndex = 1;
            this.label4.Text = "To Page:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Black;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.label3.ForeColor = System.Drawing.Color.SteelBlue;
            this.label3.Location = new System.Drawing.Point(6, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(86, 18);
            this.label3.TabIndex = 0;
            this.label3.Text = "From Page:";
            // 
            // gbSelectPages
            // 
            this.gbSelectPages.BackColor = System.Drawing.Color.Black;
            this.gbSelectPages.Controls.Add(this.btnLastPage);
            this.gbSelectPages.Controls.Add(this.btnFirstPage);
            this.gbSelectPages.Controls.Add(this.label2);
            this.gbSelectPages.Controls.Add(this.dtpLastPage);
            this.gbSelectPages.Controls.Add(this.label1);
            this.gbSelectPages.Controls.Add(this.dtpFirstPage);
            this.gbSelectPages.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.gbSelectPages.ForeColor = System.Drawing.Color.SteelBlue;
            this.gbSelectPages.Location = new System.Drawing.Point(3, 3);
            this.gbSelectPages.Name = "gbSelectPages";
            this.gbSelectPages.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.gbSelectPages.Size = new System.Drawing.Size(375, 114);
            this.gbSelectPages.TabIndex = 0;
            this.gbSelectPages.TabStop = false;
            this.gbSelectPages.Text = "Select Data Time Range";
            // 
            // btnLastPage
            // 
            this.btnLastPage.BackColor = System.Drawing.Color.Transparent;
            this.btnLastPage.BorderWidth = 2;
            this.btnLastPage.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnLastPage.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnLastPage.Checked = false;
            this.btnLastPage.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnLastPage.Font = new System.Drawing.Font("Arial", 11.25F);
            this.btnLastPage.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnLastPage.HideImageWhenDisabled = false;
            this.btnLastPage.HorizontalImageOverlapWithText = 0;
            this.btnLastPage.Image = null;
            this.btnLastPage.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnLastPage.InsideBorderMargin = 2;
            this.btnLastPage.Label = "To";
            this.btnLastPage.Location = new System.Drawing.Point(301, 58);
            this.btnLastPage.Margin = new System.Windows.Forms.Padding(1);
            this.btnLastPage.Name = "btnLastPage";
            this.btnLastPage.PressShift = 2;
            this.btnLastPage.Size = new System.Drawing.Size(70, 40);
            this.btnLastPage.TabIndex = 6;
            this.btnLastPage.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnLastPage.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnLastPage.Toggle = false;
            this.btnLastPage.UseButtonPressedBorderColour = true;
            this.btnLastPage.VerticalTextShift = 0;
            this.btnLastPage.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnLastPage_Click);
            // 
            // btnFirstPage
            // 
            this.btnFirstPage.BackColor = System.Drawing.Color.Transparent;
            this.btnFirstPage.BorderWidth = 2;
            this.btnFirstPage.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnFirstPage.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnFirstPage.Checked = false;
            this.btnFirstPage.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnFirstPage.Font = new System.Drawing.Font("Arial", 11.25F);
            this.btnFirstPage.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnFirstPage.HideImageWhenDisabled = false;
            this.btnFirstPage.HorizontalImageOverlapWithText = 0;
            this.btnFirstPage.Image = null;
            this.btnFirstPage.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnFirstPage.InsideBorderMargin = 2;
            this.btnFirstPage.Label = "From";
            this.btnFirstPage.Location = new System.Drawing.Point(301, 15);
            this.btnFirstPage.Margin = new System.Windows.Forms.Padding(1);
            this.btnFirstPage.Name = "btnFirstPage";
            this.btnFirstPage.PressShift = 2;
            this.btnFirstPage.Size = new System.Drawing.Size(70, 41);
            this.btnFirstPage.TabIndex = 5;
            this.btnFirstPage.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnFirstPage.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFirstPage.Toggle = false;
            this.btnFirstPage.UseButtonPressedBorderColour = true;
            this.btnFirstPage.VerticalTextShift = 0;
            this.btnFirstPage.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnFirstPage_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Black;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.label2.ForeColor = System.Drawing.Color.SteelBlue;
            this.label2.Location = new System.Drawing.Point(6, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(110, 18);
            this.label2.TabIndex = 4;
            this.label2.Text = "Find Last Page:";
            // 
            // dtpLastPage
            // 
            this.dtpLastPage.BackColor = System.Drawing.Color.DarkBlue;
            this.dtpLastPage.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.dtpLastPage.CalendarForeColor = System.Drawing.Color.LightBlue;
            this.dtpLastPage.CalendarMonthBackground = System.Drawing.Color.Black;
            this.dtpLastPage.CalendarTitleBackColor = System.Drawing.Color.SteelBlue;
            this.dtpLastPage.CalendarTitleForeColor = System.Drawing.Color.LightBlue;
            this.dtpLastPage.CustomFormat = "dd/MMM/yyyy HH:mm:ss";
            this.dtpLastPage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.dtpLastPage.ForeColor = System.Drawing.Color.Pink;
            this.dtpLastPage.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpLastPage.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.dtpLastPage.HighlightForeColor = System.Drawing.Color.Black;
            this.dtpLastPage.HighlightOnUserModify = true;
            this.dtpLastPage.Location = new System.Drawing.Point(123, 58);
            this.dtpLastPage.Name = "dtpLastPage";
            this.dtpLastPage.Size = new System.Drawing.Size(174, 26);
            this.dtpLastPage.TabIndex = 3;
            this.dtpLastPage.UserModified = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Black;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.label1.ForeColor = System.Drawing.Color.SteelBlue;
            this.label1.Location = new System.Drawing.Point(6, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 18);
            this.label1.TabIndex = 2;
            this.label1.Text = "Find First Page:";
            // 
            // dtpFirstPage
            // 
            this.dtpFirstPage.BackColor = System.Drawing.Color.DarkBlue;
            this.dtpFirstPage.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpFirstPage.CalendarForeColor = System.Drawing.Color.LightBlue;
            this.dtpFirstPage.CalendarMonthBackground = System.Drawing.Color.Black;
            this.dtpFirstPage.CalendarTitleBackColor = System.Drawing.Color.SteelBlue;
            this.dtpFirstPage.CalendarTitleForeColor = System.Drawing.Color.LightBlue;
            this.dtpFirstPage.CustomFormat = "dd/MMM/yyyy HH:mm:ss";
            this.dtpFirstPage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.dtpFirstPage.ForeColor = System.Drawing.Color.Pink;
            this.dtpFirstPage.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFirstPage.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.dtpFirstPage.HighlightForeColor = System.Drawing.Color.Black;
            this.dtpFirstPage.HighlightOnUserModify = true;
            this.dtpFirstPage.Location = new System.Drawing.Point(123, 20);
            this.dtpFirstPage.Name = "dtpFirstPage";
            this.dtpFirstPage.Size = new System.Drawing.Size(174, 26);
            this.dtpFirstPage.TabIndex = 1;
            this.dtpFirstPage.UserModified = false;
            // 
            // ttptoolTip1
            // 
            this.ttptoolTip1.IsBalloon = true;
            // 
            // ucRetrieveData
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.gbProgress);
            this.Controls.Add(this.gbRetrieve);
            this.Controls.Add(this.gbPages);
            this.Controls.Add(this.gbSelectPages);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.ForeColor = System.Drawing.Color.SteelBlue;
            this.MinimumSize = new System.Drawing.Size(590, 320);
            this.Name = "ucRetrieveData";
            this.Size = new System.Drawing.Size(590, 320);
            this.gbProgress.ResumeLayout(false);
            this.gbProgress.PerformLayout();
            this.gbRetrieve.ResumeLayout(false);
            this.gbRetrieve.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbRetrieve)).EndInit();
            this.gbTelem.ResumeLayout(false);
            this.gbPages.ResumeLayout(false);
            this.gbPages.PerformLayout();
            this.gbSelectPages.ResumeLayout(false);
            this.gbSelectPages.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private UIControls.StandardGroupBox gbSelectPages;
        private UIControls.StandardDateTimePicker dtpFirstPage;
        private UIControls.StandardButton btnBookmarks;
        private UIControls.StandardLabel label2;
        private UIControls.StandardDateTimePicker dtpLastPage;
        private UIControls.StandardLabel label1;
        private UIControls.StandardGroupBox gbPages;
        private UIControls.NumericBox nudLastPage;
        private UIControls.NumericBox nudFirstPage;
        private UIControls.StandardLabel label4;
        private UIControls.StandardLabel label3;
        private UIControls.StandardButton btnLastPage;
        private UIControls.StandardButton btnFirstPage;
        private UIControls.StandardGroupBox gbRetrieve;
        private UIControls.StandardTextBox tbTS;
        private UIControls.StandardGroupBox gbTelem;
        private UIControls.StandardButton btnUpdateTS;
        private UIControls.StandardLabel lblTelemSet;
        private UIControls.StandardTextBox tbPagesTotal;
        private UIControls.StandardLabel label5;
        private UIControls.StandardButton btnRetrieve;
        private UIControls.StandardGroupBox gbProgress;
        private System.Windows.Forms.ProgressBar pBar;
        private UIControls.StandardLabel label9;
        private UIControls.StandardTextBox tbTimeToComplete;
        private UIControls.StandardLabel label8;
        private UIControls.StandardButton btnExport;
        private System.Windows.Forms.PictureBox pbRetrieve;
        private System.Windows.Forms.ImageList ilResults;
        private UIControls.DiagLights ucBeacon;
        private UIControls.StandardCheckBox cbVisualiseData;
        private System.Windows.Forms.ToolTip ttptoolTip1;
    }
}
