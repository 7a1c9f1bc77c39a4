/*
 * Lets the operator pick a range of logged pages on the current node, find page numbers from dates
 * or stored bookmarks, set the telemetry scheme, retrieve the pages over the active connection and
 * export the results to CSV. Each button handler creates or reuses a worker object (FindPage,
 * GetBookmark, RetrievePages, SetTelemetry), subscribes a completion callback and runs it. The
 * callbacks hop back onto the UI thread, update the From/To page boxes and then refresh the page
 * count and time estimate. Retrieval runs in chunks; each completed chunk moves the From page
 * forward and a one-shot timer requests the next chunk until the range is done or fails.
 * RefreshPage sets m_ns and m_bn, which the handlers read, so it must run before they are used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommsLib6G;
using MessageHandler;
using DalneTo;
using Ixmebex;
using Ixmebex.Helpers;
using Ixmebex.UIControls;
using System.Threading;

namespace Pages
{
    public class ucRetrieveData : UserControl, IucTabPage
    {
	    /// <summary>
	    /// Upper bound on pages requested in one Run call; for example, a range of 1..1200 is
	    /// fetched as 1-500, then 501-1000, then 1001-1200.
	    /// </summary>
	    const int c_nMaxMultiPage = 500;
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private StandardGroupBox gbSelectPages;
        private StandardDateTimePicker dtpFirstPage;
        private StandardButton btnBookmarks;
        private StandardLabel label2;
        private StandardDateTimePicker dtpLastPage;
        private StandardLabel label1;
        private StandardGroupBox gbPages;
        private NumericBox nudLastPage;
        private NumericBox nudFirstPage;
        private StandardLabel label4;
        private StandardLabel label3;
        private StandardButton btnLastPage;
        private StandardButton btnFirstPage;
        private StandardGroupBox gbRetrieve;
        private StandardTextBox tbTS;
        private StandardGroupBox gbTelem;
        private StandardButton btnUpdateTS;
        private WpfControls.WpfValidatingComboBoxHost cmbTS;
        private StandardLabel lblTelemSet;
        private StandardTextBox tbPagesTotal;
        private StandardLabel label5;
        private StandardButton btnRetrieve;
        private StandardGroupBox gbProgress;
        private ProgressBar pBar;
        private StandardLabel label9;
        private StandardTextBox tbTimeToComplete;
        private StandardLabel label8;
        private StandardButton btnExport;
        private PictureBox pbRetrieve;
        private ImageList ilResults;
        private DiagLights ucBeacon;
        private StandardCheckBox cbVisualiseData;
        private ToolTip ttptoolTip1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.cmbTS = new Ixmebex.WpfControls.WpfValidatingComboBoxHost();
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
            this.tbTimeToComplete.Visible = true;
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
            this.label8.Visible = true;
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
            this.cbVisualiseData.Size = new System.Drawing.Size(104, 19);
            this.cbVisualiseData.TabIndex = 29;
            this.cbVisualiseData.Text = "Visualise Data";
            this.cbVisualiseData.UserModified = false;
            this.cbVisualiseData.UseVisualStyleBackColor = true;
            this.cbVisualiseData.CheckedChanged += new System.EventHandler(this.cbVisualiseData_CheckedChanged);
            // 
            // pbRetrieve
            // 
            this.pbRetrieve.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbRetrieve.Image = global::Pages.Properties.Resources.icOK;
            this.pbRetrieve.InitialImage = global::Pages.Properties.Resources.icOK;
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
            this.btnExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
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
            this.gbTelem.Controls.Add(this.cmbTS);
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
            this.btnUpdateTS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnUpdateTS.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnUpdateTS.HideImageWhenDisabled = false;
            this.btnUpdateTS.HorizontalImageOverlapWithText = 0;
            this.btnUpdateTS.Image = null;
            this.btnUpdateTS.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnUpdateTS.InsideBorderMargin = 2;
            this.btnUpdateTS.Label = "Set";
            this.btnUpdateTS.Location = new System.Drawing.Point(33, 50);
            this.btnUpdateTS.Margin = new System.Windows.Forms.Padding(1);
            this.btnUpdateTS.Name = "btnUpdateTS";
            this.btnUpdateTS.PressShift = 2;
            this.btnUpdateTS.Size = new System.Drawing.Size(80, 32);
            this.btnUpdateTS.TabIndex = 1;
            this.btnUpdateTS.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnUpdateTS.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnUpdateTS.Toggle = false;
            this.btnUpdateTS.UseButtonPressedBorderColour = true;
            this.btnUpdateTS.VerticalTextShift = 0;
            this.btnUpdateTS.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnUpdateTS_Click);
            // 
            // cmbTS
            // 
            this.cmbTS.AllowKeyboardInput = true;
            this.cmbTS.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.cmbTS.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.cmbTS.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cmbTS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbTS.FormattingEnabled = false;
            this.cmbTS.HasBorder = true;
            this.cmbTS.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.cmbTS.HighlightForeColor = System.Drawing.Color.Black;
            this.cmbTS.HighlightOnUserModify = true;
            this.cmbTS.Location = new System.Drawing.Point(6, 20);
            this.cmbTS.Margin = new System.Windows.Forms.Padding(5);
            this.cmbTS.Name = "cmbTS";
            this.cmbTS.SelectedIndex = -1;
            this.cmbTS.SelectedItem = null;
            this.cmbTS.SelectedItemTag = null;
            this.cmbTS.Size = new System.Drawing.Size(107, 26);
            this.cmbTS.TabIndex = 0;
            this.cmbTS.UserModified = false;
            this.cmbTS.Validate = true;
            this.cmbTS.Child = null;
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
            this.btnRetrieve.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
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
            this.nudLastPage.Font = new System.Drawing.Font("Arial", 12F);
            this.nudLastPage.ForeColor = System.Drawing.Color.LightBlue;
            this.nudLastPage.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.nudLastPage.HighlightForeColor = System.Drawing.Color.Black;
            this.nudLastPage.HighlightOnUserModify = true;
            this.nudLastPage.Increment = 1;
            this.nudLastPage.InvalidValue = "";
            this.nudLastPage.Location = new System.Drawing.Point(98, 53);
            this.nudLastPage.Margin = new System.Windows.Forms.Padding(5);
            this.nudLastPage.MaxValue = 65535;
            this.nudLastPage.MinValue = 1;
            this.nudLastPage.Name = "nudLastPage";
            this.nudLastPage.Size = new System.Drawing.Size(84, 26);
            this.nudLastPage.TabIndex = 3;
            this.nudLastPage.Text = "1";
            this.nudLastPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudLastPage.UserModified = false;
            this.nudLastPage.Valid = true;
            this.nudLastPage.Value = 1;
            this.nudLastPage.WordWrap = false;
            this.nudLastPage.UnitAwareControlChangeEvent += new Ixmebex.UIControls.UnitAwareControlChangeDelegate(this.nudUpdatePageTotal);
            this.nudLastPage.FireUACChangeEventOnUpdate = true;
            // 
            // nudFirstPage
            // 
            this.nudFirstPage.AllowNegative = true;
            this.nudFirstPage.BackColor = System.Drawing.Color.Black;
            this.nudFirstPage.DecimalPlaces = ((uint)(0u));
            this.nudFirstPage.Font = new System.Drawing.Font("Arial", 12F);
            this.nudFirstPage.ForeColor = System.Drawing.Color.LightBlue;
            this.nudFirstPage.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.nudFirstPage.HighlightForeColor = System.Drawing.Color.Black;
            this.nudFirstPage.HighlightOnUserModify = true;
            this.nudFirstPage.Increment = 1;
            this.nudFirstPage.InvalidValue = "";
            this.nudFirstPage.Location = new System.Drawing.Point(98, 20);
            this.nudFirstPage.Margin = new System.Windows.Forms.Padding(5);
            this.nudFirstPage.MaxValue = 65535;
            this.nudFirstPage.MinValue = 1;
            this.nudFirstPage.Name = "nudFirstPage";
            this.nudFirstPage.Size = new System.Drawing.Size(84, 26);
            this.nudFirstPage.TabIndex = 2;
            this.nudFirstPage.Text = "1";
            this.nudFirstPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudFirstPage.UserModified = false;
            this.nudFirstPage.Valid = true;
            this.nudFirstPage.Value = 1;
            this.nudFirstPage.WordWrap = false;
            this.nudFirstPage.UnitAwareControlChangeEvent += new Ixmebex.UIControls.UnitAwareControlChangeDelegate(this.nudUpdatePageTotal);
            this.nudFirstPage.FireUACChangeEventOnUpdate = true;
            // 
            // btnBookmarks
            // 
            this.btnBookmarks.BackColor = System.Drawing.Color.Transparent;
            this.btnBookmarks.BorderWidth = 2;
            this.btnBookmarks.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnBookmarks.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnBookmarks.Checked = false;
            this.btnBookmarks.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnBookmarks.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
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
            this.btnLastPage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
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
            this.btnFirstPage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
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

        #endregion

        /// <summary>
        /// Node store, re-read on every RefreshPage; also supplies the retry count and the export
        /// folder.
        /// </summary>
        IBaseNodeStore m_ns;
        /// <summary>
        /// Node whose pages are shown; when it is null, RefreshPage disables the whole control.
        /// </summary>
        BaseNode m_bn;
        FindPage m_FindPage;
        RetrievePages m_RetrievePages;
        GetBookmark m_GetBookmark;
        ExportData m_Export;
        SetTelemetry m_SetTelemetry;
        /// <summary>
        /// Inclusive page count computed in RefreshPage; the live count shown to the user is kept
        /// in tbPagesTotal.
        /// </summary>
        int m_nPagesToRetrieve = 1;
        DateTime m_dtRetrieveStartTime = DateTime.UtcNow;
        /// <summary>
        /// Last time estimate; UpdateTime only keeps refreshing it while it is above one second.
        /// </summary>
        TimeSpan m_tsToComplete = new TimeSpan();
        /// <summary>
        /// Single one-shot timer shared by every rescheduled retrieve, created on first use by
        /// ScheduleRetrieve.
        /// </summary>
        System.Threading.Timer tmDelayRetrieve;
        /// <summary>
        /// True from the moment a chunk is requested until its completion callback runs; while it
        /// is true, OnDiagnostic nudges the progress bar.
        /// </summary>
        bool m_bRetrieving;
        /// <summary>
        /// Indexed by the telemetry combo's SelectedIndex; CalcTotalSeconds divides 60 × pages by
        /// the entry, so index 2 gives 60 × 100 / 8 = 750 s for 100 pages.
        /// </summary>
        int[] mapTStoPageRate = { 1, 2, 8, 16, 36, 84 };     // Timescheme to pages/sec rate

        /// <summary>
        /// Retries left for the current chunk; reset from m_ns.nRetry on each Retrieve click and
        /// each time a chunk completes with pages still to fetch, and decremented by
        /// OnRetrieveRetry.
        /// </summary>
        int m_nRetry = 1;

        /// <summary>
        /// Starts with a default list of rates; RefreshPage replaces the list with the node store's
        /// schemes when a device is connected. The beacon text is turned on here because the
        /// designer leaves it off.
        /// </summary>
        public ucRetrieveData()
        {
            InitializeComponent();
            ucBeacon.ShowText = true;
            cmbTS.AddRange(new object[]
            {
                "200 bps",
                "400 bps",
                "900 bps",
                "3000 bps",
                "6000 bps"
            });
        }

        /// <summary>
        /// Updates the elapsed time and estimated time to complete during retrieval
        /// </summary>
        public void UpdateTime()
        {
            // Works only while a retrieval is running, and re-reads the count from tbPagesTotal on
            // each call, so the estimate follows whatever count is shown; unparsable text leaves
            // the previous estimate in place.
            if (m_RetrievePages != null && m_RetrievePages.isRunning() && m_tsToComplete.TotalSeconds > 1)
            {
                int nPages;
                if (Int32.TryParse(tbPagesTotal.Text, out nPages))
                {
                    int nTotalSeconds = CalcTotalSeconds(nPages);
                    m_tsToComplete = new TimeSpan(0, 0, nTotalSeconds);
                }
                tbTimeToComplete.Text = m_tsToComplete.ToString();
            }
        }

        /// <summary>
        /// The int cast truncates the result, and the estimate depends on the connection type
        /// rather than the pages themselves.
        /// </summary>
        private int CalcTotalSeconds(double nPages)
        {
            int nTotalSeconds = 0;
            // A direct connection is costed at a fixed 100 pages per minute, so 250 pages gives
            // 150 seconds.
            if (CommonHandling.getConnection().isDirect())
            {
                nTotalSeconds = (int)(nPages * 60.0 / 100);    // At 200bps
            }
            else
            {
                int nSelectedIndex = cmbTS.SelectedIndex;
                if (nSelectedIndex == -1)
                {
                    // With nothing selected the middle rate (index 2) is assumed, so the estimate
                    // still has a value before a scheme is chosen.
                    nSelectedIndex = 2;
                }
                nTotalSeconds = (int)((60.0 * nPages) / mapTStoPageRate[nSelectedIndex]);
            }
            return nTotalSeconds;
        }

        /// <summary>
        /// Updates the estimated time to complete
        /// </summary>
        protected void CalculatePageTiming()
        {
            // Inclusive count: From 5 and To 12 give 8 pages; From one past To gives 0.
            double nPagesToRetrieve = nudLastPage.Value - nudFirstPage.Value + 1;
            if (nPagesToRetrieve >= 0)
            {
                tbPagesTotal.Text = nPagesToRetrieve.ToString();
                // Stores the current range on the node's test record so RefreshPage can restore it
                // later; this needs m_bn and its m_Test to be set.
                m_bn.m_Test.m_nCurrentLastPage = (int)nudLastPage.Value;
                m_bn.m_Test.m_nCurrentPage = (int)nudFirstPage.Value;
                
            }
            // During a retrieval UpdateTime owns the estimate, so it is only overwritten here
            // while idle.
            if (m_RetrievePages == null || !m_RetrievePages.isRunning())
            {
                int nTotalSeconds = CalcTotalSeconds(nPagesToRetrieve);
                m_tsToComplete = new TimeSpan(0, 0, nTotalSeconds);
                tbTimeToComplete.Text = m_tsToComplete.ToString();
            }
        }

        /// <summary>
        /// Tells the processor to monitor for diagnostics events
        /// </summary>
        /// <param name="Comms"></param>
        public void ListenForDiagnostics(Comms6G Comms)
        {
            // Diagnostics can arrive off the UI thread; OnDiagnostic marshals itself back before
            // touching controls.
            Comms.SubscribeToDiagnostics(OnDiagnostic);
        }

        /// <summary>
        /// Called when first page has been determined
        /// </summary>
        private void OnFirstPage()
        {
            // Same pattern in every callback: if called from a worker thread, re-post itself to
            // the UI thread and return; the second, UI-thread pass does the work.
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(this.OnFirstPage), new object[] { });
            }
            else
            {
                // Detaches from this FindPage instance; each button click creates a fresh instance
                // and subscribes again.
                this.m_FindPage.UnsubscribeToComplete(OnFirstPage);
                double fp, lp;
                // Both page strings must parse, otherwise the boxes stay unchanged.
                if (Double.TryParse(m_FindPage.m_sFirstPage, out fp) && Double.TryParse(m_FindPage.m_sLastPage, out lp))
                {
                    // Both maxima are raised together, before any Value is set, so the found page
                    // fits within MaxValue on both boxes.
                    if (lp > nudFirstPage.MaxValue)
                    {
                        nudFirstPage.MaxValue = lp;
                        nudLastPage.MaxValue = lp;
                    }
                    // The From box takes the found page, and To is pulled up if it would now be
                    // below From.
                    nudFirstPage.Value = fp;
                    if (nudFirstPage.Value > nudLastPage.Value)
                    {
                        nudLastPage.Value = nudFirstPage.Value;
                    }
                    // Ensure the time to retrieve the files is refreshed
                    nudUpdatePageTotal(null, null);
                }
            }
        }

        /// <summary>
        /// Called when last page has been determined
        /// </summary>
        private void OnLastPage()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(this.OnLastPage), new object[] { });
            }
            else
            {
                this.m_FindPage.UnsubscribeToComplete(OnLastPage);
                double fp, lp;
                // As in OnFirstPage, m_sLastPage only widens the maximum; the page found for the
                // date is read from m_sFirstPage and placed in the To box.
                if (Double.TryParse(m_FindPage.m_sFirstPage, out fp) && Double.TryParse(m_FindPage.m_sLastPage, out lp))
                {
                    if (lp > nudFirstPage.MaxValue)
                    {
                        nudFirstPage.MaxValue = lp;
                        nudLastPage.MaxValue = lp;
                    }
                    nudLastPage.Value = fp;
                    if (nudFirstPage.Value > nudLastPage.Value)
                    {
                        // Keeps From no greater than To by pulling From down.
                        nudFirstPage.Value = nudLastPage.Value;
                    }
                    // Ensure the time to retrieve the files is refreshed
                    nudUpdatePageTotal(null, null);
                }
            }
        }

        /// <summary>
        /// Called when bookmark pages have been returned
        /// </summary>
        private void OnGetBookmark()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(this.OnGetBookmark), new object[] { });
            }
            else
            {
                // m_sBookmark4 gives the lower page and m_sBookmark3 the upper; both must parse or
                // nothing changes.
                m_GetBookmark.UnsubscribeToComplete(OnGetBookmark);
                double bm4, bm3;
                if (Double.TryParse(m_GetBookmark.m_sBookmark4, out bm4) && Double.TryParse(m_GetBookmark.m_sBookmark3, out bm3))
                {
                    // Creates the test record on first use because its fields are written below.
                    if (m_bn.m_Test == null)
                    {
                        m_bn.m_Test = new NodeTest();
                    }
                    // Bookmarks below 1 are raised to 1 to match the boxes' MinValue of 1.
                    if (bm4 < 1.0)
                        bm4 = 1;
                    if (bm3 < 1.0)
                        bm3 = 1;
                    if (bm3 > nudFirstPage.MaxValue)
                    {
                        nudFirstPage.MaxValue = bm3;
                        nudLastPage.MaxValue = bm3;
                    }
                    // To takes bm3. If the current From is above it, From drops to bm3 (From 700,
                    // bm3 500 gives 500..500); otherwise From takes bm4.
                    nudLastPage.Value = bm3;
                    if (nudFirstPage.Value > nudLastPage.Value)
                    {
                        nudFirstPage.Value = nudLastPage.Value;
                    }
                    else
                        nudFirstPage.Value = bm4;
                    // m_nLastPage later becomes both boxes' MaxValue in RefreshPage.
                    m_bn.m_Test.m_nLastPage = (int)bm3;
                    m_bn.m_Test.m_nRetrieved = (int)bm4;
                    // Ensure the time to retrieve the files is refreshed
                    nudUpdatePageTotal(null, null);
                }
            }
        }

        /// <summary>
        /// Fires DelayedRetrieve once, 100 ms later, on a thread-pool thread; Change restarts the
        /// countdown, so calls made within 100 ms of each other lead to a single retrieve.
        /// </summary>
        private void ScheduleRetrieve()
        {
            if (tmDelayRetrieve == null)
            {
                tmDelayRetrieve = new System.Threading.Timer(new TimerCallback(DelayedRetrieve), this, Timeout.Infinite, Timeout.Infinite);
            }
            tmDelayRetrieve.Change(100, Timeout.Infinite);
        }

        /// <summary>
        /// Called when page retrieval complete
        /// </summary>
        private void OnRetrievePages()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(this.OnRetrievePages), new object[] { });
            }
            else
            {
                bool bComplete = true;
                // Cleared first so beacon-driven progress stops between chunks.
                m_bRetrieving = false;
                if (!m_RetrievePages.m_bFailed)
                {
                    // On success, m_nPage is taken as the first page not yet fetched. For a range
                    // of 1..1200 with a 500-page chunk, 501 becomes From, 501 ≤ 1200, so retries
                    // are reset and the next chunk is scheduled.
                    if (m_RetrievePages.m_nPage < nudFirstPage.MaxValue)
                    {
                        nudFirstPage.Value = m_RetrievePages.m_nPage;
                        if (nudLastPage.Value >= nudFirstPage.Value)
                        {
                            // Not complete so retry
                            m_nRetry = m_ns.nRetry;
                            ScheduleRetrieve();
                            bComplete = false;
                        }
                    }
                    else
                    {
                        // Reached the maximum page, so From is pinned there and the run ends.
                        nudFirstPage.Value = nudFirstPage.MaxValue;
                    }
                }
                // Runs on failure or when the whole range is done: image 1 marks failure and 0
                // success, the bar is reset, and a Download timestamp is written that RefreshPage
                // later uses for the To date.
                if (bComplete)
                {
                    pbRetrieve.Image = ilResults.Images[m_RetrievePages.m_bFailed ? 1 : 0];
                    pbRetrieve.Visible = true;
                    pBar.Value = pBar.Minimum;
                    // Ensure the time to retrieve the files is refreshed
                    CalculatePageTiming();
                    m_bn.m_Test.setTime(NodeTest.eTime.Download);
                }
            }
        }

        /// <summary>
        /// Called to update progess bar based on pages complete
        /// </summary>
        private void OnUpdateRetrieveProgress(int nPage)
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action<int>(this.OnUpdateRetrieveProgress), nPage);
            }
            else
            {
                try
                {
                    // The progress scale is 16 units per page, matching the range set in
                    // btnRetrieve_Click. With From 10 the minimum is 160; when page 12 is reported
                    // the value is 192, capped at Maximum.
                    pBar.Value = Math.Min(nPage * 16, pBar.Maximum);
                    if (!m_RetrievePages.m_bFailed)
                    {
                        // Moves From to the page after the one just fetched, capped at MaxValue,
                        // so the shown range shrinks as pages arrive.
                        nudFirstPage.Value = Math.Min(nPage + 1, nudFirstPage.MaxValue);
                    }
                }
                catch (Exception e)
                {
                    // Any exception from setting these values is reported and swallowed so the
                    // worker's callback thread is not disturbed.
                    CommsLib.Report(DbgLevel.DBG_ERROR, "Retrieve Pages", e.ToString());
                }
            }
        }

        /// <summary>
        /// Called when telamatry scheme has been set
        /// </summary>
        private void OnSetTelemetry()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(this.OnSetTelemetry), new object[] { });
            }
            else
            {
                if (m_SetTelemetry.m_bSetOk)
                {
                    if (m_bn.m_Test.m_nTS < cmbTS.Count)
                        cmbTS.SelectedIndex = m_bn.m_Test.m_nTS;
                    else
                    {
                        cmbTS.SelectedIndex = cmbTS.Count - 1;
                        m_bn.m_Test.m_nTS = cmbTS.SelectedIndex;
                    }
                    tbTS.Text = cmbTS.SelectedItem.ToString();
                    CalculatePageTiming();
                }
            }
        }

        /// <summary>
        /// Called to establish time scheme currently set and also time from beacon responses
        /// </summary>
        /// <param name="nXc"></param>
        /// <param name="nSnr"></param>
        /// <param name="nDbv"></param>
        private void OnDiagnostic(int nXc, int nSnr, int nDbv)
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action<int,int,int>(this.OnDiagnostic),nXc,nSnr,nDbv);
            }
            else
            {
                try
                {
                    // Each beacon response updates the signal display regardless of whether a
                    // retrieval is running.
                    CommsLib.Report(DbgLevel.DBG_DEBUG, "Diagnostic", string.Format("Received Signal Quality {0}, Signal to Noise {1}, Signal Strength {2}", nXc, nSnr, nDbv));
                    ucBeacon.On = true;
                    ucBeacon.XC = (short)nXc;
                    ucBeacon.SNR = (short)nSnr;
                    ucBeacon.DBV = (short)nDbv;
                    // While a retrieval runs, each beacon moves the bar by 2^SelectedIndex units,
                    // e.g. index 3 adds 8 units (half a page at 16 units per page), never passing
                    // Maximum.
                    if (m_bRetrieving && pBar.Value < pBar.Maximum)
                    {
                        CommsLib.Report(DbgLevel.DBG_DEBUG, "Retrieve Progress", string.Format("Updating Progress Min {0}, Value {1}, Max {2}", pBar.Minimum, pBar.Value, pBar.Maximum));
                        int nIncrement = 1 << cmbTS.SelectedIndex;
                        pBar.Value = Math.Min(pBar.Value + nIncrement, pBar.Maximum);
                    }
                }
                catch (Exception e)
                {
                    CommsLib.Report(DbgLevel.DBG_ERROR, "Retrieve Pages", e.ToString());
                }
            }
        }

        /// <summary>
        /// Method to resend retrieve command
        /// </summary>
        /// <param name="o"></param>
        private static void DelayedRetrieve(Object o)
        {
            // Static because it is the timer callback; the control is passed as the timer state
            // and Retrieve marshals onto the UI thread.
            CommsLib.Report(DbgLevel.DBG_DEBUG, "Retrieve Progress", "Delayed Retrieve");
            ucRetrieveData ucData = o as ucRetrieveData;
            if (ucData != null)
            {
                ucData.Retrieve();
            }
        }

        /// <summary>
        /// Called to intiate retrieval of data
        /// </summary>
        private void Retrieve()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(this.Retrieve), new object[] { });
            }
            else
            {
                // Retrieve files
                double nPagesToRetrieve = nudLastPage.Value - nudFirstPage.Value + 1;
                // Requests at most c_nMaxMultiPage pages from the current From page.
                // m_RetrievePages must already exist, which btnRetrieve_Click guarantees.
                int nPages = (int)Math.Min(nPagesToRetrieve,c_nMaxMultiPage);
                m_RetrievePages.Run(m_bn, (int)nudFirstPage.Value, nPages);
                m_bRetrieving = true;
            }
        }

        /// <summary>
        /// Called to update display when node changed
        /// </summary>
        public void RefreshPage()
        {
            m_ns = BaseNodeStore.getNodeStore();
            // No device disables the whole page, a transponder hides the telemetry group and shows
            // a notice, and a modem shows the telemetry selector; the beacon display follows the
            // telemetry group's visibility.
            switch(m_ns.getConnectedDevice())       
	        {
                case enumConnectionType.enumConnectionTypeNone:
                    this.Enabled = false;
                    gbTelem.Visible = false;
                    tbTS.Visible = false;
                    lblTelemSet.Text = "Connected unit unknown";
                    lblTelemSet.Visible = true;
                    break;
                case enumConnectionType.enumConnectionTypeTransponder:
                    gbTelem.Visible = false;
                    tbTS.Visible = false;
                    lblTelemSet.Text = "Serial connection to Transponder";
                    lblTelemSet.Visible = true;
                    break;
                case enumConnectionType.enumConnectionTypeModem:
                    gbTelem.Visible = true;
                    tbTS.Visible = false;
                    lblTelemSet.Text = "Telemetry Setting:";
                    lblTelemSet.Visible = false;
                    break;
	        }
            ucBeacon.Visible = gbTelem.Visible;
            pBar.Value = pBar.Minimum;
            // Without a current node the control stays disabled whatever the switch set.
            m_bn = m_ns.findNodeFromId(m_ns.getCurrentNode());
            if (m_bn == null)
            {
                this.Enabled = false;
            }
            else
            {
                // Re-enables the control with no device connected, but leaves only Export usable,
                // so data already on file can still be exported.
                if (m_ns.getConnectedDevice() == enumConnectionType.enumConnectionTypeNone)
                {
                    this.Enabled = true;
                    gbPages.Enabled = false;
                    ucBeacon.Enabled = false;
                    gbProgress.Enabled = false;
                    gbSelectPages.Enabled = false;
                    gbTelem.Enabled = false;
                    btnRetrieve.Enabled = false;
                    btnExport.Enabled = true;
                }
                else
                {
                    ucBeacon.Text = string.Format("Signal from {0}", m_bn.getAddress());
                    ucBeacon.On = false;
                    this.Enabled = true;
                    ucBeacon.Enabled = true;
                    gbProgress.Enabled = true;
                    gbPages.Enabled = true;
                    gbSelectPages.Enabled = true;
                    gbTelem.Enabled = true;
                    btnRetrieve.Enabled = true;
                    // To enable editing "select data time range", ignore "retrieve" timing and base on "download" time.
                    DateTime dt = DateTime.UtcNow;
                    // The To date comes from the last Download timestamp, or now if none parses.
                    if (!DateTime.TryParse(m_bn.m_Test.getTime(NodeTest.eTime.Download), out dt))
                    {
                        dt = DateTime.UtcNow;
                    }
                    dtpLastPage.Value = dt;
                    // Replaces the scheme list with the node store's list.
                    cmbTS.Clear();
                    cmbTS.AddRange(m_ns.getTelemetrySchemes());
                    int nStoredLastPage = m_bn.m_Test.m_nCurrentLastPage;
                    int nStoredFirstPage = m_bn.m_Test.m_nCurrentPage;
                    // Maxima are set before values; all are at least 1, matching MinValue.
                    nudLastPage.MaxValue = Math.Max(m_bn.m_Test.m_nLastPage,1);
                    nudLastPage.Value = Math.Max(nStoredLastPage,1);
                    nudFirstPage.MaxValue = Math.Max(m_bn.m_Test.m_nLastPage, 1);
                    nudFirstPage.Value = Math.Max(nStoredFirstPage, 1);
                    // The From date comes from the FirstPage timestamp, falling back to the To
                    // date; a parsable FirstLog parameter on the node overrides both.
                    if (!DateTime.TryParse(m_bn.m_Test.getTime(NodeTest.eTime.FirstPage), out dt))
                    {
                        dt = dtpLastPage.Value;
                    }
                    dtpFirstPage.Value = dt;
                    // Allow user to set the just start date
                    string sFirstLog = m_bn.FindParam("FirstLog");
                    if (DateTime.TryParse(sFirstLog, out dt))
                    {
                        dtpFirstPage.Value = dt;
                    }
                    // An out-of-range stored scheme selects the last entry and is written back so
                    // the record and the combo agree.
                    if (m_bn.m_Test.m_nTS < cmbTS.Count)
                        cmbTS.SelectedIndex = m_bn.m_Test.m_nTS;
                    else
                    {
                        // Select the last if all else fails
                        cmbTS.SelectedIndex = cmbTS.Count - 1;
                        m_bn.m_Test.m_nTS = cmbTS.SelectedIndex;
                    }
                    tbTS.Text = cmbTS.SelectedItem.ToString();

                    // Inclusive count, e.g. From 3 and To 7 gives 5.
                    double nPagesToRetrieve = nudLastPage.Value - nudFirstPage.Value;
                    m_nPagesToRetrieve = ((int)nPagesToRetrieve) + 1;
                    tbPagesTotal.Text = m_nPagesToRetrieve.ToString();
                    // Sor the retrieval timing
                    CalculatePageTiming();
                    pbRetrieve.Visible = false;
                    btnExport.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Returns false when another attempt has been scheduled and true once the count is spent;
        /// for example, with nRetry = 2 two re-sends are scheduled, then true is returned.
        /// </summary>
        private bool OnRetrieveRetry()
        {
            bool bRetry = true;
            if (m_nRetry > 0)
            {
                m_nRetry--;
                ScheduleRetrieve();
                bRetry = false;
            }
            return bRetry;
        }

        /// <summary>
        /// Called when retrieve button clicked 
        /// </summary>
        private void btnRetrieve_Click(object sender, EventArgs e)
        {
            // Created and subscribed once, so each callback is registered a single time however
            // often Retrieve is clicked.
            if (m_RetrievePages == null)
            {
                m_RetrievePages = new RetrievePages();
                m_RetrievePages.SubscribeToComplete(OnRetrievePages);
                m_RetrievePages.SubscribeToUpdatePage(OnUpdateRetrieveProgress);
                m_RetrievePages.SubscribeToRetrieveRetry(OnRetrieveRetry);
            }
            // Bar range is From × 16 to From × 16 + pages × 16, e.g. pages 10..19 give 160..320.
            // Nothing starts when the count is zero or negative.
            pBar.Minimum = ((int)nudFirstPage.Value) * 16;
            pBar.Value = pBar.Minimum;
            double nPagesToRetrieve = nudLastPage.Value - nudFirstPage.Value + 1;
            if (nPagesToRetrieve > 0)
            {
                pBar.Maximum = (int)(pBar.Minimum + nPagesToRetrieve * 16);
                CalculatePageTiming();
                pbRetrieve.Visible = false;
                // Each click starts with the full retry allowance from the node store.
                m_nRetry = m_ns.nRetry;
                Retrieve();
            }
        }

        /// <summary>
        /// Called when user pressed button which updates first page based
        /// on selected date time (call BE on address 2 for first page)
        /// </summary>
		private void btnFirstPage_Click(object sender, EventArgs e)
		{
            // A new FindPage per click, subscribed before Run so its completion reaches
            // OnFirstPage.
            m_FindPage = new FindPage();
            m_FindPage.SubscribeToComplete(OnFirstPage);
            m_FindPage.Run(m_bn, dtpFirstPage.Value);
		}

        /// <summary>
        /// Called when user pressed button which updates last page based
        /// on selected date time (call BE on address 2 for last page)
        /// </summary>
		private void btnLastPage_Click(object sender, EventArgs e)
		{
			// Same as the From button, but the completion goes to OnLastPage with the To date.
			m_FindPage = new FindPage();
			m_FindPage.SubscribeToComplete(OnLastPage);
			m_FindPage.Run(m_bn, dtpLastPage.Value);
		}

        /// <summary>
        /// Called when first page or last page value changed
        /// </summary>
		private void nudUpdatePageTotal(object sender, UnitAwareControlChangeEventArgs args)
		{
            // From may sit exactly one past To (a finished range, with a total of 0 and Retrieve
            // disabled); anything further pulls To up to From. From 15 and To 12 becomes 15..15, a
            // total of 1.
            if (nudFirstPage.Value > nudLastPage.Value + 1)
            {
                if (nudLastPage.MaxValue < nudFirstPage.MaxValue)
                {
                    nudLastPage.MaxValue = nudFirstPage.MaxValue;
                }
                nudLastPage.Value = nudFirstPage.Value;
            }
			double nNewTotal = nudLastPage.Value - nudFirstPage.Value + 1;
			if (nNewTotal >= 0)
			{
				tbPagesTotal.Text = nNewTotal.ToString();
				CalculatePageTiming();
			}
			// Retrieve stays enabled only while at least one page is selected.
			btnRetrieve.Enabled = nNewTotal > 0;
		}

        /// <summary>
        /// Called when button pressed to get bookmarks (first and last page as at last connection)
        /// </summary>
        private void btnBookmarks_Click(object sender, EventArgs e)
        {
            // A fresh GetBookmark per click; OnGetBookmark detaches from it when done.
            m_GetBookmark = new GetBookmark();
            m_GetBookmark.SubscribeToComplete(OnGetBookmark);
            m_GetBookmark.Run(m_bn);
        }

        /// <summary>
        /// Called whem button pressed to export dat file contents to csv
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (m_bn != null)
            {
                // The exporter is created once and reused across exports.
                if (m_Export == null)
                {
                    m_Export = new ExportData();
                }
                SaveFileDialog sfdExport = new SaveFileDialog();

                sfdExport.DefaultExt = ".csv";
                // Default name combines the node id, its address and a UTC stamp, placed in the
                // node store file's folder; the Visualise Data box is passed through to the
                // exporter.
                sfdExport.FileName = string.Format("Data_{0}_{1}_{2}.csv",m_bn.Id,m_bn.getAddress(),DateTime.UtcNow.ToString("yyMMddHHmmss"));
                sfdExport.InitialDirectory = Path.GetDirectoryName(m_ns.GetFileName());
                if (sfdExport.ShowDialog() == DialogResult.OK)
                {
                    m_Export.ProcessData(m_bn, sfdExport.FileName, cbVisualiseData.Checked);
                }
            }
        }

        /// <summary>
        /// Called when user pressd the update telemetry button
        /// </summary>
        private void btnUpdateTS_Click(object sender, EventArgs e)
        {
            // Created and subscribed once; the selected scheme index is sent and OnSetTelemetry
            // updates the display on completion.
            if (m_SetTelemetry == null)
            {
                m_SetTelemetry = new SetTelemetry();
                m_SetTelemetry.SubscribeToComplete(OnSetTelemetry);
            }
            m_SetTelemetry.Run(m_bn as BaseNode,cmbTS.SelectedIndex);
        }

        private void cbVisualiseData_CheckedChanged(object sender, EventArgs e)
        {
            // Clears the UserModified flag after every toggle so the checkbox is not left marked
            // as a user edit.
            cbVisualiseData.UserModified = false;
        }


    }
}
