namespace Ixmebex.Pages
{
    partial class ucSensorCfg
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
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Battery");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Pressure 1");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Pressure 2");
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Sound Speed");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Temperature");
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Inclinometer");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Baselines");
            this.gbSensors = new Ixmebex.UIControls.StandardGroupBox();
            this.label2 = new Ixmebex.UIControls.StandardLabel();
            this.tbAh = new Ixmebex.UIControls.StandardTextBox();
            this.tbPagesPerDay = new Ixmebex.UIControls.StandardTextBox();
            this.label1 = new Ixmebex.UIControls.StandardLabel();
            this.gbWkul = new Ixmebex.UIControls.StandardGroupBox();
            this.lblBlock1 = new Ixmebex.UIControls.StandardLabel();
            this.lblBlock2 = new Ixmebex.UIControls.StandardLabel();
            this.nudLogBlock = new Ixmebex.UIControls.NumericBox();
            this.btnCfgSensor = new Ixmebex.UIControls.StandardButton();
            this.lvSensors = new Ixmebex.UIControls.StandardListView();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colSamples = new System.Windows.Forms.ColumnHeader();
            this.colNth = new System.Windows.Forms.ColumnHeader();
            this.colSize = new System.Windows.Forms.ColumnHeader();
            this.colLog = new System.Windows.Forms.ColumnHeader();
            this.gbSensors.SuspendLayout();
            this.gbWkul.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSensors
            // 
            this.gbSensors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbSensors.BackColor = System.Drawing.Color.Black;
            this.gbSensors.Controls.Add(this.label2);
            this.gbSensors.Controls.Add(this.tbAh);
            this.gbSensors.Controls.Add(this.tbPagesPerDay);
            this.gbSensors.Controls.Add(this.label1);
            this.gbSensors.Controls.Add(this.gbWkul);
            this.gbSensors.Controls.Add(this.btnCfgSensor);
            this.gbSensors.Controls.Add(this.lvSensors);
            this.gbSensors.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbSensors.ForeColor = System.Drawing.Color.SteelBlue;
            this.gbSensors.Location = new System.Drawing.Point(3, 3);
            this.gbSensors.Margin = new System.Windows.Forms.Padding(4, 3, 3, 3);
            this.gbSensors.Name = "gbSensors";
            this.gbSensors.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.gbSensors.Size = new System.Drawing.Size(584, 389);
            this.gbSensors.TabIndex = 4;
            this.gbSensors.TabStop = false;
            this.gbSensors.Text = "Sensors";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Black;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.SteelBlue;
            this.label2.Location = new System.Drawing.Point(256, 274);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(228, 18);
            this.label2.TabIndex = 11;
            this.label2.Text = "Battery life estimated Ah per Year:";
            // 
            // tbAh
            // 
            this.tbAh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAh.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbAh.BackColor = System.Drawing.Color.Black;
            this.tbAh.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbAh.ForeColor = System.Drawing.Color.LightBlue;
            this.tbAh.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbAh.HighlightForeColor = System.Drawing.Color.Black;
            this.tbAh.HighlightOnUserModify = true;
            this.tbAh.Location = new System.Drawing.Point(487, 270);
            this.tbAh.Margin = new System.Windows.Forms.Padding(5);
            this.tbAh.MultilineSupportsEnter = false;
            this.tbAh.Name = "tbAh";
            this.tbAh.ReadOnly = true;
            this.tbAh.Size = new System.Drawing.Size(85, 26);
            this.tbAh.TabIndex = 10;
            this.tbAh.UserModified = false;
            // 
            // tbPagesPerDay
            // 
            this.tbPagesPerDay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPagesPerDay.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbPagesPerDay.BackColor = System.Drawing.Color.Black;
            this.tbPagesPerDay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbPagesPerDay.ForeColor = System.Drawing.Color.LightBlue;
            this.tbPagesPerDay.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.tbPagesPerDay.HighlightForeColor = System.Drawing.Color.Black;
            this.tbPagesPerDay.HighlightOnUserModify = true;
            this.tbPagesPerDay.Location = new System.Drawing.Point(486, 301);
            this.tbPagesPerDay.Margin = new System.Windows.Forms.Padding(5);
            this.tbPagesPerDay.MultilineSupportsEnter = false;
            this.tbPagesPerDay.Name = "tbPagesPerDay";
            this.tbPagesPerDay.ReadOnly = true;
            this.tbPagesPerDay.Size = new System.Drawing.Size(86, 26);
            this.tbPagesPerDay.TabIndex = 9;
            this.tbPagesPerDay.TabStop = false;
            this.tbPagesPerDay.UserModified = false;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Black;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.SteelBlue;
            this.label1.Location = new System.Drawing.Point(250, 305);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(234, 18);
            this.label1.TabIndex = 8;
            this.label1.Text = "Memory estimated pages per Day:";
            // 
            // gbWkul
            // 
            this.gbWkul.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gbWkul.BackColor = System.Drawing.Color.Black;
            this.gbWkul.Controls.Add(this.lblBlock1);
            this.gbWkul.Controls.Add(this.lblBlock2);
            this.gbWkul.Controls.Add(this.nudLogBlock);
            this.gbWkul.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbWkul.ForeColor = System.Drawing.Color.SteelBlue;
            this.gbWkul.Location = new System.Drawing.Point(10, 321);
            this.gbWkul.Name = "gbWkul";
            this.gbWkul.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.gbWkul.Size = new System.Drawing.Size(234, 59);
            this.gbWkul.TabIndex = 7;
            this.gbWkul.TabStop = false;
            this.gbWkul.Text = "Woken Log Blocking";
            // 
            // lblBlock1
            // 
            this.lblBlock1.AutoSize = true;
            this.lblBlock1.BackColor = System.Drawing.Color.Black;
            this.lblBlock1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBlock1.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblBlock1.Location = new System.Drawing.Point(14, 19);
            this.lblBlock1.Name = "lblBlock1";
            this.lblBlock1.Size = new System.Drawing.Size(68, 18);
            this.lblBlock1.TabIndex = 5;
            this.lblBlock1.Text = "Block for";
            // 
            // lblBlock2
            // 
            this.lblBlock2.AutoSize = true;
            this.lblBlock2.BackColor = System.Drawing.Color.Black;
            this.lblBlock2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBlock2.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblBlock2.Location = new System.Drawing.Point(163, 19);
            this.lblBlock2.Name = "lblBlock2";
            this.lblBlock2.Size = new System.Drawing.Size(67, 18);
            this.lblBlock2.TabIndex = 6;
            this.lblBlock2.Text = "Seconds";
            // 
            // nudLogBlock
            // 
            this.nudLogBlock.AllowNegative = true;
            this.nudLogBlock.BackColor = System.Drawing.Color.Black;
            this.nudLogBlock.DecimalPlaces = 0U;
            this.nudLogBlock.FireUACChangeEventOnUpdate = false;
            this.nudLogBlock.Font = new System.Drawing.Font("Arial", 12F);
            this.nudLogBlock.ForeColor = System.Drawing.Color.LightBlue;
            this.nudLogBlock.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.nudLogBlock.HighlightForeColor = System.Drawing.Color.Black;
            this.nudLogBlock.HighlightOnUserModify = true;
            this.nudLogBlock.Increment = 1D;
            this.nudLogBlock.InvalidValue = "";
            this.nudLogBlock.Location = new System.Drawing.Point(90, 16);
            this.nudLogBlock.Margin = new System.Windows.Forms.Padding(5);
            this.nudLogBlock.MaxValue = 32767D;
            this.nudLogBlock.MinValue = 1D;
            this.nudLogBlock.Name = "nudLogBlock";
            this.nudLogBlock.Size = new System.Drawing.Size(65, 26);
            this.nudLogBlock.TabIndex = 4;
            this.nudLogBlock.Text = "55";
            this.nudLogBlock.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudLogBlock.UnitType = default(Ixmebex.UIControls.UnitType);
            this.nudLogBlock.UnitValue = default(Ixmebex.UIControls.UnitValue);
            this.nudLogBlock.UserModified = false;
            this.nudLogBlock.Valid = true;
            this.nudLogBlock.Value = 55D;
            this.nudLogBlock.WordWrap = false;
            this.nudLogBlock.UnitAwareControlChangeEvent += new Ixmebex.UIControls.UnitAwareControlChangeDelegate(this.nudLogBlock_ValueChanged);
            // 
            // btnCfgSensor
            // 
            this.btnCfgSensor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCfgSensor.BackColor = System.Drawing.Color.Transparent;
            this.btnCfgSensor.BorderWidth = 2;
            this.btnCfgSensor.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnCfgSensor.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnCfgSensor.Checked = false;
            this.btnCfgSensor.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnCfgSensor.Enabled = false;
            this.btnCfgSensor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnCfgSensor.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnCfgSensor.HideImageWhenDisabled = false;
            this.btnCfgSensor.HorizontalImageOverlapWithText = 0;
            this.btnCfgSensor.Image = null;
            this.btnCfgSensor.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCfgSensor.InsideBorderMargin = 2;
            this.btnCfgSensor.Label = "Configure";
            this.btnCfgSensor.Location = new System.Drawing.Point(477, 333);
            this.btnCfgSensor.Margin = new System.Windows.Forms.Padding(1);
            this.btnCfgSensor.Name = "btnCfgSensor";
            this.btnCfgSensor.PressShift = 2;
            this.btnCfgSensor.Size = new System.Drawing.Size(100, 39);
            this.btnCfgSensor.TabIndex = 1;
            this.btnCfgSensor.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCfgSensor.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCfgSensor.Toggle = false;
            this.btnCfgSensor.UseButtonPressedBorderColour = true;
            this.btnCfgSensor.VerticalTextShift = 0;
            this.btnCfgSensor.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnCfgSensor_Click);
            // 
            // lvSensors
            // 
            this.lvSensors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSensors.BackColor = System.Drawing.Color.Black;
            this.lvSensors.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvSensors.CheckBoxes = true;
            this.lvSensors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colType,
            this.colSamples,
            this.colNth,
            this.colSize,
            this.colLog});
            this.lvSensors.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvSensors.ForeColor = System.Drawing.Color.SteelBlue;
            this.lvSensors.FullRowSelect = true;
            this.lvSensors.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.lvSensors.HeaderLineColor = System.Drawing.Color.DimGray;
            this.lvSensors.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvSensors.HideSelection = false;
            this.lvSensors.HorizontalPadding = 2;
            listViewItem1.StateImageIndex = 0;
            listViewItem2.StateImageIndex = 0;
            listViewItem3.StateImageIndex = 0;
            listViewItem4.StateImageIndex = 0;
            listViewItem5.StateImageIndex = 0;
            listViewItem6.StateImageIndex = 0;
            listViewItem7.StateImageIndex = 0;
            this.lvSensors.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7});
            this.lvSensors.Location = new System.Drawing.Point(10, 24);
            this.lvSensors.MultiSelect = false;
            this.lvSensors.Name = "lvSensors";
            this.lvSensors.OwnerDraw = true;
            this.lvSensors.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(99)))));
            this.lvSensors.ShowItemToolTips = true;
            this.lvSensors.Size = new System.Drawing.Size(564, 238);
            this.lvSensors.TabIndex = 0;
            this.lvSensors.UseCompatibleStateImageBehavior = false;
            this.lvSensors.View = System.Windows.Forms.View.Details;
            this.lvSensors.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvSensors_ItemChecked);
            this.lvSensors.SelectedIndexChanged += new System.EventHandler(this.lvSensors_SelectedIndexChanged);
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 135;
            // 
            // colSamples
            // 
            this.colSamples.Text = "No.Samples";
            this.colSamples.Width = 87;
            // 
            // colNth
            // 
            this.colNth.Text = "Nth";
            this.colNth.Width = 37;
            // 
            // colSize
            // 
            this.colSize.Text = "Size (Byte)";
            this.colSize.Width = 72;
            // 
            // colLog
            // 
            this.colLog.Text = "Wake-up Log";
            this.colLog.Width = 232;
            // 
            // ucSensorCfg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.gbSensors);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.SteelBlue;
            this.MinimumSize = new System.Drawing.Size(370, 173);
            this.Name = "ucSensorCfg";
            this.Size = new System.Drawing.Size(591, 395);
            this.Load += new System.EventHandler(this.ucSensorCfg_Load);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ucSensorCfg_Layout);
            this.gbSensors.ResumeLayout(false);
            this.gbSensors.PerformLayout();
            this.gbWkul.ResumeLayout(false);
            this.gbWkul.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Ixmebex.UIControls.StandardGroupBox gbSensors;
        private Ixmebex.UIControls.StandardButton btnCfgSensor;
        private Ixmebex.UIControls.StandardListView lvSensors;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colSamples;
        private System.Windows.Forms.ColumnHeader colNth;
        private System.Windows.Forms.ColumnHeader colSize;
        private Ixmebex.UIControls.NumericBox nudLogBlock;
        private Ixmebex.UIControls.StandardLabel lblBlock2;
        private Ixmebex.UIControls.StandardLabel lblBlock1;
        private System.Windows.Forms.ColumnHeader colLog;
        private Ixmebex.UIControls.StandardGroupBox gbWkul;
        private Ixmebex.UIControls.StandardTextBox tbPagesPerDay;
        private Ixmebex.UIControls.StandardLabel label1;
        private Ixmebex.UIControls.StandardLabel label2;
        private Ixmebex.UIControls.StandardTextBox tbAh;
    }
}
