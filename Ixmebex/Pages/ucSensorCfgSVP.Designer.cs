namespace Ixmebex.Pages {
  partial class ucSensorCfgSVP {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucSensorCfgSVP));
      this.m_gbSensors = new Ixmebex.UIControls.StandardGroupBox();
      this.m_cbPressure = new Ixmebex.UIControls.StandardCheckBox();
      this.standardCheckBox3 = new Ixmebex.UIControls.StandardCheckBox();
      this.m_cbTemperature = new Ixmebex.UIControls.StandardCheckBox();
      this.m_cbBattery = new Ixmebex.UIControls.StandardCheckBox();
      this.m_cbInclinometer = new Ixmebex.UIControls.StandardCheckBox();
      this.m_lblDescription = new Ixmebex.UIControls.StandardLabel();
      this.m_gbSensors.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_gbSensors
      // 
      this.m_gbSensors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_gbSensors.BackColor = System.Drawing.Color.Black;
      this.m_gbSensors.Controls.Add(this.m_cbPressure);
      this.m_gbSensors.Controls.Add(this.standardCheckBox3);
      this.m_gbSensors.Controls.Add(this.m_cbTemperature);
      this.m_gbSensors.Controls.Add(this.m_cbBattery);
      this.m_gbSensors.Controls.Add(this.m_cbInclinometer);
      this.m_gbSensors.Controls.Add(this.m_lblDescription);
      this.m_gbSensors.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_gbSensors.ForeColor = System.Drawing.Color.SteelBlue;
      this.m_gbSensors.Location = new System.Drawing.Point(3, 3);
      this.m_gbSensors.Margin = new System.Windows.Forms.Padding(4, 3, 3, 3);
      this.m_gbSensors.Name = "m_gbSensors";
      this.m_gbSensors.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
      this.m_gbSensors.Size = new System.Drawing.Size(584, 389);
      this.m_gbSensors.TabIndex = 4;
      this.m_gbSensors.TabStop = false;
      this.m_gbSensors.Text = "Sensors";
      // 
      // m_cbPressure
      // 
      this.m_cbPressure.AutoSize = true;
      this.m_cbPressure.BackColor = System.Drawing.Color.Black;
      this.m_cbPressure.Checked = true;
      this.m_cbPressure.CheckState = System.Windows.Forms.CheckState.Checked;
      this.m_cbPressure.Enabled = false;
      this.m_cbPressure.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_cbPressure.ForeColor = System.Drawing.Color.LightBlue;
      this.m_cbPressure.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
      this.m_cbPressure.HighlightForeColor = System.Drawing.Color.Black;
      this.m_cbPressure.HighlightOnUserModify = true;
      this.m_cbPressure.Location = new System.Drawing.Point(40, 213);
      this.m_cbPressure.Margin = new System.Windows.Forms.Padding(5);
      this.m_cbPressure.Name = "m_cbPressure";
      this.m_cbPressure.Size = new System.Drawing.Size(93, 21);
      this.m_cbPressure.TabIndex = 11;
      this.m_cbPressure.TabStop = false;
      this.m_cbPressure.Text = "Pressure";
      this.m_cbPressure.UserModified = false;
      this.m_cbPressure.UseVisualStyleBackColor = false;
      // 
      // standardCheckBox3
      // 
      this.standardCheckBox3.AutoSize = true;
      this.standardCheckBox3.BackColor = System.Drawing.Color.Black;
      this.standardCheckBox3.Checked = true;
      this.standardCheckBox3.CheckState = System.Windows.Forms.CheckState.Checked;
      this.standardCheckBox3.Enabled = false;
      this.standardCheckBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.standardCheckBox3.ForeColor = System.Drawing.Color.LightBlue;
      this.standardCheckBox3.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
      this.standardCheckBox3.HighlightForeColor = System.Drawing.Color.Black;
      this.standardCheckBox3.HighlightOnUserModify = true;
      this.standardCheckBox3.Location = new System.Drawing.Point(40, 179);
      this.standardCheckBox3.Margin = new System.Windows.Forms.Padding(5);
      this.standardCheckBox3.Name = "standardCheckBox3";
      this.standardCheckBox3.Size = new System.Drawing.Size(137, 21);
      this.standardCheckBox3.TabIndex = 10;
      this.standardCheckBox3.TabStop = false;
      this.standardCheckBox3.Text = "Sound Velocity";
      this.standardCheckBox3.UserModified = false;
      this.standardCheckBox3.UseVisualStyleBackColor = false;
      // 
      // m_cbTemperature
      // 
      this.m_cbTemperature.AutoSize = true;
      this.m_cbTemperature.BackColor = System.Drawing.Color.Black;
      this.m_cbTemperature.Checked = true;
      this.m_cbTemperature.CheckState = System.Windows.Forms.CheckState.Checked;
      this.m_cbTemperature.Enabled = false;
      this.m_cbTemperature.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_cbTemperature.ForeColor = System.Drawing.Color.LightBlue;
      this.m_cbTemperature.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
      this.m_cbTemperature.HighlightForeColor = System.Drawing.Color.Black;
      this.m_cbTemperature.HighlightOnUserModify = true;
      this.m_cbTemperature.Location = new System.Drawing.Point(40, 145);
      this.m_cbTemperature.Margin = new System.Windows.Forms.Padding(5);
      this.m_cbTemperature.Name = "m_cbTemperature";
      this.m_cbTemperature.Size = new System.Drawing.Size(121, 21);
      this.m_cbTemperature.TabIndex = 9;
      this.m_cbTemperature.TabStop = false;
      this.m_cbTemperature.Text = "Temperature";
      this.m_cbTemperature.UserModified = false;
      this.m_cbTemperature.UseVisualStyleBackColor = false;
      // 
      // m_cbBattery
      // 
      this.m_cbBattery.AutoSize = true;
      this.m_cbBattery.BackColor = System.Drawing.Color.Black;
      this.m_cbBattery.Checked = true;
      this.m_cbBattery.CheckState = System.Windows.Forms.CheckState.Checked;
      this.m_cbBattery.Enabled = false;
      this.m_cbBattery.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_cbBattery.ForeColor = System.Drawing.Color.LightBlue;
      this.m_cbBattery.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
      this.m_cbBattery.HighlightForeColor = System.Drawing.Color.Black;
      this.m_cbBattery.HighlightOnUserModify = true;
      this.m_cbBattery.Location = new System.Drawing.Point(40, 111);
      this.m_cbBattery.Margin = new System.Windows.Forms.Padding(5);
      this.m_cbBattery.Name = "m_cbBattery";
      this.m_cbBattery.Size = new System.Drawing.Size(79, 21);
      this.m_cbBattery.TabIndex = 8;
      this.m_cbBattery.TabStop = false;
      this.m_cbBattery.Text = "Battery";
      this.m_cbBattery.UserModified = false;
      this.m_cbBattery.UseVisualStyleBackColor = false;
      // 
      // m_cbInclinometer
      // 
      this.m_cbInclinometer.AutoSize = true;
      this.m_cbInclinometer.BackColor = System.Drawing.Color.Black;
      this.m_cbInclinometer.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_cbInclinometer.ForeColor = System.Drawing.Color.LightBlue;
      this.m_cbInclinometer.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
      this.m_cbInclinometer.HighlightForeColor = System.Drawing.Color.Black;
      this.m_cbInclinometer.HighlightOnUserModify = true;
      this.m_cbInclinometer.Location = new System.Drawing.Point(40, 247);
      this.m_cbInclinometer.Margin = new System.Windows.Forms.Padding(5);
      this.m_cbInclinometer.Name = "m_cbInclinometer";
      this.m_cbInclinometer.Size = new System.Drawing.Size(117, 21);
      this.m_cbInclinometer.TabIndex = 7;
      this.m_cbInclinometer.Text = "Inclinometer";
      this.m_cbInclinometer.UserModified = false;
      this.m_cbInclinometer.UseVisualStyleBackColor = true;
      this.m_cbInclinometer.CheckedChanged += new System.EventHandler(this.m_cbInclinometer_CheckedChanged);
      // 
      // m_lblDescription
      // 
      this.m_lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_lblDescription.BackColor = System.Drawing.Color.Black;
      this.m_lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_lblDescription.ForeColor = System.Drawing.Color.SteelBlue;
      this.m_lblDescription.Location = new System.Drawing.Point(3, 19);
      this.m_lblDescription.Name = "m_lblDescription";
      this.m_lblDescription.Size = new System.Drawing.Size(574, 87);
      this.m_lblDescription.TabIndex = 5;
      this.m_lblDescription.Text = resources.GetString("m_lblDescription.Text");
      // 
      // ucSensorCfgSVP
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.Black;
      this.Controls.Add(this.m_gbSensors);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ForeColor = System.Drawing.Color.SteelBlue;
      this.MinimumSize = new System.Drawing.Size(370, 173);
      this.Name = "ucSensorCfgSVP";
      this.Size = new System.Drawing.Size(591, 395);
      this.m_gbSensors.ResumeLayout(false);
      this.m_gbSensors.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private Ixmebex.UIControls.StandardGroupBox m_gbSensors;
    private Ixmebex.UIControls.StandardLabel m_lblDescription;
    private Ixmebex.UIControls.StandardCheckBox m_cbInclinometer;
    private Ixmebex.UIControls.StandardCheckBox m_cbPressure;
    private Ixmebex.UIControls.StandardCheckBox standardCheckBox3;
    private Ixmebex.UIControls.StandardCheckBox m_cbTemperature;
    private Ixmebex.UIControls.StandardCheckBox m_cbBattery;
  }
}
