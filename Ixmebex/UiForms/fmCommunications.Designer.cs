namespace Ixmebex.UiForms
{
  partial class fmCommunications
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

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmCommunications));
      this.btnCancel = new System.Windows.Forms.Button();
      this.tcComms = new System.Windows.Forms.TabControl();
      this.tabDS = new System.Windows.Forms.TabPage();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.ucPcDirectConn = new Ixmebex.NshApi.ucPortConfig();
      this.label1 = new System.Windows.Forms.Label();
      this.tabTcvr = new System.Windows.Forms.TabPage();
      this.label2 = new System.Windows.Forms.Label();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.ucPcModemConn = new Ixmebex.NshApi.ucPortConfig();
      this.cbModem = new System.Windows.Forms.CheckBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.ucPcCommand = new Ixmebex.NshApi.ucPortConfig();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnTest = new System.Windows.Forms.Button();
      this.tcComms.SuspendLayout();
      this.tabDS.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.tabTcvr.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(511, 360);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(83, 27);
      this.btnCancel.TabIndex = 0;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // tcComms
      // 
      this.tcComms.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.tcComms.Appearance = System.Windows.Forms.TabAppearance.Buttons;
      this.tcComms.Controls.Add(this.tabDS);
      this.tcComms.Controls.Add(this.tabTcvr);
      this.tcComms.Location = new System.Drawing.Point(12, 12);
      this.tcComms.Name = "tcComms";
      this.tcComms.SelectedIndex = 0;
      this.tcComms.Size = new System.Drawing.Size(582, 342);
      this.tcComms.TabIndex = 1;
      // 
      // tabDS
      // 
      this.tabDS.Controls.Add(this.groupBox3);
      this.tabDS.Controls.Add(this.label1);
      this.tabDS.Location = new System.Drawing.Point(4, 25);
      this.tabDS.Name = "tabDS";
      this.tabDS.Padding = new System.Windows.Forms.Padding(3);
      this.tabDS.Size = new System.Drawing.Size(574, 313);
      this.tabDS.TabIndex = 0;
      this.tabDS.Text = "DirectConnection";
      this.tabDS.UseVisualStyleBackColor = true;
      // 
      // groupBox3
      // 
      this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)));
      this.groupBox3.Controls.Add(this.ucPcDirectConn);
      this.groupBox3.Location = new System.Drawing.Point(9, 19);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(280, 288);
      this.groupBox3.TabIndex = 2;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "Direct Connection";
      // 
      // ucPcDirectConn
      // 
      this.ucPcDirectConn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)));
      this.ucPcDirectConn.BaseFormat = Ixmebex.HubComms.StreamFormat.Ascii;
      this.ucPcDirectConn.BaudId = 3;
      this.ucPcDirectConn.bNsh = false;
      this.ucPcDirectConn.Connection = null;
      this.ucPcDirectConn.DataBitsId = 1;
      this.ucPcDirectConn.DefaultIpAddress = "";
      this.ucPcDirectConn.DefaultSocket = 4000;
      this.ucPcDirectConn.EnableBaud = true;
      this.ucPcDirectConn.Location = new System.Drawing.Point(6, 19);
      this.ucPcDirectConn.MinimumSize = new System.Drawing.Size(263, 238);
      this.ucPcDirectConn.Name = "ucPcDirectConn";
      this.ucPcDirectConn.ParityId = 0;
      this.ucPcDirectConn.SerialId = 0;
      this.ucPcDirectConn.ShowAdvanced = false;
      this.ucPcDirectConn.ShowConnection = true;
      this.ucPcDirectConn.ShowFullSerial = false;
      this.ucPcDirectConn.sIpAddress = "";
      this.ucPcDirectConn.Size = new System.Drawing.Size(263, 264);
      this.ucPcDirectConn.sSocket = "";
      this.ucPcDirectConn.StopBits = 1;
      this.ucPcDirectConn.TabIndex = 1;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(6, 3);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(427, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "These settings are used to connect to a logger directly rather than through a Transceiver.";
      // 
      // tabTcvr
      // 
      this.tabTcvr.Controls.Add(this.label2);
      this.tabTcvr.Controls.Add(this.groupBox2);
      this.tabTcvr.Controls.Add(this.groupBox1);
      this.tabTcvr.Location = new System.Drawing.Point(4, 25);
      this.tabTcvr.Name = "tabTcvr";
      this.tabTcvr.Padding = new System.Windows.Forms.Padding(3);
      this.tabTcvr.Size = new System.Drawing.Size(574, 313);
      this.tabTcvr.TabIndex = 1;
      this.tabTcvr.Text = "Transceiver";
      this.tabTcvr.UseVisualStyleBackColor = true;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(10, 9);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(386, 13);
      this.label2.TabIndex = 2;
      this.label2.Text = "Transceiver communication can be configured through a single port or two ports.";
      // 
      // groupBox2
      // 
      this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBox2.Controls.Add(this.ucPcModemConn);
      this.groupBox2.Controls.Add(this.cbModem);
      this.groupBox2.Location = new System.Drawing.Point(288, 29);
      this.groupBox2.MinimumSize = new System.Drawing.Size(276, 268);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(276, 268);
      this.groupBox2.TabIndex = 1;
      this.groupBox2.TabStop = false;
      // 
      // ucPcModemConn
      // 
      this.ucPcModemConn.BaseFormat = Ixmebex.HubComms.StreamFormat.Ascii;
      this.ucPcModemConn.BaudId = 3;
      this.ucPcModemConn.bNsh = false;
      this.ucPcModemConn.Connection = null;
      this.ucPcModemConn.DataBitsId = 1;
      this.ucPcModemConn.DefaultIpAddress = "";
      this.ucPcModemConn.DefaultSocket = 4000;
      this.ucPcModemConn.EnableBaud = true;
      this.ucPcModemConn.Location = new System.Drawing.Point(6, 23);
      this.ucPcModemConn.MinimumSize = new System.Drawing.Size(263, 238);
      this.ucPcModemConn.Name = "ucPcModemConn";
      this.ucPcModemConn.ParityId = 0;
      this.ucPcModemConn.SerialId = 0;
      this.ucPcModemConn.ShowAdvanced = false;
      this.ucPcModemConn.ShowConnection = true;
      this.ucPcModemConn.ShowFullSerial = false;
      this.ucPcModemConn.sIpAddress = "";
      this.ucPcModemConn.Size = new System.Drawing.Size(263, 238);
      this.ucPcModemConn.sSocket = "";
      this.ucPcModemConn.StopBits = 1;
      this.ucPcModemConn.TabIndex = 1;
      // 
      // cbModem
      // 
      this.cbModem.AutoSize = true;
      this.cbModem.Location = new System.Drawing.Point(6, 0);
      this.cbModem.Name = "cbModem";
      this.cbModem.Size = new System.Drawing.Size(83, 17);
      this.cbModem.TabIndex = 0;
      this.cbModem.Text = "Modem Port";
      this.cbModem.UseVisualStyleBackColor = true;
      this.cbModem.CheckedChanged += new System.EventHandler(this.cbModem_CheckedChanged);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.ucPcCommand);
      this.groupBox1.Location = new System.Drawing.Point(6, 29);
      this.groupBox1.MinimumSize = new System.Drawing.Size(276, 268);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(276, 268);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Command Port";
      // 
      // ucPcCommand
      // 
      this.ucPcCommand.BaseFormat = Ixmebex.HubComms.StreamFormat.Ascii;
      this.ucPcCommand.BaudId = 3;
      this.ucPcCommand.bNsh = false;
      this.ucPcCommand.Connection = null;
      this.ucPcCommand.DataBitsId = 1;
      this.ucPcCommand.DefaultIpAddress = "";
      this.ucPcCommand.DefaultSocket = 4000;
      this.ucPcCommand.EnableBaud = true;
      this.ucPcCommand.Location = new System.Drawing.Point(6, 23);
      this.ucPcCommand.MinimumSize = new System.Drawing.Size(263, 238);
      this.ucPcCommand.Name = "ucPcCommand";
      this.ucPcCommand.ParityId = 0;
      this.ucPcCommand.SerialId = 0;
      this.ucPcCommand.ShowAdvanced = false;
      this.ucPcCommand.ShowConnection = true;
      this.ucPcCommand.ShowFullSerial = false;
      this.ucPcCommand.sIpAddress = "";
      this.ucPcCommand.Size = new System.Drawing.Size(263, 238);
      this.ucPcCommand.sSocket = "";
      this.ucPcCommand.StopBits = 1;
      this.ucPcCommand.TabIndex = 0;
      // 
      // btnOk
      // 
      this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Location = new System.Drawing.Point(422, 360);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(83, 27);
      this.btnOk.TabIndex = 2;
      this.btnOk.Text = "OK";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // btnTest
      // 
      this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnTest.Location = new System.Drawing.Point(333, 360);
      this.btnTest.Name = "btnTest";
      this.btnTest.Size = new System.Drawing.Size(83, 27);
      this.btnTest.TabIndex = 3;
      this.btnTest.Text = "Test";
      this.btnTest.UseVisualStyleBackColor = true;
      this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
      // 
      // fmCommunications
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(606, 399);
      this.Controls.Add(this.btnTest);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.tcComms);
      this.Controls.Add(this.btnCancel);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MinimumSize = new System.Drawing.Size(588, 369);
      this.Name = "fmCommunications";
      this.ShowIcon = false;
      this.Text = "Communications";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fmCommunications_FormClosing);
      this.Load += new System.EventHandler(this.fmCommunications_Load);
      this.tcComms.ResumeLayout(false);
      this.tabDS.ResumeLayout(false);
      this.tabDS.PerformLayout();
      this.groupBox3.ResumeLayout(false);
      this.tabTcvr.ResumeLayout(false);
      this.tabTcvr.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.TabControl tcComms;
    private System.Windows.Forms.TabPage tabDS;
    private System.Windows.Forms.TabPage tabTcvr;
    private System.Windows.Forms.Label label1;
    private Ixmebex.NshApi.ucPortConfig ucPcDirectConn;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.GroupBox groupBox2;
    private Ixmebex.NshApi.ucPortConfig ucPcCommand;
    private Ixmebex.NshApi.ucPortConfig ucPcModemConn;
    private System.Windows.Forms.CheckBox cbModem;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button btnTest;
  }
}
