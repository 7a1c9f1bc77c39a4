using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ixmebex.DalneTo;
using Ixmebex.LoggerExpress;
using Ixmebex.MessageHandler;
using Ixmebex.Pages;
using Ixmebex.UIControls;
using UnitStandIn;
using Xunit;
using static LoggerExpress.Tests.UnitRig;

namespace LoggerExpress.Tests
{
    /// <summary>
    /// The pages the main window hosts: Check (ucCheckCfg), Retrieve Data (ucRetrieveData) and
    /// Link (ucTcvr), each hosted in a shown form and joined as fmMain joins it, driven by their
    /// buttons against the stand-in unit on the cable.
    /// </summary>
    [Collection("Command link")]
    public class PagesTests : IDisposable
    {
        private readonly UnitRig m_Rig;
        private readonly string m_sFolder;
        private IBaseNodeStore m_ns;
        private IBaseNode m_bn;
        private Form m_fmHost;
        private Action<string> m_actDiag;

        public PagesTests()
        {
            m_Rig = new UnitRig();
            m_sFolder = TempFolder("tpages");
            BaseNodeStore.HideMessageBoxesForTests();
            NewJob();
        }

        public void Dispose()
        {
            if (m_actDiag != null)
            {
                CommonHandling.unsubscribeToDiagnostics(m_actDiag);
            }
            CloseForm(m_fmHost);
            m_Rig.Dispose();
            DeleteFolders(m_ns, m_sFolder);
        }

        private StandInUnit Unit
        {
            get { return m_Rig.Unit; }
        }

        /// <summary>
        /// A Logger job as fmMain makes and joins it (the store from Settings, the command link to
        /// the stand-in unit, the first node current, the rig's link as the handlers' connection),
        /// with the unit on the cable as the Device tab's Test leaves the store for a logger.
        /// </summary>
        private void NewJob()
        {
            m_ns = m_Rig.NewJoinedJob(m_sFolder, "Loggertpl.xml");
            m_bn = m_ns.NodeList()[0];
            m_ns.setConnectedDevice(enumConnectionType.modem);
        }

        /// <summary>
        /// Hosts a page in a shown form, as the main window's tab hosts it.
        /// </summary>
        private T Host<T>(T ctl) where T : Control
        {
            return UnitRig.Host(ctl, out m_fmHost, new Size(900, 600));
        }

        /// <summary>
        /// The Check page's report, one "name=value" per line.
        /// </summary>
        private static string[] Report(ucCheckCfg uc)
        {
            return Find<ListView>(uc, "lvInfo").Items.Cast<ListViewItem>().Select(lvi => lvi.SubItems[0].Text + "=" + lvi.SubItems[1].Text).ToArray();
        }

        /// <summary>
        /// The forms' resources hold blank placeholder icons, alike for OK and Failed, so the page's
        /// result icons are given colours here: OK (0) green, Failed (1) red.
        /// </summary>
        private static void ColourIcons(Control page)
        {
            ImageList il = (ImageList)page.GetType().GetField("ilResults", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            il.Images.Clear();
            foreach (Color c in new[] { Color.Green, Color.Red })
            {
                Bitmap bm = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bm))
                {
                    g.Clear(c);
                }
                il.Images.Add(bm);
            }
        }

        /// <summary>
        /// "OK", "Failed" or "" (hidden) for a result icon of a page whose icons ColourIcons set.
        /// </summary>
        private static string Result(Control page, string sPicture)
        {
            PictureBox pb = Find<PictureBox>(page, sPicture);
            if (!pb.Visible || pb.Image == null)
            {
                return "";
            }
            return ((Bitmap)pb.Image).GetPixel(8, 8).ToArgb() == Color.Green.ToArgb() ? "OK" : "Failed";
        }

        #region Check page

        /// <summary>
        /// The Check page as fmMain's Check tab holds it, refreshed for the current node.
        /// </summary>
        private ucCheckCfg CheckPage()
        {
            ucCheckCfg uc = Host(new ucCheckCfg());
            ColourIcons(uc);
            uc.RefreshPage();
            return uc;
        }

        /// <summary>
        /// Clicks a Check page button and waits for its result icon.
        /// </summary>
        private static string CheckResult(ucCheckCfg uc, string sButton, string sPicture)
        {
            Click(uc, sButton);
            Assert.True(Pump(() => Result(uc, sPicture) != ""), string.Join(" | ", Report(uc)));
            return Result(uc, sPicture);
        }

        [Fact]
        public void CheckPage_CheckConfiguration_ShowsUnitAndBatteryAndPasses()
        {
            // The unit as configured for the job, its battery 1 reported.
            Unit.m_dicCS = StandInUnit.Parse(m_ns.getParam(m_bn, "CS"));
            Unit.m_dicMS["TS"] = "5";
            Unit.m_dicSC["BT"] = "1";
            ucCheckCfg uc = CheckPage();

            Assert.Equal("OK", CheckResult(uc, "btnCfg", "pbCheckCfg"));

            Assert.Contains("Capacity=10.0 Ahr, 95 % remaining", Report(uc));
            Assert.True(Pump(() => Find<Control>(uc, "tbBattery").Visible));
            Assert.Equal("Full (95 %)", Find<Control>(uc, "tbBattery").Text);
            Assert.NotEqual("", m_bn.getTest().getTime(eTimeType.Checked));
        }

        [Fact]
        public void CheckPage_ChangedValueOrSilentUnit_ShownAsFailed()
        {
            // The stand-in's CS values are not the job's (TAT200 for TAT80).
            ucCheckCfg uc = CheckPage();
            Assert.Equal("Failed", CheckResult(uc, "btnCfg", "pbCheckCfg"));

            Unit.m_dicFaults["FS"] = "SILENT";
            Assert.Equal("Failed", CheckResult(uc, "btnCfg", "pbCheckCfg"));
        }

        [Fact]
        public void CheckPage_TimeAndLogging_ShowsOffsetAndPasses()
        {
            ucCheckCfg uc = CheckPage();

            Assert.Equal("OK", CheckResult(uc, "btnTime", "pbTime"));

            string[] saReport = Report(uc);
            Assert.Contains("LogPeriod=10 minutes", saReport);
            string sOffset = saReport.Single(s => s.StartsWith("Time Offset=")).Split('=')[1];
            Assert.InRange(double.Parse(sOffset.Split(' ')[0]), -5, 5);
        }

        [Fact]
        public void CheckPage_ClockOffOrNotLogging_ShownAsFailed()
        {
            ucCheckCfg uc = CheckPage();

            // A minute off fails against the default 10 s, passes against the job's MaxTimeOffset.
            Unit.m_tsClock = TimeSpan.FromMinutes(-1);
            Assert.Equal("Failed", CheckResult(uc, "btnTime", "pbTime"));
            m_ns.setHeaderParam(new BaseNodeParam("MaxTimeOffset", "120"));
            Assert.Equal("OK", CheckResult(uc, "btnTime", "pbTime"));

            Unit.m_sLogPeriod = StandInUnit.c_sUnset;
            Assert.Equal("Failed", CheckResult(uc, "btnTime", "pbTime"));
            Assert.Contains("Logging=Unit is not logging!", Report(uc));
        }

        [Fact]
        public void CheckPage_Sensors_ListedAndPassed()
        {
            ucCheckCfg uc = CheckPage();

            Assert.Equal("OK", CheckResult(uc, "btnSensors", "pbSensors"));

            Assert.Contains("(PR) Pressure=Reading:100.25 AG", Report(uc));
        }

        [Fact]
        public void CheckPage_RangeToTarget_ShownInReport()
        {
            Unit.m_nRange = 4320000;
            ucCheckCfg uc = CheckPage();
            // On the cable the page ranges to one target, the job's default one.
            Assert.Equal("1001", Find<Control>(uc, "cmbTarget").Text);

            Assert.Equal("OK", CheckResult(uc, "btnRange", "pbRange"));

            Assert.StartsWith("MR:1001", m_Rig.Received().Last());
            Assert.Contains("1001=2920.00 m", Report(uc));
        }

        [Fact]
        public void CheckPage_Baselines_NeedATransceiver_RefusedWithoutDongle()
        {
            ucCheckCfg uc = CheckPage();
            // On the cable measuring all baselines is not offered.
            Assert.False(Find<Button>(uc, "btnRangeAll").Enabled);

            // A transceiver on the link is refused by the Device tab's Test without the licence
            // dongle, so the link never becomes one, and the Check page has nothing to run on.
            Unit.m_sFlags = "0819";
            m_ns.setConnectedDevice(enumConnectionType.eConnectAmt);
            TestConnection tc = new TestConnection();
            Assert.True(RunToEnd(tc, tc.Test, 5000));
            Assert.Equal("No Dongle!", tc.m_sError);
            uc.RefreshPage();
            Assert.False(Find<Control>(uc, "gbOperations").Enabled);
        }

        #endregion

        #region Retrieve Data page

        /// <summary>
        /// The Retrieve Data page as fmMain joins it: diagnostics from the command link, refreshed
        /// for the current node.
        /// </summary>
        private ucRetrieveData RetrievePage()
        {
            ucRetrieveData uc = Host(new ucRetrieveData());
            ColourIcons(uc);
            uc.ListenForDiagnostics(m_Rig.Comms);
            uc.RefreshPage();
            return uc;
        }

        private static double Page(ucRetrieveData uc, string sBox)
        {
            return Find<NumericBox>(uc, sBox).Value;
        }

        private int UnitPages()
        {
            lock (Unit)
            {
                return Unit.m_lsPages.Count;
            }
        }

        [Fact]
        public void RetrievePage_FromAndTo_FindPagesForDates()
        {
            DateTime[] adtPages;
            lock (Unit)
            {
                adtPages = Unit.m_lsPageTimes.ToArray();
            }
            ucRetrieveData uc = RetrievePage();

            Find<DateTimePicker>(uc, "dtpFirstPage").Value = adtPages[1];
            Click(uc, "btnFirstPage");
            Assert.True(Pump(() => Page(uc, "nudFirstPage") == 2), Page(uc, "nudFirstPage").ToString());

            Find<DateTimePicker>(uc, "dtpLastPage").Value = adtPages[2];
            Click(uc, "btnLastPage");
            Assert.True(Pump(() => Page(uc, "nudLastPage") == 3), Page(uc, "nudLastPage").ToString());
            Assert.Equal("2", Find<Control>(uc, "tbPagesTotal").Text);
        }

        [Fact]
        public void RetrievePage_Bookmarks_SetPageRangeAndNode()
        {
            int nPages = UnitPages();
            ucRetrieveData uc = RetrievePage();

            Click(uc, "btnBookmarks");

            Assert.True(Pump(() => Page(uc, "nudLastPage") == nPages), Page(uc, "nudLastPage").ToString());
            Assert.Equal(1, Page(uc, "nudFirstPage"));
            Assert.Equal(nPages.ToString(), Find<Control>(uc, "tbPagesTotal").Text);
            Assert.Equal(nPages, m_bn.getTest().nLastPage);
        }

        [Fact]
        public void RetrievePage_Retrieve_WritesPagesToDataFolder()
        {
            int nPages = UnitPages();
            ucRetrieveData uc = RetrievePage();
            Click(uc, "btnBookmarks");
            Assert.True(Pump(() => Page(uc, "nudLastPage") == nPages));

            Click(uc, "btnRetrieve");

            Assert.True(Pump(() => Result(uc, "pbRetrieve") != ""));
            Assert.Equal("OK", Result(uc, "pbRetrieve"));
            for (int nPage = 1; nPage <= nPages; nPage++)
            {
                string sFile = Directory.GetFiles(m_ns.getDataPath(), string.Format("Data_{0}_{1}_*.dat", m_bn.getAddress(), nPage)).Single();
                Assert.Equal(Unit.m_lsPages[nPage - 1], File.ReadAllBytes(sFile));
            }
            Assert.NotEqual("", m_bn.getTest().getTime(eTimeType.Last));
        }

        [Fact]
        public void RetrievePage_PagesNotReplied_ShownAsFailed()
        {
            Unit.m_dicFaults["RPAG"] = "NO_REPLY";
            ucRetrieveData uc = RetrievePage();

            Click(uc, "btnRetrieve");

            Assert.True(Pump(() => Result(uc, "pbRetrieve") != ""));
            Assert.Equal("Failed", Result(uc, "pbRetrieve"));
            Assert.False(Directory.Exists(m_ns.getDataPath()) && Directory.GetFiles(m_ns.getDataPath()).Any());

            // A first page that times out on its retry too ends the range as failed.
            int nPages = UnitPages();
            Click(uc, "btnBookmarks");
            Assert.True(Pump(() => Page(uc, "nudLastPage") == nPages));
            m_ns.nRetry = 1;
            Unit.m_dicFaults["RPAG"] = "SILENT";
            Click(uc, "btnRetrieve");
            Assert.True(Pump(() => Result(uc, "pbRetrieve") != "", 20000));
            Assert.Equal("Failed", Result(uc, "pbRetrieve"));
            Assert.Equal(2, m_Rig.Received().Count(s => s == "DCMD:RPAG1," + nPages));
        }

        [Fact]
        public void RetrievePage_TelemetryScheme_NeedsATransceiver()
        {
            // The scheme is set over the acoustic link only; on the cable its group is hidden.
            ucRetrieveData uc = RetrievePage();
            Assert.False(Find<Control>(uc, "gbTelem").Visible);
            Assert.Equal("Serial connection to Transponder", Find<Control>(uc, "lblTelemSet").Text);

            // With no unit known (a transceiver refused without the dongle) only Export is left.
            m_ns.setConnectedDevice(enumConnectionType.None);
            uc.RefreshPage();
            Assert.Equal("Connected unit unknown", Find<Control>(uc, "lblTelemSet").Text);
            Assert.False(Find<Control>(uc, "btnRetrieve").Enabled);
            Assert.True(Find<Control>(uc, "btnExport").Enabled);
        }

        #endregion

        #region Link page

        /// <summary>
        /// The Link page as fmMain joins it: the command link handed over, refreshed for the
        /// current node.
        /// </summary>
        private ucTcvr LinkPage()
        {
            ucTcvr uc = Host(new ucTcvr());
            uc.m_Command = m_Rig.Comms;
            // Its Load subscribed it to the handlers' diagnostics, which outlive this test.
            m_actDiag = (Action<string>)Delegate.CreateDelegate(typeof(Action<string>), uc, "DiagnosticsHandler");
            ((IucTabPage)uc).RefreshPage();
            return uc;
        }

        private static void TypeValue(NumericBox nb, string sText)
        {
            nb.Text = sText;
            typeof(NumericBox).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(nb, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        [Fact]
        public void LinkPage_TestLink_ShowsSignalOnLights()
        {
            ucTcvr uc = LinkPage();
            DiagLights dl = Find<DiagLights>(uc, "ucBeacon");

            Click(uc, "btnTestLink");

            Assert.True(Pump(() => dl.On));
            Assert.Equal(new short[] { 12, 20, 40 }, new[] { dl.XC, dl.SNR, dl.DBV });
            Assert.StartsWith("ALS", m_Rig.Received().Last());
            Assert.NotEqual("", m_bn.getTest().getTime(eTimeType.eTestLink));
        }

        [Fact]
        public void LinkPage_PingShowsRangeAtTheSoundSpeedTyped()
        {
            Unit.m_nRange = 4320000;
            ucTcvr uc = LinkPage();
            Control tbRange = Find<Control>(uc, "tbRange");

            Click(uc, "btnPing");
            Assert.True(Pump(() => tbRange.Text != ""));
            Assert.Equal("2920.00 m", tbRange.Text);

            TypeValue(Find<NumericBox>(uc, "nudSoundSpeed"), "1500");
            Assert.Equal(1500, m_ns.dblSoundSpeed);
            Click(uc, "btnPing");
            Assert.True(Pump(() => tbRange.Text == "3000.00 m"), tbRange.Text);
        }

        [Fact]
        public void LinkPage_Track_ListsDepthAndRanges()
        {
            Unit.m_dicSens["PR"] = "610";
            Unit.m_nRange = 3320000;
            m_ns.dblSoundSpeed = 1500;
            ucTcvr uc = LinkPage();

            fmTracking fm = RunDialog<fmTracking>(uc, "m_btnTrack", f => Find<ListView>(f, "m_lvTrack").Items.Count > 0);

            ListViewItem lvi = Find<ListView>(fm, "m_lvTrack").Items.Cast<ListViewItem>().Single();
            Assert.Equal(new[] { "50 m", "2249 m", "2250 m" }, lvi.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Take(3).Select(si => si.Text).ToArray());
            Assert.Equal(new[] { "SENS", "MR" }, m_Rig.Received().Select(s => s.Split(':')[0]).ToArray());
        }

        /// <summary>
        /// A unit the Check page has identified and whose FS reported a release mechanism.
        /// </summary>
        private void Releasable()
        {
            m_bn.setUID(Unit.m_sUid);
            m_bn.setParam(new BaseNodeParam("Releasable", "RL;EN;TT;TF;RF;30;300"));
        }

        [Fact]
        public void LinkPage_ArmThenRelease_OpensTheMechanism()
        {
            Releasable();
            ucTcvr uc = LinkPage();
            Assert.True(Find<Control>(uc, "gbRelease").Visible);
            Assert.False(Find<Button>(uc, "btnRelease").Enabled);

            Click(uc, "btnArm");
            Assert.True(Pump(() => Find<Button>(uc, "btnRelease").Enabled));
            Assert.Equal("Armed", Find<Control>(uc, "btnArm").Text);
            Assert.Equal("ARMED", Unit.m_sRelease);

            Click(uc, "btnRelease");
            Assert.True(Pump(() => Find<Control>(uc, "tbAction").Text == "Complete"));
            Assert.Equal("OPEN", Unit.m_sRelease);
            Assert.Contains("OPEN", Find<Control>(uc, "tbStatus").Text);
            Assert.False(Find<Button>(uc, "btnRelease").Enabled);
            Assert.Equal(new[] { "REL:U1A2B3C,ARM", "REL:U1A2B3C,OPEN" }, m_Rig.Received());
        }

        [Fact]
        public void LinkPage_ArmWindowClosesAfter30Seconds()
        {
            Releasable();
            ucTcvr uc = LinkPage();
            Click(uc, "btnArm");
            Assert.True(Pump(() => Find<Button>(uc, "btnRelease").Enabled));

            // fmMain's one-second timer.
            for (int i = 0; i < 30; i++)
            {
                uc.UpdateTime();
            }
            Assert.True(Find<Button>(uc, "btnRelease").Enabled);
            Assert.Equal("Mechanism Armed - Command within 1 seconds", Find<Control>(uc, "lblArming").Text);
            uc.UpdateTime();
            Assert.False(Find<Button>(uc, "btnRelease").Enabled);
            Assert.Equal("Arm", Find<Control>(uc, "btnArm").Text);
        }

        [Fact]
        public void LinkPage_NoisePlot_ShowsTheUnitsSpectrum()
        {
            ucTcvr uc = LinkPage();

            fmNoisePlot fm = RunDialog<fmNoisePlot>(uc, "btnNoisePlot", f =>
            {
                Button btnPlot = f.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().Single(b => b.Text == "Plot");
                if (!m_Rig.Received().Any())
                {
                    btnPlot.PerformClick();
                }
                return f.Text != "Noise Plot";
            });

            Assert.Contains("levels 40.0 to 40.0", fm.Text);
            Assert.StartsWith("FFT", m_Rig.Received().Single());
        }

        [Fact]
        public void LinkPage_PingWithoutReply_ClearsTheRange()
        {
            Unit.m_nRange = 4320000;
            ucTcvr uc = LinkPage();
            Control tbRange = Find<Control>(uc, "tbRange");
            Click(uc, "btnPing");
            Assert.True(Pump(() => tbRange.Text == "2920.00 m"));

            Unit.m_dicFaults["MR"] = "NO_REPLY";
            Click(uc, "btnPing");

            Assert.True(Pump(() => tbRange.Text == ""));
            Assert.Equal(2, m_Rig.Received().Length);
        }

        #endregion
    }
}
