using Ixmebex.UIControls;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixmebex.CommsLib6G;
using Ixmebex.Helpers;
using Ixmebex.HubComms;
using Ixmebex.DalneTo;
using System.Drawing;
using System.Xml;
using System.Linq;
using System.Reflection;
using System.IO;

namespace Ixmebex.NewJobWizard
{
    public class ucBasicJob : UserControl
    {
        public static List<string> s_saTemplateList = null;
        public static string s_sTemplateFolder = "";
        private const string c_TemplateAssembly = "NewJobWizard";
        private XmlDocument m_Doc = new XmlDocument();
        private Action m_fnFinish;
        public string m_sTemplate = "";

        protected BaseJob m_iBaseJob;

        public string sJobName { get { return m_iBaseJob.sJobName; } }

        public ucBasicJob()
        {
            if (s_saTemplateList == null)
            {
                ListTemplates(s_sTemplateFolder);
            }

            InitializeComponent();
        }

        public void setFinish(Action fnFinish)
        {
            m_fnFinish = fnFinish;
        }

        private void ucBasicJob_Load(object sender, EventArgs e)
        {
            if (LoadTemplate() && m_iBaseJob != null)
            {
                m_lblError.Visible = false;
                m_iBaseJob.Load();
            }
            else
            {
                m_lblError.Visible = true;
                m_lblError.Text = "Failed to Load Template information.";
                m_lblError.ForeColor = Color.Red;
                m_btnNext.Enabled = false;
                m_btnPrev.Enabled = false;
                m_btnFinish.Enabled = false;
            }
        }

        public JobTemplate Job { get { return m_iBaseJob.Job; } }

        /// <summary>
        /// Build the list of templates from the embedded resources and from the
        /// external file system. Any external file found takes precedence over
        /// a resource of the same name.
        /// </summary>
        public static  void ListTemplates(string sTemplateFolder)
        {
            Assembly iAssembly = Assembly.Load(c_TemplateAssembly);
            s_saTemplateList = new List<string>(iAssembly.GetManifestResourceNames().Where(s => s.EndsWith("xml")));

            string sResource = "";
            if (Directory.Exists(sTemplateFolder))
            {
                foreach (string sFilename in Directory.EnumerateFiles(sTemplateFolder))
                {
                    if (sFilename.EndsWith("xml"))
                    {
                        string sPathless = Path.GetFileName(sFilename);
                        foreach (string sResourceName in s_saTemplateList)
                        {
                            if (sResourceName.StartsWith(c_TemplateAssembly) &&
                                sResourceName.Substring(c_TemplateAssembly.Length + 1) == sPathless)
                            {
                                sResource = sResourceName;
                                break;
                            }
                        }
                        if (!string.IsNullOrEmpty(sResource))
                        {
                            s_saTemplateList.Remove(sResource);
                            sResource = "";
                        }
                        s_saTemplateList.Add(sFilename);
                    }
                }
            }
        }

        /// <summary>
        /// Since the newjobwizard supports both embedded resources and external
        /// files, this creates external files from the resources so the folder
        /// reflects the state of the NewJobWizard
        /// </summary>
        public static void CreateTemplates(string sTemplateFolder)
        {
            Assembly iAssembly = Assembly.Load(c_TemplateAssembly);
            s_saTemplateList = new List<string>(iAssembly.GetManifestResourceNames().Where(s => 
                s.EndsWith("xml")));

            // Create the folder, if it doesn't already exist
            string sTemplateDir = FileWriter.CreateSubDirectory(@"\" + sTemplateFolder, "");

            System.IO.Stream iStream = null;
            FileStream iFileStream = null;
            foreach (string sResourceName in s_saTemplateList)
            {
                if (!sResourceName.Contains("AuxiliaryTpl"))
                {
                    iStream = iAssembly.GetManifestResourceStream(sResourceName);
                    byte[] baData = new byte[iStream.Length];
                    iStream.Read(baData, 0, (int)iStream.Length);
                    string sFileOnly = sResourceName.Substring(c_TemplateAssembly.Length + 1);
                    // Save the file to disk if we can
                    try
                    {
                        iFileStream = System.IO.File.Create(string.Format(@"{0}\{1}", sTemplateDir, sFileOnly));
                        iFileStream.Write(baData, 0, (int)iStream.Length);
                        iFileStream.Close();
                    }
                    catch (Exception e)
                    {
                        string sMessage = e.ToString();
                        int iCr = sMessage.IndexOf('\r');
                        if (iCr > -1)
                        {
                            sMessage = sMessage.Substring(0, iCr);
                        }
                        CommsLib.Report(DbgLevel.DBG_NORMAL, "Templates",
                            string.Format("Failed to update {0}. {1}", sFileOnly, sMessage));
                    }
                }
            }
        }
        /// <summary>
        /// Load the initial template.
        /// </summary>
        /// <remarks>
        /// The default template is the first entry in the template list.
        /// </remarks>
        private bool LoadTemplate()
        {
            bool bGood = false;
            try 
            {
                Assembly iAssembly = Assembly.Load(c_TemplateAssembly);
                // This check covers the default condition
                if (string.IsNullOrEmpty(m_sTemplate))
                {
                    m_sTemplate = s_saTemplateList[0];
                }
                m_Doc.XmlResolver = null;
                // from external or inside depending on the filename given.
                if (m_sTemplate.StartsWith(c_TemplateAssembly))
                {
                    m_Doc.Load(iAssembly.GetManifestResourceStream(m_sTemplate));
                }
                else
                {
                    m_Doc.Load(m_sTemplate);
                }

                IXmlLoad iParent = XmlSupport.XmlLoad(m_Doc.DocumentElement);
                JobTemplate iTemplate = new JobTemplate(iParent);
                if (iTemplate.JobType == "Modem")
                {
                    m_iBaseJob = new ModemJob(iTemplate);
                }
                else if (iTemplate.JobType == "SVP")
                {
                    m_iBaseJob = new SvpJob(iTemplate);
                }
                else
                {
                    m_iBaseJob = new BaseJob(iTemplate);
                }

                if (m_iBaseJob != null)
                {
                    m_iBaseJob.SetButtons(m_btnPrev, m_btnNext, m_btnFinish);
                    m_iBaseJob.SetLabels(m_lblJob, m_lblEnvironment, m_lblToSensor, m_lblSensor);
                    pnlTabs.Controls.AddRange(m_iBaseJob.GetPages());
                    m_iBaseJob.SetText(m_rtHelp);
                }

                bGood = true;
            }
            catch (Exception e)
            {
                string sMessage = e.ToString();
                int iCr = sMessage.IndexOf('\r');
                if (iCr > -1)
                {
                    sMessage = sMessage.Substring(0, iCr);
                }
                CommsLib.Report(DbgLevel.DBG_NORMAL, "Templates",
                    string.Format("Failed to load {0}. {1}", m_sTemplate, sMessage));
            }
            return bGood;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            m_iBaseJob.SetNext();
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            m_iBaseJob.SetPrevious();
        }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            if (m_iBaseJob.setFinish())
            {
                if (m_fnFinish != null) m_fnFinish();
            }
        }

        private void ucSensorCfg1_Enter(object sender, EventArgs e)
        {
            m_iBaseJob.OnSensorCfgEnter();
        }

        #region Windows Forms Designer
        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer1;
        private RichTextBox m_rtHelp;
        private StandardButton m_btnPrev;
        private StandardButton m_btnNext;
        private StandardButton m_btnFinish;
        private Panel pnlTabs;
        private StandardLabel m_lblEnvironment;
        private StandardLabel m_lblToSensor;
        private StandardLabel m_lblSensor;
        private StandardLabel label2;
        private StandardLabel m_lblJob;
        private Label m_lblError;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_rtHelp = new System.Windows.Forms.RichTextBox();
            this.pnlTabs = new System.Windows.Forms.Panel();
            this.m_lblError = new System.Windows.Forms.Label();
            this.m_lblEnvironment = new Ixmebex.UIControls.StandardLabel();
            this.m_lblToSensor = new Ixmebex.UIControls.StandardLabel();
            this.m_lblSensor = new Ixmebex.UIControls.StandardLabel();
            this.label2 = new Ixmebex.UIControls.StandardLabel();
            this.m_lblJob = new Ixmebex.UIControls.StandardLabel();
            this.m_btnPrev = new Ixmebex.UIControls.StandardButton();
            this.m_btnNext = new Ixmebex.UIControls.StandardButton();
            this.m_btnFinish = new Ixmebex.UIControls.StandardButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlTabs.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.m_rtHelp);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pnlTabs);
            this.splitContainer1.Panel2.Controls.Add(this.m_lblEnvironment);
            this.splitContainer1.Panel2.Controls.Add(this.m_lblToSensor);
            this.splitContainer1.Panel2.Controls.Add(this.m_lblSensor);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.m_lblJob);
            this.splitContainer1.Panel2.Controls.Add(this.m_btnPrev);
            this.splitContainer1.Panel2.Controls.Add(this.m_btnNext);
            this.splitContainer1.Panel2.Controls.Add(this.m_btnFinish);
            this.splitContainer1.Size = new System.Drawing.Size(727, 531);
            this.splitContainer1.SplitterDistance = 207;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 0;
            // 
            // m_rtHelp
            // 
            this.m_rtHelp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.m_rtHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_rtHelp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.m_rtHelp.Location = new System.Drawing.Point(0, 0);
            this.m_rtHelp.Name = "m_rtHelp";
            this.m_rtHelp.ReadOnly = true;
            this.m_rtHelp.Size = new System.Drawing.Size(207, 531);
            this.m_rtHelp.TabIndex = 0;
            this.m_rtHelp.Text = "";
            // 
            // pnlTabs
            // 
            this.pnlTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTabs.Controls.Add(this.m_lblError);
            this.pnlTabs.Location = new System.Drawing.Point(3, 34);
            this.pnlTabs.Name = "pnlTabs";
            this.pnlTabs.Size = new System.Drawing.Size(509, 460);
            this.pnlTabs.TabIndex = 9;
            // 
            // m_lblError
            // 
            this.m_lblError.AutoSize = true;
            this.m_lblError.Font = new System.Drawing.Font("Arial", 12F);
            this.m_lblError.ForeColor = System.Drawing.Color.Red;
            this.m_lblError.Location = new System.Drawing.Point(12, 39);
            this.m_lblError.Name = "m_lblError";
            this.m_lblError.Size = new System.Drawing.Size(120, 18);
            this.m_lblError.TabIndex = 0;
            this.m_lblError.Text = "An unusual error";
            this.m_lblError.Visible = false;
            // 
            // m_lblEnvironment
            // 
            this.m_lblEnvironment.AutoSize = true;
            this.m_lblEnvironment.BackColor = System.Drawing.Color.Black;
            this.m_lblEnvironment.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.m_lblEnvironment.ForeColor = System.Drawing.SystemColors.GrayText;
            this.m_lblEnvironment.Location = new System.Drawing.Point(154, 10);
            this.m_lblEnvironment.Name = "m_lblEnvironment";
            this.m_lblEnvironment.Size = new System.Drawing.Size(109, 20);
            this.m_lblEnvironment.TabIndex = 8;
            this.m_lblEnvironment.Text = "Environment";
            // 
            // m_lblToSensor
            // 
            this.m_lblToSensor.AutoSize = true;
            this.m_lblToSensor.BackColor = System.Drawing.Color.Black;
            this.m_lblToSensor.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.m_lblToSensor.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_lblToSensor.Location = new System.Drawing.Point(269, 10);
            this.m_lblToSensor.Name = "m_lblToSensor";
            this.m_lblToSensor.Size = new System.Drawing.Size(29, 20);
            this.m_lblToSensor.TabIndex = 7;
            this.m_lblToSensor.Text = ">>";
            // 
            // m_lblSensor
            // 
            this.m_lblSensor.AutoSize = true;
            this.m_lblSensor.BackColor = System.Drawing.Color.Black;
            this.m_lblSensor.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.m_lblSensor.ForeColor = System.Drawing.SystemColors.GrayText;
            this.m_lblSensor.Location = new System.Drawing.Point(304, 10);
            this.m_lblSensor.Name = "m_lblSensor";
            this.m_lblSensor.Size = new System.Drawing.Size(75, 20);
            this.m_lblSensor.TabIndex = 6;
            this.m_lblSensor.Text = "Sensors";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Black;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.label2.ForeColor = System.Drawing.Color.SteelBlue;
            this.label2.Location = new System.Drawing.Point(119, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 20);
            this.label2.TabIndex = 5;
            this.label2.Text = ">>";
            // 
            // m_lblJob
            // 
            this.m_lblJob.AutoSize = true;
            this.m_lblJob.BackColor = System.Drawing.Color.Black;
            this.m_lblJob.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.m_lblJob.ForeColor = System.Drawing.Color.LightBlue;
            this.m_lblJob.Location = new System.Drawing.Point(14, 10);
            this.m_lblJob.Name = "m_lblJob";
            this.m_lblJob.Size = new System.Drawing.Size(99, 20);
            this.m_lblJob.TabIndex = 4;
            this.m_lblJob.Text = "Job Details";
            // 
            // m_btnPrev
            // 
            this.m_btnPrev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnPrev.BackColor = System.Drawing.Color.Transparent;
            this.m_btnPrev.BorderWidth = 2;
            this.m_btnPrev.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.m_btnPrev.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.m_btnPrev.Checked = false;
            this.m_btnPrev.DialogResult = System.Windows.Forms.DialogResult.None;
            this.m_btnPrev.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.m_btnPrev.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_btnPrev.HideImageWhenDisabled = false;
            this.m_btnPrev.HorizontalImageOverlapWithText = 0;
            this.m_btnPrev.Image = null;
            this.m_btnPrev.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnPrev.InsideBorderMargin = 2;
            this.m_btnPrev.Label = "Previous <<";
            this.m_btnPrev.Location = new System.Drawing.Point(199, 498);
            this.m_btnPrev.Margin = new System.Windows.Forms.Padding(1);
            this.m_btnPrev.Name = "m_btnPrev";
            this.m_btnPrev.PressShift = 2;
            this.m_btnPrev.Size = new System.Drawing.Size(98, 33);
            this.m_btnPrev.TabIndex = 3;
            this.m_btnPrev.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnPrev.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_btnPrev.Toggle = false;
            this.m_btnPrev.UseButtonPressedBorderColour = true;
            this.m_btnPrev.VerticalTextShift = 0;
            this.m_btnPrev.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnPrev_Click);
            // 
            // m_btnNext
            // 
            this.m_btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnNext.BackColor = System.Drawing.Color.Transparent;
            this.m_btnNext.BorderWidth = 2;
            this.m_btnNext.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.m_btnNext.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.m_btnNext.Checked = false;
            this.m_btnNext.DialogResult = System.Windows.Forms.DialogResult.None;
            this.m_btnNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.m_btnNext.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_btnNext.HideImageWhenDisabled = false;
            this.m_btnNext.HorizontalImageOverlapWithText = 0;
            this.m_btnNext.Image = null;
            this.m_btnNext.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnNext.InsideBorderMargin = 2;
            this.m_btnNext.Label = ">> Next";
            this.m_btnNext.Location = new System.Drawing.Point(300, 498);
            this.m_btnNext.Margin = new System.Windows.Forms.Padding(1);
            this.m_btnNext.Name = "m_btnNext";
            this.m_btnNext.PressShift = 2;
            this.m_btnNext.Size = new System.Drawing.Size(98, 33);
            this.m_btnNext.TabIndex = 2;
            this.m_btnNext.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnNext.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_btnNext.Toggle = false;
            this.m_btnNext.UseButtonPressedBorderColour = true;
            this.m_btnNext.VerticalTextShift = 0;
            this.m_btnNext.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnNext_Click);
            // 
            // m_btnFinish
            // 
            this.m_btnFinish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnFinish.BackColor = System.Drawing.Color.Transparent;
            this.m_btnFinish.BorderWidth = 2;
            this.m_btnFinish.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.m_btnFinish.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.m_btnFinish.Checked = false;
            this.m_btnFinish.DialogResult = System.Windows.Forms.DialogResult.None;
            this.m_btnFinish.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.m_btnFinish.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_btnFinish.HideImageWhenDisabled = false;
            this.m_btnFinish.HorizontalImageOverlapWithText = 0;
            this.m_btnFinish.Image = null;
            this.m_btnFinish.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnFinish.InsideBorderMargin = 2;
            this.m_btnFinish.Label = "Finish";
            this.m_btnFinish.Location = new System.Drawing.Point(401, 498);
            this.m_btnFinish.Margin = new System.Windows.Forms.Padding(1);
            this.m_btnFinish.Name = "m_btnFinish";
            this.m_btnFinish.PressShift = 2;
            this.m_btnFinish.Size = new System.Drawing.Size(85, 33);
            this.m_btnFinish.TabIndex = 1;
            this.m_btnFinish.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_btnFinish.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_btnFinish.Toggle = false;
            this.m_btnFinish.UseButtonPressedBorderColour = true;
            this.m_btnFinish.VerticalTextShift = 0;
            this.m_btnFinish.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnFinish_Click);
            // 
            // ucBasicJob
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.ForeColor = System.Drawing.Color.SteelBlue;
            this.MinimumSize = new System.Drawing.Size(727, 531);
            this.Name = "ucBasicJob";
            this.Size = new System.Drawing.Size(727, 531);
            this.Load += new System.EventHandler(this.ucBasicJob_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pnlTabs.ResumeLayout(false);
            this.pnlTabs.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
