/*
 * Edits the EnvironmentCfg of a JobTemplate on a settings page. Apply stores the config and
 * template and sets the checkboxes. RedrawControls then rebuilds the depth and baseline radio
 * buttons from lookup lists, which are chosen by transceiver type, transponder type and the Dunker
 * directional flag. The radio button handlers write the checked button's TabIndex back into the
 * config. Baseline and depth changes recompute a saturation distance from the LG and NPL values of
 * the selected lookup entries. Apply must run before RedrawControls or the other handlers, since
 * these read m_Cfg and m_Template.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ixmebex.Commands6G;
using Ixmebex.DalneTo;
using Ixmebex.UIControls;

namespace Ixmebex.Pages
{
	public partial class ucEnvironment : UserControl
	{
		public EnvironmentCfg m_Cfg;
		public JobTemplate m_Template;
		private List<string> m_lsDepth = new List<string>();
		bool m_bDefaultDunkerDirectional;
		public string m_sAdviceText = "Ixmebex.Pages.Environment.rtf";

		/// <summary>
		/// SaturationTable is initialised on every construction, before UpdateSaturation can query
		/// it.
		/// </summary>
		public ucEnvironment()
		{
			InitializeComponent();
            SaturationTable.Init();
		}
		private void ucEnvironment_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Baselines need baselines enabled, a non-negative baseline index and more than one
		/// beacon.
		/// </summary>
		private bool ShowBaseline()
		{
			return m_Cfg.m_bEnableBaselines && m_Cfg.m_MaxBaseLine >= 0 && m_Template.Job.NumberOfBeacons > 1;
		}

		public void Apply(JobTemplate newTpl)
		{
			// m_Cfg and m_Template are assigned before any checkbox is touched, because setting
			// Checked can raise the checkbox handlers, which read both.
			m_Cfg = newTpl.Environment;
			m_Template = newTpl;

            if (newTpl.JobType == "Modem")
            {
                m_sAdviceText = "Ixmebex.Pages.ModemEnv.rtf";
            }

            //now enable/disable transponder type based on readonly flag
			cbTransponder.Checked = m_Cfg.m_eTransponderType == EnvironmentCfg.eTransponderType.Directional;
            cbTransponder.Enabled = !m_Cfg.DirectionalTransponderRO;

            cbDirectional.Checked = m_Cfg.m_bDunkerDirectional;
			// Kept so that switching back to the Dunker6 transceiver restores the template's
			// directional setting.
			m_bDefaultDunkerDirectional = m_Cfg.m_bDunkerDirectional;

			RedrawControls();

		}

		public void RedrawControls()
		{
			StandardRadioButton rb = null;

			//create the appropriate depth controls setting the current selection
			UpdateDepthSelection();

			if (ShowBaseline())
			{
				UpdateBaselineSelection();
			}

			// The enum value is used directly as a child index, so the designer's Add order of the
			// buttons must match the enum order.
			rb = gbVesselNoise.Controls[(int)m_Cfg.m_VesselNoise] as StandardRadioButton;
			rb.Checked = true;

			rb = gbDepth.Controls[m_Cfg.m_Depth] as StandardRadioButton;
			rb.Checked = true;

			if (ShowBaseline())
			{
				rb = gbMaxBaseLine.Controls[m_Cfg.m_MaxBaseLine] as StandardRadioButton;
				rb.Checked = true;
			}

			rb = gbTrans.Controls[(int)m_Cfg.m_TransceiverType] as StandardRadioButton;
			rb.Checked = true;


			gbMaxBaseLine.Visible = ShowBaseline();
			lblSaturation.Visible = ShowBaseline();
			lblSaturation2.Visible = ShowBaseline();
			tbSaturation.Visible = ShowBaseline();

			// Rebuilds the depth list once more and disables the entries that are not directional.
			cbDirectional_CheckedChanged(null, null);

		}

		/// <summary>
		/// The list is chosen in priority order: HPT, then directional transponder, then Dunker
		/// directional, then omni. The new selection is the first entry whose range is at least the
		/// previous range. For example, with ranges 100, 250, 500 and 1000 and a previous range of
		/// 300, two entries are smaller, so index 2 (500) is selected.
		/// </summary>
		private void UpdateDepthSelection()
		{
			List<CfgLookupCS> cfg;

			//Work out which list to use
			if (m_Cfg.m_TransceiverType == eTransceiver.HPT)
			{
				cfg = m_Template.HPT;
			}
			else if (m_Cfg.m_eTransponderType == EnvironmentCfg.eTransponderType.Directional)
			{
				cfg = m_Template.DirectionalTpdr;
			}
			else if (m_Cfg.m_bDunkerDirectional)
			{
				cfg = m_Template.Directional;
			}
			else
			{
				cfg = m_Template.Omni;
			}

			// With no buttons yet, the range comes from the new list at the stored index.
			// Otherwise it comes from the Tag of the currently indexed button.
			int nCurrentDepth = gbDepth.Controls.Count == 0 ? cfg[m_Cfg.m_Depth].m_nRange : GetDepthFromRB(gbDepth.Controls[m_Cfg.m_Depth]);
			gbDepth.Controls.Clear();

			foreach (CfgLookupCS cfgItem in cfg)
			{
				CreateRb(gbDepth, cfgItem,new EventHandler(rbDepth_CheckedChanged)); 
			}

			m_lsDepth.Clear();
			m_Cfg.m_Depth = 0;
			foreach (CfgLookupCS cfgItem in cfg)
			{
				m_lsDepth.Add(cfgItem.m_sRange);
				if (cfgItem.m_nRange < nCurrentDepth)
				{
					m_Cfg.m_Depth++;
				}
			}
			// A previous range above every entry counts past the end, so it is clamped to the last
			// entry.
			if (m_Cfg.m_Depth >= cfg.Count)
			{
				m_Cfg.m_Depth = cfg.Count - 1;
			}

			RadioButton rb = gbDepth.Controls[m_Cfg.m_Depth] as RadioButton;
			if (rb != null)
			{
				rb.Checked = true;
			}
		}

		private int GetDepthFromRB(Control ctrl)
		{
			// Falls back to 500 when the control carries no CfgLookupCS tag.
			int nRange = 500;
			CfgLookupCS cfg = ctrl.Tag as CfgLookupCS;
			if (cfg != null)
			{
				nRange = cfg.m_nRange;
			}
			return nRange;
		}

		private void UpdateBaselineSelection()
		{
			// The stored baseline index is reused as it is, not remapped by range as depth is.
			List<CfgLookupCS> cfg = m_Cfg.m_eTransponderType == EnvironmentCfg.eTransponderType.Directional ? m_Template.Directional : m_Template.Omni;


			gbMaxBaseLine.Controls.Clear();
			foreach (CfgLookupCS cfgItem in cfg)
			{
				CreateRb(gbMaxBaseLine, cfgItem, new EventHandler(rbBaseline_CheckedChanged));
			}

			RadioButton rb = gbMaxBaseLine.Controls[m_Cfg.m_MaxBaseLine] as RadioButton;
			if (rb != null)
			{
				rb.Checked = true;
			}
		}

		/// <summary>
		/// TabIndex equals the button's position in the group box, and the handlers rely on this to
		/// use TabIndex as the list index. Y is 26 + 30 per earlier button, so index 2 sits at 86.
		/// The lookup entry is kept in Tag.
		/// </summary>
		private void CreateRb(GroupBox gb, CfgLookupCS cfg, EventHandler ev)
		{
			StandardRadioButton rb = new StandardRadioButton();
			int YPos = 26;
			rb.TabIndex = gb.Controls.Count;
			YPos += rb.TabIndex * 30;

			rb.Location = new Point(7, YPos);
			rb.Margin = new System.Windows.Forms.Padding(3,4,3,4);
			rb.Name = string.Format("{0}Rb{1}", gb.Name, rb.TabIndex);
			rb.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			rb.Size = new System.Drawing.Size(gb.Width - 20, 25);
			rb.ForeColor = System.Drawing.Color.LightBlue;
			rb.TabStop = true;
			rb.Text = cfg.m_sRange;
			rb.UseVisualStyleBackColor = true;
			rb.CheckedChanged += ev;
			rb.Tag = cfg;
			rb.AutoSize = true;
			gb.Controls.Add(rb);
		}

		#region update saturation table
		/// <summary>
		/// LG comes from the checked depth button, using the same list priority as
		/// UpdateDepthSelection. NPL comes from the checked baseline button, in the Directional or
		/// Omni list. Either value stays 0 if no button is checked.
		/// </summary>
		private void UpdateSaturation()
		{
			if (ShowBaseline())
			{
				StandardRadioButton rb = null;
                int nNPL = 0;
                int nLG = 0;
                int nSaturation = 0;

				//get nomial range
				foreach (Control ctrl in gbDepth.Controls)
				{
					rb = ctrl as StandardRadioButton;
					if (rb != null && rb.Checked)
					{
						CfgLookupCS cfg;
						if (m_Cfg.m_TransceiverType == eTransceiver.HPT)
						{
							cfg = m_Template.HPT[rb.TabIndex];
						}
						else if (m_Cfg.m_eTransponderType == EnvironmentCfg.eTransponderType.Directional)
						{
							cfg = m_Template.DirectionalTpdr[rb.TabIndex];
						}
						else if (cbDirectional.Checked)
						{
							cfg = m_Template.Directional[rb.TabIndex];
						}
						else
						{
							cfg = m_Template.Omni[rb.TabIndex];
						}
						if (cfg != null)
						{
							nLG = cfg.m_nLG;
							break;
						}
					}
				}

				//get Beacon moving radius
				foreach (Control ctrl in gbMaxBaseLine.Controls)
				{
					rb = ctrl as StandardRadioButton;
					if (rb != null && rb.Checked)
					{
                        CfgLookupCS cfg= cbTransponder.Checked ? m_Template.Directional[rb.TabIndex] : m_Template.Omni[rb.TabIndex];
						if (cfg != null)
						{
							nNPL = cfg.m_nNPL;
							break;
						}
					}
				}

                nSaturation = SaturationTable.findSaturation(nNPL, nLG);

				tbSaturation.Visible = true;
				tbSaturation.Text = nSaturation.ToString();
			}
			else
			{
				tbSaturation.Visible = false;
			}

		}
		#endregion update saturation table
	
		private void rbDepth_CheckedChanged(object sender, EventArgs e)
		{
			StandardRadioButton rb = sender as StandardRadioButton;

			if (rb != null)	if(rb.Checked)	m_Cfg.m_Depth = rb.TabIndex;

			// Saturation is recomputed only when baselines are enabled.
			if (m_Cfg.m_bEnableBaselines) UpdateSaturation();
		}

		private void rbTransceiver_CheckedChanged(object sender, EventArgs e)
		{
			StandardRadioButton rb = sender as StandardRadioButton;

			if (rb != null && m_Cfg != null)
			{
				if(rb.Checked)
				{
					m_Cfg.m_TransceiverType = Commands6G.Helpers.CvtIndexToTransceiver(rb.TabIndex);

					// The Directional checkbox applies only to Dunker6. Other transceivers force
					// it off, which can itself raise cbDirectional_CheckedChanged.
					cbDirectional.Visible = m_Cfg.m_TransceiverType == eTransceiver.Dunker6;
					if(m_Cfg.m_TransceiverType == eTransceiver.Dunker6)	cbDirectional.Checked = m_bDefaultDunkerDirectional;
					else cbDirectional.Checked = false;
					// Rebuilds the depth list for the new transceiver, then reapplies the
					// directional enable rules.
					UpdateDepthSelection();
					cbDirectional_CheckedChanged(sender, e);

					if (ShowBaseline())
					{
						UpdateBaselineSelection();
					}
				}
			}
		}

		private void rbVessel_CheckedChanged(object sender, EventArgs e)
		{
			StandardRadioButton rb = sender as StandardRadioButton;

			if (rb != null && m_Cfg != null)
			{
				if (rb.Checked)
				{
					m_Cfg.m_VesselNoise = EnvironmentCfg.CvtIndexToVesselNoise (rb.TabIndex);
				}
			}
		}

		private void rbBaseline_CheckedChanged(object sender, EventArgs e)
		{
			StandardRadioButton rb = sender as StandardRadioButton;

            if (rb != null)
			{
				// Stores the position of the checked button as the baseline index.
				if(rb.Checked)	m_Cfg.m_MaxBaseLine = rb.TabIndex;
			}

			UpdateSaturation();
		}

		private void cbDirectional_CheckedChanged(object sender, EventArgs e)
		{
			StandardRadioButton rb = null;
			StandardRadioButton selectedRb = null;

			// Both the config flag and the checkbox are read elsewhere, so they are synchronised
			// before the list is rebuilt.
			m_Cfg.m_bDunkerDirectional = cbDirectional.Checked;

			UpdateDepthSelection();
			foreach (Control cntrl in gbDepth.Controls)
			{
				rb = cntrl as StandardRadioButton;

				if (rb != null)
				{
					CfgLookupCS cfg = rb.Tag as CfgLookupCS;
					if (cfg != null)
					{
						// When Directional is checked, only entries marked directional stay
						// enabled.
						rb.Enabled = cfg.m_bDirectional || !cbDirectional.Checked;

						// A disabled but checked entry passes the selection to the next entry. The
						// last entry has no next one, so it keeps the selection.
						if (rb.Enabled == false && rb.Checked && rb.TabIndex + 1 < gbDepth.Controls.Count)
						{
							selectedRb = gbDepth.Controls[rb.TabIndex + 1] as StandardRadioButton;
							if (selectedRb != null)
							{
								selectedRb.Checked = true;
							}
						}
					}
				}
			}
		}

		private void cbTransponder_CheckedChanged(object sender, EventArgs e)
		{
			if (cbTransponder.Checked)
			{
				m_Cfg.m_eTransponderType = EnvironmentCfg.eTransponderType.Directional;
			}
			else
			{
				m_Cfg.m_eTransponderType = EnvironmentCfg.eTransponderType.Omni;
			}

			UpdateDepthSelection();

			if (ShowBaseline())
			{
				// The warning shows only when baselines are visible and the transponder is
				// directional. The baseline list and saturation are then rebuilt for the new
				// transponder type.
				lblWarning.Visible = cbTransponder.Checked;
				UpdateBaselineSelection();
                UpdateSaturation();
			}
		}
	}
}
