using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Ixmebex.Helpers;
using Ixmebex.MessageHandler;
using Ixmebex.DecodeData;
using Ixmebex.UIControls;
using Ixmebex.CommsLib6G;
using Ixmebex.DalneTo;

namespace Ixmebex.Pages
{   
    public partial class ucCheckCfg : UserControl, IucTabPage
    {
        IBaseNodeStore m_ns; // the store of pingers
        IBaseNode m_bn; // the current pinger
        public int m_nMaxLines = 100; // the maximum number of rows for the report
        /// <summary>
        /// Null until the first check button is pressed; ResetConfig creates it once and reuses it
        /// after that, so the callbacks are subscribed only once.
        /// </summary>
        CheckConfig m_Config;

        // create the empty report control
        public ucCheckCfg()
        {
            InitializeComponent();

            Ixmebex.UIControls.Properties.Settings.Default.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Colours_PropertyChanged);
        }

        void Colours_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The colour scheme change can repaint the battery box, so its status colours are
            // applied again. This must match the switch in OnUpdateBattery.
            if (e.PropertyName == "ColourScheme")
            {
                if (tbBattery.Visible && m_Config != null)
                {
                    switch (m_Config.m_BatteryStatus)
                    {
                        case eBattery.Low:
                            tbBattery.BackColor = System.Drawing.Color.Red;
                            tbBattery.ForeColor = System.Drawing.Color.Black;
                            break;

                        case eBattery.Used:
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

        // refresh the report 
        public void RefreshPage()
        {
            // initialise the nodestore
            m_ns = BaseNodeStore.getNodeStore();
            // get the current pinger
            m_bn = m_ns.findNodeFromId(m_ns.getCurrentNode());

            var checkCfgModel = new CheckCfgModel(m_ns, m_bn);
            // When operations are disabled the target list and battery display are left as they
            // were, but the report and icons below are still cleared.
            if (checkCfgModel.AreOperationsDisabled())
            {
                gbOperations.Enabled = false;
            }
            else
            {

                cmbTarget.Clear();

                // Marking the battery unknown makes OnUpdateBattery hide the battery fields until
                // a new reading arrives. On the first refresh m_Config is null and they are hidden
                // anyway.
                if( m_Config != null )
                   m_Config.m_BatteryStatus = eBattery.Unknown;
                
                OnUpdateBattery();

                foreach (BaseNode baseNode in m_ns.NodeList())
                {
                    // do not add the current pinger to the list
                    if (baseNode.Id != m_bn.Id)
                        cmbTarget.Add(baseNode.getAddress());
                }
                
                gbOperations.Enabled = true;

                // When single ranging is available, the target may be typed freely and baselines
                // are disabled.
                if (checkCfgModel.ShouldRangingBeAvailable())
                {                
                    btnRangeAll.Enabled = false;
                    cmbTarget.DropDownStyle = ComboBoxStyle.DropDown;
                    var target = m_ns.FindHeaderParam("DefaultTarget");
                    if (string.IsNullOrEmpty(target))
                    {
                        // Fallback target when the header has no DefaultTarget.
                        target = "1001";
                    }
                    cmbTarget.Text = target;

                    lblRange.Visible = false;
                    tbRange.Visible = false;
                }
                else
                {
                    btnRangeAll.Enabled = true;
                    // The current pinger is left out of cmbTarget, so the list is one shorter than
                    // the node list. The bound check keeps Id - 1 inside it; otherwise the first
                    // entry is chosen.
                    if (m_bn.Id < cmbTarget.Count)
                    {
                        cmbTarget.SelectedIndex = m_bn.Id - 1;
                    }
                    else
                    {
                        cmbTarget.SelectedIndex = 0;
                    }
                   
                    lblRange.Visible = true;
                    tbRange.Visible = true;
                }

                // This runs after the ranging block and overrides it, hiding the target and range
                // fields whichever branch was taken above.
                if (checkCfgModel.ShouldAllRangingBeAvailable())
                {
                    cmbTarget.Visible = true;
                    lblTarget.Visible = true;
                    btnRange.Enabled = true;
                }
                else
                {
                    btnRangeAll.Enabled = false;
                    btnRange.Enabled = false;
                    lblRange.Visible = false;
                    tbRange.Visible = false;
                    cmbTarget.Visible = false;
                    lblTarget.Visible = false;
                }
            }

            // clear the box so that it's ready to hold new text
            lvInfo.Items.Clear();
            // Clears results left from the previously selected pinger.
            tbRange.Text = "";
            pbCheckCfg.Visible = false;
            pbTime.Visible = false;
            pbSensors.Visible = false;
            pbRange.Visible = false;
            pbBaselines.Visible = false;
        }

        // function to set the range text box - must be run in UI thread
        private void OnRange()
        {
            // BeginInvoke re-posts to the UI thread and returns at once, so the comms layer can
            // raise these callbacks from any thread. m_Config is read when the posted call runs,
            // not when the event fired.
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action(OnRange));
            else if (m_Config != null)
                tbRange.Text = m_Config.m_sRange;
        }

        // function to add command result to ok or failed - must be run in UI thread
        private void OnCfgComplete()
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action(OnCfgComplete));
            else
            {
                // check cfg is always OK to at least get here (error shows in textbox)
                pbCheckCfg.Visible = true;

                // This callback is only subscribed after ResetConfig has created m_Config, so it
                // is not null here.
                if (m_Config.hasFailed)
                {
                    CommsLib.Report(DbgLevel.DBG_ERROR, m_bn.getAddress(), m_Config.m_sError);
                    pbCheckCfg.Image = ilResults.Images[1];
                }
                else
                {
                    pbCheckCfg.Image = ilResults.Images[0];
                }
            }
        }

        // function to add a new row of command result data - must be run in UI thread
        private void OnAddLine(string sName, string sValue)
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action<string, string>(OnAddLine), sName, sValue);
            else
            {
                // The "Range" line goes to its own text box and is never added to the list.
                if (sName == "Range")
                {
                    // the range goes into its own text box, not the list
                    tbRange.Text = sValue;
                    return;
                }
                List<string> list = new List<string>();
                list.Add(sName);
                // Only carriage returns at either end are removed.
                list.Add(sValue.Trim('\r'));
                lvInfo.Items.Add(new ListViewItem(list.ToArray()));

                /* Keep the ListView to at most m_nMaxLines lines */ 
                if (lvInfo.Items.Count > m_nMaxLines)
                    lvInfo.Items.RemoveAt(0);
                
                /* ensure the latest line is visible */
                lvInfo.EnsureVisible(lvInfo.Items.Count - 1);
            }
        }

        // function to report result of command - must be run in UI thread
        private void OnTimeComplete()
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action(OnTimeComplete));
            else
            {
                // report completed - check the time
                bool bOk = m_Config.isCompleted;

                // check time is only important if we haven't already failed
                if (bOk)
                {
                    // find out the allowed difference from the header
                    TimeSpan difference = DateTime.UtcNow - m_Config.m_dtCurrentTime;
                    var sMaxDiff = m_ns.FindHeaderParam("MaxTimeOffset");
                    // Used when MaxTimeOffset is missing or not a whole number.
                    int nSecondsOffset = 10;
                    int nSecs;
                    if (int.TryParse(sMaxDiff, out nSecs))
                    {
                        nSecondsOffset = nSecs;
                    }

                    // compensate for comms delay
                    if (m_ns.getConnectedDevice() == enumConnectionType.USBL)
                    {
                        int nRange;
                        if (int.TryParse(m_Config.m_sRange, out nRange))
                        {
                            // Range parsed as a whole number and divided by 1000 with truncation
                            // gives the one-way delay in milliseconds, e.g. "3000" subtracts 3 ms
                            // and "999" subtracts nothing. A non-integer or "NO_REPLY" range fails
                            // TryParse and leaves the offset uncompensated.
                            int nOneway = nRange / 1000;
                            difference -= new System.TimeSpan(0, 0, 0,0,nOneway);
                        }
                    }

                    // The comparison is strict, so an offset equal to the limit fails: with the
                    // default 10, a difference of -10.0 s fails and 9.9 s passes. A header limit
                    // of 0 or below makes every time check fail.
                    bOk = nSecondsOffset > Math.Abs(difference.TotalSeconds);
                    // add the difference into the status message box
                    OnAddLine("Time Offset", String.Format("{0:F1} seconds", difference.TotalSeconds));
                    if( bOk == false)
                        CommsLib.Report(DbgLevel.DBG_ERROR, m_bn.getAddress(), "Time difference is outside allowed range");
                    
                    // Memory and logging are only checked once the time check has passed, so only
                    // the first failure is reported.
                    if( bOk && m_Config.m_bMemoryError == true )
                    {
                        CommsLib.Report(DbgLevel.DBG_ERROR, m_bn.getAddress(), "The Unit is reporting a Memory Error");
                        bOk = false;
                    }
                    if( bOk && m_Config.m_bLoggingOff == true && (m_ns.getJobType() != "SVP") ) // for SVP we want to use the fall detection
                    {
                        CommsLib.Report(DbgLevel.DBG_ERROR, m_bn.getAddress(), "The Unit is not currently logging");
                        bOk = false;
                    }
                }
                // set the relevant image
                pbTime.Image = (bOk ? ilResults.Images[0] : ilResults.Images[1]);
                pbTime.Visible = true;
            }
        }

        // function to report result of command - must be run in UI thread
        private void OnSensOk()
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action(OnSensOk));
            else
            {
                var cfgChecks = new ConfigurationChecks(m_Config, m_bn);

                if (cfgChecks.HaveSensorsPassed(ShowOkOrRetryMessage))
                {
                    pbSensors.Image = ilResults.Images[0];
                }
                else
                {
                    pbSensors.Image = ilResults.Images[1];
                }

                pbSensors.Visible = true;
            }
        }

        private void ShowOkOrRetryMessage(String sMsg, bool bOfferRetry)
        {
            var buttons = System.Windows.Forms.MessageBoxButtons.OK;

            if (bOfferRetry)
            {
                buttons = MessageBoxButtons.RetryCancel;
            }
            // Retry restarts the whole sensor check, which resets the config. The new result
            // arrives through OnSensOk again, not through this call.
            if (MessageForm.ShowDialog(sMsg, buttons, false, FormStartPosition.CenterParent, default(Point), default(Size)) == DialogResult.Retry)
            {
                // retry everything again:
                btnSensors_Click(null, null);
            }
        }

        // function to report result of command - must be run in UI thread
        private void OnUpdateBattery()
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action(OnUpdateBattery));
            else
            {
                // The battery fields are shown only once a known status has been read.
                if ((m_Config != null) && (m_Config.m_BatteryStatus != eBattery.Unknown))
                {
                    tbBattery.Visible = true;
                    lblBattery.Visible = true;
                    if (m_Config.m_BatteryStatus == eBattery.Used)
                    {
                        // For a part-used battery only the percentage is shown; the yellow
                        // background marks the state.
                        tbBattery.Text = String.Format("     ({1} %)", m_Config.m_BatteryStatus.ToString(), m_Config.m_dBatteryLevel);
                    }
                    else
                    {
                        tbBattery.Text = String.Format("{0} ({1} %)", m_Config.m_BatteryStatus.ToString(), m_Config.m_dBatteryLevel);
                    }
                    switch (m_Config.m_BatteryStatus)
                    {
                        case eBattery.Low:
                            tbBattery.BackColor = System.Drawing.Color.Red;
                            tbBattery.ForeColor = System.Drawing.Color.Black;
                            break;

                        case eBattery.Used:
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
        }

        // function to report result of command - must be run in UI thread
        private void OnBaselineOk()
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action(OnBaselineOk));
            else
            {
                // Any NO_REPLY or NO_DATA anywhere in the baseline list, or any error text, fails
                // the whole baseline check.
                if (m_Config.m_sRangesList.Contains("NO_REPLY") || m_Config.m_sRangesList.Contains("NO_DATA") ||  // check for baseline and slant range here
                    !string.IsNullOrEmpty(m_Config.m_sError))
                {
                    pbBaselines.Image = ilResults.Images[1];
                }
                else
                {
                    // set display OK
                    pbBaselines.Image = ilResults.Images[0];
                }
                pbBaselines.Visible = true;
            }
        }

        // function to report result of command - must be run in UI thread
        private void OnRangeOk()
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action(OnRangeOk));
            else
            {
                // A reply marker in the range text or any error text marks the range as failed.
                if (m_Config.m_sRange.Contains("NO_REPLY") || m_Config.m_sRange.Contains("NO_DATA") ||  // check for range here
                    !string.IsNullOrEmpty(m_Config.m_sError))
                {
                    pbRange.Image = ilResults.Images[1];
                }
                else
                {
                    pbRange.Image = ilResults.Images[0];
                }
                pbRange.Visible = true;
            }
        }

        // function to report result of command - must be run in UI thread
        private void OnSetTime()
        {
            if (FormHelper.InvokeRequired(this))
                FormHelper.BeginInvoke(this, new Action(OnSetTime));
            else
            {
                // report completed - check whether time was set
                bool bOk = m_Config.m_sError == "";

                pbTime.Image = (bOk ? ilResults.Images[0] : ilResults.Images[1]);
                pbTime.Visible = true;
            }
        }

        /// <summary>
        /// Later calls reset the existing object instead of creating a new one, so the callbacks
        /// are never registered twice.
        /// </summary>
        void ResetConfig()
        {
            if (m_Config == null)
            {
                m_Config = new CheckConfig();

                m_Config.SubscribeToComplete(new Action(this.OnCfgComplete));
                m_Config.SubscribeToInfo(new Action<string, string>(this.OnAddLine));
                m_Config.setStatComplete(new Action(this.OnTimeComplete));
                m_Config.setSensorComplete(new Action(this.OnSensOk));
                m_Config.setBaselineComplete(new Action(this.OnBaselineOk));
                m_Config.setRangeComplete(new Action(this.OnRangeOk));
                m_Config.setBatteryComplete(new Action(this.OnUpdateBattery));
                
                m_Config.setSetTimeComplete(new Action(this.OnSetTime));
                m_Config.SubscribeToRange(new Action(this.OnRange));
            }
            else
            {
                m_Config.ResetConfig();
            }      
        }

        // callback to check cfg button 
        private void btnCfg_Click(object sender, EventArgs e)
        {
            ResetConfig();

            pbCheckCfg.Visible = false;
            m_Config.Run(m_bn);
        }
        
        // function for when the listview is resized
        private void lvInfo_Resize(object sender, EventArgs e)
        {
            // set the column widths for the report (first column fixed size)
            colValue.Width = lvInfo.Width - 20 - colName.Width;
        }

        // callback to check time button
        private void btnTime_Click(object sender, EventArgs e)
        {
            ResetConfig();

            // The icon is hidden before the request, so a stale result does not show while the
            // check runs.
            pbTime.Visible = false; // in case it's already ok
            m_Config.CheckTime(m_bn);
        }

        // function for resizing columns
        private void lvInfo_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Only a change to the first column resizes the value column to fill the rest of the
            // view.
            if (e.ColumnIndex == 0)
                lvInfo_Resize(sender, e);
        }

        // callback to check sensors button
        private void btnSensors_Click(object sender, EventArgs e)
        {
            ResetConfig();

            pbSensors.Visible = false; // in case it's already ok
            m_Config.CheckSensors(m_bn);
        }
       
        // callback to baselines button
        private void btnRangeAll_Click(object sender, EventArgs e)
        {
            ResetConfig();

            pbBaselines.Visible = false; // in case it's already ok
            m_Config.CheckBaselines(m_bn);
        }

        // callback to range button
        private void btnRange_Click(object sender, EventArgs e)
        {
            ResetConfig();

            pbRange.Visible = false; // in case it's already ok
            String sAddr = "";
            // SelectedItem is null when an address was typed into the editable combo, so the typed
            // text is used instead.
            if (cmbTarget.SelectedItem != null)
                sAddr = cmbTarget.SelectedItem.ToString();
            else
                sAddr = cmbTarget.Text;

            // send range with default bittime,quickstart = 0
            m_Config.CheckRange(m_bn, sAddr);
        }
    }
}
