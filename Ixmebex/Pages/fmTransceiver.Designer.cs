using System.Windows.Forms;
using Ixmebex.Commands6G;
using Ixmebex.UIControls;

namespace Ixmebex.Pages
{
    partial class fmTransceiver
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private StandardButton btnCancel;
        private StandardButton btnOk;
        private ucAcoustic ucAcoustic1;
        private StandardButton btnRetrieve;
        private StandardButton btnSend;
        private StandardButton m_btnOk;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmTransceiver));
            this.btnCancel = new Ixmebex.UIControls.StandardButton();
            this.btnOk = new Ixmebex.UIControls.StandardButton();
            this.btnRetrieve = new Ixmebex.UIControls.StandardButton();
            this.btnSend = new Ixmebex.UIControls.StandardButton();
            this.ucAcoustic1 = new Ixmebex.Commands6G.ucAcoustic();
            this.m_btnOk = new Ixmebex.UIControls.StandardButton();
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
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnCancel.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnCancel.HideImageWhenDisabled = false;
            this.btnCancel.HorizontalImageOverlapWithText = 0;
            this.btnCancel.Image = null;
            this.btnCancel.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancel.InsideBorderMargin = 2;
            this.btnCancel.Label = "Cancel";
            this.btnCancel.Location = new System.Drawing.Point(492, 422);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(1);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PressShift = 2;
            this.btnCancel.Size = new System.Drawing.Size(101, 35);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnCancel.Toggle = false;
            this.btnCancel.UseButtonPressedBorderColour = true;
            this.btnCancel.VerticalTextShift = 0;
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
            this.btnOk.Label = "Update Job";
            this.btnOk.Location = new System.Drawing.Point(235, 373);
            this.btnOk.Margin = new System.Windows.Forms.Padding(1);
            this.btnOk.Name = "btnOk";
            this.btnOk.PressShift = 2;
            this.btnOk.Size = new System.Drawing.Size(101, 45);
            this.btnOk.TabIndex = 1;
            this.btnOk.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOk.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnOk.Toggle = false;
            this.btnOk.UseButtonPressedBorderColour = true;
            this.btnOk.VerticalTextShift = 0;
            this.btnOk.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnOk_Click);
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
            this.btnRetrieve.Location = new System.Drawing.Point(32, 373);
            this.btnRetrieve.Margin = new System.Windows.Forms.Padding(1);
            this.btnRetrieve.Name = "btnRetrieve";
            this.btnRetrieve.PressShift = 2;
            this.btnRetrieve.Size = new System.Drawing.Size(85, 45);
            this.btnRetrieve.TabIndex = 3;
            this.btnRetrieve.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRetrieve.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnRetrieve.Toggle = false;
            this.btnRetrieve.UseButtonPressedBorderColour = true;
            this.btnRetrieve.VerticalTextShift = 0;
            this.btnRetrieve.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnRetrieve_Click);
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
            this.btnSend.Location = new System.Drawing.Point(134, 373);
            this.btnSend.Margin = new System.Windows.Forms.Padding(1);
            this.btnSend.Name = "btnSend";
            this.btnSend.PressShift = 2;
            this.btnSend.Size = new System.Drawing.Size(85, 45);
            this.btnSend.TabIndex = 4;
            this.btnSend.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSend.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnSend.Toggle = false;
            this.btnSend.UseButtonPressedBorderColour = true;
            this.btnSend.VerticalTextShift = 0;
            this.btnSend.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnSend_Click);
            // 
            // ucAcoustic1
            // 
            this.ucAcoustic1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucAcoustic1.BackColor = System.Drawing.Color.Black;
            this.ucAcoustic1.bShowPort1 = false;
            this.ucAcoustic1.bTransceiverSupportsPV111 = false;
            this.ucAcoustic1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucAcoustic1.ForeColor = System.Drawing.Color.SteelBlue;
            this.ucAcoustic1.IsTransceiver = false;
            this.ucAcoustic1.Location = new System.Drawing.Point(3, 2);
            this.ucAcoustic1.MinimumSize = new System.Drawing.Size(568, 389);
            this.ucAcoustic1.Name = "ucAcoustic1";
            this.ucAcoustic1.sAddress = "";
            this.ucAcoustic1.Size = new System.Drawing.Size(605, 416);
            this.ucAcoustic1.sUid = "";
            this.ucAcoustic1.TabIndex = 2;
            this.ucAcoustic1.TabStop = false;
            this.ucAcoustic1.Tat = "200";
            this.ucAcoustic1.Timeout = ((byte)(1));
            this.ucAcoustic1.TransceiverType = eTransceiver.Type7K;
            // 
            // m_btnOk
            // 
            this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOk.BackColor = System.Drawing.Color.Transparent;
            this.m_btnOk.BorderWidth = 2;
            this.m_btnOk.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.m_btnOk.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.m_btnOk.Checked = false;
            this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.m_btnOk.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_btnOk.HideImageWhenDisabled = false;
            this.m_btnOk.HorizontalImageOverlapWithText = 0;
            this.m_btnOk.Image = null;
            this.m_btnOk.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnOk.InsideBorderMargin = 2;
            this.m_btnOk.Label = "OK";
            this.m_btnOk.Location = new System.Drawing.Point(389, 422);
            this.m_btnOk.Margin = new System.Windows.Forms.Padding(1);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.PressShift = 2;
            this.m_btnOk.Size = new System.Drawing.Size(101, 35);
            this.m_btnOk.TabIndex = 5;
            this.m_btnOk.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnOk.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.m_btnOk.Toggle = false;
            this.m_btnOk.UseButtonPressedBorderColour = true;
            this.m_btnOk.VerticalTextShift = 0;
            // 
            // fmTransceiver
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(605, 469);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnRetrieve);
            this.Controls.Add(this.ucAcoustic1);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(611, 490);
            this.Name = "fmTransceiver";
            this.Text = "Transceiver Configuration";
            this.Load += new System.EventHandler(this.fmTransceiver_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
