/*
 * Shows a job's sensor list in a checkable list view, lets the user switch sensors on or off or
 * edit one in a dialog, and estimates memory pages per day and battery Ah per year from the
 * enabled sensors. Configuration comes in through either setConfig overload, which fills the
 * shared fields m_Environment, m_Sensors and m_Job and then calls PopulateList to rebuild the
 * rows. Each row's Tag holds its SensorCfg, so checkbox and dialog edits change those objects
 * directly. RecalcPagesPerDay reads the same fields and repaints the two read-only estimate boxes.
 * The m_bPopulateList flag stops checkbox events raised during a rebuild from being written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DalneTo;

namespace Pages
{
    public class ucSensorCfg : UserControl
    {
        public const string c_sAdviceText = "Pages.SensorCfg.rtf";
        /// <summary>
        /// Null until a setConfig call; RecalcPagesPerDay does nothing while it is null.
        /// </summary>
        public EnvironmentCfg m_Environment;
        /// <summary>
        /// In the template path this is the template's own list object, so edits here change the
        /// template.
        /// </summary>
        public List<SensorCfg> m_Sensors;
        public JobCfg m_Job;
        /// <summary>
        /// Set only by the template overload; while set, RecalcPagesPerDay recomputes m_bHighPower
        /// from it.
        /// </summary>
        JobTemplate m_JobTpl;
        public bool m_bHighPower;
        /// <summary>
        /// True only while PopulateList runs, so ItemChecked and Layout skip their work during a
        /// rebuild.
        /// </summary>
        bool m_bPopulateList;
        /// <summary>
        /// Stays 0 unless the BaseNode overload set it; passed to the sensor dialog.
        /// </summary>
        int m_nId;

        private System.ComponentModel.IContainer components = null;
        private Ixmebex.UIControls.StandardGroupBox gbSensors;
        private Ixmebex.UIControls.StandardButton btnCfgSensor;
        private Ixmebex.UIControls.StandardListView lvSensors;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colSamples;
        private System.Windows.Forms.ColumnHeader colNth;
        private System.Windows.Forms.ColumnHeader colSize;
        private Ixmebex.UIControls.NumericBox nudLogBlock;
        private Ixmebex.UIControls.StandardLabel lblBlock2;
        private Ixmebex.UIControls.StandardLabel lblBlock1;
        private System.Windows.Forms.ColumnHeader colLog;
        private Ixmebex.UIControls.StandardGroupBox gbWkul;
        private Ixmebex.UIControls.StandardTextBox tbPagesPerDay;
        private Ixmebex.UIControls.StandardLabel label1;
        private Ixmebex.UIControls.StandardLabel label2;
        private Ixmebex.UIControls.StandardTextBox tbAh;

        /// <summary>
        /// Write-only; ignored until a job is loaded, otherwise stores the period and refreshes the
        /// estimates.
        /// </summary>
        public int nLogPeriod
        {
            set
            {
                if (m_Job != null)
                {
                    m_Job.m_nLogPeriod = value;
                    RecalcPagesPerDay();
                }
            }
        }
        public ucSensorCfg()
        {
            InitializeComponent();
        }

        private void ucSensorCfg_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// A null template keeps the previous fields and only rebuilds the list.
        /// </summary>
        public void setConfig(JobTemplate jobTpl)
        {
            if (jobTpl != null)
            {
                m_Environment = jobTpl.m_Environment;
                m_Sensors = jobTpl.m_Sensors;
                m_Job = jobTpl.m_Job;
                m_JobTpl = jobTpl;
            }

            PopulateList();
        }
        /// <summary>
        /// Takes environment and job from the node store, then overrides them with the node's own
        /// parameters.
        /// </summary>
        public void setConfig(BaseNode bn)
        {
            IBaseNodeStore s = BaseNodeStore.getNodeStore();
            
            m_Environment = s.getEnvironment();
            m_Job = s.getJob();

            string param = bn.FindParam("LogPeriod");
            int lp;

            // A missing or non-numeric LogPeriod leaves the job's stored period unchanged.
            if (Int32.TryParse(param, out lp))
                m_Job.m_nLogPeriod = lp;

            param = bn.FindParam("CS");

            // The flag is true only when CS parses to exactly 0xc4; a missing or unparsable CS
            // leaves the previous value.
            if (!string.IsNullOrEmpty(param) && Int32.TryParse(param, out lp))
                m_bHighPower = lp == 0xc4;

            SensorCfg.Copy(bn.m_lsSensors, ref m_Sensors);

            m_nId = bn.Id;

            PopulateList();
        }

        /// <summary>
        /// Writes the edited sensor list back to the node, the reverse of the Copy done in
        /// setConfig(BaseNode).
        /// </summary>
        public void updateConfig(BaseNode bn)
        {
            SensorCfg.Copy(m_Sensors, ref bn.m_lsSensors);
        }

        /// <summary>
        /// Set first so that rows created with Checked set do not fire a write-back through
        /// ItemChecked.
        /// </summary>
        public void PopulateList()
        {
            m_bPopulateList = true;
            btnCfgSensor.Enabled = false;
            // Clears the placeholder rows added by InitializeComponent as well as any earlier
            // rows.
            lvSensors.Items.Clear();
            lvSensors.View = View.Details;
 
            ListViewItem lvi = null;
            bool bLogBlock = false;

            // Only a positive stored block time is shown; otherwise the box keeps its current
            // value, 55 at start.
            if (SensorCfg.getWkulBlock(m_Sensors) > 0)
                nudLogBlock.Value = SensorCfg.getWkulBlock(m_Sensors);

            bool bBaseline = m_Environment.m_bEnableBaselines;
            double nsize = 0;

            foreach (SensorCfg sc1 in m_Sensors)
            {
                if (sc1.m_bShow)
                {
                    // Baseline rows are listed only when the environment enables baselines.
                    if (bBaseline || (sc1.m_nSensorType != SensorDataTypes.Baselines))
                    {
                        lvi = new ListViewItem(sc1.m_sSensorName);
                        lvi.Checked = sc1.m_bEnabled;
                        nsize = sc1.getSize(m_Job.m_nNumBeacons);
                        // This changes the shared SensorCfg, not just the displayed value.
                        if (sc1.m_nSamples < 1)
                            sc1.m_nSamples = 1;
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, sc1.m_nSamples.ToString()));
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, sc1.m_nInterval.ToString()));
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, nsize.ToString("F1")));
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, (sc1.m_bWakeupLog ? "Log" : "")));
                        lvi.Tag = sc1;
                        lvSensors.Items.Add(lvi);
                        if (sc1.m_bWakeupLog)
                            bLogBlock = true;
                    }
                } 
            }

            if (bLogBlock)      // One or more sensors want to log
                SensorCfg.setWkulBlock((int)nudLogBlock.Value, m_Sensors);
            else
            // No sensors request logging, set all blocks to -1 for Log=Off
                SensorCfg.setWkulBlock(-1, m_Sensors);

            gbWkul.Visible = bLogBlock;

            RecalcPagesPerDay();

            m_bPopulateList = false;
        }

        /// <summary>
        /// Memory use per day is the summed per-wakeup bytes times wakeups per day over 512-byte
        /// pages. Example: no enabled sensors and a period of 10 minutes gives 1440/10 = 144
        /// wakeups, 5 bytes of overhead becomes 5.088 with footers, and 5.088 * 144 / 512 = 1.43
        /// pages, shown orange.
        /// </summary>
        private void RecalcPagesPerDay()
        {
            // Update the value of m_bHighPower
            if (m_JobTpl != null)
            {
                // The beamforming flag selects the directional lookup table, otherwise the omni
                // one, both indexed by the maximum baseline.
                CfgLookupCS cs = ((m_JobTpl.m_Environment.m_eTransponderType & EnvironmentCfg.eTransponderType.BeamForming) == EnvironmentCfg.eTransponderType.BeamForming) 
                    ? m_JobTpl.m_CfgLookupDir[m_JobTpl.m_Environment.m_MaxBaseLine] : m_JobTpl.m_CfgLookupOmni[m_JobTpl.m_Environment.m_MaxBaseLine];
                m_bHighPower = cs.isHighPower();
            }

            if (m_Environment != null)
            {
                bool bBaseline = m_Environment.m_bEnableBaselines;
                double nsize = 0;
                double nTotalsize = 0;
                double ah = 0;
                double ahTotal = 0;
                bool bLogBlock = false;

                foreach (SensorCfg sc1 in m_Sensors)
                {
                    // Unlike PopulateList, which filters on m_bShow, this sum filters on
                    // m_isSensor.
                    if (sc1.m_isSensor)
                    {
                        if (bBaseline || (sc1.m_nSensorType != SensorDataTypes.Baselines))
                        {
                            if (sc1.m_bEnabled)
                            {
                                nsize = sc1.getSize(m_Job.m_nNumBeacons);
                                ah = sc1.getAh(m_Job.m_nNumBeacons);

                                // Baseline current is multiplied eight-fold in high power mode.
                                if (sc1.m_nSensorType == SensorDataTypes.Baselines && m_bHighPower)
                                    ah *= 8.0;

                                if (sc1.m_bWakeupLog)
                                    bLogBlock = true;
                            }
                            else
                            {
                                nsize = 0;
                                ah = 0;
                            }
                            nTotalsize += nsize;
                            ahTotal += ah;
                        }
                    }
                }

                if (bLogBlock)
                    nTotalsize += (Math.Min(14, m_Job.m_nNumBeacons) * 5);

                TimeSpan ts = new TimeSpan(1, 0, 0, 0, 0);
                // Minutes in a day, 1440, divided by the log period in minutes.
                double m_nAwakeningsPerDay = (double)ts.TotalMinutes / m_Job.m_nLogPeriod;

                // Include for average logging overhead diagnostics.
                nTotalsize += 5.0;

                // Include for Logging Footers in memory mgmt blocks.
                nTotalsize += (nTotalsize * 9.0 / 512.0);

                double nPagesPerDay = (nTotalsize * m_nAwakeningsPerDay) / 512.0;
                tbPagesPerDay.Text = nPagesPerDay.ToString("F2");
                if (nPagesPerDay < 1)
                {
                    tbPagesPerDay.BackColor = Color.DarkGreen;
                    tbPagesPerDay.ForeColor = Color.LightSteelBlue;
                }
                else if (nPagesPerDay < 3)
                {
                    tbPagesPerDay.BackColor = Color.Orange;
                    tbPagesPerDay.ForeColor = Color.DarkBlue;
                }
                else
                {
                    tbPagesPerDay.BackColor = Color.DarkRed;
                    tbPagesPerDay.ForeColor = Color.LightSteelBlue;
                }

                // A fixed 0.072 is added per day before scaling to a year; with no enabled sensors
                // that gives 26.28, shown green.
                double nAhPerYear = ((ahTotal * m_nAwakeningsPerDay) + 0.072) * 365d;
                tbAh.Text = nAhPerYear.ToString("F2");
                // Below 30 is green, above 100 red, and 30 to 100 inclusive orange.
                if (nAhPerYear < 30)
                {
                    tbAh.BackColor = Color.DarkGreen;
                    tbAh.ForeColor = Color.LightSteelBlue;
                }
                else if (nAhPerYear > 100)
                {
                    tbAh.BackColor = Color.DarkRed;
                    tbAh.ForeColor = Color.LightSteelBlue;
                }
                else
                {
                    tbAh.BackColor = Color.Orange;
                    tbAh.ForeColor = Color.DarkBlue;
                }
            }
        }

        private void lvSensors_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            SensorCfg sc1 = e.Item.Tag as SensorCfg;

            if (sc1 != null)
            {
                // Skips rows added during PopulateList and any event where the state did not
                // change.
                if(!m_bPopulateList)
                    if (sc1.m_bEnabled != e.Item.Checked)
                    {
                        sc1.m_bEnabled = e.Item.Checked;
                        // A sensor being enabled gets at least one sample, matching the minimum
                        // PopulateList shows.
                        if(sc1.m_bEnabled && sc1.m_nSamples == 0)
                            sc1.m_nSamples = 1;
                        SensorCfg.UpdateConfig(sc1, m_Sensors);
                        if (!m_bPopulateList)
                            RecalcPagesPerDay();
                    }
             }
        }

        private void btnCfgSensor_Click(object sender, EventArgs e)
        {
            if (lvSensors.SelectedItems.Count > 0)
            {
                SensorCfg sc = lvSensors.SelectedItems[0].Tag as SensorCfg;
                if (sc != null)
                {
                    // The dialog edits the same SensorCfg object; on OK the list is merged and
                    // every row is rebuilt.
                    fmSensorCfg fm = new fmSensorCfg(sc, m_Job, m_nId);
                    fm.m_Cfg = sc;
                    if (fm.ShowDialog() == DialogResult.OK)
                    {
                        SensorCfg.UpdateConfig(fm.m_Cfg, m_Sensors);
                        PopulateList();
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the new block time to every sensor straight away, without rebuilding the list.
        /// </summary>
        void nudLogBlock_ValueChanged(object sender, EventArgs e)
        {
            SensorCfg.setWkulBlock((int)nudLogBlock.Value, m_Sensors);
        }

        /// <summary>
        /// Layout fires on resize and on PerformLayout, so estimates are recomputed then too,
        /// except during a rebuild.
        /// </summary>
        private void ucSensorCfg_Layout(object sender, LayoutEventArgs e)
        {
            if (!m_bPopulateList)
                RecalcPagesPerDay();
        }

        /// <summary>
        /// The Configure button is enabled only while a row is selected.
        /// </summary>
        private void lvSensors_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnCfgSensor.Enabled = (lvSensors.SelectedIndices.Count > 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The seven named rows are placeholders that the first PopulateList call clears. The block
        /// time box accepts 1 to 32767 and starts at 55.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Battery");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Pressure 1");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Pressure 2");
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Sound Speed");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Temperature");
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Inclinometer");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Baselines");
            this.gbSensors = new Ixmebex.UIControls.StandardGroupBox();
            this.label2 = new Ixmebex.UIControls.StandardLabel();
            this.tbAh = new Ixmebex.UIControls.StandardTextBox();
            this.tbPagesPerDay = new Ixmebex.UIControls.StandardTextBox();
            this.label1 = new Ixmebex.UIControls.StandardLabel();
            this.gbWkul = new Ixmebex.UIControls.StandardGroupBox();
            this.lblBlock1 = new Ixmebex.UIControls.StandardLabel();
            this.lblBlock2 = new Ixmebex.UIControls.StandardLabel();
            this.nudLogBlock = new Ixmebex.UIControls.NumericBox();
            this.btnCfgSensor = new Ixmebex.UIControls.StandardButton();
            this.lvSensors = new Ixmebex.UIControls.StandardListView();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colSamples = new System.Windows.Forms.ColumnHeader();
            this.colNth = new System.Windows.Forms.ColumnHeader();
            this.colSize = new System.Windows.Forms.ColumnHeader();
            this.colLog = new System.Windows.Forms.ColumnHeader();
            this.gbSensors.SuspendLayout();
            this.gbWkul.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSensors
            // 
            this.gbSensors.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbSensors.BackColor = System.Drawing.Color.Black;
            this.gbSensors.Controls.Add(this.label2);
            this.gbSensors.Controls.Add(this.tbAh);
            this.gbSensors.Controls.Add(this.tbPagesPerDay);
            this.gbSensors.Controls.Add(this.label1);
            this.gbSensors.Controls.Add(this.gbWkul);
            this.gbSensors.Controls.Add(this.btnCfgSensor);
            this.gbSensors.Controls.Add(this.lvSensors);
            this.gbSensors.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.gbSensors.ForeColor = System.Drawing.Color.SteelBlue;
            this.gbSensors.Location = new System.Drawing.Point(3, 3);
            this.gbSensors.Margin = new System.Windows.Forms.Padding(4, 3, 3, 3);
            this.gbSensors.Name = "gbSensors";
            this.gbSensors.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.gbSensors.Size = new System.Drawing.Size(584, 389);
            this.gbSensors.TabIndex = 4;
            this.gbSensors.TabStop = false;
            this.gbSensors.Text = "Sensors";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Black;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.label2.ForeColor = System.Drawing.Color.SteelBlue;
            this.label2.Location = new System.Drawing.Point(256, 274);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(228, 18);
            this.label2.TabIndex = 11;
            this.label2.Text = "Battery life estimated Ah per Year:";
            // 
            // tbAh
            // 
            this.tbAh.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.tbAh.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbAh.BackColor = System.Drawing.Color.Black;
            this.tbAh.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbAh.ForeColor = System.Drawing.Color.LightBlue;
            this.tbAh.HighlightBackColor = System.Drawing.Color.FromArgb(255, 164, 0);
            this.tbAh.HighlightForeColor = System.Drawing.Color.Black;
            this.tbAh.HighlightOnUserModify = true;
            this.tbAh.Location = new System.Drawing.Point(487, 270);
            this.tbAh.Margin = new System.Windows.Forms.Padding(5);
            this.tbAh.MultilineSupportsEnter = false;
            this.tbAh.Name = "tbAh";
            this.tbAh.ReadOnly = true;
            this.tbAh.Size = new System.Drawing.Size(85, 26);
            this.tbAh.TabIndex = 10;
            this.tbAh.UserModified = false;
            // 
            // tbPagesPerDay
            // 
            this.tbPagesPerDay.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.tbPagesPerDay.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbPagesPerDay.BackColor = System.Drawing.Color.Black;
            this.tbPagesPerDay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.tbPagesPerDay.ForeColor = System.Drawing.Color.LightBlue;
            this.tbPagesPerDay.HighlightBackColor = System.Drawing.Color.FromArgb(255, 164, 0);
            this.tbPagesPerDay.HighlightForeColor = System.Drawing.Color.Black;
            this.tbPagesPerDay.HighlightOnUserModify = true;
            this.tbPagesPerDay.Location = new System.Drawing.Point(486, 301);
            this.tbPagesPerDay.Margin = new System.Windows.Forms.Padding(5);
            this.tbPagesPerDay.MultilineSupportsEnter = false;
            this.tbPagesPerDay.Name = "tbPagesPerDay";
            this.tbPagesPerDay.ReadOnly = true;
            this.tbPagesPerDay.Size = new System.Drawing.Size(86, 26);
            this.tbPagesPerDay.TabIndex = 9;
            this.tbPagesPerDay.TabStop = false;
            this.tbPagesPerDay.UserModified = false;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Black;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.ForeColor = System.Drawing.Color.SteelBlue;
            this.label1.Location = new System.Drawing.Point(250, 305);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(234, 18);
            this.label1.TabIndex = 8;
            this.label1.Text = "Memory estimated pages per Day:";
            // 
            // gbWkul
            // 
            this.gbWkul.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.gbWkul.BackColor = System.Drawing.Color.Black;
            this.gbWkul.Controls.Add(this.lblBlock1);
            this.gbWkul.Controls.Add(this.lblBlock2);
            this.gbWkul.Controls.Add(this.nudLogBlock);
            this.gbWkul.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.gbWkul.ForeColor = System.Drawing.Color.SteelBlue;
            this.gbWkul.Location = new System.Drawing.Point(10, 321);
            this.gbWkul.Name = "gbWkul";
            this.gbWkul.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.gbWkul.Size = new System.Drawing.Size(234, 59);
            this.gbWkul.TabIndex = 7;
            this.gbWkul.TabStop = false;
            this.gbWkul.Text = "Woken Log Blocking";
            // 
            // lblBlock1
            // 
            this.lblBlock1.AutoSize = true;
            this.lblBlock1.BackColor = System.Drawing.Color.Black;
            this.lblBlock1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblBlock1.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblBlock1.Location = new System.Drawing.Point(14, 19);
            this.lblBlock1.Name = "lblBlock1";
            this.lblBlock1.Size = new System.Drawing.Size(68, 18);
            this.lblBlock1.TabIndex = 5;
            this.lblBlock1.Text = "Block for";
            // 
            // lblBlock2
            // 
            this.lblBlock2.AutoSize = true;
            this.lblBlock2.BackColor = System.Drawing.Color.Black;
            this.lblBlock2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblBlock2.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblBlock2.Location = new System.Drawing.Point(163, 19);
            this.lblBlock2.Name = "lblBlock2";
            this.lblBlock2.Size = new System.Drawing.Size(67, 18);
            this.lblBlock2.TabIndex = 6;
            this.lblBlock2.Text = "Seconds";
            // 
            // nudLogBlock
            // 
            this.nudLogBlock.AllowNegative = true;
            this.nudLogBlock.BackColor = System.Drawing.Color.Black;
            this.nudLogBlock.DecimalPlaces = 0u;
            this.nudLogBlock.Font = new System.Drawing.Font("Arial", 12F);
            this.nudLogBlock.ForeColor = System.Drawing.Color.LightBlue;
            this.nudLogBlock.HighlightBackColor = System.Drawing.Color.FromArgb(255, 164, 0);
            this.nudLogBlock.HighlightForeColor = System.Drawing.Color.Black;
            this.nudLogBlock.HighlightOnUserModify = true;
            this.nudLogBlock.Increment = 1D;
            this.nudLogBlock.InvalidValue = "";
            this.nudLogBlock.Location = new System.Drawing.Point(90, 16);
            this.nudLogBlock.Margin = new System.Windows.Forms.Padding(5);
            this.nudLogBlock.MaxValue = 32767D;
            this.nudLogBlock.MinValue = 1D;
            this.nudLogBlock.Name = "nudLogBlock";
            this.nudLogBlock.Size = new System.Drawing.Size(65, 26);
            this.nudLogBlock.TabIndex = 4;
            this.nudLogBlock.Text = "55";
            this.nudLogBlock.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudLogBlock.UserModified = false;
            this.nudLogBlock.Valid = true;
            this.nudLogBlock.Value = 55D;
            this.nudLogBlock.WordWrap = false;
            this.nudLogBlock.UnitAwareControlChangeEvent += new Ixmebex.UIControls.UnitAwareControlChangeDelegate(this.nudLogBlock_ValueChanged);
            // 
            // btnCfgSensor
            // 
            this.btnCfgSensor.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCfgSensor.BackColor = System.Drawing.Color.Transparent;
            this.btnCfgSensor.BorderWidth = 2;
            this.btnCfgSensor.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnCfgSensor.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(255, 170, 0);
            this.btnCfgSensor.Checked = false;
            this.btnCfgSensor.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnCfgSensor.Enabled = false;
            this.btnCfgSensor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnCfgSensor.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnCfgSensor.HideImageWhenDisabled = false;
            this.btnCfgSensor.HorizontalImageOverlapWithText = 0;
            this.btnCfgSensor.Image = null;
            this.btnCfgSensor.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCfgSensor.InsideBorderMargin = 2;
            this.btnCfgSensor.Label = "Configure";
            this.btnCfgSensor.Location = new System.Drawing.Point(477, 333);
            this.btnCfgSensor.Margin = new System.Windows.Forms.Padding(1);
            this.btnCfgSensor.Name = "btnCfgSensor";
            this.btnCfgSensor.PressShift = 2;
            this.btnCfgSensor.Size = new System.Drawing.Size(100, 39);
            this.btnCfgSensor.TabIndex = 1;
            this.btnCfgSensor.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCfgSensor.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCfgSensor.Toggle = false;
            this.btnCfgSensor.UseButtonPressedBorderColour = true;
            this.btnCfgSensor.VerticalTextShift = 0;
            this.btnCfgSensor.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnCfgSensor_Click);
            // 
            // lvSensors
            // 
            this.lvSensors.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lvSensors.BackColor = System.Drawing.Color.Black;
            this.lvSensors.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvSensors.CheckBoxes = true;
            this.lvSensors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colType,
            this.colSamples,
            this.colNth,
            this.colSize,
            this.colLog});
            this.lvSensors.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lvSensors.ForeColor = System.Drawing.Color.SteelBlue;
            this.lvSensors.FullRowSelect = true;
            this.lvSensors.GridColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.lvSensors.HeaderLineColor = System.Drawing.Color.DimGray;
            this.lvSensors.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvSensors.HideSelection = false;
            this.lvSensors.HorizontalPadding = 2;
            listViewItem1.StateImageIndex = 0;
            listViewItem2.StateImageIndex = 0;
            listViewItem3.StateImageIndex = 0;
            listViewItem4.StateImageIndex = 0;
            listViewItem5.StateImageIndex = 0;
            listViewItem6.StateImageIndex = 0;
            listViewItem7.StateImageIndex = 0;
            this.lvSensors.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7});
            this.lvSensors.Location = new System.Drawing.Point(10, 24);
            this.lvSensors.MultiSelect = false;
            this.lvSensors.Name = "lvSensors";
            this.lvSensors.OwnerDraw = true;
            this.lvSensors.SelectedRowColor = System.Drawing.Color.FromArgb(0, 0, 99);
            this.lvSensors.Size = new System.Drawing.Size(564, 238);
            this.lvSensors.TabIndex = 0;
            this.lvSensors.UseCompatibleStateImageBehavior = false;
            this.lvSensors.View = System.Windows.Forms.View.Details;
            this.lvSensors.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvSensors_ItemChecked);
            this.lvSensors.SelectedIndexChanged += new System.EventHandler(this.lvSensors_SelectedIndexChanged);
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 135;
            // 
            // colSamples
            // 
            this.colSamples.Text = "No.Samples";
            this.colSamples.Width = 87;
            // 
            // colNth
            // 
            this.colNth.Text = "Nth";
            this.colNth.Width = 37;
            // 
            // colSize
            // 
            this.colSize.Text = "Size (Byte)";
            this.colSize.Width = 72;
            // 
            // colLog
            // 
            this.colLog.Text = "Woken Log";
            this.colLog.Width = 232;
            // 
            // ucSensorCfg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.gbSensors);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ForeColor = System.Drawing.Color.SteelBlue;
            this.MinimumSize = new System.Drawing.Size(370, 173);
            this.Name = "ucSensorCfg";
            this.Size = new System.Drawing.Size(591, 395);
            this.Load += new System.EventHandler(this.ucSensorCfg_Load);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ucSensorCfg_Layout);
            this.gbSensors.ResumeLayout(false);
            this.gbSensors.PerformLayout();
            this.gbWkul.ResumeLayout(false);
            this.gbWkul.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
