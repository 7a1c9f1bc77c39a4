/*
 * Shows a topmost progress dialog with a marquee bar, a message label and an Abort button. Callers
 * set the text through sMessage, which is applied at once when the form is visible and otherwise
 * on Load or VisibleChanged. Abort, and a close by the user, call the delegate given to setAbort,
 * or just hide the form when none was set. A user close is always cancelled, so the form is hidden
 * rather than closed. Done may be called from any thread and marshals Hide onto the owning thread.
 */
using System;
using System.Windows.Forms;
using Ixmebex.UIControls;
using Ixmebex.Helpers;
using static Ixmebex.CommsLib6G.CommonUtils;

namespace Ixmebex.DalneTo
{
    public class fmProgress : BaseForm
    {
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

	    private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblMsg = new Ixmebex.UIControls.StandardLabel();
            this.btnAbort = new Ixmebex.UIControls.StandardButton();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 12);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(320, 26);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 0;
            this.progressBar1.UseWaitCursor = true;
            // 
            // lblMsg
            // 
            this.lblMsg.BackColor = System.Drawing.Color.Black;
            this.lblMsg.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMsg.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblMsg.Location = new System.Drawing.Point(0, 85);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(344, 24);
            this.lblMsg.TabIndex = 1;
            this.lblMsg.Text = "Operation in progress";
            this.lblMsg.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblMsg.UseWaitCursor = true;
            // 
            // btnAbort
            // 
            this.btnAbort.BackColor = System.Drawing.Color.Transparent;
            this.btnAbort.BorderWidth = 2;
            this.btnAbort.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnAbort.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnAbort.Checked = false;
            this.btnAbort.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAbort.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnAbort.HideImageWhenDisabled = false;
            this.btnAbort.HorizontalImageOverlapWithText = 0;
            this.btnAbort.Image = null;
            this.btnAbort.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnAbort.InsideBorderMargin = 2;
            this.btnAbort.Label = "Abort";
            this.btnAbort.Location = new System.Drawing.Point(120, 44);
            this.btnAbort.Margin = new System.Windows.Forms.Padding(1);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.PressShift = 2;
            this.btnAbort.Size = new System.Drawing.Size(102, 41);
            this.btnAbort.TabIndex = 2;
            this.btnAbort.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnAbort.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAbort.Toggle = false;
            this.btnAbort.UseButtonPressedBorderColour = true;
            this.btnAbort.UseWaitCursor = true;
            this.btnAbort.VerticalTextShift = 0;
            this.btnAbort.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnAbort_Click);
            // 
            // fmProgress
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(344, 109);
            this.Controls.Add(this.btnAbort);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.progressBar1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.SteelBlue;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fmProgress";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Comms in Progress...";
            this.TopMost = true;
            this.UseWaitCursor = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fmProgress_FormClosing);
            this.Load += new System.EventHandler(this.fmProgress_Load);
            this.VisibleChanged += new System.EventHandler(this.fmProgress_VisibleChanged);
            this.ResumeLayout(false);

        }

	    private System.Windows.Forms.ProgressBar progressBar1;
	    private StandardLabel lblMsg;
        private StandardButton btnAbort;
        /// <summary>
        /// Kept while the form is hidden so the next Load or VisibleChanged can show it.
        /// </summary>
        private string m_sMsg = "";

        #region Properties

        /// <summary>
        /// Returns or sets the displayed message
        /// </summary>
        public string sMessage
        {
            set
            {
                m_sMsg = value;
                if (Visible)
                {
                    // Invoke blocks the caller until UpdateMsg has run on the UI thread; when the
                    // form is hidden, the value is only stored.
                    Invoke(new PropertyChanged(UpdateMsg));
                }
            }
            get { return m_sMsg; }
        }
        #endregion
        /// <summary>
        /// Hides the progress dialog 
        /// This can be called from a foreign thread.
        /// </summary>
        public void Done()
        {
            // If we entered this routine from another thread...
            if (FormHelper.InvokeRequired(this))
            {
                // ...delegate the call to the owning thread and exit.
                FormHelper.BeginInvoke(this, new PropertyChanged(Done), new object[0]);
                // BeginInvoke does not wait, so Hide runs later on the owning thread, after this
                // call has returned.
                return;
            }

            // Hide the progress dialog
            Hide();
        }
        
        /// <summary>
        /// Sets the abort functionality for this form.  This should
        /// be set before Show()
        /// </summary>
        /// <param name="pAbort">PropertyChanged to call on Abort</param>
        public void setAbort(PropertyChanged pAbort)
        {
            m_pAbort = pAbort;
        }

        /// <summary>
        /// When null, Abort and a user close just hide the dialog.
        /// </summary>
        private PropertyChanged m_pAbort;

        public fmProgress()
        {
		    InitializeComponent();
	    }

        private void UpdateMsg()
        {
            lblMsg.Text = m_sMsg;
        }

        // form has loaded, draw the message
        private void fmProgress_Load(object sender, EventArgs e)
        {
            UpdateMsg();
        }

        // Abort pressed, call PropertyChanged
        private void btnAbort_Click(object sender, EventArgs e)
        {
            if (m_pAbort != null)
            {
                m_pAbort();
                // The form stays up with this text; some other call, such as Done, must hide it.
                lblMsg.Text = "Aborting Command, please wait...";
            }
            else
            {
                Hide();
            }
        }

        private void fmProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Only user closes are cancelled; other close reasons go ahead as normal.
                e.Cancel = true;
                if (m_pAbort != null)
                {
                    m_pAbort();
                    lblMsg.Text = "Aborting Command, please wait...";
                }
                else
                {
                   Hide();
                }
            }
        }

        private void fmProgress_VisibleChanged(object sender, EventArgs e)
        {
            // Runs on both showing and hiding.
            UpdateMsg();
        }
    }
}
