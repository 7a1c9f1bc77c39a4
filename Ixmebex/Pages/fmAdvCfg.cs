/*
 * Edits one node's logging, sensor and acoustic settings. On load the form fills the acoustic
 * control from the node's stored CS and MS command strings, with the node test's TS merged into MS
 * first. Get and Set are enabled only when a device is connected, and the logging and sensors tabs
 * are kept or removed depending on the node. Set and Update Job read the acoustic control through
 * SetCfg; Update Job merges selected entries into the stored strings and saves them. OK pushes
 * logging and sensor edits into the node, so the sensors control that load creates must exist by
 * then.
 */
using System;
using System.Windows.Forms;

using Ixmebex.DalneTo;
using Ixmebex.UIControls;
using Ixmebex.Helpers;
using Ixmebex.MessageHandler;
using Ixmebex.Commands6G;

namespace Ixmebex.Pages
{
    public partial class fmAdvCfg : BaseForm
    {
        protected IBaseNode m_bn;
        protected IBaseNodeStore m_ns;
        /// <summary>
        /// Set once on load; it enables Get and Set, and decides whether Update Job demands a Set
        /// first.
        /// </summary>
        protected bool m_bConnected;
        protected string m_sUpdatedCS = "";
        protected string m_sUpdatedMS = "";
        protected string m_sUpdatedPort = "";
        /// <summary>
        /// Null until InitialiseSensorsPage runs from the Load handler; OK and the tab-change
        /// handler dereference it.
        /// </summary>
        private ISensorCfg m_ISensorCfg;

        public fmAdvCfg(IBaseNode bn)
        {
            InitializeComponent();

            // Set simple view style for acoustic control
            IConfigureAcoustic IProps = ucAcousticInitialise.Configure();
            if (IProps != null)
            {
                IProps.setSimpleView(true);
            }

            m_bn = bn;
            m_ns = BaseNodeStore.getNodeStore();
        }

        private void InitialiseSensorsPage()
        {
            // SVP jobs get their own sensor control; every other job type shares the general one.
            if (m_ns.getJobType() == "SVP")
            {
                m_ISensorCfg = new ucSensorCfgSVP();
            }
            else
            {
                m_ISensorCfg = new ucSensorCfg();
            }

            UserControl ucs = m_ISensorCfg.GetControl();
            tpSensors.Controls.Add(ucs);
            ucs.BackColor = System.Drawing.Color.Black;
            ucs.Dock = System.Windows.Forms.DockStyle.Fill;
            ucs.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            ucs.ForeColor = System.Drawing.Color.SteelBlue;
            ucs.Location = new System.Drawing.Point(3, 3);
            ucs.MinimumSize = new System.Drawing.Size(370, 173);
            ucs.Name = "m_ucSensorCfg";
            ucs.Size = new System.Drawing.Size(591, 415);
            ucs.TabIndex = 0;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Load may have removed either page, so only pages still in the tab control are
            // written back to the node.
            if (tcAdvanced.TabPages.Contains(tpLogging))
            {
                ucLogging1.UpdateNode(m_bn);
            }

            if (tcAdvanced.TabPages.Contains(tpSensors))
            {
                m_ISensorCfg.updateConfig(m_bn);
            }

            Close();
        }

        private void btnRetrieve_Click(object sender, EventArgs e)
        {
            ucAcoustic1.Timeout = 0;
            ucAcoustic1.GetCfg();
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            ucAcoustic1.Timeout = 0;
            String sCS, sMS, sPort;
            ucAcoustic1.SetCfg(true, out sCS, out sMS, out sPort);
            m_sUpdatedCS = sCS;
            m_sUpdatedMS = sMS;
            m_sUpdatedPort = sPort;
            // Keeps the node test's TS in step with the MS string that Set returned.
            UpdateTelemetryScheme(sMS);
        }

        private void fmAdvCfg_Load(object sender, EventArgs e)
        {
            ucAcoustic1.setCommand(CommonHandling.getConnection());
            ucAcoustic1.bShowPort1 = m_ns.bShowPort1;
            ucAcoustic1.TransceiverType = BaseNodeStore.getNodeStore().getEnvironment().TransceiverType;
            ucAcoustic1.IsTransceiver = false;
            ucAcoustic1.bTransceiverSupportsPV111 = m_ns.TransceiverCfg().SupportsPV111();

            ucAcoustic1.Tat = m_bn.TAT.ToString();
            ucAcoustic1.ProcessFS(m_bn.getUID(), m_bn.getAddress(), m_bn.FSresponse);
            ucAcoustic1.ProcessCS(m_ns.getParam(m_bn, "CS"));
            string sMS = m_ns.getParam(m_bn, "MS");
            // A test's TS overrides the TS entry in the stored MS string and is saved back before
            // the control shows it; for example test.nTS of 3 writes "TS3".
            INodeTest test = m_bn.getTest();
            if (test != null)
            {
                string sTS = string.Format("TS{0}", test.nTS);
                AcousticCfg.UpdateCommand(ref sMS, sTS, "TS");
                m_ns.setParam(m_bn, "MS", sMS);
            }
            ucAcoustic1.ProcessMS(sMS);
            ucAcoustic1.sAddress = m_bn.getAddress();

            // Any connection type other than NONE counts as connected.
            m_bConnected = (m_ns.getConnectedDevice() != enumConnectionType.NONE);
            btnRetrieve.Enabled = m_bConnected;
            btnSend.Enabled = m_bConnected;

            // add sensor tab page / logging tab page accordingly and then populate each page
            InitialiseSensorsPage();
            if (m_bn.isLoggingRequired())
            {
                if (!tcAdvanced.TabPages.Contains(tpLogging))
                {
                    // Logging goes first and sensors second, matching the designer order.
                    tcAdvanced.InsertPage(0, tpLogging);
                }
                ucLogging1.setConfig(m_bn);
            }
            else
            {
                if (tcAdvanced.TabPages.Contains(tpLogging)) tcAdvanced.RemovePage(tpLogging);
            }

            // SVP jobs show the sensors tab even when the node reports no sensors.
            if (m_bn.hasSensors() || m_ns.getJobType() == "SVP")
            {
                if (!tcAdvanced.TabPages.Contains(tpSensors))
                {
                    tcAdvanced.InsertPage(1, tpSensors);
                }
                m_ISensorCfg.setConfig(m_bn);
            }
            else
            {
                if (tcAdvanced.TabPages.Contains(tpSensors)) tcAdvanced.RemovePage(tpSensors);
            }

            this.Text = String.Format("Advanced Configuration - Transponder {0}", m_bn.getAddress());
        }

        private void UpdateTelemetryScheme(String sMS)
        {
            // Pulls the TS value out of the comma-separated MS string; when MS is empty, has no
            // integer TS or the node has no test, nothing changes.
            if (!String.IsNullOrEmpty(sMS))
            {
                sMS = CommonHandling.getParam(sMS, ',', "TS");
                int nTS;
                if (int.TryParse(sMS, out nTS))
                {
                    INodeTest test = m_bn.getTest();
                    if (test != null)
                    {
                        test.nTS = nTS;
                    }
                }
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // if anything showing has changed then infor user to send first
            if (ucAcoustic1.isDifferent() && m_bConnected)
            {
                MessageBox.Show("These settings should be sent to the transponder first",
                            "Advanced Acoustic Configuration", System.Windows.Forms.MessageBoxButtons.OK);
            }
            else
            {
                if (MessageBox.Show("This may change the wizard generated settings\r\nDo you want to continue?",
                        "Advanced Acoustic Configuration",
                        System.Windows.Forms.MessageBoxButtons.OKCancel,
                        System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.OK)
                {
                    // send new config to node
                    String sCS;
                    String sMS;
                    String sPort;
                    // Unlike Set, this passes false, reading the settings without the Set path.
                    ucAcoustic1.SetCfg(false, out sCS, out sMS, out sPort);

                    // sanity check to ensure have all parameters (if user hasn't opened a tab they will be blank)
                    if (String.IsNullOrEmpty(sCS))
                    {
                        sCS = ucAcoustic1.sCurrentCS;
                    }
                    if (String.IsNullOrEmpty(sMS))
                    {
                        sMS = ucAcoustic1.sCurrentMS;
                    }

                    // update xml cmd set strings with new values initially just for acoustic settings
                    String sParam;

                    if (!String.IsNullOrEmpty(sCS))
                    {
                        sParam = m_ns.getParam(m_bn, "CS");
                        sCS = AcousticCfg.stripDiag(sCS); // remove '&DAT' before update
                        sCS = AcousticCfg.stripRange(sCS); // remove '&RAN' before update
                        // When CS has TPL but no SPL, an SPL entry copied from TPL's
                        // three-character value is added right after it. For "NPL100,TPL190,LG2",
                        // TPL is at 7, the first 13 characters give "NPL100,TPL190", and the
                        // result is "NPL100,TPL190,SPL190,LG2". Fewer than three characters after
                        // TPL make Substring throw.
                        if (sCS.Contains("TPL") && !sCS.Contains("SPL"))
                        {
                            int iIndex = sCS.IndexOf("TPL");
                            sCS = string.Format("{0}{1}{2}", sCS.Substring(0, iIndex + 6), string.Format(",SPL{0}", sCS.Substring(iIndex + 3, 3)), sCS.Substring(iIndex + 6));
                        }
                        // Only the NPL, TPL, SPL, LG, BLK, RXW and TAT entries are merged into the
                        // stored CS string; other stored entries are kept as they were.
                        AcousticCfg.UpdateCommand(ref sParam, sCS, "NPL,TPL,SPL,LG,BLK,RXW,TAT");
                        m_ns.setParam(m_bn, "CS", sParam);
                    }

                    if (!String.IsNullOrEmpty(sMS))
                    {
                        sParam = m_ns.getParam(m_bn, "MS");
                        sMS = AcousticCfg.stripDiag(sMS); // remove '&DAT' before update
                        sMS = AcousticCfg.stripRange(sMS); // remove '&RAN' before update
                        sMS = AcousticCfg.stripBuffer(sMS);
                        // Only MD and TS from the control replace entries in the stored MS string.
                        AcousticCfg.UpdateCommand(ref sParam, sMS, "MD,TS");
                        m_ns.setParam(m_bn, "MS", sParam);
                        // Passes the merged stored string, so the test's TS follows what is saved.
                        UpdateTelemetryScheme(sParam);
                    }

                    // update node in xml database
                    m_ns.SaveXml(null);
                }
            }
        }

        private void tcAdvanced_SelectedIndexChanged(object sender, EventArgs e)
        {
            // when swapping to sensors
            if (m_ISensorCfg.IsActive && tcAdvanced.SelectedTab == tpSensors && tcAdvanced.TabPages.Contains(tpLogging))
            {
                m_ISensorCfg.nLogPeriod = ucLogging1.m_nLogPeriod;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Skips the logging and sensor write-back; changes already applied through Set or
            // Update Job stay in place.
            Close();
        }
    }
}
