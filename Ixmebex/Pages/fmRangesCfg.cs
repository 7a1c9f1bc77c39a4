/*
 * Dialog for choosing which neighbouring transponders each beacon logs ranges to, using the
 * embedded ucRanges grid. When nId is 0, the user picks a beacon from the combo and the grid
 * follows that choice. When nId is positive, the dialog is fixed to that one node: its "Baseline"
 * parameter is loaded into the job config first and written back on Apply. OK and Apply both store
 * the grid selection; Cancel only closes.
 */
using Ixmebex.WpfControls;
using System;
using System.Windows;
using Ixmebex.DalneTo;

namespace Ixmebex.Pages
{
    /// <summary>
    /// Dialog for setting ranges.
    /// </summary>
    public partial class fmRangesCfg : Ixmebex.UIControls.BaseForm
    {
        public SensorCfg m_Cfg;

        public IJobConfiguration m_jobCfg;

        /// <summary>
        /// Node id for single-node mode, where 0 selects all-beacons mode; ids are 1-based.
        /// </summary>
        private int m_nId = 0;

        public fmRangesCfg(SensorCfg sensorCfg, IJobConfiguration jobCfg, int nId = 0)
        {
            m_Cfg = sensorCfg;
            m_jobCfg = jobCfg;

            m_nId = nId;

            InitializeComponent();

            // Set the ranges
            ucRanges1.InitRanges(m_jobCfg);

            // Additional setup required for fast track single ranges config.
            if (m_nId > 0)
            {
                IBaseNodeStore ns = BaseNodeStore.getNodeStore();
                IBaseNode node = ns.findNodeFromId(m_nId);
                string ranges = ns.getParam(node, "Baseline");
                // Loads the node's stored Baseline into the job config at zero-based slot node.Id
                // - 1.
                m_jobCfg.setRangesfromString(node.Id - 1, ranges);
                // Converts the 1-based id to the grid's 0-based beacon index, e.g. id 3 gives
                // index 2.
                ucRanges1.nThisBeacon = m_nId - 1;
                this.Text = string.Format("Configure Ranging Transponders for {0}",
              BaseNodeStore.ConvertIdToAddress(m_jobCfg.CIS, m_nId, m_jobCfg.TransducerType == "LMF", enumAddressRange.Actual));
                lblIntro.Text = "Transponders are capable of receiving up to 14 neighbouring replies. This table allows you to select which " +
                    "transponders will be recorded. The transponder in yellow is the master being configured and green depicts the desired ranges to log.";
                lblSelectNode.Visible = false;
                cmbBeacons.Visible = false;
            }

        }


        /// <summary>
        /// Setup the dialog.
        /// </summary>
        private void fmRangesCfg_Load(object sender, EventArgs e)
        {
            // Add all our existing beacons.
            for (int i = 0; i < m_jobCfg.NumberOfBeacons; ++i)
            {
                // Combo index i shows the address of id i + 1, so it lines up with the grid's
                // beacon index.
                cmbBeacons.Add(BaseNodeStore.ConvertIdToAddress(m_jobCfg.CIS, i + 1, m_jobCfg.TransducerType == "LMF", enumAddressRange.Actual).ToString());
            }

            if (cmbBeacons.Count > 0)
            {
                // Select first beacon to show in ranging mask.
                cmbBeacons.SelectedIndex = 0;
            }
        }

        private void cmbBeacons_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Load sets SelectedIndex to 0 even in single-node mode; this guard keeps the grid on
            // the fixed node.
            if (m_nId == 0)
            {
                ucRanges1.nThisBeacon = cmbBeacons.SelectedIndex;
            }
        }

        private void Apply()
        {
            // Stores the grid selection into the job config before it is read back as a string
            // below.
            ucRanges1.StoreSelection();

            if (m_nId > 0)
            {
                IBaseNodeStore ns = BaseNodeStore.getNodeStore();
                IBaseNode node = ns.findNodeFromId(m_nId);
                string ranges = ns.getParam(node, "Baseline");
                // Baseline is rewritten only if the node already has one, which getRangesAsString
                // takes as its starting string.
                if (!string.IsNullOrEmpty(ranges))
                {
                    ns.setParam(node, "Baseline", m_jobCfg.getRangesAsString(node.Id - 1, ranges));
                }
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            Apply();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Apply();
            Close();
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }


    }
}
