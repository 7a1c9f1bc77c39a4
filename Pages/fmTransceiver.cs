/*
 * A Windows Forms dialog that hosts the ucAcoustic control so acoustic transceiver settings can be
 * viewed, exchanged with the device and saved to the job. On load, the form hands the control a
 * direct-mode connection and fills it from the node store's header parameters and transceiver
 * config. Get and Set are enabled only for an Ethernet socket connection. Update Job writes the
 * control's values back into the stored config.
 */
using System;
using System.Windows.Forms;
using DalneTo;

namespace Pages
{
    public class fmTransceiver : Ixmebex.UIControls.BaseForm
    {
        #region Fields (7)

        /// <summary>
        /// Assigned in fmTransceiver_Load and read by btnOk_Click, so Load must run before Update
        /// Job is used.
        /// </summary>
        protected IBaseNodeStore m_ns;
        private System.ComponentModel.IContainer components;
        private Ixmebex.UIControls.StandardButton btnCancel;
        private Ixmebex.UIControls.StandardButton btnOk;
        private Commands6G.ucAcoustic ucAcoustic1;
        private Ixmebex.UIControls.StandardButton btnRetrieve;
        private Ixmebex.UIControls.StandardButton btnSend;

        #endregion Fields

        #region Constructors (1)

        public fmTransceiver()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods (6)

        // Protected Methods (1) 

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Private Methods (5) 

        private void btnRetrieve_Click(object sender, EventArgs e)
        {
            ucAcoustic1.Timeout = 0;
            ucAcoustic1.GetCfg();
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            ucAcoustic1.Timeout = 0;
            string u, a1, f;
            // The first argument is true and the three out strings are discarded.
            ucAcoustic1.SetCfg(true, out u, out a1, out f);

        }

        private void fmTransceiver_Load(object sender, EventArgs e)
        {
            // add a command object and give it to the ucAcoustic please

            CommsLib6G.IComms6G c = MessageHandler.CommonHandling.getConnection();
            // Direct mode is set before the connection is handed to the control.
            c.setDirect(true);
            ucAcoustic1.setCommand(c);
            m_ns = BaseNodeStore.getNodeStore();
            string stcvUID = m_ns.FindHeaderParam("TcvrUid");
            string stcvAddr = m_ns.FindHeaderParam("TcvrAddress");

            Text = "Configure Transceiver (" + Commands6G.Helpers.TransceiverToString(m_ns.getEnvironment().m_TransceiverType) + ")";
            ucAcoustic1.TransceiverType = m_ns.getEnvironment().m_TransceiverType;
            // The control is filled in this order: FS with the transceiver UID and address, then
            // CS, then MS.
            ucAcoustic1.ProcessFS(stcvUID, stcvAddr, m_ns.TransceiverCfg().m_sFS);
            ucAcoustic1.ProcessCS(m_ns.TransceiverCfg().m_sCS);
            ucAcoustic1.ProcessMS(m_ns.TransceiverCfg().m_sMS);

            // For any other connection type, Get and Set are disabled and Load returns early.
            if (m_ns.getConnectedDevice() != enumConnectionType.ethSocket)
            {
                btnRetrieve.Enabled = false;
                btnSend.Enabled = false;
                return;
            }
            btnRetrieve.Enabled = true;
            btnSend.Enabled = true;


        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (ucAcoustic1.isDifferent() && (m_ns.getConnectedDevice() == enumConnectionType.ethSocket))
            {
                MessageBox.Show("These settings should be sent to the transceiver first", "Advanced Acoustic Configuration", MessageBoxButtons.OK);
                // Setting DialogResult to None keeps the dialog open so the user can press Set
                // first.
                DialogResult = System.Windows.Forms.DialogResult.None;
            }
            else
            {
                if (MessageBox.Show("This may change the wizard generated settings\r\nDo you want to continue?", "Advanced Acoustic Configuration", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    AcousticCfg acfg = m_ns.TransceiverCfg();
                    // For example, BlkDelay 5, RxWait 10, NavPower 2, TelemPower 3,
                    // StartTelemPower 4 and RxGain 1 give "BLK5,RXW10,NPL2,TPL3,SPL4,LG1".
                    string s1 = string.Format("BLK{0},RXW{1},NPL{2},TPL{3},SPL{4},LG{5}", ucAcoustic1.BlkDelay, ucAcoustic1.RxWait, ucAcoustic1.NavPower, ucAcoustic1.TelemPower, ucAcoustic1.StartTelemPower, ucAcoustic1.RxGain);
                    string s2 = string.Format("DD{0},MD{1},UD{2},TS{3},MR{4},SM{5}", ucAcoustic1.DataDelay, ucAcoustic1.ModemDelay, ucAcoustic1.UplinkDelay, ucAcoustic1.TelemScheme, ucAcoustic1.MasterRetries, ucAcoustic1.ModemPackets);
                    // Updates the config object returned by the node store; nothing here re-reads
                    // or saves it.
                    acfg.UpdateParams(s1, s2);
                }
            }

        }

        /// <summary>
        /// Designer layout: Close carries DialogResult.OK, while Update Job carries None.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmTransceiver));
            this.btnCancel = new Ixmebex.UIControls.StandardButton();
            this.btnOk = new Ixmebex.UIControls.StandardButton();
            this.btnRetrieve = new Ixmebex.UIControls.StandardButton();
            this.btnSend = new Ixmebex.UIControls.StandardButton();
            this.ucAcoustic1 = new Commands6G.ucAcoustic();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.BorderWidth = 2;
            this.btnCancel.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnCancel.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(255, 170, 0);
            this.btnCancel.Checked = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnCancel.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnCancel.HideImageWhenDisabled = false;
            this.btnCancel.HorizontalImageOverlapWithText = 0;
            this.btnCancel.Image = null;
            this.btnCancel.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancel.InsideBorderMargin = 2;
            this.btnCancel.Label = "Close";
            this.btnCancel.Location = new System.Drawing.Point(492, 422);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(1);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PressShift = 2;
            this.btnCancel.Size = new System.Drawing.Size(101, 35);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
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
            this.btnOk.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(255, 170, 0);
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
            this.btnOk.Location = new System.Drawing.Point(389, 422);
            this.btnOk.Margin = new System.Windows.Forms.Padding(1);
            this.btnOk.Name = "btnOk";
            this.btnOk.PressShift = 2;
            this.btnOk.Size = new System.Drawing.Size(101, 35);
            this.btnOk.TabIndex = 1;
            this.btnOk.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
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
            this.btnRetrieve.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(255, 170, 0);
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
            this.btnRetrieve.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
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
            this.btnSend.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(255, 170, 0);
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
            this.btnSend.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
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
            this.ucAcoustic1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucAcoustic1.ForeColor = System.Drawing.Color.SteelBlue;
            this.ucAcoustic1.Location = new System.Drawing.Point(3, 2);
            this.ucAcoustic1.MinimumSize = new System.Drawing.Size(568, 389);
            this.ucAcoustic1.Name = "ucAcoustic1";
            this.ucAcoustic1.sAddress = "";
            this.ucAcoustic1.Size = new System.Drawing.Size(605, 416);
            this.ucAcoustic1.sUid = "";
            this.ucAcoustic1.TabIndex = 2;
            this.ucAcoustic1.TabStop = false;
            this.ucAcoustic1.TransceiverType = Commands6G.eTransceiver.HPT3000;
            // 
            // fmTransceiver
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(605, 469);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnRetrieve);
            this.Controls.Add(this.ucAcoustic1);
            this.Controls.Add(this.btnOk);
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

        #endregion Methods
    }
}
