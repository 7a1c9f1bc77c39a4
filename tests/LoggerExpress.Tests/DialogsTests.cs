using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ixmebex.Commands6G;
using Ixmebex.CommsLib6G;
using Ixmebex.DalneTo;
using Ixmebex.HubComms;
using Ixmebex.HubConfig;
using Ixmebex.HubHelper;
using Ixmebex.LoggerExpress;
using Ixmebex.MessageHandler;
using Ixmebex.NshApi;
using Ixmebex.Pages;
using UnitStandIn;
using Xunit;
using static LoggerExpress.Tests.UnitRig;

namespace LoggerExpress.Tests
{
    /// <summary>
    /// The dialogs: the Comms dialog as fmMain.tsmiComms_Click shows and
    /// applies it, the NSH hub controller behind its NSH tab (against the stand-in hub, started in-process
    /// on a free control port, which Controller.s_nControlSocket lets the program dial), and the advanced
    /// node configuration as the Device tab opens it.
    /// </summary>
    [Collection("Command link")]
    public class DialogsTests : IDisposable
    {
        private readonly string m_sFolder;
        private IBaseNodeStore m_ns;
        private StandInUnit m_Unit;
        private UnitRig m_Rig;
        private Comms6G m_Comms;
        private Form m_fm;

        public DialogsTests()
        {
            m_sFolder = TempFolder("tdialogs");
            BaseNodeStore.HideMessageBoxesForTests();
        }

        public void Dispose()
        {
            CloseForm(m_fm);
            Controller.getController().Disconnect();
            if (m_Comms != null)
            {
                m_Comms.Disconnect();
            }
            if (m_Unit != null)
            {
                m_Unit.Stop();
            }
            if (m_Rig != null)
            {
                m_Rig.Dispose();
            }
            DeleteFolders(m_ns, m_sFolder);
        }

        #region Rig

        /// <summary>
        /// A job as fmMain makes it from a NewJobWizard template; its command link is whatever the new
        /// job gets unless one is given.
        /// </summary>
        private IBaseNode NewJob(string sTemplate, IPortConfig cfg = null)
        {
            m_ns = NewMainJob(m_sFolder, sTemplate, cfg);
            return m_ns.NodeList()[0];
        }

        private sealed class Completion : IObserver<GenericMsg>
        {
            public volatile bool m_bCompleted;
            public void OnNext(GenericMsg gm) { }
            public void OnError(Exception ex) { }
            public void OnCompleted() { m_bCompleted = true; }
        }

        /// <summary>
        /// Opens the link as fmMain.InitComms opens the job's command config, and asks the unit FS.
        /// </summary>
        private void AssertJobLinkReachesUnit(StandInUnit unit)
        {
            m_Comms = new Comms6G(true, "Command", m_ns.getCommandCfg());
            m_Comms.Connect();
            Assert.True(HubCommsTests.WaitFor(() => m_Comms.getConnection().getStatus() == ConnectionStatus.Connected));
            CommandFS fs = CommandFS.getCommand("");
            Completion done = new Completion();
            fs.setSpecificHandler(g => true);
            fs.Subscribe(done);
            try
            {
                m_Comms.sendCmd(fs, 3);
                Assert.True(HubCommsTests.WaitFor(() => done.m_bCompleted), "FS did not complete");
            }
            finally
            {
                fs.clearSpecificHandler();
            }
            Assert.Equal("FS", Received(unit).Last());
            Assert.Equal(unit.m_sUid, fs.m_sUID);
        }

        /// <summary>
        /// The Comms dialog as fmMain.tsmiComms_Click fills and shows it.
        /// </summary>
        private fmComms ShowComms()
        {
            fmComms fm = new fmComms();
            m_fm = fm;
            fm.bShowNsh = true;
            fm.m_sTitle = "Connection to Device";
            fm.m_PortCfg = m_ns.getCommandCfg();
            fm.m_PortCfg.SetLogFlags(LogFlags.eLfStatus | LogFlags.eLfTimeStamp | LogFlags.eLfTx | LogFlags.eLfRx);
            fm.m_PortCfg.bLogging = true;
            fm.bEnableBaud = false;
            fm.Show();
            Application.DoEvents();
            return fm;
        }

        /// <summary>
        /// What tsmiComms_Click does with an accepted dialog: the old link is closed and the new config,
        /// as the link takes it, is stored in the job.
        /// </summary>
        private void ApplyComms(fmComms fm)
        {
            Comms6G cmd = new Comms6G(true, "Command", m_ns.getCommandCfg());
            cmd.Disconnect();
            m_ns.setCommandCfg(cmd.UpdateConfig(fm.m_NewPortCfg));
        }

        #endregion

        #region Stand-in hub

        private static readonly object s_HubLock = new object();
        private static Type s_HubProgram;
        /// <summary>The data socket the stand-in hub gives its port 2.</summary>
        private static int s_nHubPort2Data;

        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int nPort = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return nPort;
        }

        /// <summary>
        /// Starts the stand-in hub once per run, in-process on a free control port, and points the
        /// program's Controller at it (the hub's Main never returns, so it runs on a background thread).
        /// </summary>
        private static void StartHub()
        {
            lock (s_HubLock)
            {
                if (s_HubProgram != null)
                {
                    return;
                }
                int nControl = FreePort();
                s_nHubPort2Data = FreePort();
                Type t = Assembly.Load("NshHub").GetType("Program", true);
                MethodInfo miMain = t.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
                string[] asArgs = { nControl.ToString(), (s_nHubPort2Data - 2).ToString(), "4" };
                new Thread(() => miMain.Invoke(null, new object[] { asArgs })) { IsBackground = true }.Start();
                Assert.True(HubCommsTests.WaitFor(() =>
                {
                    try
                    {
                        using (new TcpClient("127.0.0.1", nControl))
                        {
                            return true;
                        }
                    }
                    catch (SocketException)
                    {
                        return false;
                    }
                }), "the stand-in hub did not start");
                Controller.s_nControlSocket = nControl;
                s_HubProgram = t;
            }
        }

        /// <summary>
        /// The power the stand-in hub holds for one of its ports.
        /// </summary>
        private static string HubPower(string sPort)
        {
            IDictionary dicPorts = (IDictionary)s_HubProgram.GetField("s_Ports", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (dicPorts)
            {
                object port = dicPorts[sPort];
                return (string)port.GetType().GetField("sPower").GetValue(port);
            }
        }

        #endregion

        #region Comms dialog

        [Fact]
        public void CommsDialog_IpTabGivesTheJobTheLinkTheProgramOpens()
        {
            NewJob("Loggertpl.xml");
            m_Unit = new StandInUnit(0);
            m_Unit.Start();
            fmComms fm = ShowComms();

            Find<TabControl>(fm, "tcConnection").SelectedTab = Find<TabPage>(fm, "tpIP");
            Find<TextBox>(fm, "tbIpAddress").Text = "127.0.0.1";
            Find<TextBox>(fm, "tbSocketId").Text = m_Unit.nPort.ToString();
            Click(fm, "btnOK");

            Assert.Equal(DialogResult.OK, fm.DialogResult);
            ApplyComms(fm);
            // The job file holds the link, and the link made from it reaches the unit.
            m_ns.SaveXml();
            m_ns.LoadXml(m_ns.GetFileName());
            INetClient nc = (INetClient)m_ns.getCommandCfg();
            Assert.Equal(IPAddress.Loopback, nc.GetIpAddress());
            Assert.Equal((uint)m_Unit.nPort, nc.GetSocketId());
            AssertJobLinkReachesUnit(m_Unit);
        }

        [Fact]
        public void CommsDialog_IpTabRefusesANameThatDoesNotResolve_EmptyIsThisMachine()
        {
            NewJob("Loggertpl.xml");
            fmComms fm = ShowComms();
            Find<TabControl>(fm, "tcConnection").SelectedTab = Find<TabPage>(fm, "tpIP");
            Find<TextBox>(fm, "tbSocketId").Text = "4001";

            Find<TextBox>(fm, "tbIpAddress").Text = "no-such-unit.invalid";
            Assert.ThrowsAny<SocketException>(() => Click(fm, "btnOK"));
            Assert.Null(fm.m_NewPortCfg);

            Find<TextBox>(fm, "tbIpAddress").Text = "";
            Click(fm, "btnOK");
            Assert.Contains(((INetClient)fm.m_NewPortCfg).GetIpAddress(), Dns.GetHostAddresses(Dns.GetHostName()));
        }

        [Fact]
        public void CommsDialog_OkWithNothingChangedIsCancel()
        {
            NetClient cfg = new NetClient();
            cfg.SetIpAddress(IPAddress.Loopback);
            cfg.SetSocketId(4001);
            NewJob("Loggertpl.xml", cfg);
            fmComms fm = ShowComms();

            // The job's network link opens on the IP tab, with its address and socket.
            Assert.Equal("tpIP", Find<TabControl>(fm, "tcConnection").SelectedTab.Name);
            Assert.Equal("4001", Find<TextBox>(fm, "tbSocketId").Text);
            Click(fm, "btnOK");

            Assert.Equal(DialogResult.Cancel, fm.DialogResult);
            Assert.Null(fm.m_NewPortCfg);
        }

        [Fact]
        public void CommsDialog_NshTabListsHubPortsAndGivesTheJobAHubPortLink()
        {
            StartHub();
            NewJob("Loggertpl.xml");
            // The unit sits behind the hub's port 2.
            m_Unit = new StandInUnit(s_nHubPort2Data);
            m_Unit.Start();
            fmComms fm = ShowComms();
            ComboBox cmbPorts = Find<ComboBox>(fm, "cmbNshPorts");

            Find<TabControl>(fm, "tcConnection").SelectedTab = Find<TabPage>(fm, "tpNSH");
            Find<TextBox>(fm, "tbNshIP").Text = "127.0.0.1";
            Click(fm, "btnRefresh");
            Assert.True(Pump(() => cmbPorts.Items.Count == 4 && cmbPorts.Enabled));
            Pump(() => false, 300);
            Assert.Equal(new[] { "Nsh1", "Nsh2", "Nsh3", "Nsh4" }, cmbPorts.Items.Cast<string>().ToArray());
            cmbPorts.SelectedItem = "Nsh2";
            Click(fm, "btnOK");

            Assert.Equal(DialogResult.OK, fm.DialogResult);
            ApplyComms(fm);
            INetClient nc = (INetClient)m_ns.getCommandCfg();
            Assert.True(nc.IsType(StreamFormat.NSH));
            Assert.Equal((uint)s_nHubPort2Data, nc.GetSocketId());
            // As fmMain.cbNshChanged: the job's socket finds its hub port, which is powered up.
            NshPort port = Controller.getController().findPort(nc.GetSocketId());
            Assert.Equal("2", port.sPort);
            Assert.True(port.setPower("48"));
            Assert.True(HubCommsTests.WaitFor(() => HubPower("2") == "48"));
            AssertJobLinkReachesUnit(m_Unit);

            // Opened again on the job's hub link, its settings taken in and nothing edited.
            fm.Dispose();
            fm = ShowComms();
            Assert.Equal("tpNSH", Find<TabControl>(fm, "tcConnection").SelectedTab.Name);
            Assert.True(Pump(() => Find<ComboBox>(fm, "cmbNshPorts").Items.Count == 4));
            ucPortConfig uc = Find<ucPortConfig>(fm, "ucPc");
            uc.CollectSettings();
            Assert.False(uc.IsChanged());
        }

        #endregion

        #region NSH hub controller

        [Fact]
        public void NshController_ListsHubPortsAndPowersOne()
        {
            StartHub();
            Controller c = Controller.getController();
            List<ConnectionStatus> lsConn = new List<ConnectionStatus>();
            int nChanged = 0;
            Action<ConnectionStatus> actConn = s => { lock (lsConn) lsConn.Add(s); };
            Action actChanged = () => Interlocked.Increment(ref nChanged);
            c.SubscribeToConnected(actConn);
            c.SubscribeToChanged(actChanged);
            try
            {
                c.Connect("127.0.0.1");

                // Connected, it asks version, time and ports: each port line is one change.
                Assert.True(HubCommsTests.WaitFor(() => nChanged == 4 && c.isTested));
                Assert.Equal(new[] { ConnectionStatus.Connecting, ConnectionStatus.Connected }, lsConn.ToArray());
                Assert.Equal("1.0.0", CmdVersion.getCommand().m_sVersion);
                Assert.Matches(@"^\d\d:\d\d:\d\d$", CmdTime.getCommand().m_sTime);
                Assert.Equal(new[] { "2", "3" }, new[] { 2, 3 }.Select(n => c.findPort((uint)(s_nHubPort2Data + 2 * (n - 2))).sPort));
                NshPort port3 = c.findPort((uint)s_nHubPort2Data + 2);
                Assert.Equal("9600,8,n,1", port3.sSettings);
                Assert.Null(c.findPort((uint)s_nHubPort2Data + 1));

                Assert.Equal("0", HubPower("3"));
                Assert.True(port3.setPower("24"));
                Assert.True(HubCommsTests.WaitFor(() => HubPower("3") == "24"));

                // Connecting again to the same hub asks again: the list is refreshed, not doubled.
                c.Connect("127.0.0.1");
                Assert.True(HubCommsTests.WaitFor(() => nChanged == 8));
                Assert.Equal(4, c.GetPorts().Length);

                // Disconnected, nothing reaches the hub and the list is empty.
                c.Disconnect();
                Assert.Equal(ConnectionStatus.eConnNone, lsConn.Last());
                Assert.False(port3.setPower("0"));
                Assert.Empty(c.GetPorts());
                Thread.Sleep(200);
                Assert.Equal("24", HubPower("3"));

                // An address that is not one fails at once.
                c.Connect("hub");
                Assert.Equal(ConnectionStatus.connFailed, lsConn.Last());
                Assert.False(c.isConnected);
            }
            finally
            {
                c.UnsubscribeToConnected(actConn);
                c.UnsubscribeToChanged(actChanged);
            }
        }

        #endregion

        #region Advanced node configuration

        /// <summary>
        /// The job's node on the cable to the stand-in unit, and the advanced dialog the Device tab's
        /// Advanced... button opens for it.
        /// </summary>
        private fmAdvCfg ShowAdvanced(out IBaseNode bn, enumConnectionType eDevice = enumConnectionType.modem, int nBeacons = 1)
        {
            m_Rig = new UnitRig();
            m_ns = m_Rig.NewJoinedJob(m_sFolder, "Loggertpl.xml");
            if (nBeacons > 1)
            {
                // The job made again as the wizard's beacon count (ucJobDetails) sets the template.
                JobTemplate tpl = Template("Loggertpl.xml");
                tpl.Job.UpdateBeaconCount(nBeacons);
                m_ns.ResetConfiguration(m_ns.GetFileName(), tpl);
                m_ns.UpdatePaths(m_sFolder);
                m_ns.setCommandCfg(m_Rig.Config);
            }
            bn = m_ns.NodeList()[0];
            m_ns.setConnectedDevice(eDevice);
            // Set sends nothing while a command is busy: a command an earlier test sent with no
            // timeout armed, whose reply never came, is still current in this process.
            GenericMsg gmStuck = GenericMsg.isBusy();
            if (gmStuck != null)
            {
                gmStuck.StopTimer();
            }
            fmAdvCfg fm = new fmAdvCfg(bn);
            m_fm = fm;
            fm.Show();
            Application.DoEvents();
            return fm;
        }

        /// <summary>
        /// Runs act, answering each message box it shows (a modal form under Mono) with the button
        /// sAnswer; gives back the buttons each box offered, joined.
        /// </summary>
        private static List<string> AnswerBoxes(Action act, string sAnswer)
        {
            List<string> lsBoxes = new List<string>();
            using (System.Windows.Forms.Timer tm = new System.Windows.Forms.Timer())
            {
                tm.Interval = 50;
                tm.Tick += (s, e) =>
                {
                    Form fmBox = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.GetType().Name == "MessageBoxForm");
                    if (fmBox != null)
                    {
                        Button[] abtn = fmBox.Controls.OfType<Button>().ToArray();
                        lsBoxes.Add(string.Join(",", abtn.Select(b => b.Text).OrderBy(t => t)));
                        abtn.First(b => b.Text == sAnswer).PerformClick();
                    }
                };
                tm.Start();
                act();
            }
            return lsBoxes;
        }

        [Fact]
        public void AdvancedConfig_SetSendsTheChangedValuesThenUpdateJobStoresThem()
        {
            IBaseNode bn;
            fmAdvCfg fm = ShowAdvanced(out bn);
            string sJobCS = m_ns.getParam(bn, "CS");
            string sJobMS = m_ns.getParam(bn, "MS");
            Find<TabControl>(fm, "tcAdvanced").SelectedTab = Find<TabPage>(fm, "tpAcoustics");
            Find<ComboBox>(fm, "cbBlockDelay").Text = "150";
            Find<ComboBox>(fm, "cbDataDelay").Text = "128";

            // Edits not yet sent to the unit are not taken into the job.
            Assert.Equal(new[] { "OK" }, AnswerBoxes(() => Click(fm, "btnUpdate"), "OK"));
            Assert.Equal(sJobCS, m_ns.getParam(bn, "CS"));

            // Set sends each group's changed values only; MS waits for the unit's CS reply.
            Click(fm, "btnSend");
            Assert.True(Pump(() => m_Rig.Received().Length == 2));
            Assert.Equal(new[] { "CS:BLK150", "MS:DD128" }, m_Rig.Received());
            Assert.Equal("150", m_Rig.Unit.m_dicCS["BLK"]);
            Assert.Equal("128", m_Rig.Unit.m_dicMS["DD"]);

            // Sent, Update Job asks once more and takes the unit's acoustic values into the job: each
            // one the page shows, as the page reads it back (telemetry power from SPL before TPL).
            Assert.True(Pump(() => !((ucAcoustic)Find<Control>(fm, "ucAcoustic1")).isDifferent()));
            Assert.Equal(new[] { "Cancel,OK" }, AnswerBoxes(() => Click(fm, "btnUpdate"), "OK"));
            Dictionary<string, string> dicJob = m_ns.getParam(bn, "CS").Split(',').ToDictionary(sItem => sItem.Substring(0, sItem.IndexOfAny("0123456789".ToCharArray())), sItem => sItem);
            foreach (string sName in new[] { "TAT", "BLK", "RXW", "LG", "NPL", "TPL", "SPL" })
            {
                Assert.Equal(sName + m_Rig.Unit.m_dicCS[sName], dicJob[sName]);
            }
            // Of MS only the modem delay and telemetry scheme belong to the job.
            Assert.Equal(sJobMS, m_ns.getParam(bn, "MS"));
        }

        [Fact]
        public void AdvancedConfig_OkStoresTheLoggingAndSensorTabsInTheNode()
        {
            IBaseNode bn;
            fmAdvCfg fm = ShowAdvanced(out bn);
            TabControl tc = Find<TabControl>(fm, "tcAdvanced");
            tc.SelectedTab = Find<TabPage>(fm, "tpLogging");
            // The first box of the Logging tab is the log period in minutes.
            Find<Control>(fm, "ucLogging1").Controls[0].Controls.OfType<NumericUpDown>().First().Value = 60;
            tc.SelectedTab = Find<TabPage>(fm, "tpSensors");
            ListViewItem lviTemp = Find<ListView>(fm, "lvSensors").Items.Cast<ListViewItem>().Single(lvi => lvi.Text == "Temperature");
            Assert.True(lviTemp.Checked);
            lviTemp.Checked = false;

            Click(fm, "btnOk");

            Assert.True(fm.IsDisposed);
            Assert.Equal("60", bn.FindParam(BaseNode.s_ParamLogPeriod));
            Assert.False(bn.getSensors().Single(sc => sc.m_sSensorName == "Temperature").m_bEnabled);
            Assert.True(bn.getSensors().Single(sc => sc.m_sSensorName == "Battery").m_bEnabled);

            // A node without a log period (no Logging tab) or with a zero one (the box's minimum of
            // 1 minute shows) still configures after OK: SLOG starts logging at a period above zero.
            foreach (string sPeriod in new[] { "", "0" })
            {
                m_ns.setParam(bn, BaseNode.s_ParamLogPeriod, sPeriod);
                m_fm = fm = new fmAdvCfg(bn);
                fm.Show();
                Application.DoEvents();
                Click(fm, "btnOk");
                lock (m_Rig.Unit)
                {
                    m_Rig.Unit.m_lsReceived.Clear();
                }
                SetConfig setCfg = new SetConfig(bn.getAddress());
                Assert.True(RunToEnd(setCfg, () => setCfg.Run(bn, true)), "Configure did not complete with LogPeriod '" + sPeriod + "'");
                Assert.Equal("", setCfg.m_sError);
                Assert.Contains(m_Rig.Received(), sLine => sLine.StartsWith("DCMD:SLOG"));
                Assert.Equal(TimeSpan.FromMinutes(sPeriod == "" ? 3 * 60 : 1), m_Rig.Unit.LogPeriod());
            }
        }

        [Fact]
        public void AdvancedConfig_SensorsConfigureSetsTheNodesBaselineRanges()
        {
            IBaseNode bn;
            fmAdvCfg fm = ShowAdvanced(out bn, enumConnectionType.modem, 3);
            string sBaseline = m_ns.getParam(bn, "Baseline");
            // Node 1 ranges to the other two beacons (CIS 1: 1802, 1803).
            Assert.EndsWith(",2,1802,1803", sBaseline);
            Find<TabControl>(fm, "tcAdvanced").SelectedTab = Find<TabPage>(fm, "tpSensors");
            Find<ListView>(fm, "lvSensors").Items.Cast<ListViewItem>().Single(lvi => lvi.Text == "Baselines").Selected = true;

            // Configure opens the ranges of this node; beacon 3 is taken off, then OK.
            RunDialog<fmRangesCfg>(fm, "btnCfgSensor", fmRanges =>
            {
                Click(fmRanges, "btn2");
                Click(fmRanges, "btnOk");
                return true;
            });
            Click(fm, "btnOk");

            Assert.True(fm.IsDisposed);
            Assert.Equal(sBaseline.Replace(",2,1802,1803", ",1,1802"), m_ns.getParam(bn, "Baseline"));
        }

        [Fact]
        public void AdvancedConfig_WithoutAUnitOnlyTheJobIsUpdated()
        {
            IBaseNode bn;
            fmAdvCfg fm = ShowAdvanced(out bn, enumConnectionType.NONE);
            Find<TabControl>(fm, "tcAdvanced").SelectedTab = Find<TabPage>(fm, "tpAcoustics");
            Find<ComboBox>(fm, "cbBlockDelay").Text = "150";

            // Get and Set need a unit: without one they are off and send nothing.
            Assert.False(Find<Button>(fm, "btnRetrieve").Enabled);
            Assert.False(Find<Button>(fm, "btnSend").Enabled);
            Click(fm, "btnSend");
            Pump(() => false, 300);
            Assert.Empty(m_Rig.Received());

            // Update Job takes the edit at once, as there is no unit to send it to first.
            Assert.Equal(new[] { "Cancel,OK" }, AnswerBoxes(() => Click(fm, "btnUpdate"), "OK"));
            Assert.Contains("BLK150", m_ns.getParam(bn, "CS").Split(','));
            Assert.Equal("100", m_Rig.Unit.m_dicCS["BLK"]);
            Assert.Empty(m_Rig.Received());
        }

        #endregion
    }
}
