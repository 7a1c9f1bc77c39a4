using System;
using System.Windows.Forms;
using Ixmebex.DalneTo;
using Ixmebex.UIControls;

namespace Ixmebex.NewJobWizard
{
    /// <summary>
    /// Job Wizard dialog. It hosts ucBasicJob on the template named in m_sTemplate and closes with
    /// OK when Finish succeeds, leaving the edited template in m_Job.
    /// </summary>
    public class fmNewJob : BaseForm
    {
        public string m_sTemplate = "";
        public JobTemplate m_Job = null;
        private ucBasicJob m_ucBasicJob;

        public fmNewJob()
        {
            InitializeComponent();
        }

        public string sJobName { get { return m_ucBasicJob.sJobName; } }

        /// <summary>
        /// The page is added here, after the caller has set m_sTemplate, because ucBasicJob reads
        /// the template when it loads.
        /// </summary>
        private void fmNewJob_Load(object sender, EventArgs e)
        {
            m_ucBasicJob = new ucBasicJob();
            m_ucBasicJob.m_sTemplate = m_sTemplate;
            m_ucBasicJob.Dock = DockStyle.Fill;
            m_ucBasicJob.setFinish(Finish);
            Controls.Add(m_ucBasicJob);
        }

        private void Finish()
        {
            m_Job = m_ucBasicJob.Job;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // fmNewJob
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(727, 531);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.ForeColor = System.Drawing.Color.SteelBlue;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fmNewJob";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Job Wizard";
            this.Load += new System.EventHandler(this.fmNewJob_Load);
            this.ResumeLayout(false);
        }
    }
}
