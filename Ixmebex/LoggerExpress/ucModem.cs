using System;
using System.Drawing;

using Ixmebex.Helpers;
using Ixmebex.MessageHandler;
using Ixmebex.Modem;
using Ixmebex.UIControls;

namespace Ixmebex.LoggerExpress
{
    /// <summary>
    /// Device tab for Modem jobs: tests the modem, reads, checks and resets its data buffer, sends
    /// it text messages and exports the data read.
    /// </summary>
    public class ucModem : ucNodeStatus
    {
        private GetBuffer m_GetBuffer = new GetBuffer();
        private SetConfig m_Config = new SetConfig("");
        private SendModemData m_SendData = new SendModemData();

        private StandardTextBox tbMessage;

        public ucModem() : base(false)
        {
            m_GetBuffer.SubscribeToComplete(OnBufferComplete);
            m_Config.SubscribeToBuffer((nSize, nUsed) => ShowResult("Check Buffer", m_Config, null, m_Config.sReportBuffer));
            m_SendData.SubscribeToComplete(() => ShowResult("Send", m_SendData, null));

            AddButton("btnReadBuffer", "Read Buffer", (s, e) => { Start("Read Buffer"); m_GetBuffer.Run(m_bn, false); });
            AddButton("btnCheckBuffer", "Check Buffer", (s, e) => { Start("Check Buffer"); m_Config.CheckBuffer(m_bn, false); });
            AddButton("btnResetBuffer", "Reset Buffer", (s, e) => { Start("Reset Buffer"); m_Config.CheckBuffer(m_bn, true); });
            AddButton("btnExport", "Export...", (s, e) => new fmExport(m_bn).ShowDialog());

            tbMessage = new StandardTextBox();
            tbMessage.Name = "tbMessage";
            tbMessage.Size = new Size(266, 26);
            flpButtons.Controls.Add(tbMessage);
            AddButton("btnSend", "Send", (s, e) => { Start("Send"); m_SendData.Run(m_bn, tbMessage.Text); });
        }

        /// <summary>
        /// The modem reports when more data waits in its buffer; it is read until none is left. The
        /// next read is posted to the UI thread, so it starts after the reply has been handled.
        /// </summary>
        private void OnBufferComplete()
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action(OnBufferComplete));
            else
            {
                ShowResult("Read Buffer", m_GetBuffer, null, string.Format("{0} bytes read", m_GetBuffer.m_nBytesRetrieved));
                if (m_GetBuffer.m_bMoreData && !m_GetBuffer.m_bFailed && !m_GetBuffer.bAbort)
                    m_GetBuffer.Run(m_bn, false);
            }
        }
    }
}
