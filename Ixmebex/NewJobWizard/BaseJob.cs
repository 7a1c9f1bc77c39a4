using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Ixmebex.DalneTo;
using Ixmebex.Pages;
using Ixmebex.UIControls;

namespace Ixmebex.NewJobWizard
{
    /// <summary>
    /// Steps of the job wizard hosted by ucBasicJob: Job Details >> Environment >> Sensors. The
    /// pages edit the job template in place; the job details are applied on every step and on
    /// Finish.
    /// </summary>
    public class BaseJob
    {
        protected JobTemplate m_Template;
        protected ucJobDetails m_ucJob = new ucJobDetails();
        protected ucEnvironment m_ucEnvironment = new ucEnvironment();
        protected ISensorCfg m_iSensorCfg;
        protected List<Control> m_lsPages = new List<Control>();
        protected StandardLabel[] m_lblSteps;
        protected StandardButton m_btnPrev;
        protected StandardButton m_btnNext;
        protected RichTextBox m_rtHelp;
        protected int m_nPage = 0;

        public BaseJob(JobTemplate jTpl)
        {
            m_Template = jTpl;
            m_iSensorCfg = newSensorCfg();
            m_lsPages.Add(m_ucJob);
            m_lsPages.Add(m_ucEnvironment);
            if (m_iSensorCfg != null)
            {
                m_lsPages.Add(m_iSensorCfg.GetControl());
            }
            foreach (Control page in m_lsPages)
            {
                page.Dock = DockStyle.Fill;
            }
        }

        public JobTemplate Job { get { return m_Template; } }

        /// <summary>
        /// Path of the new job file: the job name with ".xml" in the job folder.
        /// </summary>
        public string sJobName { get { return Path.Combine(m_Template.Job.Folder, m_Template.Job.Name + ".xml"); } }

        /// <summary>
        /// The sensor page for this job type; null leaves the wizard without a Sensors step.
        /// </summary>
        protected virtual ISensorCfg newSensorCfg()
        {
            return new ucSensorCfg();
        }

        public void SetButtons(StandardButton btnPrev, StandardButton btnNext, StandardButton btnFinish)
        {
            m_btnPrev = btnPrev;
            m_btnNext = btnNext;
        }

        public void SetLabels(StandardLabel lblJob, StandardLabel lblEnvironment, StandardLabel lblToSensor, StandardLabel lblSensor)
        {
            m_lblSteps = new StandardLabel[] { lblJob, lblEnvironment, lblSensor };
            lblToSensor.Visible = lblSensor.Visible = (m_iSensorCfg != null);
        }

        public Control[] GetPages()
        {
            return m_lsPages.ToArray();
        }

        public void SetText(RichTextBox rtHelp)
        {
            m_rtHelp = rtHelp;
        }

        public void Load()
        {
            m_ucJob.setConfig(m_Template.Job);
            m_ucEnvironment.Apply(m_Template);
            if (m_iSensorCfg != null)
            {
                m_iSensorCfg.setConfig(m_Template);
            }
            ShowPage(0);
        }

        public void SetNext()
        {
            ShowPage(m_nPage + 1);
        }

        public void SetPrevious()
        {
            ShowPage(m_nPage - 1);
        }

        /// <summary>
        /// A job needs a name; its folder is created here so the job file can be saved into it.
        /// </summary>
        public bool setFinish()
        {
            bool bOk = m_ucJob.Apply(m_Template.Job);
            if (bOk)
            {
                Directory.CreateDirectory(m_Template.Job.Folder);
            }
            return bOk;
        }

        public void OnSensorCfgEnter()
        {
            m_iSensorCfg.PopulateList();
        }

        protected void ShowPage(int nPage)
        {
            m_ucJob.Apply(m_Template.Job);
            m_nPage = Math.Max(0, Math.Min(nPage, m_lsPages.Count - 1));
            for (int i = 0; i < m_lsPages.Count; i++)
            {
                m_lsPages[i].Visible = (i == m_nPage);
                m_lblSteps[i].ForeColor = (i == m_nPage) ? System.Drawing.Color.LightBlue : System.Drawing.SystemColors.GrayText;
            }
            m_btnPrev.Enabled = m_nPage > 0;
            m_btnNext.Enabled = m_nPage < m_lsPages.Count - 1;

            string sAdvice = null;
            if (m_lsPages[m_nPage] == m_ucEnvironment)
            {
                m_ucEnvironment.RedrawControls();
                sAdvice = m_ucEnvironment.m_sAdviceText;
            }
            else if (m_nPage == 2)
            {
                OnSensorCfgEnter();
                sAdvice = m_iSensorCfg.GetAdviceText();
            }
            ShowAdvice(sAdvice);
        }

        /// <summary>
        /// The pages name their advice text as a resource of their own assembly.
        /// </summary>
        protected void ShowAdvice(string sResource)
        {
            Stream iStream = string.IsNullOrEmpty(sResource) ? null : typeof(ucEnvironment).Assembly.GetManifestResourceStream(sResource);
            if (iStream != null)
            {
                m_rtHelp.LoadFile(iStream, RichTextBoxStreamType.RichText);
            }
            else
            {
                m_rtHelp.Clear();
            }
        }
    }
}
