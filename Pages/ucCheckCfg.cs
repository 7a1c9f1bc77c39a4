/*
 * Runs device checks on the current node through a shared CheckConfig object and shows the results
 * on a tab page. Each button resets or creates that object, hides its own result icon and starts
 * one check against m_bn. CheckConfig reports back through the callbacks wired in ResetConfig;
 * each callback may arrive off the UI thread, so it re-posts itself through
 * FormHelper.BeginInvoke. The callbacks set a result icon from ilResults (index 0 pass, 1 fail),
 * add name/value rows to lvInfo, or fill the range and battery boxes. RefreshPage loads m_ns and
 * m_bn, which every check and callback reads, so it needs to run before the buttons are used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using CommsLib6G;
using MessageHandler;
using DalneTo;
using Ixmebex.Helpers;

namespace Pages
{
    public partial class ucCheckCfg : UserControl, IucTabPage
    {
        /// <summary>
        /// Upper limit on rows kept in lvInfo; when OnAddLine adds the 101st row, the oldest row is
        /// removed.
        /// </summary>
        public int m_nMaxLines = 100;
        private IBaseNodeStore m_ns;
        private BaseNode m_bn;
        /// <summary>
        /// Null until the first button press, when ResetConfig creates it; the same object is
        /// reused after that, which is why several handlers test it for null.
        /// </summary>
        private CheckConfig m_Config;

        public ucCheckCfg()
        {
            InitializeComponent();
			Ixmebex.UIControls.Properties.Settings.Default.PropertyChanged += Colours_PropertyChanged;
        }

		private void Colours_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only ColourScheme changes matter here; the battery box gets the same status colours
			// OnUpdateBattery uses, and only while the box is shown and a check object exists.
			if (e.PropertyName == "ColourScheme")
			{
				if (tbBattery.Visible && (m_Config != null))
				{
					switch (m_Config.m_BatteryStatus)
					{
						case eBattery.Bad:
							tbBattery.BackColor = System.Drawing.Color.Red;
							tbBattery.ForeColor = System.Drawing.Color.Black;
							break;
						case eBattery.Low:
							tbBattery.BackColor = System.Drawing.Color.Yellow;
							tbBattery.ForeColor = System.Drawing.Color.Black;
							break;
						default:
							tbBattery.BackColor = System.Drawing.Color.Green;
							tbBattery.ForeColor = System.Drawing.Color.Black;
							break;
					}
				}
			}
		}

        #region User Actions

		private void btnCfg_Click(object sender, EventArgs e)
		{
            // ResetConfig must come first: on the first click it creates m_Config and wires the
            // callbacks, so without it the Run call would hit a null object.
            this.ResetConfig();
            pbCheckCfg.Visible = false;
            m_Config.Run(m_bn);
		}

		private void lvInfo_Resize(object sender, EventArgs e)
		{
			// The value column fills the rest of the width, less 20 pixels; e.g. a 349-wide list
			// with a 160-wide name column gives a value width of 169.
			colValue.Width = lvInfo.Width - 20 - colName.Width;
		}

		private void btnTime_Click(object sender, EventArgs e)
		{
            this.ResetConfig();
			pbTime.Visible = false;
            m_Config.CheckTime(m_bn);
		}

		private void lvInfo_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
		{
			// Only name-column changes trigger the resize; setting colValue.Width raises this
			// event again with index 1, and this check stops it from recursing.
			if (e.ColumnIndex == 0)
			{
				this.lvInfo_Resize(sender, e);
			}
		}

		private void btnSensors_Click(object sender, EventArgs e)
		{
            this.ResetConfig();
			pbSensors.Visible = false;
            m_Config.CheckSensors(m_bn);
		}

        private void btnRangeAll_Click(object sender, EventArgs e)
        {
            this.ResetConfig();
			pbBaselines.Visible = false;
            m_Config.CheckBaselines(m_bn);
        }

        void btnRange_Click(object sender, EventArgs e)
        {
			this.ResetConfig();
			pbRange.Visible = false;
		
			// Uses the selected list entry if there is one, otherwise the typed text, because
			// RefreshPage can switch the combo to DropDown, which allows free entry.
			string sTarget = "";
			if (cmbTarget.SelectedItem != null)
				sTarget = cmbTarget.SelectedItem.ToString();
			else
				sTarget = cmbTarget.Text;

			m_Config.CheckRange(m_bn, sTarget);
        }

		#endregion

		#region Action Handlers

		private void OnRange()
		{
			// Same pattern in every callback: off the UI thread, queue a call to itself and
			// return, so controls are only touched on the UI thread.
			if (FormHelper.InvokeRequired(this))
			{
				FormHelper.BeginInvoke(this, (Action)OnRange);
				return;
			}
			if (m_Config != null)
				tbRange.Text = m_Config.m_sRange;
		}

		private void OnCfgComplete()
		{
			if (FormHelper.InvokeRequired(this))
			{
				FormHelper.BeginInvoke(this, (Action)OnCfgComplete);
				return;
			}
			pbCheckCfg.Visible = true;
			if (m_Config.hasFailed)
			{
               CommsLib.Report(DbgLevel.error, m_bn.getAddress(), m_Config.m_sError);
				pbCheckCfg.Image = ilResults.Images[1];
			}
			else
			{
				pbCheckCfg.Image = ilResults.Images[0];
			}
		}

		private void OnAddLine(string sName, string sValue)
		{
			if (FormHelper.InvokeRequired(this))
			{
				FormHelper.BeginInvoke(this, (Action<string, string>)OnAddLine, sName, sValue);
				return;
			}
            
            // A "Range" line goes to the range box instead of the list.
            if (sName == "Range")
            {
                tbRange.Text = sValue;
                return;
            }

			var sl = new List<string>();
			sl.Add(sName);
			// Trailing carriage returns are removed so device line endings don't show in the value
			// column.
			sl.Add(sValue.Trim('\r'));

            lvInfo.Items.Add(new ListViewItem(sl.ToArray()));

			if (lvInfo.Items.Count > m_nMaxLines)
				lvInfo.Items.RemoveAt(0);

			lvInfo.EnsureVisible(lvInfo.Items.Count - 1);
		}

		private void OnTimeComplete()
		{
			if (FormHelper.InvokeRequired(this))
			{
				FormHelper.BeginInvoke(this, (Action)OnTimeComplete);
				return;
			}
			// The time check can only pass if the run completed; otherwise the fail icon is shown
			// and no offset row is added.
			bool passed = (bool)m_Config.isCompleted;
			if (passed)
			{
				// Local UTC time minus the time the device reported, so the result is positive
				// when the device clock is behind.
				TimeSpan td = DateTime.UtcNow - m_Config.m_dtCurrentTime;
				string sMaxTimeOffset = m_ns.FindHeaderParam("MaxTimeOffset");
				// The limit defaults to 10 seconds when the MaxTimeOffset header parameter is
				// missing or not an integer.
				int nMaxTimeOffset = 10;
				int maxsecs;
				if (int.TryParse(sMaxTimeOffset, out maxsecs))
					nMaxTimeOffset = maxsecs;

				// For Hyperion, m_sRange is parsed as an integer, divided by 1000 with integer
				// division, and taken off td as milliseconds; e.g. "2500" gives 2 ms. This reuses
				// maxsecs.
				if (m_ns.getConnectedDevice() == enumConnectionType.eHyperion && int.TryParse(m_Config.m_sRange, out maxsecs))
				{
					int speedOfSound = (maxsecs / 1000);
					td = td - new TimeSpan(0,0,0,0,speedOfSound);
				}

				// Passes only when the absolute offset is strictly below the limit; with a limit
				// of 10, an offset of -10.0 s fails.
				passed = nMaxTimeOffset > Math.Abs(td.TotalSeconds);
				OnAddLine("Time Offset", string.Format("{0:F1} seconds", td.TotalSeconds));
				if (!passed)
				{
					CommsLib.Report(DbgLevel.error, m_bn.getAddress(), "Time difference is outside allowed range");
				}

				// A memory error or logging-off flag fails the check even when the time is within
				// the limit, but it adds no error report of its own.
				if (passed && (m_Config.m_bMemoryError || m_Config.m_bLoggingOff))
					passed = false;
			}
			// The result icon appears only once the outcome is known.
			pbTime.Image = ilResults.Images[passed ? 0 : 1];
			pbTime.Visible = true;
		}

		private void OnSensOk()
		{
			if (FormHelper.InvokeRequired(this))
			{
				FormHelper.BeginInvoke(this, (Action)OnSensOk);
				return;
			}
			// The tests run in order and the first match decides. NO_REPLY/NO_DATA fail without a
			// report, and UNSETTLED keeps the pass icon but still logs at error level.
			if (m_Config.m_sSensorList.Contains("NO_REPLY") || m_Config.m_sSensorList.Contains("NO_DATA"))
			{
				pbSensors.Image = ilResults.Images[1];
			}
			else if (m_Config.m_sSensorList.Contains("ER1") || m_Config.m_sSensorList.Contains("ER2") || m_Config.m_sSensorList.Contains("ER3"))
			{
				pbSensors.Image = ilResults.Images[1];
				CommsLib.Report(DbgLevel.error, m_bn.getAddress(), "Some Sensors are not initialised");
			}
            else if (m_Config.m_sSensorList.Contains("NONE"))
            {
                pbSensors.Image = ilResults.Images[1];
                CommsLib.Report(DbgLevel.error, m_bn.getAddress(), "No Sensors reported - DAS Calibration may be ON");
            }
            else if (m_Config.m_sSensorList.Contains("UNSETTLED"))
            {
                pbSensors.Image = ilResults.Images[0];
                CommsLib.Report(DbgLevel.error, m_bn.getAddress(), "Gyro may be unsettled for the first 5 minutes after power is turned on");
            }
            else
			{
				pbSensors.Image = ilResults.Images[0];
			}
			pbSensors.Visible = true;
		}

		private void OnUpdateBattery()
		{
			if (FormHelper.InvokeRequired(this))
			{
				FormHelper.BeginInvoke(this, (Action)OnUpdateBattery);
				return;
			}
			// A NaviLight status hides the battery controls; RefreshPage sets this status on
			// purpose to clear an old reading.
			if ((m_Config != null) && (m_Config.m_BatteryStatus != eBattery.NaviLight))
			{
				tbBattery.Visible = true;
				lblBattery.Visible = true;
				if (m_Config.m_BatteryStatus == eBattery.Low)
				{
					// For Low, argument 0 is not in the format, so the text is padding plus the
					// percentage, shown on a yellow background.
					tbBattery.Text = String.Format("     ({1} %)", m_Config.m_BatteryStatus.ToString(), m_Config.m_dBatteryLevel);
				}
				else
				{
					tbBattery.Text = String.Format("{0} ({1} %)", m_Config.m_BatteryStatus.ToString(), m_Config.m_dBatteryLevel);
				}
				switch (m_Config.m_BatteryStatus)
				{
					case eBattery.Bad:
						tbBattery.BackColor = System.Drawing.Color.Red;
						tbBattery.ForeColor = System.Drawing.Color.Black;
                        
						break;
					case eBattery.Low:
						tbBattery.BackColor = System.Drawing.Color.Yellow;
						tbBattery.ForeColor = System.Drawing.Color.Black;
						break;
					default:
						tbBattery.BackColor = System.Drawing.Color.Green;
						tbBattery.ForeColor = System.Drawing.Color.Black;
						break;
				}
			}
		 	else
			{
				lblBattery.Visible = false;
				tbBattery.Visible = false;
			}
		}

		private void OnBaselineOk()
		{
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, (Action)OnBaselineOk);
                return;
            }

            // Fails on a reply marker in the range list or on any error text from the run.
            if ((m_Config.m_sRangesList.Contains("NO_REPLY") || m_Config.m_sRangesList.Contains("NO_DATA")) || !string.IsNullOrEmpty(m_Config.m_sError))
            {
				pbBaselines.Image = ilResults.Images[1];
			}
			else
			{
				pbBaselines.Image = ilResults.Images[0];
			}
			pbBaselines.Visible = true;
		}

        private void OnRangeOk()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, (Action)OnRangeOk);
                return;
            }

            if (m_Config.m_sRange.Contains("NO_REPLY") || m_Config.m_sRange.Contains("NO_DATA") || !string.IsNullOrEmpty(m_Config.m_sError))
            {
                pbRange.Image = ilResults.Images[1];
            }
            else
            {
                pbRange.Image = ilResults.Images[0];
            }
            pbRange.Visible = true;
        }


		private void OnSetTime()
		{
			if (FormHelper.InvokeRequired(this))
			{
				FormHelper.BeginInvoke(this, (Action)OnSetTime);
				return;
			}
			// Any error text fails the set-time result.
			pbTime.Image = ilResults.Images[m_Config.m_sError != "" ? 1 : 0];
			pbTime.Visible = true;
		}

		#endregion

        #region IucTabPage Members

        public void RefreshPage()
        {
            m_ns = BaseNodeStore.getNodeStore();
            m_bn = m_ns.findNodeFromId(m_ns.getCurrentNode());
			// With no current node or no connection, the operations group is disabled; the list
			// and icons are still cleared at the end.
			if ((m_bn == null) || (m_ns.getConnectedDevice() == enumConnectionType.eNone))
            {
                this.gbOperations.Enabled = false;
            }
            else
            {
                this.cmbTarget.Clear();
				if (m_Config != null)
					m_Config.m_BatteryStatus = eBattery.NaviLight;
				OnUpdateBattery();
                // The target list holds every node address except the current node's.
                foreach (BaseNode bn in m_ns.NodeList())
                {
                    if (bn.Id != m_bn.Id)
                    {
                        cmbTarget.Add(bn.getAddress());
                    }
                }
                this.gbOperations.Enabled = true;
                // Over a modem, or with fewer than two beacons, baselines are disabled and the
                // target becomes free text, filled from the DefaultTarget header parameter or
                // "1001".
                if ((m_ns.getConnectedDevice() == enumConnectionType.eModem) || (m_ns.getJob().m_nNumBeacons < 2))
                {
                    // Remove ALL Ranges
                    this.btnRangeAll.Enabled = false;

                    // Hide range to...
                    lblRange.Visible = false;
                    tbRange.Visible = false;

                    cmbTarget.DropDownStyle = ComboBoxStyle.DropDown;
                    var sTarget = m_ns.FindHeaderParam("DefaultTarget");
                    if (String.IsNullOrEmpty(sTarget))
                        sTarget = "1001";

                    cmbTarget.Text = sTarget;
                }
                else
                {
                    this.btnRangeAll.Enabled = true;
                    // Picks entry Id-1 when it exists, else the first. E.g. if nodes 1–4 are
                    // listed in order and the current node is 2, the list is 1,3,4 and index 1
                    // selects node 3.
                    if (m_bn.Id < cmbTarget.Count)
                        cmbTarget.SelectedIndex = m_bn.Id - 1;
                    else
						cmbTarget.SelectedIndex = 0;

                    lblRange.Visible = true;
                    tbRange.Visible = true;
                }

                // A Hyperion connection without the local-authentication flag and not yet
                // authenticated blocks both range operations and hides the target controls. The
                // else branch re-enables only btnRange, so btnRangeAll keeps the state set above.
                if ((m_ns.getConnectedDevice() == enumConnectionType.eHyperion) && !m_ns.getTransceiverFS().FL.HasFlag(Commands6G.EFunctionFlags.Local_Authentication) && !(m_ns.bAuthenticated))
                {
                    this.btnRangeAll.Enabled = false;
                    this.btnRange.Enabled = false;
                    lblRange.Visible = false;
                    tbRange.Visible = false;
                    cmbTarget.Visible = false;
                    lblTarget.Visible = false;
                }
				else
				{
					cmbTarget.Visible = true;
					lblTarget.Visible = true;
					btnRange.Enabled = true;
				}              
            }
            // Old results are cleared in every case, so nothing from a previous node stays on
            // screen.
            lvInfo.Items.Clear();
            tbRange.Text = "";
            pbCheckCfg.Visible = false;
            pbTime.Visible = false;
            pbSensors.Visible = false;
			pbRange.Visible = false;
            pbBaselines.Visible = false;
        }

        #endregion

		/// <summary>
		/// Callbacks are subscribed only when the object is created; later calls just reset it, so
		/// handlers are never registered twice.
		/// </summary>
		private void ResetConfig()
		{
			if (m_Config == null)
			{
				m_Config = new CheckConfig();
				m_Config.SubscribeToComplete(this.OnCfgComplete);
				m_Config.SubscribeToInfo(this.OnAddLine);
				m_Config.setStatComplete(this.OnTimeComplete);
				m_Config.setSensorComplete(this.OnSensOk);
				m_Config.setBaselineComplete(this.OnBaselineOk);
                m_Config.setRangeComplete(this.OnRangeOk);
				m_Config.setBatteryComplete(this.OnUpdateBattery);
				m_Config.setSetTimeComplete(this.OnSetTime);
				m_Config.SubscribeToRange(this.OnRange);
			}
			else
			{
				m_Config.ResetConfig();
			}
		}

	}
}
