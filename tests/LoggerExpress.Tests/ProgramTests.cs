using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ixmebex.DalneTo;
using Ixmebex.LoggerExpress;
using Ixmebex.MessageHandler;
using UnitStandIn;
using Xunit;
using static LoggerExpress.Tests.UnitRig;

namespace LoggerExpress.Tests
{
    /// <summary>
    /// The program: the Device tab pages, the manual command window, the timeout dialog and the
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
            m_sFolder = TempFolder("tprogram");
            BaseNodeStore.HideMessageBoxesForTests();
        }

        public void Dispose()
        {
            CloseForm(m_fmHost);
            m_Rig.Dispose();
            DeleteFolders(m_ns, m_sFolder);
        }

        /// <summary>
        /// A job as fmMain makes and joins it: the store from Settings, the template from the NewJobWizard
        /// assembly, the command link pointed at the stand-in unit, its first node current, and the rig's
        /// link as the handlers' shared connection (InitComms).
        /// </summary>
        private IBaseNode NewJob(string sTemplate)
        {
            m_ns = m_Rig.NewJoinedJob(m_sFolder, sTemplate);
            return m_ns.NodeList()[0];
        }

        [Fact]
        public void DeviceTab_TestMarksNodeTestedAndFiresCompletion()
        {
            IBaseNode bn = NewJob("Loggertpl.xml");
            ucNodeStatus uc = Host(new ucNodeStatus(), out m_fmHost);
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
            ucNodeStatus uc = Host(new ucNodeStatus(), out m_fmHost);
            int nComplete = 0;
            uc.RefreshPage();
            uc.SubscribeToComplete(() => nComplete++);
            uc.RunTest();
            Assert.True(Pump(() => nComplete == 1));

            Click(uc, "btnConfig");

            Assert.True(Pump(() => nComplete >= 2, 15000));
            Assert.True(Lines(uc, "lbResults").Contains("Configure: complete"), string.Join(" | ", Lines(uc, "lbResults")));
            // The settings were stored in the unit, the last step of a configuration.
            Assert.EndsWith("STR;CS;MS", m_Rig.Received().Last());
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
            ucModem uc = Host(new ucModem(), out m_fmHost);
            int nComplete = 0;
            uc.RefreshPage();
            uc.SubscribeToComplete(() => nComplete++);

            Click(uc, "btnReadBuffer");

            Assert.True(Pump(() => nComplete >= 2), string.Join(" | ", Lines(uc, "lbResults")));
            Assert.Equal(new[] { "Read Buffer: running", "Read Buffer: complete", "256 bytes read", "Read Buffer: complete", "44 bytes read" }, Lines(uc, "lbResults"));
            // Each read has a data file of its own, the last read in the newest.
            string[] asFiles = Directory.GetFiles(m_ns.getDataPath(), "Data_" + bn.getAddress() + "_*.dat").OrderBy(s => s).ToArray();
            Assert.Equal(abBuffer.Length, asFiles.Sum(s => new FileInfo(s).Length));
            Assert.Equal(abBuffer.Skip(256).ToArray(), File.ReadAllBytes(asFiles.Last()));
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
            ucNodeStatus uc = Host(new ucNodeStatus(), out m_fmHost);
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
            Assert.Equal(2, m_Rig.Received().Count(sLine => sLine == "DCMD:MCLR"));
        }

        [Fact]
        public void DeviceTab_AdvancedOpensNodeSettingsAndGetsThemFromTheUnit()
        {
            NewJob("Loggertpl.xml");
            m_ns.setConnectedDevice(enumConnectionType.modem);
            ucNodeStatus uc = Host(new ucNodeStatus(), out m_fmHost);
            uc.RefreshPage();
            bool bRetrieved = false;

            // The dialog is modal: it is driven from the message loop it runs.
            RunDialog<Ixmebex.Pages.fmAdvCfg>(uc, "btnAdvanced", fmAdv =>
            {
                if (!bRetrieved)
                {
                    // The Acoustics tab, then Get.
                    Find<TabControl>(fmAdv, "tcAdvanced").SelectedTab = Find<TabPage>(fmAdv, "tpAcoustics");
                    Click(fmAdv, "btnRetrieve");
                    bRetrieved = true;
                }
                return m_Rig.Received().Any(sLine => sLine.StartsWith("PORT"));
            }, 8000);

            Assert.Equal(new[] { "FS", "CS", "MS", "PORT" }, m_Rig.Received().Select(sLine => sLine.Split(':')[0]).ToArray());
        }

        [Fact]
        public void DeviceTab_SvpStatus()
        {
            NewJob("SVPtpl.xml");
            m_ns.setConnectedDevice(enumConnectionType.modem);
            ucNodeStatus uc = Host(new ucNodeStatus(), out m_fmHost);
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
            ucModem uc = Host(new ucModem(), out m_fmHost);
            uc.RefreshPage();

            uc.Controls.Find("tbMessage", true)[0].Text = "HELLO";
            Assert.Contains("Send: complete", RunButton(uc, "btnSend"));
            Assert.Contains(m_Rig.Received(), s => s.StartsWith("MDFT:") && s.Contains("|HELLO"));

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
