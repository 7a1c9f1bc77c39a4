/*
 * Tab page for acoustic work against the node selected in the node store: testing the link,
 * ranging, setting sound speed, and arming and operating a release mechanism. RefreshPage reloads
 * the store and current node, enables controls by connection type and selection, and shows the
 * release group only for nodes with a "Releasable" parameter. Button handlers create TestLink,
 * Ping or ArmRelease objects on first use, subscribe callbacks and send a command for m_bn.
 * Callbacks may arrive off the UI thread, so each one re-posts itself through
 * FormHelper.BeginInvoke before touching controls. An Arm opens a countdown that the public
 * UpdateTime advances one step per call.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using Ixmebex.DalneTo;

using Ixmebex.CommsLib6G;
using Ixmebex.MessageHandler;
using Ixmebex.Helpers;


using Ixmebex.UIControls;

namespace Ixmebex.Pages
{
    public partial class ucTcvr : UserControl, IucTabPage
    {
        /// <summary>
        /// Set only by RefreshPage; DisplayRange, btnAdvanced_Click and nudSoundSpeed_ValueChanged
        /// read it, so RefreshPage has to run before those.
        /// </summary>
        private IBaseNodeStore m_ns;
        /// <summary>
        /// Node found from the store's current node id; may be null, and is the target of every
        /// command sent from this page.
        /// </summary>
        private IBaseNode m_bn;

        public Comms6G m_Command;
        /// <summary>
        /// Created on first use and reused by later clicks.
        /// </summary>
        private TestLink m_Link;
        private ArmRelease m_ArmRelease;
        private Ping m_Ping;
        /// <summary>
        /// True from a completed Arm until ResetArmed; UpdateTime counts down only while it is set.
        /// </summary>
        private bool m_bArmed;
        private int m_ArmCounter;
        /// <summary>
        /// True when the node's Releasable parameter contains "SCR"; switches the Release button to
        /// "Unscrew" and shows the Screw button.
        /// </summary>
        private bool m_bReleaseScrewType;


        public ucTcvr()
        {
            InitializeComponent();

            // Captions are set after InitializeComponent, which turns ShowText off on both lights.
            ucDiagTcvr.Text = "Transceiver";
            ucDiagTcvr.ShowText = true;
            ucBeacon.ShowText = true;
        }
        #region IucTabPage Members
        void IucTabPage.RefreshPage()
        {
            m_ns = BaseNodeStore.getNodeStore();
            m_bn = m_ns.findNodeFromId(m_ns.getCurrentNode());

            // Commands are disabled when the connection is USBL or NIL, or when no node is
            // selected.
            if ((m_ns.getConnectedDevice() == enumConnectionType.USBL) || (m_ns.getConnectedDevice() == enumConnectionType.NIL) || !m_ns.isCurrentNodeSelected())
            {
                btnTestLink.Enabled = false;
                gbRange.Enabled = false;
                gbRelease.Enabled = false;
                btnNoisePlot.Enabled = false;
                m_btnTrack.Enabled = false;

            }
            else
            {
                btnTestLink.Enabled = true;
                btnNoisePlot.Enabled = true;
                gbRange.Enabled = true;
                gbRelease.Enabled = true;

                if (m_ns.isCurrentNodeSelected())
                {
                    // The second light is captioned with the selected node's address.
                    ucBeacon.Text = string.Format("Transponder {0}", m_bn.getAddress());
                    m_btnTrack.Enabled = true;
                }
                else 
                {
                    m_btnTrack.Enabled = false;
                }
            }

            // Hidden first, so moving to a node without a Releasable parameter hides the group
            // again.
            gbRelease.Visible = false;
            if (m_bn != null)
            {
                string sRelease = m_bn.FindParam("Releasable");
                if (!string.IsNullOrEmpty(sRelease))
                {
                    gbRelease.Visible = true;
                    btnRelease.Enabled = false;
                    m_btnScrewClose.Enabled = false;
                    m_bReleaseScrewType = sRelease.Contains("SCR");
                    if (m_bReleaseScrewType)
                    {
                        btnRelease.Text = "Unscrew";
                        m_btnScrewClose.Visible = true;
                    }
                    else
                    {
                        btnRelease.Text = "Release";
                        m_btnScrewClose.Visible = false;
                    }
                    // Each refresh of a releasable node drops any armed state and countdown.
                    ResetArmed();
                }
            }

            tbDepth.Text = m_ns.FindHeaderParam("Depth");

            nudSoundSpeed.Value = m_ns.dblSoundSpeed;

            tbRange.Text = "";

            // Both lights stay off until new diagnostics or a new link test result arrives.
            ucBeacon.On = false;
            ucDiagTcvr.On = false;
        }

        #endregion

        /// <summary>
        /// Returns the release controls to idle: only Arm is usable, and Release and Screw wait for
        /// OnArmed to enable them again.
        /// </summary>
        private void ResetArmed()
        {
            m_bArmed = false;
            btnArm.Text = "Arm";
            tbAction.Text = "";
            tbStatus.Text = "";
            btnRelease.Enabled = false;
            m_btnScrewClose.Enabled = false;
            btnArm.Enabled = true;
            m_ArmCounter = 0;
            lblArming.Visible = false;
        }

        /// <summary>
        /// Counts down the arm window. From 30, successive calls while armed show 30 down to 1, and
        /// the call that finds 0 resets the arm state.
        /// </summary>
        public void UpdateTime()
        {
            if (m_bArmed)
            {
                if (m_ArmCounter == 0)
                {
                    ResetArmed();
                }
                else
                {
                    lblArming.Text = string.Format("Mechanism Armed - Command within {0} seconds", m_ArmCounter);
                    m_ArmCounter -= 1;
                }

            }
        }



        /// <summary>
        /// Fed by the diagnostics subscription made in ucTcvr_Load. Brackets and carriage returns
        /// are trimmed from both ends, then the comma-separated XC, SNR and DBV values are read. If
        /// any one fails to parse as a short, the light is turned off and keeps its old values.
        /// </summary>
        private void DiagnosticsHandler(string sDiag)
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action<string>(DiagnosticsHandler), new object[] { sDiag });
                return;
            }

            string sMsg = sDiag.Trim("[]\r".ToArray());

            string sxc = BaseNode.ParseForParam(sMsg, ',', "XC");
            string ssnr = BaseNode.ParseForParam(sMsg, ',', "SNR");
            string sdbv = BaseNode.ParseForParam(sMsg, ',', "DBV");

            short nXc;
            short nSnr;
            short nDbv;

            if (!short.TryParse(sxc, out nXc) || !short.TryParse(ssnr, out nSnr) || !short.TryParse(sdbv, out nDbv))
            {
                ucDiagTcvr.On = false;
            }
            else
            {
                ucDiagTcvr.XC = nXc;
                ucDiagTcvr.SNR = nSnr;
                ucDiagTcvr.DBV = nDbv;

                ucDiagTcvr.On = true;
            }
        }
        /// <summary>
        /// Copies the link test's XC, SNR and DBV onto the beacon light.
        /// </summary>
        private void OnComplete()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(OnComplete), new object[] { });
                return;
            }

            ucBeacon.XC = m_Link.m_nXc;
            ucBeacon.SNR = m_Link.m_nSnr;
            ucBeacon.DBV = m_Link.m_nDbv;
            ucBeacon.On = true;
        }
        private void OnArmed()
        {
            if (FormHelper.InvokeRequired(this))
            {
                // On the worker-thread path the handler is removed before re-posting, so the
                // handler added by btnArm_Click does not fire on later ArmRelease completions.
                // Delegates compare by target and method, so the new Action matches the one that
                // was subscribed.
                m_ArmRelease.UnsubscribeToComplete(new Action(OnArmed));

                FormHelper.BeginInvoke(this, new Action(OnArmed), new object[] { });
                return;
            }

            // Release is enabled and the countdown starts only when the reply action contains
            // "ARM"; tbAction reads "Armed" either way.
            if (m_ArmRelease.m_sAction.Contains("ARM"))
            {
                btnArm.Text = "Armed";
                m_ArmCounter = 30;  // seconds before mechanism shuts off
                lblArming.Visible = true;
                UpdateTime();
                m_bArmed = true;
                if (m_bReleaseScrewType)
                {
                    m_btnScrewClose.Enabled = true;
                }
                btnRelease.Enabled = true;
            }
            tbAction.Text = "Armed";
            tbStatus.Text = m_ArmRelease.m_sStatus;

            // The caption follows the reported status, and btnRelease_Click later makes the same
            // "OPEN" test on tbStatus.
            if (m_ArmRelease.m_sStatus.Contains("OPEN"))
            {
                btnRelease.Text = "Close";
            }
            else if (m_bReleaseScrewType)
            {
                btnRelease.Text = "Unscrew";
            }
            else
            {
                btnRelease.Text = "Release";
            }


        }

        private void OnProgress(string sMsg)
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action<string>(OnProgress), new object[] { sMsg });
                return;
            }

            tbStatus.Text = sMsg;

        }
        /// <summary>
        /// Removes the completion and notify handlers added by btnRelease_Click or
        /// m_btnScrewClose_Click.
        /// </summary>
        private void OnRelease()
        {
            if (FormHelper.InvokeRequired(this))
            {
                m_ArmRelease.UnsubscribeToComplete(new Action(OnRelease));
                m_ArmRelease.unsubscribeToNotify(new Action(OnNotify));

                FormHelper.BeginInvoke(this, new Action(OnRelease), new object[] { });
                return;
            }
            // ResetArmed clears both text boxes, so it has to run before the result text is
            // written.
            ResetArmed();
            tbAction.Text = "Complete";
            tbStatus.Text = m_ArmRelease.m_sStatus;
            CommsLib.Report(DbgLevel.TEST, "Release", string.Format("Release Complete, now {0}", m_ArmRelease.m_sStatus));
        }
        private void OnStatus()
        {
            if (FormHelper.InvokeRequired(this))
            {
                m_ArmRelease.UnsubscribeToComplete(new Action(OnStatus));

                FormHelper.BeginInvoke(this, new Action(OnStatus), new object[] { });
                return;
            }
            tbAction.Text = "Status";
            tbStatus.Text = m_ArmRelease.m_sStatus;
        }

        private void OnNotify()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(OnNotify), new object[] { });
                return;
            }
            tbStatus.Text = m_ArmRelease.m_sStatus;
        }

        private void OnJiggle()
        {
            if (FormHelper.InvokeRequired(this))
            {
                m_ArmRelease.UnsubscribeToComplete(new Action(OnJiggle));

                FormHelper.BeginInvoke(this, new Action(OnJiggle), new object[] { });
                return;
            }
            tbAction.Text = "Jiggle";
            tbStatus.Text = m_ArmRelease.m_sStatus;
        }

        private void OnPing()
        {
            DisplayRange(m_Ping.m_sRange);
        }

        private void OnRange()
        {
            DisplayRange(m_Link.m_sRange);
        }

        /// <summary>
        /// Marshals to the UI thread for OnPing and OnRange. A numeric reply such as "1500" is
        /// treated as a round-trip distance in millimetres and formatted by the node store's
        /// ConvertRange; any other text is shown unchanged.
        /// </summary>
        private void DisplayRange(string sRange)
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action<string>(DisplayRange), new object[] { sRange });
                return;
            }
            int nRangeInMmRoundTrip;
            if (int.TryParse(sRange, out nRangeInMmRoundTrip))
                tbRange.Text = m_ns.ConvertRange(nRangeInMmRoundTrip, null);
            else
                tbRange.Text = sRange;
        }

        #region Events

        private void btnAdvanced_Click(object sender, EventArgs e)
        {
            fmTransceiver fm = new fmTransceiver();
            fm.ShowDialog();
            // Saves the store after the dialog closes, whatever the dialog result.
            m_ns.SaveXml();
        }

        private void btnTestLink_Click(object sender, EventArgs e)
        {
            // Handlers are attached only when the TestLink is created, so repeated clicks do not
            // add duplicate subscriptions.
            if (m_Link == null)
            {
                m_Link = new TestLink();
                m_Link.SubscribeToComplete(OnComplete);
                m_Link.SubscribeToRange(OnRange);
            }

            m_Link.Run(m_bn);
        }

        private void ucTcvr_Load(object sender, EventArgs e)
        {

            CommonHandling.subscribeToDiagnostics(DiagnosticsHandler);
        }

        private void btnArm_Click(object sender, EventArgs e)
        {
            if (m_ArmRelease == null)
            {
                m_ArmRelease = new ArmRelease();
            }
            // Subscribes on every click; OnArmed removes the handler when it is called off the UI
            // thread.
            m_ArmRelease.SubscribeToComplete(OnArmed);

            m_ArmRelease.Arm(m_bn);

        }

        private void btnRelease_Click(object sender, EventArgs e)
        {
            if (m_ArmRelease == null)
            {
                m_ArmRelease = new ArmRelease();
            }
            // The handlers are attached before the command is sent, so a completion raised during
            // the call still reaches this page.
            m_ArmRelease.SubscribeToComplete(OnRelease);
            m_ArmRelease.subscribeToProgress(OnProgress);
            m_ArmRelease.subscribeToNotify(OnNotify);
            
            // The choice follows the status text last shown, not a fresh query. The screw type
            // follows the same rule, matching the button text set in OnArmed.
            if (tbStatus.Text.Contains("OPEN"))
            {
                m_ArmRelease.Close(m_bn);
            }
            else
            {
                m_ArmRelease.Open(m_bn);
            }

        }

        private void btnStatus_Click(object sender, EventArgs e)
        {
            if (m_ArmRelease == null)
            {
                m_ArmRelease = new ArmRelease();
            }
            // Handler subscribed per click; OnStatus removes it on its worker-thread path.
            m_ArmRelease.SubscribeToComplete(OnStatus);

            m_ArmRelease.Status(m_bn);

        }

        private void btnJiggle_Click(object sender, EventArgs e)
        {
            if (m_ArmRelease == null)
            {
                m_ArmRelease = new ArmRelease();
            }
            // Handler subscribed per click; OnJiggle removes it on its worker-thread path.
            m_ArmRelease.SubscribeToComplete(OnJiggle);


           m_ArmRelease.Jiggle(m_bn);

        }




        private void btnPing_Click(object sender, EventArgs e)
        {
            // Subscribed once, when the Ping is created; later clicks reuse the same object and
            // handler.
            if (m_Ping == null)
            {
                m_Ping = new Ping();
                m_Ping.SubscribeToComplete(OnPing);
            }

            m_Ping.Run(m_bn);
        }

        private void btnNoisePlot_Click(object sender, EventArgs e)
        {
            fmNoisePlot noise = new fmNoisePlot();
            noise.ShowDialog();
        }

        private void nudSoundSpeed_ValueChanged(object sender, UnitAwareControlChangeEventArgs args)
        {
            // Writes the new value back to the store, then clears UserModified so the box loses
            // its modified highlight.
            m_ns.dblSoundSpeed = nudSoundSpeed.Value;
            nudSoundSpeed.UserModified = false;
        }

        private void m_btnTrack_Click(object sender, EventArgs e)
        {
            fmTracking tracking = new fmTracking();
            tracking.ShowDialog();
        }

        private void m_btnScrewClose_Click(object sender, EventArgs e)
        {
            if (m_ArmRelease == null)
            {
                m_ArmRelease = new ArmRelease();
            }
            m_ArmRelease.SubscribeToComplete(OnRelease);
            m_ArmRelease.subscribeToProgress(OnProgress);
            m_ArmRelease.subscribeToNotify(OnNotify);
            
            // The handlers are attached whatever the mechanism type, but Close is sent only for
            // the screw type.
            if (m_bReleaseScrewType)
            {
                m_ArmRelease.Close(m_bn);
            }

        }

        #endregion
    }
}
