namespace Ixmebex.CommsLib6G
{
    partial class ucTextView
    {
        /// <summary> 
        /// Component Designer generated code
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Ixmebex.UIControls.ucRichText rtbView;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tssName;
        private System.Windows.Forms.ToolStripStatusLabel tssStatus;
        private System.Windows.Forms.ToolStripDropDownButton tsbtnConfig;
        private System.Windows.Forms.ToolStripMenuItem tsmiConnect;
        private System.Windows.Forms.ToolStripMenuItem tsmiFlush;
        private System.Windows.Forms.ToolStripMenuItem tmsiClear;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed;
        /// otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (System.Exception)
            {
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucTextView));
            this.rtbView = new Ixmebex.UIControls.ucRichText();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tssName = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsbtnConfig = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFlush = new System.Windows.Forms.ToolStripMenuItem();
            this.tmsiClear = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rtbView
            // 
            this.rtbView.BackColor = System.Drawing.Color.Black;
            this.rtbView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbView.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtbView.ForeColor = System.Drawing.Color.SteelBlue;
            this.rtbView.Location = new System.Drawing.Point(0, 0);
            this.rtbView.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rtbView.MaxLines = 100;
            this.rtbView.Name = "rtbView";
            this.rtbView.ShowTimestamp = true;
            this.rtbView.Size = new System.Drawing.Size(670, 281);
            this.rtbView.TabIndex = 0;
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.AutoScroll = true;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.rtbView);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(670, 281);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(670, 332);
            this.toolStripContainer1.TabIndex = 1;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.Color.Black;
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssName,
            this.tssStatus,
            this.tsbtnConfig});
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(670, 26);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 1;
            // 
            // tssName
            // 
            this.tssName.ForeColor = System.Drawing.Color.SteelBlue;
            this.tssName.Name = "tssName";
            this.tssName.Size = new System.Drawing.Size(60, 21);
            this.tssName.Text = "Status:";
            // 
            // tssStatus
            // 
            this.tssStatus.ForeColor = System.Drawing.Color.SteelBlue;
            this.tssStatus.Name = "tssStatus";
            this.tssStatus.Size = new System.Drawing.Size(504, 21);
            this.tssStatus.Spring = true;
            this.tssStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsbtnConfig
            // 
            this.tsbtnConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbtnConfig.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiConnect,
            this.tsmiFlush,
            this.tmsiClear});
            this.tsbtnConfig.ForeColor = System.Drawing.Color.SteelBlue;
            this.tsbtnConfig.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnConfig.Image")));
            this.tsbtnConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnConfig.Name = "tsbtnConfig";
            this.tsbtnConfig.Size = new System.Drawing.Size(91, 24);
            this.tsbtnConfig.Text = "Configure";
            // 
            // tsmiConnect
            // 
            this.tsmiConnect.Name = "tsmiConnect";
            this.tsmiConnect.Size = new System.Drawing.Size(176, 24);
            this.tsmiConnect.Text = "Connect";
            this.tsmiConnect.Click += new System.EventHandler(this.tsmiConnect_Click);
            // 
            // tsmiFlush
            // 
            this.tsmiFlush.Name = "tsmiFlush";
            this.tsmiFlush.Size = new System.Drawing.Size(176, 24);
            this.tsmiFlush.Text = "Flush Logfiles";
            this.tsmiFlush.Click += new System.EventHandler(this.tsmiFlush_Click);
            // 
            // tmsiClear
            // 
            this.tmsiClear.Name = "tmsiClear";
            this.tmsiClear.Size = new System.Drawing.Size(176, 24);
            this.tmsiClear.Text = "Clear Lines";
            this.tmsiClear.Click += new System.EventHandler(this.tmsiClear_Click);
            // 
            // ucTextView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "ucTextView";
            this.Size = new System.Drawing.Size(670, 332);
            this.Load += new System.EventHandler(this.ucTextView_Load);
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
