using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Ixmebex.DalneTo;
using Ixmebex.Helpers;
using Ixmebex.LoggerExpress;
using Ixmebex.MessageHandler;
using UnitStandIn;
using Xunit;

namespace LoggerExpress.Tests
{
    /// <summary>
    /// The program (012): the Device tab pages, the manual command window, the timeout dialog and the
    /// start-up window, each driven as fmMain joins it (fmMain itself cannot be created under Mono).
    /// </summary>
    [Collection("Command link")]
    public class ProgramTests : IDisposable
    {
        private readonly UnitRig m_Rig;
        private readonly string m_sFolder;
        private IBaseNodeStore m_ns;
        private Form m_fmHost;

        public ProgramTests()
        {
            m_Rig = new UnitRig();
            m_sFolder = Path.Combine(Path.GetTempPath(), "tprogram_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_sFolder);
            BaseNodeStore.HideMessageBoxesForTests();
        }

        public void Dispose()
        {
            if (m_fmHost != null)
            {
                m_fmHost.Close();
                m_fmHost.Dispose();
            }
            m_Rig.Dispose();
            if (m_ns != null && Directory.Exists(m_ns.getDataPath()))
            {
                Directory.Delete(m_ns.getDataPath(), true);
            }
            Directory.Delete(m_sFolder, true);
        }

        /// <summary>
        /// A job as fmMain makes and joins it: the store from Settings, the template from the NewJobWizard
        /// assembly, the command link pointed at the stand-in unit, its first node current, and the rig's
        /// link as the handlers' shared connection (InitComms).
        /// </summary>
        private IBaseNode NewJob(string sTemplate)
        {
            XmlDocument doc = new XmlDocument();
            using (Stream st = Assembly.Load("NewJobWizard").GetManifestResourceStream("NewJobWizard." + sTemplate))
            {
                doc.Load(st);
            }
            m_ns = Settings.getNodeStore();
            m_ns.ResetConfiguration(Path.Combine(m_sFolder, "Job.xml"), new JobTemplate(XmlSupport.XmlLoad(doc.DocumentElement)));
            m_ns.UpdatePaths(m_sFolder);
            m_ns.setCommandCfg(m_Rig.Config);
            IBaseNode bn = m_ns.NodeList()[0];
            m_ns.setCurrentNode(bn.Id);
            CommonHandling.SetConnection(m_Rig.Comms);
            return bn;
        }

        /// <summary>
        /// Hosts a page in a shown form, as the Device tab hosts it.
        /// </summary>
        private T Host<T>(T ctl) where T : Control
        {
            m_fmHost = new Form();
            ctl.Dock = DockStyle.Fill;
            m_fmHost.Controls.Add(ctl);
            m_fmHost.Show();
            return ctl;
        }

        private static bool Pump(Func<bool> condition, int nTimeoutMS = 8000)
        {
            return HubCommsTests.WaitFor(() => { Application.DoEvents(); return condition(); }, nTimeoutMS);
        }

        /// <summary>
        /// The lines the unit has received so far, copied under its lock.
        /// </summary>
        private string[] Received()
        {
            lock (m_Rig.Unit)
            {
                return m_Rig.Unit.m_lsReceived.ToArray();
            }
        }

        private static string[] Lines(Control ctl, string sList)
        {
            return ((ListBox)ctl.Controls.Find(sList, true)[0]).Items.Cast<string>().ToArray();
        }

        private static void Click(Control ctl, string sButton)
        {
            ((Button)ctl.Controls.Find(sButton, true)[0]).PerformClick();
        }

        [Fact]
        public void DeviceTab_TestMarksNodeTestedAndFiresCompletion()
        {
            IBaseNode bn = NewJob("Loggertpl.xml");
            ucNodeStatus uc = Host(new ucNodeStatus());
            int nComplete = 0;
            uc.RefreshPage();
            uc.SubscribeToComplete(() => nComplete++);

            uc.RunTest();

            Assert.True(Pump(() => nComplete == 1), string.Join(" | ", Lines(uc, "lbResults")));
            Assert.Contains("Test: complete", Lines(uc, "lbResults"));
            Assert.Contains(Lines(uc, "lbResults"), s => s.StartsWith("FS:"));
            Assert.NotEqual("", bn.getTest().getTime(eTimeType.eTimeTest));
        }

        [Fact]
        public void DeviceTab_ConfigureMarksNodeConfigured()
        {
            IBaseNode bn = NewJob("Loggertpl.xml");
            ucNodeStatus uc = Host(new ucNodeStatus());
            int nComplete = 0;
            uc.RefreshPage();
            uc.SubscribeToComplete(() => nComplete++);
            uc.RunTest();
            Assert.True(Pump(() => nComplete == 1));

            Click(uc, "btnConfig");

            Assert.True(Pump(() => nComplete >= 2, 15000));
            Assert.True(Lines(uc, "lbResults").Contains("Configure: complete"), string.Join(" | ", Lines(uc, "lbResults")));
            // The settings were stored in the unit, the last step of a configuration.
            Assert.EndsWith("STR;CS;MS", Received().Last());
            Assert.NotEqual("", bn.getTest().getTime(eTimeType.eTimeProgram));
        }

        [Fact]
        public void ModemPage_ReadsBufferUntilEmptyIntoDataFolder()
        {
            IBaseNode bn = NewJob("Modemtpl.xml");
            byte[] abBuffer = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            lock (m_Rig.Unit)
            {
                // A modem that is not logging, holding more than one read's worth (256 bytes).
                m_Rig.Unit.m_sLogPeriod = StandInUnit.c_sUnset;
                m_Rig.Unit.m_lsModemBuffer.Clear();
                m_Rig.Unit.m_lsModemBuffer.AddRange(abBuffer);
            }
            ucModem uc = Host(new ucModem());
            int nComplete = 0;
            uc.RefreshPage();
            uc.SubscribeToComplete(() => nComplete++);

            Click(uc, "btnReadBuffer");

            Assert.True(Pump(() => nComplete >= 2), string.Join(" | ", Lines(uc, "lbResults")));
            Assert.Equal(new[] { "Read Buffer: running", "Read Buffer: complete", "256 bytes read", "Read Buffer: complete", "44 bytes read" }, Lines(uc, "lbResults"));
            // The last read is in the newest data file.
            string sNewest = Directory.GetFiles(m_ns.getDataPath(), "Data_" + bn.getAddress() + "_*.dat").OrderBy(s => s).Last();
            Assert.Equal(abBuffer.Skip(256).ToArray(), File.ReadAllBytes(sNewest));
        }

        /// <summary>
        /// Clicks a page button and waits for the page's completion event.
        /// </summary>
        private static string[] RunButton(ucNodeStatus uc, string sButton)
        {
            int nComplete = 0;
            Action act = () => nComplete++;
            uc.SubscribeToComplete(act);
            Click(uc, sButton);
            Assert.True(Pump(() => nComplete > 0), string.Join(" | ", Lines(uc, "lbResults")));
            return Lines(uc, "lbResults");
        }

        [Fact]
        public void DeviceTab_StopStartClearAndStatusButtonsReachTheUnit()
        {
            NewJob("Loggertpl.xml");
            // The unit on the cable, as Test leaves the store for a logger.
            m_ns.setConnectedDevice(enumConnectionType.modem);
            ucNodeStatus uc = Host(new ucNodeStatus());
            uc.RefreshPage();

            Assert.Contains("Stop Logging: complete", RunButton(uc, "btnStopLog"));
            Assert.Equal(StandInUnit.c_sUnset, m_Rig.Unit.m_sLogPeriod);

            Assert.Contains("Start Logging: complete", RunButton(uc, "btnStartLog"));
            Assert.True(m_Rig.Unit.LogPeriod() > TimeSpan.Zero);

            // Status reads the unit on the cable and lists its replies.
            string[] saLines = RunButton(uc, "btnStatus");
            Assert.Contains("Status: complete", saLines);
            Assert.Contains(saLines, s => s.StartsWith("FS:1714,FL1058"));
            Assert.Contains("REL:1714,CLOSED", saLines);

            // Clear Memory empties the unit each time it is run.
            Assert.NotEmpty(m_Rig.Unit.m_lsPages);
            Assert.Contains("Clear Memory: complete", RunButton(uc, "btnClear"));
            Assert.Empty(m_Rig.Unit.m_lsPages);
            RunButton(uc, "btnClear");
            Assert.Equal(2, Received().Count(sLine => sLine == "DCMD:MCLR"));
        }

        [Fact]
        public void DeviceTab_AdvancedOpensNodeSettingsAndGetsThemFromTheUnit()
        {
            NewJob("Loggertpl.xml");
            m_ns.setConnectedDevice(enumConnectionType.modem);
            ucNodeStatus uc = Host(new ucNodeStatus());
            uc.RefreshPage();
            Form fmAdv = null;
            DateTime dtEnd = DateTime.Now.AddSeconds(8);
            Timer tm = new Timer();
            tm.Interval = 50;
            tm.Tick += (s, e) =>
            {
                // The dialog is modal: it is driven from the message loop it runs.
                if (fmAdv == null)
                {
                    fmAdv = Application.OpenForms.OfType<Ixmebex.Pages.fmAdvCfg>().FirstOrDefault();
                    if (fmAdv != null)
                    {
                        // The Acoustics tab, then Get.
                        TabControl tc = (TabControl)fmAdv.Controls.Find("tcAdvanced", true)[0];
                        tc.SelectedTab = (TabPage)fmAdv.Controls.Find("tpAcoustics", true)[0];
                        Click(fmAdv, "btnRetrieve");
                    }
                }
                if ((fmAdv != null && Received().Any(sLine => sLine.StartsWith("PORT"))) || DateTime.Now > dtEnd)
                {
                    tm.Stop();
                    if (fmAdv != null)
                        fmAdv.Close();
                }
            };
            tm.Start();

            Click(uc, "btnAdvanced");

            tm.Dispose();
            Assert.NotNull(fmAdv);
            Assert.Equal(new[] { "FS", "CS", "MS", "PORT" }, Received().Select(sLine => sLine.Split(':')[0]).ToArray());
        }

        [Fact]
        public void DeviceTab_SvpStatus()
        {
            NewJob("SVPtpl.xml");
            m_ns.setConnectedDevice(enumConnectionType.modem);
            ucNodeStatus uc = Host(new ucNodeStatus());
            uc.RefreshPage();

            string[] saLines = RunButton(uc, "btnSvp");

            Assert.Contains("SVP Status: complete", saLines);
            Assert.Contains("Memory: " + StandInUnit.c_nMemSize, saLines);
            Assert.Contains("Page: " + m_Rig.Unit.m_lsPages.Count, saLines);
        }

        [Fact]
        public void ModemPage_SendsTextAndChecksAndResetsBuffer()
        {
            NewJob("Modemtpl.xml");
            ucModem uc = Host(new ucModem());
            uc.RefreshPage();

            uc.Controls.Find("tbMessage", true)[0].Text = "HELLO";
            Assert.Contains("Send: complete", RunButton(uc, "btnSend"));
            Assert.Contains(Received(), s => s.StartsWith("MDFT:") && s.Contains("|HELLO"));

            Assert.Contains("Check Buffer: complete", RunButton(uc, "btnCheckBuffer"));
            Assert.NotEmpty(m_Rig.Unit.m_lsModemBuffer);

            RunButton(uc, "btnResetBuffer");
            Assert.Empty(m_Rig.Unit.m_lsModemBuffer);
        }

        [Fact]
        public void ManualCommands_SendsLineShowsReplyKeepsHistory()
        {
            NewJob("Loggertpl.xml");
            m_ns.setCmdHistory(new[] { "VS" });
            // As fmMain.tsmiManual_Click opens it with the job's history.
            fmManualCmd fm = new fmManualCmd(m_Rig.Comms);
            m_fmHost = fm;
            fm.setCmdList(m_ns.getCmdHistory());
            fm.setComms(m_Rig.Comms);
            fm.Show();
            Control cmbCmd = fm.Controls.Find("cmbCmd", true)[0];

            cmbCmd.Text = "FS";
            Click(fm, "btnSend");

            Assert.True(Pump(() => Lines(fm, "lbReplies").Any(s => s.StartsWith(">FS:"))), string.Join(" | ", Lines(fm, "lbReplies")));
            Assert.Equal("> FS", Lines(fm, "lbReplies")[0]);
            Assert.Equal("", cmbCmd.Text);
            Assert.Equal(new[] { "FS", "VS" }, fm.getCmdList(5));

            // A command sent again moves to the top, once; the list is cut to the job's limit.
            cmbCmd.Text = "VS";
            Click(fm, "btnSend");
            Assert.True(Pump(() => Lines(fm, "lbReplies").Any(s => s.StartsWith(">VS:"))));
            Assert.Equal(new[] { "VS" }, fm.getCmdList(1));
            m_ns.setCmdHistory(fm.getCmdList(m_ns.CmdHistoryCount));
            Assert.Equal(new[] { "VS", "FS" }, m_ns.getCmdHistory());
        }

        [Fact]
        public void TimeoutDialog_WritesJobTimeoutRetryAndDelay()
        {
            NewJob("Loggertpl.xml");
            // As fmMain.tsmiSetTimeout_Click fills the dialog from the job.
            fmTimeout fm = new fmTimeout();
            m_fmHost = fm;
            fm.m_nTimeout = 5;
            fm.m_nRetry = 2;
            fm.m_dDelay = 0.5m;
            fm.Show();

            Click(fm, "btnOK");

            Assert.Equal(DialogResult.OK, fm.DialogResult);
            m_ns.nTimeout = fm.m_nTimeout;
            m_ns.nRetry = fm.m_nRetry;
            m_ns.decCommsDelay = fm.m_dDelay;
            m_ns.SaveXml();
            // The job file read back holds the values.
            m_ns.nTimeout = 1;
            m_ns.nRetry = 0;
            m_ns.decCommsDelay = 0;
            m_ns.LoadXml(m_ns.GetFileName());
            Assert.Equal(5, m_ns.nTimeout);
            Assert.Equal(2, m_ns.nRetry);
            Assert.Equal(0.5m, m_ns.decCommsDelay);
        }

        [Fact]
        public void Startup_ClosesByItself()
        {
            fmStartup fm = new fmStartup();
            DateTime dtStart = DateTime.Now;

            Application.Run(fm);

            Assert.True(DateTime.Now - dtStart < TimeSpan.FromSeconds(5));
            Assert.True(fm.IsDisposed);
        }
    }
}
