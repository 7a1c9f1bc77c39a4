using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Ixmebex.Pages;
using Ixmebex.DecodeData;
using Ixmebex.DalneTo;
using Ixmebex.UIControls;

namespace Ixmebex.Pages
{
    /// <summary>
    /// Control to allow configuration of sensors.
    /// It is the responsibility of the container to provide the sensor config data.
    /// </summary>
    public partial class ucSensorCfg : UserControl, ISensorCfg
    {
        const string c_sAdviceText = "Ixmebex.Pages.SensorCfg.rtf";

        /// <summary>
        /// Environment settings
        /// </summary>
        public IEnvironmentCfg m_Environment = null;
        /// <summary>
        /// Sensor settings
        /// Public to support setting from uAC
        /// </summary>
        public List<SensorCfg> m_Sensors = null;
        /// <summary>
        /// Job settings
        /// Public to support setting from uAC
        /// </summary>
        public IJobConfiguration m_Job = null;
        /// <summary>
        /// Job template. Only available if doing job planning
        /// </summary>
        IJobTemplate m_JobTpl = null;
        /// <summary>
        /// Set if listview is being poulated and undesirable events should not be handled
        /// </summary>
        private bool m_bPopulateList = false;
        /// <summary>
        /// Baseline node id to allow opening correct sensor cfg
        /// </summary>
        private int m_nId = -1;
        /// <summary>
        /// Base node
        /// </summary>
        IBaseNode m_iNode = null;
        /// <summary>
        /// Set log period of the job
        /// </summary>
        public int nLogPeriod
        {
            set
            {
                // The log period is ignored until a job is loaded.
                if (m_Job != null)
                {
                    m_Job.LogPeriod = value;
                    RecalcPagesPerDay();
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ucSensorCfg()
        {
            InitializeComponent();
        }

        private void ucSensorCfg_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Set config for job planning
        /// </summary>
        /// <param name="jobTpl">Job template</param>
        public void setConfig(JobTemplate jobTpl)
        {
            // With a null template the previous config is kept and the list is still rebuilt.
            if (jobTpl != null)
            {
                m_Environment = jobTpl.Environment;
                m_Sensors = jobTpl.Sensors;
                m_Job = jobTpl.Job;
                m_JobTpl = jobTpl;
            }
            // Populate sensors in list
            PopulateList();
        }
        /// <summary>
        /// Set config from configuration DB
        /// </summary>
        /// <param name="bn">Base node</param>
        public void setConfig(IBaseNode bn)
        {
            IBaseNodeStore bnDb = BaseNodeStore.getNodeStore();
            m_Environment = bnDb.getEnvironment();
            m_Job = bnDb.getJob();
            m_iNode = bn;
            // Obtain any log period from node
            string s = bn.FindParam("LogPeriod");
            int v;
            if (int.TryParse(s, out v))
            {
                m_Job.LogPeriod = v;
            }
            // Obtain enabled sensors from base node
            SensorCfg.Copy(bn.getSensors(), ref m_Sensors);
            // On the job planning path this stays -1.
            m_nId = bn.Id;
            // Populate sensors in list
            PopulateList();
        }
        /// <summary>
        /// Update changed config back to configuration DB
        /// </summary>
        /// <param name="bn">Base node</param>
        public void updateConfig(IBaseNode bn)
        {
            // Stores the current m_Sensors contents back to the node.
            bn.StoreSensors(m_Sensors.ToArray());
        }
        /// <summary>
        /// Populate sensors in list
        /// </summary>
        public void PopulateList()
        {
            // The flag makes lvSensors_ItemChecked ignore the check events raised while rows are
            // added, and stops the Layout handler from recalculating. It must be cleared at the
            // end, or later checkbox changes would be ignored.
            m_bPopulateList = true;
            // Sensor cfg not available
            btnCfgSensor.Enabled = false;

            lvSensors.Items.Clear();
            lvSensors.View = View.Details;
            ListViewItem lvi = null;
            bool loggingSensors = false;
            // Only a positive stored hold time is loaded. When -1 is stored, the box keeps its
            // last value (55 by default), so re-enabling wake-up logging restores a usable time.
            if (SensorCfg.getWkulBlock(m_Sensors) > 0)
            {
                nudLogBlock.Value = SensorCfg.getWkulBlock(m_Sensors);
            }
            // m_Environment, m_Job and m_Sensors must already be set by a setConfig call. Baseline
            // rows are listed only when baselines are enabled and there are at least 2 beacons.
            bool bBaselines = m_Environment.AreBaselinesEnabled && m_Job.NumberOfBeacons > 1;
            double fSize = 0;
            foreach (SensorCfg sc in m_Sensors)
            {
                if (sc.m_bShow)
                {
                    if (bBaselines || sc.m_nSensorType != SensorDataTypes.eBaselineSDT)
                    {
                        lvi = new ListViewItem(sc.m_sSensorName);
                        lvi.Checked = sc.m_bEnabled;
                        // The size is computed with one less than the beacon count, for example 3
                        // for 4 beacons.
                        fSize = sc.getSize(m_Job.NumberOfBeacons - 1);
                        // Samples are raised to at least 1 on the shared config itself, even for
                        // disabled sensors.
                        if (sc.m_nSamples < 1)
                        {
                            sc.m_nSamples = 1;
                        }
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, sc.m_nSamples.ToString()));
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, sc.m_nInterval.ToString()));
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, fSize.ToString("F1")));
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, sc.m_bWakeupLog ? "Log" : ""));
                        // The tag holds the same SensorCfg object that m_Sensors holds, so
                        // handlers change m_Sensors through it.
                        lvi.Tag = sc;   // Record pointer to actual sensor config
                        lvi.ToolTipText = sc.ToolTipText();
                        lvSensors.Items.Add(lvi);
                        if (sc.m_bWakeupLog)
                        {
                            loggingSensors = true;
                        }
                    }
                }
            }
            // The hold time is stored only while at least one listed sensor logs on wake-up.
            // Otherwise -1 is stored. Hidden sensors with wake-up logging do not count.
            if (loggingSensors)
            {
                SensorCfg.setWkulBlock((int)nudLogBlock.Value, m_Sensors);
            }
            else
            {
                SensorCfg.setWkulBlock(-1, m_Sensors);
            }
            gbWkul.Visible = loggingSensors;
            RecalcPagesPerDay();
            m_bPopulateList = false;
        }
        /// <summary>
        /// Recalc pages per day
        /// </summary>
        private void RecalcPagesPerDay()
        {
            // A job template takes precedence over a node. With neither, or with no environment,
            // the estimate boxes keep their previous text and colours.
            IPageAndBatteryCalculator pc = null;
            if (m_JobTpl != null)
            {
                pc = new PageAndBatteryCalculator(m_JobTpl, m_Environment);
            }
            else if (m_iNode != null)
            {
                pc = new PageAndBatteryCalculator(BaseNodeStore.getNodeStore(), m_iNode);
            }
            if (pc != null && m_Environment != null)
            {
                pc.RecalcPagesPerDay();
                tbPagesPerDay.Text = pc.PagesPerDay.ToString("F2");
                // Below 1 is green, 1 up to but not including 3 is orange, and 3 or more is red.
                // For example, 2.5 is orange.
                if (pc.PagesPerDay < 1.0)
                {
                    tbPagesPerDay.BackColor = System.Drawing.Color.DarkGreen;
                    tbPagesPerDay.ForeColor = System.Drawing.Color.LightSteelBlue;
                }
                else if (pc.PagesPerDay < 3.0)
                {
                    tbPagesPerDay.BackColor = System.Drawing.Color.Orange;
                    tbPagesPerDay.ForeColor = System.Drawing.Color.DarkBlue;
                }
                else
                {
                    tbPagesPerDay.BackColor = System.Drawing.Color.DarkRed;
                    tbPagesPerDay.ForeColor = System.Drawing.Color.LightSteelBlue;
                }
                tbAh.Text = pc.AhPerYear.ToString("F2");
                // Below 30 is green, above 100 is red, and 30 to 100 inclusive is orange. So
                // exactly 100.0 is orange, while pages at exactly 3.0 are red.
                if (pc.AhPerYear < 30.0)
                {
                    tbAh.BackColor = System.Drawing.Color.DarkGreen;
                    tbAh.ForeColor = System.Drawing.Color.LightSteelBlue;
                }
                else if(pc.AhPerYear > 100.0)
                {
                    tbAh.BackColor = System.Drawing.Color.DarkRed;
                    tbAh.ForeColor = System.Drawing.Color.LightSteelBlue;
                }
                else
                {
                    tbAh.BackColor = System.Drawing.Color.Orange;
                    tbAh.ForeColor = System.Drawing.Color.DarkBlue;
                }
            }
        }

        private void lvSensors_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Something has been changed
            SensorCfg sc = e.Item.Tag as SensorCfg;
            if (sc != null)
            {
                if (!m_bPopulateList)
                {
                    // The sensor is written back only when the check actually differs from the
                    // stored state.
                    if (sc.m_bEnabled != e.Item.Checked)
                    {
                        sc.m_bEnabled = e.Item.Checked;
                        // A sensor enabled with 0 samples gets 1.
                        if (sc.m_bEnabled == true && sc.m_nSamples == 0)
                        {
                            sc.m_nSamples = 1;
                        }
                        SensorCfg.UpdateConfig(sc, m_Sensors);
                        if (!m_bPopulateList)
                        {
                            RecalcPagesPerDay();
                        }
                    }
                }
            }
        }

        private void btnCfgSensor_Click(object sender, EventArgs e)
        {
            if (lvSensors.SelectedItems.Count > 0)
            {   // This should not be false...
                SensorCfg sc = lvSensors.SelectedItems[0].Tag as SensorCfg;
                if (sc != null)
                {
                    fmRangesCfg fm = new fmRangesCfg(sc, m_Job, m_nId);
                    fm.m_Cfg = sc;
                    // Only OK writes the edit back. The list is then rebuilt, which also refreshes
                    // the wake-up group and the estimates.
                    if (fm.ShowDialog() == DialogResult.OK)
                    {
                        SensorCfg.UpdateConfig(fm.m_Cfg, m_Sensors);
                        PopulateList();
                    }
                }
            }
        }
        /// <summary>
        /// Called when user changes log block time to write block time to sensor cfgs
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void nudLogBlock_ValueChanged(object sender, EventArgs e)
        {
            // The hold time goes to all sensor configs but does not trigger a recalculation of the
            // estimates.
            SensorCfg.setWkulBlock((int)nudLogBlock.Value, m_Sensors);
        }

        private void ucSensorCfg_Layout(object sender, LayoutEventArgs e)
        {
            // PopulateList recalculates at its end, so layouts during population are skipped.
            if (!m_bPopulateList)
            {
                RecalcPagesPerDay();
            }
        }
        /// <summary>
        /// Called when item selected in list view. Enable/disable cfg button
        /// </summary>
        /// <param name="sender">UNUSED</param>
        /// <param name="e">UNUSED</param>
        private void lvSensors_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnCfgSensor.Enabled = lvSensors.SelectedIndices.Count > 0;
        }
        /// <summary>
        /// Get advice text
        /// </summary>
        /// <returns>Resource name of advice text</returns>
        public string GetAdviceText()
        {
            return c_sAdviceText;
        }
        /// <summary>
        /// Get control
        /// </summary>
        /// <returns></returns>
        public UserControl GetControl()
        {
            return this;
        }
        /// <summary>
        /// Find out if is actives, i.e. jobTpl is valid
        /// </summary>
        public bool IsActive
        {
            get
            {
                return (m_Job != null);
            }
        }
        bool ISensorCfg.Visible
        {
            set
            {
                this.Visible = value;
            }
        }
    }

}
