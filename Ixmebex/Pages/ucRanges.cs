/*
 * Shows one button per beacon of a job configuration and lets the user pick the beacons that the
 * current beacon ranges to. The selection is held only in each button's ForeColor, which is
 * unselected, highlighted or this-unit. InitRanges must run first to build the buttons. Setting
 * nThisBeacon then repaints the buttons from that beacon's ranges in the configuration, clicks
 * toggle buttons up to a limit of 14, and StoreSelection writes the highlighted indices back
 * through setRanges.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixmebex.DalneTo;
using Ixmebex.UIControls;

namespace Ixmebex.Pages
{
    public partial class ucRanges : UserControl
    {
        /// <summary>
        /// Private member holding the Beacon for which ranges etc are set
        /// </summary>
        int m_nBeacon;
        public int nThisBeacon
        {
            get
            {
                return m_nBeacon;
            }
            set
            {
                // Reset every button before switching beacon, so the highlights of the previous
                // beacon do not remain.
                ClearSelection();
                m_nBeacon = value;
                UpdateSelection();
            }
        }

        /// <summary>
        /// Set by InitRanges and read by MakeButton, UpdateSelection and StoreSelection.
        /// </summary>
        public IJobConfiguration m_Cfg;                 // A copy of the fixture

        public List<int> m_lsSelected;
        Color m_HighlightForeColor = Color.LightGreen;
        Color m_HighlightBackColor = Color.LightGreen;
        Color m_UnselectedBackColor = Color.SteelBlue;
        Color m_UnselectedForeColor = Color.LightBlue;
        Color m_ThisUnitBackColor = Color.Yellow;
        Color m_ThisUnitForeColor = Color.Yellow;

        /// <summary>
        /// Constructor
        /// </summary>
        public ucRanges()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialises the selectable buttons for each beacon
        /// </summary>
        public void InitRanges(IJobConfiguration jobCfg)
        {
            m_Cfg = jobCfg;

            // With no configuration or no beacons the panel stays empty, and UpdateSelection and
            // ClearSelection then do nothing.
            if (m_Cfg != null && m_Cfg.NumberOfBeacons > 0)
            {
                for (int i = 0; i < m_Cfg.NumberOfBeacons; i++ )
                {
                    flp.Controls.Add(MakeButton(i));
                }
            }
            
            // The capacity of 14 matches the selection limit enforced by IsSelectedFull.
            m_lsSelected = new List<int>(14);
        }

        /// <summary>
        /// Sets the selected items from the initialised config
        /// </summary>
        void UpdateSelection()
        {
            // Buttons exist only after InitRanges has had a configuration, so m_Cfg is set here.
            // Button index equals beacon index, so m_nBeacon and every stored range must be below
            // the button count.
            if (flp.Controls.Count > 0)
            {
                // This unit
                flp.Controls[m_nBeacon].ForeColor = m_ThisUnitForeColor;
                (flp.Controls[m_nBeacon] as StandardButton).ButtonNormalBorderColour = m_ThisUnitBackColor;

                m_lsSelected = new List<int>(m_Cfg.getRanges(m_nBeacon));
                // This loop runs after the this-unit colour is applied, so if the current beacon
                // is in its own range list, its button ends up highlighted.
                foreach (int nRange in m_lsSelected)
                {
                    flp.Controls[nRange].ForeColor = m_HighlightForeColor;
                    (flp.Controls[nRange] as StandardButton).ButtonNormalBorderColour = m_HighlightBackColor;
                }
            }
        }

        void ClearSelection()
        {
            if (flp.Controls.Count > 0)
            {
                // Every control in the panel is treated as a StandardButton.
                foreach (Control ctrl in flp.Controls)
                {
                    ctrl.ForeColor = m_UnselectedForeColor;
                    (ctrl as StandardButton).ButtonNormalBorderColour = m_UnselectedBackColor;
                }
            }
        }

        /// <summary>
        /// Stores the ranging selection to the fixture
        /// </summary>
        public void StoreSelection()
        {
            // The list is rebuilt from button colours, and only highlighted buttons count, so a
            // yellow this-unit button is not stored. For example, with buttons 2 and 5 green, this
            // calls setRanges(m_nBeacon, [2, 5]).
            m_lsSelected.Clear();
            for (int i = 0; i < m_Cfg.NumberOfBeacons; i++)
            {
                if (flp.Controls[i].ForeColor == m_HighlightForeColor)
                    m_lsSelected.Add(i);
            }
            m_Cfg.setRanges(m_nBeacon, m_lsSelected.ToArray());
        }

        private StandardButton MakeButton(int id)
        {
            StandardButton btn = new StandardButton();

            // The flow panel positions its children itself, so it sets the real location.
            btn.Location = new System.Drawing.Point(3, 3);
            btn.Name = string.Format("btn{0}", id);
            btn.Size = new System.Drawing.Size(80, 47);
            btn.TabIndex = id;
            // The label uses the one-based id, so button 0 shows the address for id 1. The flag is
            // true only when TransducerType is exactly "LMF".
            btn.Label = Convert.ToString(BaseNodeStore.ConvertIdToAddress(m_Cfg.CIS, id + 1, m_Cfg.TransducerType == "LMF", enumAddressRange.All));
            btn.ForeColor = m_UnselectedForeColor;
            btn.ButtonNormalBorderColour = m_UnselectedBackColor;
            btn.Click += new StandardButton.StandardButtonDelegate(
                btnBeacon_Click);

            return btn;
        }

        /// <summary>
        /// Check if we have at least 14 ranges already selected
        /// </summary>
        /// <returns></returns>
        bool IsSelectedFull()
        {
            bool bResult = false;
            int numSelect = 0;

            foreach (Control ctrl in flp.Controls)
            {
                if (ctrl.ForeColor == m_HighlightForeColor)
                {
                    numSelect++;
                }
                // Counting stops as soon as 14 highlighted buttons are found. With 13 highlighted,
                // the loop scans every button and returns false.
                if (numSelect == 14) 
                {
                    bResult = true;
                    break;
                }
            }
            return bResult;
        }

        private void btnBeacon_Click(object sender, EventArgs e)
        {
            Control btn = sender as Control;

            if (btn != null)
            {
                // An unselected button is selected only while fewer than 14 are highlighted, and a
                // highlighted button can always be deselected. A yellow this-unit button matches
                // neither branch, so clicks leave it unchanged.
                if (btn.ForeColor == m_UnselectedForeColor && !IsSelectedFull())
                {
                    btn.ForeColor = m_HighlightForeColor;
                    (btn as StandardButton).ButtonNormalBorderColour = m_HighlightBackColor;
                }
                else if (btn.ForeColor == m_HighlightForeColor)
                {
                    btn.ForeColor = m_UnselectedForeColor;
                    (btn as StandardButton).ButtonNormalBorderColour = m_UnselectedBackColor;
                }
            }
        }
    }
}
