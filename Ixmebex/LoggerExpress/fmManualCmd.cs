/*
 * Sends typed commands over a Comms6G link and shows the lines the link pushes back. The form
 * subscribes itself as an observer of the link; each line received is trimmed and added to the
 * reply list on the UI thread. Each command sent is echoed with a "> " prefix before WriteLn sends
 * it. The combo box items are the history, kept newest first so that getCmdList can take the first
 * entries.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Ixmebex.CommsLib6G;
using Ixmebex.Helpers;
using Ixmebex.UIControls;

namespace Ixmebex.LoggerExpress
{
    /// <summary>
    /// Manual commands: sends a typed command line over the command link, lists what the link
    /// receives, and keeps the lines sent as a history, newest first.
    /// </summary>
    public class fmManualCmd : BaseForm, IObserver<string>
    {
        private Comms6G m_Command;
        private IDisposable m_Subscription;

        public fmManualCmd(Comms6G cmd)
        {
            InitializeComponent();
            setComms(cmd);
        }

        #region [   P U B L I C   ]

        public void setComms(Comms6G cmd)
        {
            // Ends the subscription to any earlier link so its lines stop reaching this form; on
            // the first call from the constructor there is none.
            if (m_Subscription != null)
                m_Subscription.Dispose();

            m_Command = cmd;
            m_Subscription = m_Command.Subscribe(this);
        }

        public void setCmdList(string[] saCmds)
        {
            cmbCmd.Items.Clear();
            cmbCmd.Items.AddRange(saCmds);
        }

        /// <summary>
        /// The most recent nCount commands, newest first.
        /// </summary>
        public string[] getCmdList(int nCount)
        {
            // Take returns fewer entries when the history is shorter than nCount, and an empty
            // array for nCount 0.
            return cmbCmd.Items.Cast<string>().Take(nCount).ToArray();
        }

        #endregion

        #region [   L I N K   ]

        void IObserver<string>.OnNext(string sLine)
        {
            AddLine(sLine.Trim());
        }

        void IObserver<string>.OnError(Exception error)
        {
        }

        void IObserver<string>.OnCompleted()
        {
        }

        private void AddLine(string sLine)
        {
            // OnNext may be called off the UI thread, so the call is posted back to it with the
            // same line and returns at once.
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action<string>(AddLine), sLine);
            else
            {
                lbReplies.Items.Add(sLine);
                // Scrolls so the newest line stays in view.
                lbReplies.TopIndex = lbReplies.Items.Count - 1;
            }
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            string sCmd = cmbCmd.Text.Trim();
            if (sCmd.Length > 0)
            {
                // A command sent again moves to the top of the history.
                cmbCmd.Items.Remove(sCmd);
                // With history [B, A, C], sending A gives [A, B, C]; because the Remove comes
                // first, each command is held once.
                cmbCmd.Items.Insert(0, sCmd);
                cmbCmd.Text = "";

                AddLine("> " + sCmd);
                m_Command.WriteLn(sCmd);
            }
        }

        #endregion

        #region [   D E S I G N E R   ]

        private ComboBox cmbCmd;
        private StandardButton btnSend;
        private StandardButton btnClose;
        private ListBox lbReplies;

        private void InitializeComponent()
        {
            cmbCmd = new ComboBox();
            btnSend = new StandardButton();
            btnClose = new StandardButton();
            lbReplies = new ListBox();
            SuspendLayout();

            // cmbCmd
            cmbCmd.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbCmd.BackColor = Color.Black;
            cmbCmd.ForeColor = Color.LightBlue;
            cmbCmd.Location = new Point(12, 12);
            cmbCmd.Name = "cmbCmd";
            cmbCmd.Size = new Size(422, 26);
            cmbCmd.TabIndex = 0;

            // btnSend
            btnSend.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSend.BorderWidth = 2;
            btnSend.ForeColor = Color.SteelBlue;
            btnSend.Label = "Send";
            btnSend.Location = new Point(442, 9);
            btnSend.Name = "btnSend";
            btnSend.Size = new Size(83, 32);
            btnSend.TabIndex = 1;
            btnSend.Click += new StandardButton.StandardButtonDelegate(btnSend_Click);

            // lbReplies
            lbReplies.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbReplies.BackColor = Color.Black;
            lbReplies.ForeColor = Color.LightSteelBlue;
            lbReplies.HorizontalScrollbar = true;
            lbReplies.Location = new Point(12, 48);
            lbReplies.Name = "lbReplies";
            lbReplies.Size = new Size(513, 256);
            lbReplies.TabIndex = 2;

            // btnClose
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.BorderWidth = 2;
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.ForeColor = Color.SteelBlue;
            btnClose.Label = "Close";
            btnClose.Location = new Point(442, 312);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(83, 32);
            btnClose.TabIndex = 3;

            // fmManualCmd
            AcceptButton = btnSend;
            CancelButton = btnClose;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(537, 352);
            Controls.Add(cmbCmd);
            Controls.Add(btnSend);
            Controls.Add(lbReplies);
            Controls.Add(btnClose);
            Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            MinimizeBox = false;
            Name = "fmManualCmd";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Manual Commands";
            ResumeLayout(false);
        }

        #endregion
    }
}
