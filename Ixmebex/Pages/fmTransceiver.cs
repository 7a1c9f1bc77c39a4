/*
 * Edits a transceiver's acoustic settings through the embedded acoustic control. On load, the
 * control gets a direct connection and is filled from the node store's transceiver configuration
 * and header parameters, and Get and Set are enabled only on a serial link. Get and Set read from
 * or write to the device through the control. "Update Job" asks for confirmation, then writes the
 * control's values back into the node store as two parameter strings.
 */
using System;
using System.Windows.Forms;
using Ixmebex.AssetConversion;
using Ixmebex.Commands6G;
using Ixmebex.Helpers;
using Ixmebex.MessageHandler;
using Ixmebex.DalneTo;
using Ixmebex.UIControls;

namespace Ixmebex.Pages
{
  public partial class fmTransceiver : BaseForm
    {
      /// <summary>
      /// Set in the Load handler; btnOk_Click reads it, so Load must have run first.
      /// </summary>
      protected IBaseNodeStore m_ns;

        public fmTransceiver()
        {
            InitializeComponent();
        }

        private void btnRetrieve_Click(object sender, EventArgs e)
        {
            ucAcoustic1.Timeout = 0;                 // Suppress comms errors
            ucAcoustic1.GetCfg();
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            ucAcoustic1.Timeout = 0;                 // Suppress comms errors
            string port, port2, port3;
            // The three port outputs are not used by this form.
            ucAcoustic1.SetCfg(true, out port, out port2, out port3);
        }

        private void fmTransceiver_Load(object sender, EventArgs e)
        {
            var conn = CommonHandling.getConnection();
            // The connection is switched to direct mode before the control receives it.
            conn.setDirect(true);
            ucAcoustic1.setCommand(conn);
            ucAcoustic1.IsTransceiver = true;

            m_ns = BaseNodeStore.getNodeStore();
            string uid = m_ns.FindHeaderParam("TcvrUid");
            var sTcvrAddress = m_ns.FindHeaderParam("TcvrAddress");
            Text = String.Format("Configure Transceiver ({0})", Ixmebex.Commands6G.Helpers.TransceiverToString(m_ns.getEnvironment().TransceiverType));

            // Simple view is set only when Configure returns an object; a null result is skipped.
            IConfigureAcoustic acou = ucAcousticInitialise.Configure();
            if (acou != null)
                acou.setSimpleView(true);
            ucAcoustic1.TransceiverType = m_ns.getEnvironment().TransceiverType;
            ucAcoustic1.ProcessFS(uid, sTcvrAddress, m_ns.TransceiverCfg().m_sFS);
            ucAcoustic1.ProcessCS(m_ns.TransceiverCfg().m_sCS);
            ucAcoustic1.ProcessMS(m_ns.TransceiverCfg().m_sMS);

            // Get and Set are enabled only when the node store reports a serial connection.
            if (m_ns.getConnectedDevice() != enumConnectionType.Serial)
            {
                btnRetrieve.Enabled = false;
                btnSend.Enabled = false;
            }
            else
            {
                btnRetrieve.Enabled = true;
                btnSend.Enabled = true;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (ucAcoustic1.isDifferent() && m_ns.getConnectedDevice() == enumConnectionType.Serial)
            {
                MessageBox.Show(
                    "These settings should be sent to the transceiver first",
                    "Advanced Acoustic Configuration",
                    MessageBoxButtons.OK);
                // None keeps the dialog open so the user can press Set first; changes only block
                // on serial, where Set is available.
                DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }


            if (MessageBox.Show(
                "This may change the wizard generated settings" + "\r\n" + "Do you want to continue?"
                , "Advanced Acoustic Configuration"
                , MessageBoxButtons.OKCancel
                , MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.OK)
            {

                var acoustics = m_ns.TransceiverCfg();

                // For example, BlkDelay 5, RxWait 20, NavPower 3, TelemPower 2, StartTelemPower 1
                // and RxGain 4 give "BLK5,RXW20,NPL3,TPL2,SPL1,LG4".
                var updValueA = String.Format("BLK{0},RXW{1},NPL{2},TPL{3},SPL{4},LG{5}"
                    , ucAcoustic1.BlkDelay
                    , ucAcoustic1.RxWait
                    , ucAcoustic1.NavPower
                    , ucAcoustic1.TelemPower
                    , ucAcoustic1.StartTelemPower
                    , ucAcoustic1.RxGain);

                var updValueB = String.Format("DD{0},MD{1},UD{2},TS{3},MR{4},SM{5}"
                    , ucAcoustic1.DataDelay
                    , ucAcoustic1.ModemDelay
                    , ucAcoustic1.UplinkDelay
                    , ucAcoustic1.TelemScheme
                    , ucAcoustic1.MasterRetries
                    , ucAcoustic1.ModemPackets);

                // Reached only when the user confirms with OK; cancelling leaves the stored
                // configuration untouched.
                acoustics.UpdateParams(updValueA, updValueB);
            }


        }
    }
}
