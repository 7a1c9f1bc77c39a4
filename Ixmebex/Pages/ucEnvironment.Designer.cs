namespace Ixmebex.Pages
{
	partial class ucEnvironment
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucEnvironment));
			this.gbVesselNoise = new Ixmebex.UIControls.StandardGroupBox();
			this.rbVessel1 = new Ixmebex.UIControls.StandardRadioButton();
			this.rbVessel2 = new Ixmebex.UIControls.StandardRadioButton();
			this.gbTrans = new Ixmebex.UIControls.StandardGroupBox();
			this.rbTrans1 = new Ixmebex.UIControls.StandardRadioButton();
			this.rbTrans2 = new Ixmebex.UIControls.StandardRadioButton();
			this.cbDirectional = new Ixmebex.UIControls.StandardCheckBox();
			this.gbMaxBaseLine = new Ixmebex.UIControls.StandardGroupBox();
			this.lblWarning = new Ixmebex.UIControls.StandardLabel();
			this.gbDepth = new Ixmebex.UIControls.StandardGroupBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.cbTransponder = new Ixmebex.UIControls.StandardCheckBox();
			this.gbTransponder = new Ixmebex.UIControls.StandardGroupBox();
			this.lblSaturation = new Ixmebex.UIControls.StandardLabel();
			this.tbSaturation = new Ixmebex.UIControls.StandardTextBox();
			this.lblSaturation2 = new Ixmebex.UIControls.StandardLabel();
			this.gbVesselNoise.SuspendLayout();
			this.gbTrans.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			this.gbTransponder.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbVesselNoise
			// 
			this.gbVesselNoise.BackColor = System.Drawing.Color.Black;
			this.gbVesselNoise.Controls.Add(this.rbVessel1);
			this.gbVesselNoise.Controls.Add(this.rbVessel2);
			this.gbVesselNoise.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbVesselNoise.ForeColor = System.Drawing.Color.SteelBlue;
			this.gbVesselNoise.Location = new System.Drawing.Point(343, 168);
			this.gbVesselNoise.Margin = new System.Windows.Forms.Padding(3,4,3,4);
			this.gbVesselNoise.Name = "gbVesselNoise";
			this.gbVesselNoise.Padding = new System.Windows.Forms.Padding(3,4,3,4);
			this.gbVesselNoise.Size = new System.Drawing.Size(140, 92);
			this.gbVesselNoise.TabIndex = 25;
			this.gbVesselNoise.TabStop = false;
			this.gbVesselNoise.Text = "Vessel Noise";
			// 
			// rbVessel1
			// 
			this.rbVessel1.AllowClick = true;
			this.rbVessel1.AutoSize = true;
			this.rbVessel1.BackColor = System.Drawing.Color.Black;
			this.rbVessel1.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbVessel1.ForeColor = System.Drawing.Color.LightBlue;
			this.rbVessel1.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
			this.rbVessel1.HighlightForeColor = System.Drawing.Color.Black;
			this.rbVessel1.HighlightOnUserModify = true;
			this.rbVessel1.Location = new System.Drawing.Point(8, 27);
			this.rbVessel1.Margin = new System.Windows.Forms.Padding(3,4,3,4);
			this.rbVessel1.Name = "rbVessel1";
			this.rbVessel1.Size = new System.Drawing.Size(65, 20);
			this.rbVessel1.TabIndex = 0;
			this.rbVessel1.TabStop = true;
			this.rbVessel1.Text = "Noisy";
			this.rbVessel1.UserModified = false;
			this.rbVessel1.UseVisualStyleBackColor = true;
			this.rbVessel1.CheckedChanged += new System.EventHandler(this.rbVessel_CheckedChanged);
			// 
			// rbVessel2
			// 
			this.rbVessel2.AllowClick = true;
			this.rbVessel2.AutoSize = true;
			this.rbVessel2.BackColor = System.Drawing.Color.Black;
			this.rbVessel2.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbVessel2.ForeColor = System.Drawing.Color.LightBlue;
			this.rbVessel2.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
			this.rbVessel2.HighlightForeColor = System.Drawing.Color.Black;
			this.rbVessel2.HighlightOnUserModify = true;
			this.rbVessel2.Location = new System.Drawing.Point(8, 54);
			this.rbVessel2.Margin = new System.Windows.Forms.Padding(3,4,3,4);
			this.rbVessel2.Name = "rbVessel2";
			this.rbVessel2.Size = new System.Drawing.Size(76, 20);
			this.rbVessel2.TabIndex = 1;
			this.rbVessel2.TabStop = true;
			this.rbVessel2.Text = "Normal";
			this.rbVessel2.UserModified = false;
			this.rbVessel2.UseVisualStyleBackColor = true;
			this.rbVessel2.CheckedChanged += new System.EventHandler(this.rbVessel_CheckedChanged);
			// 
			// gbTrans
			// 
			this.gbTrans.BackColor = System.Drawing.Color.Black;
			this.gbTrans.Controls.Add(this.rbTrans1);
			this.gbTrans.Controls.Add(this.rbTrans2);
			this.gbTrans.Controls.Add(this.cbDirectional);
			this.gbTrans.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbTrans.ForeColor = System.Drawing.Color.SteelBlue;
			this.gbTrans.Location = new System.Drawing.Point(171, 4);
			this.gbTrans.Margin = new System.Windows.Forms.Padding(3,4,3,4);
			this.gbTrans.Name = "gbTrans";
			this.gbTrans.Padding = new System.Windows.Forms.Padding(3,4,3,4);
			this.gbTrans.Size = new System.Drawing.Size(312, 88);
			this.gbTrans.TabIndex = 24;
			this.gbTrans.TabStop = false;
			this.gbTrans.Text = "Transceiver Type";
			// 
			// rbTrans1
			// 
			this.rbTrans1.AllowClick = true;
			this.rbTrans1.AutoSize = true;
			this.rbTrans1.BackColor = System.Drawing.Color.Black;
			this.rbTrans1.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbTrans1.ForeColor = System.Drawing.Color.LightBlue;
			this.rbTrans1.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
			this.rbTrans1.HighlightForeColor = System.Drawing.Color.Black;
			this.rbTrans1.HighlightOnUserModify = true;
			this.rbTrans1.Location = new System.Drawing.Point(7, 26);
			this.rbTrans1.Margin = new System.Windows.Forms.Padding(3,4,3,4);
			this.rbTrans1.Name = "rbTrans1";
			this.rbTrans1.Size = new System.Drawing.Size(102, 20);
			this.rbTrans1.TabIndex = 0;
			this.rbTrans1.TabStop = true;
			this.rbTrans1.Text = "HPT USBL";
			this.rbTrans1.UserModified = false;
			this.rbTrans1.UseVisualStyleBackColor = true;
			this.rbTrans1.CheckedChanged += new System.EventHandler(this.rbTransceiver_CheckedChanged);
			// 
			// rbTrans2
			// 
			this.rbTrans2.AllowClick = true;
			this.rbTrans2.AutoSize = true;
			this.rbTrans2.BackColor = System.Drawing.Color.Black;
			this.rbTrans2.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbTrans2.ForeColor = System.Drawing.Color.LightBlue;
			this.rbTrans2.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
			this.rbTrans2.HighlightForeColor = System.Drawing.Color.Black;
			this.rbTrans2.HighlightOnUserModify = true;
			this.rbTrans2.Location = new System.Drawing.Point(7, 54);
			this.rbTrans2.Margin = new System.Windows.Forms.Padding(3,4,3,4);
			this.rbTrans2.Name = "rbTrans2";
			this.rbTrans2.Size = new System.Drawing.Size(178, 20);
			this.rbTrans2.TabIndex = 1;
			this.rbTrans2.TabStop = true;
			this.rbTrans2.Text = "DUNKER6/ROVNAV6";
			this.rbTrans2.UserModified = false;
			this.rbTrans2.UseVisualStyleBackColor = true;
			this.rbTrans2.CheckedChanged += new System.EventHandler(this.rbTransceiver_CheckedChanged);
			// 
			// cbDirectional
			// 
			this.cbDirectional.AutoSize = true;
			this.cbDirectional.BackColor = System.Drawing.Color.Black;
			this.cbDirectional.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbDirectional.ForeColor = System.Drawing.Color.LightBlue;
			this.cbDirectional.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
			this.cbDirectional.HighlightForeColor = System.Drawing.Color.Black;
			this.cbDirectional.HighlightOnUserModify = true;
			this.cbDirectional.Location = new System.Drawing.Point(193, 55);
			this.cbDirectional.Margin = new System.Windows.Forms.Padding(5);
			this.cbDirectional.Name = "cbDirectional";
			this.cbDirectional.Size = new System.Drawing.Size(99, 20);
			this.cbDirectional.TabIndex = 3;
			this.cbDirectional.Text = "Directional";
			this.cbDirectional.UserModified = false;
			this.cbDirectional.UseVisualStyleBackColor = true;
			this.cbDirectional.Visible = false;
			this.cbDirectional.CheckedChanged += new System.EventHandler(this.cbDirectional_CheckedChanged);
			// 
			// gbMaxBaseLine
			// 
			this.gbMaxBaseLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.gbMaxBaseLine.AutoSize = true;
			this.gbMaxBaseLine.BackColor = System.Drawing.Color.Black;
			this.gbMaxBaseLine.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbMaxBaseLine.ForeColor = System.Drawing.Color.SteelBlue;
			this.gbMaxBaseLine.Location = new System.Drawing.Point(173, 168);
			this.gbMaxBaseLine.Margin = new System.Windows.Forms.Padding(3,4,3,4);
			this.gbMaxBaseLine.Name = "gbMaxBaseLine";
			this.gbMaxBaseLine.Padding = new System.Windows.Forms.Padding(3,4,3,4);
			this.gbMaxBaseLine.Size = new System.Drawing.Size(164, 254);
			this.gbMaxBaseLine.TabIndex = 23;
			this.gbMaxBaseLine.TabStop = false;
			this.gbMaxBaseLine.Text = "Maximum Baseline (B)";
			// 
			// lblWarning
			// 
			this.lblWarning.BackColor = System.Drawing.Color.Black;
			this.lblWarning.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblWarning.ForeColor = System.Drawing.Color.DarkRed;
			this.lblWarning.Location = new System.Drawing.Point(343, 339);
			this.lblWarning.Name = "lblWarning";
			this.lblWarning.Size = new System.Drawing.Size(140, 83);
			this.lblWarning.TabIndex = 0;
			this.lblWarning.Text = "Advise against using Directional transponders for baselines.";
			this.lblWarning.Visible = false;
			// 
			// gbDepth
			// 
			this.gbDepth.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gbDepth.AutoSize = true;
			this.gbDepth.BackColor = System.Drawing.Color.Black;
			this.gbDepth.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbDepth.ForeColor = System.Drawing.Color.SteelBlue;
			this.gbDepth.Location = new System.Drawing.Point(3, 168);
			this.gbDepth.Margin = new System.Windows.Forms.Padding(3,4,3,4);
			this.gbDepth.Name = "gbDepth";
			this.gbDepth.Padding = new System.Windows.Forms.Padding(3,4,3,4);
			this.gbDepth.Size = new System.Drawing.Size(164, 254);
			this.gbDepth.TabIndex = 22;
			this.gbDepth.TabStop = false;
			this.gbDepth.Text = "Water Depth/Range (A)";
			// 
			// pictureBox3
			// 
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
			this.pictureBox3.Location = new System.Drawing.Point(3, 4);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(162, 138);
			this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox3.TabIndex = 26;
			this.pictureBox3.TabStop = false;
			// 
			// cbTransponder
			// 
			this.cbTransponder.AutoSize = true;
			this.cbTransponder.BackColor = System.Drawing.Color.Black;
			this.cbTransponder.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbTransponder.ForeColor = System.Drawing.Color.LightBlue;
			this.cbTransponder.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
			this.cbTransponder.HighlightForeColor = System.Drawing.Color.Black;
			this.cbTransponder.HighlightOnUserModify = true;
			this.cbTransponder.Location = new System.Drawing.Point(7, 23);
			this.cbTransponder.Margin = new System.Windows.Forms.Padding(5);
			this.cbTransponder.Name = "cbTransponder";
			this.cbTransponder.Size = new System.Drawing.Size(191, 20);
			this.cbTransponder.TabIndex = 4;
			this.cbTransponder.Text = "Directional Transponder";
			this.cbTransponder.UserModified = false;
			this.cbTransponder.UseVisualStyleBackColor = true;
			this.cbTransponder.CheckedChanged += new System.EventHandler(this.cbTransponder_CheckedChanged);
			// 
			// gbTransponder
			// 
			this.gbTransponder.BackColor = System.Drawing.Color.Black;
			this.gbTransponder.Controls.Add(this.cbTransponder);
			this.gbTransponder.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbTransponder.ForeColor = System.Drawing.Color.SteelBlue;
			this.gbTransponder.Location = new System.Drawing.Point(171, 99);
			this.gbTransponder.Name = "gbTransponder";
			this.gbTransponder.Padding = new System.Windows.Forms.Padding(0,0,4,6);
			this.gbTransponder.Size = new System.Drawing.Size(312, 62);
			this.gbTransponder.TabIndex = 27;
			this.gbTransponder.TabStop = false;
			this.gbTransponder.Text = "Transponder Type";
			// 
			// lblSaturation
			// 
			this.lblSaturation.BackColor = System.Drawing.Color.Black;
			this.lblSaturation.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSaturation.ForeColor = System.Drawing.Color.SteelBlue;
			this.lblSaturation.Location = new System.Drawing.Point(343, 264);
			this.lblSaturation.Name = "lblSaturation";
			this.lblSaturation.Size = new System.Drawing.Size(140, 39);
			this.lblSaturation.TabIndex = 28;
			this.lblSaturation.Text = "Minimum baseline saturation distance:";
			// 
			// tbSaturation
			// 
			this.tbSaturation.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.tbSaturation.BackColor = System.Drawing.Color.Black;
			this.tbSaturation.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tbSaturation.ForeColor = System.Drawing.Color.LightBlue;
			this.tbSaturation.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
			this.tbSaturation.HighlightForeColor = System.Drawing.Color.Black;
			this.tbSaturation.HighlightOnUserModify = true;
			this.tbSaturation.Location = new System.Drawing.Point(346, 308);
			this.tbSaturation.Margin = new System.Windows.Forms.Padding(5);
			this.tbSaturation.MultilineSupportsEnter = false;
			this.tbSaturation.Name = "tbSaturation";
			this.tbSaturation.ReadOnly = true;
			this.tbSaturation.Size = new System.Drawing.Size(55, 26);
			this.tbSaturation.TabIndex = 29;
			this.tbSaturation.UserModified = false;
			// 
			// lblSaturation2
			// 
			this.lblSaturation2.AutoSize = true;
			this.lblSaturation2.BackColor = System.Drawing.Color.Black;
			this.lblSaturation2.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSaturation2.ForeColor = System.Drawing.Color.SteelBlue;
			this.lblSaturation2.Location = new System.Drawing.Point(409, 312);
			this.lblSaturation2.Name = "lblSaturation2";
			this.lblSaturation2.Size = new System.Drawing.Size(21, 17);
			this.lblSaturation2.TabIndex = 30;
			this.lblSaturation2.Text = "m";
			// 
			// ucEnvironment
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.lblWarning);
			this.Controls.Add(this.lblSaturation2);
			this.Controls.Add(this.tbSaturation);
			this.Controls.Add(this.lblSaturation);
			this.Controls.Add(this.gbTransponder);
            this.Controls.Add(this.pictureBox3);
			this.Controls.Add(this.gbVesselNoise);
            this.Controls.Add(this.gbTrans);
			this.Controls.Add(this.gbMaxBaseLine);
			this.Controls.Add(this.gbDepth);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.SteelBlue;
			this.Margin = new System.Windows.Forms.Padding(3,4,3,4);
			this.MinimumSize = new System.Drawing.Size(494, 367);
			this.Name = "ucEnvironment";
			this.Size = new System.Drawing.Size(494, 426);
			this.Load += new System.EventHandler(this.ucEnvironment_Load);
			this.gbVesselNoise.ResumeLayout(false);
			this.gbVesselNoise.PerformLayout();
			this.gbTrans.ResumeLayout(false);
			this.gbTrans.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			this.gbTransponder.ResumeLayout(false);
			this.gbTransponder.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Ixmebex.UIControls.StandardGroupBox gbVesselNoise;
		private Ixmebex.UIControls.StandardRadioButton rbVessel2;
		private Ixmebex.UIControls.StandardRadioButton rbVessel1;
		private Ixmebex.UIControls.StandardGroupBox gbTrans;
		private Ixmebex.UIControls.StandardRadioButton rbTrans2;
		private Ixmebex.UIControls.StandardRadioButton rbTrans1;
        private Ixmebex.UIControls.StandardGroupBox gbMaxBaseLine;
		private Ixmebex.UIControls.StandardGroupBox gbDepth;
        private System.Windows.Forms.PictureBox pictureBox3;
        private Ixmebex.UIControls.StandardCheckBox cbDirectional;
		private Ixmebex.UIControls.StandardCheckBox cbTransponder;
		private Ixmebex.UIControls.StandardGroupBox gbTransponder;
		private Ixmebex.UIControls.StandardLabel lblWarning;
		private Ixmebex.UIControls.StandardLabel lblSaturation;
		private Ixmebex.UIControls.StandardTextBox tbSaturation;
		private Ixmebex.UIControls.StandardLabel lblSaturation2;
	}
}
