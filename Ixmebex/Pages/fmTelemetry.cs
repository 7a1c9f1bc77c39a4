/*
 * Builds a modal dialog in code around a ucTelemetryScheme control, which is set up from an
 * acoustic-initialise control carrying the environment's transceiver type. The node's current
 * test, when it has one, preselects the scheme index. After the dialog closes with OK, the caller
 * reads TelemetryScheme, which passes the control's index straight through.
 */
using System;
using System.Windows.Forms;

using Ixmebex.Commands6G;
using Ixmebex.DalneTo;
using Ixmebex.UIControls;

namespace Ixmebex.Pages
{
    /// <summary>
    /// Asks which telemetry scheme the node should use, starting from its current one. On OK the
    /// caller sends TelemetryScheme.
    /// </summary>
    public class fmTelemetry : BaseForm
    {
        private ucTelemetryScheme m_ucTS;

        public fmTelemetry(IBaseNode bn)
        {
            ucAcousticInitInterface init = new ucAcousticInitialise();
            // The transceiver type comes from the shared node store's environment, not from bn.
            init.TransceiverType = BaseNodeStore.getNodeStore().getEnvironment().TransceiverType;
            m_ucTS = new ucTelemetryScheme(init);
            m_ucTS.Dock = DockStyle.Fill;

            StandardButton btnOk = new StandardButton();
            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Dock = DockStyle.Right;
            StandardButton btnCancel = new StandardButton();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Dock = DockStyle.Right;

            Panel pnl = new Panel();
            pnl.Dock = DockStyle.Bottom;
            pnl.Height = 36;
            pnl.Controls.Add(btnOk);
            pnl.Controls.Add(btnCancel);
            // The Fill control is added before the bottom panel, so the panel is docked first and
            // the scheme control takes the space left above it.
            Controls.Add(m_ucTS);
            Controls.Add(pnl);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            BackColor = System.Drawing.Color.Black;
            ForeColor = System.Drawing.Color.SteelBlue;
            ClientSize = new System.Drawing.Size(370, 430);
            Text = string.Format("Set Telemetry Scheme - Transponder {0}", bn.getAddress());

            INodeTest test = bn.getTest();
            if (test != null)
            {
                m_ucTS.nTSIndex = test.nTS;
            }
        }

        public int TelemetryScheme
        {
            get { return m_ucTS.nTSIndex; }
        }
    }
}
