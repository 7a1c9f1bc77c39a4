using System;
using System.IO;
using System.Linq;
using Ixmebex.BaseWand;
using Ixmebex.Commands6G;
using Ixmebex.DalneTo;
using Ixmebex.MessageHandler;
using UnitStandIn;
using Xunit;
using static LoggerExpress.Tests.UnitRig;

namespace LoggerExpress.Tests
{
    /// <summary>
    /// The iWand settings and clock (001 logicWandCfg) against the stand-in unit made an iWand (IWAND in
    /// its FS transducer list, FL0088: modem, no authentication needed). logicWandCfg works on the
    /// TestConnection that identified the unit, as it takes one; no page in the build hosts it.
    /// </summary>
    [Collection("Command link")]
    public class WandTests : IDisposable
    {
        private readonly UnitRig m_Rig;
        private readonly string m_sFolder;
        private readonly IBaseNodeStore m_ns;

        public WandTests()
        {
            m_Rig = new UnitRig();
            m_sFolder = TempFolder("twand");
            BaseNodeStore.HideMessageBoxesForTests();
            JobTemplate tpl = Template("Loggertpl.xml");
            tpl.Job.Apply("WandJob", "", m_sFolder);
            m_ns = BaseNodeStore.getNodeStore();
            // The finaliser saves the job and writes the registry, which brings Mono down at exit.
            GC.SuppressFinalize(m_ns);
            m_ns.ResetConfiguration(Path.Combine(m_sFolder, "WandJob.xml"), tpl);
            CommonHandling.SetConnection(m_Rig.Comms);
            CommonHandling.setProgress((s, gm) => { }, s => { });
            Unit.m_sFlags = "0088";
            Unit.m_sTdr = "IWAND;MF;STD;166-208";
        }

        public void Dispose()
        {
            CommonHandling.setProgress(null, null);
            m_Rig.Dispose();
            DeleteFolders(m_ns, m_sFolder);
        }

        private StandInUnit Unit
        {
            get { return m_Rig.Unit; }
        }

        /// <summary>
        /// The unit tested and identified as an iWand; the wand logic on that test, counting its refreshes.
        /// </summary>
        private logicWandCfg TestedWand(out Func<int> fRefreshes)
        {
            TestConnection tc = new TestConnection();
            Assert.True(RunToEnd(tc, tc.Test));
            Assert.Equal("", tc.m_sError);
            Assert.True(tc.isIWand);
            Assert.Equal(enumConnectionType.iWand, m_ns.getConnectedDevice());
            // The test reads the wand's settings and clock before its configuration.
            Assert.Equal(new[] { "FS", "SID", "WAND", "GWT", "CS", "MS", "DB", "DIAG" }, m_Rig.Received().Select(s => s.Split(':')[0]).ToArray());
            lock (Unit)
            {
                Unit.m_lsReceived.Clear();
            }
            logicWandCfg wc = new logicWandCfg(tc);
            int nRefreshes = 0;
            wc.SubscribeToRefresh(() => nRefreshes++);
            fRefreshes = () => nRefreshes;
            return wc;
        }

        [Fact]
        public void SetProperties_SendsSchemeAndBands_StoresTheUnitsEcho()
        {
            Unit.m_sWand = "LMF0,MF1,HMF1,WBV20,WB2P0,WBV10,CSCH3,SL0,GP0,SO0,KP0,IW1,OT0,BL3";
            Func<int> fRefreshes;
            logicWandCfg wc = TestedWand(out fRefreshes);
            Assert.Equal(WandFlags.eMF | WandFlags.eHMF, wc.fWand);
            Assert.Equal(WandColourScheme.eHighOrange, wc.wandColours);

            wc.SetProperties(WandFlags.eLMF | WandFlags.eWBV1, 2);
            Assert.True(HubCommsTests.WaitFor(() => fRefreshes() == 1));
            Assert.Equal(new[] { "WAND:LMF1,MF0,HMF0,WBV20,WB2P0,WBV11,CSCH2", "SC:U1A2B3C,STR;CS;MS", "GWT" }, m_Rig.Received());
            Assert.StartsWith("LMF1,MF0,HMF0,WBV20,WB2P0,WBV11,CSCH2,", Unit.m_sWand);
            Assert.Equal(WandFlags.eLMF | WandFlags.eWBV1, wc.fWand);
            Assert.Equal(WandColourScheme.eHighGreen, wc.wandColours);
            Assert.Equal("High Intensity Green", wc.getSchemeRange()[wc.colourIndex]);
            Assert.Equal("Time:", wc.statusLabel);

            // An index past the scheme list sends the default scheme.
            wc.SetProperties(WandFlags.eMF, 7);
            Assert.True(HubCommsTests.WaitFor(() => fRefreshes() == 2));
            Assert.StartsWith("LMF0,MF1,HMF0,WBV20,WB2P0,WBV10,CSCH0,", Unit.m_sWand);
            Assert.Equal(WandColourScheme.eDefault, wc.wandColours);
        }

        [Fact]
        public void GetTimeThenSetTime_ReadsOffsetAndSetsTheWandClock()
        {
            Unit.m_tsClock = TimeSpan.FromHours(-2);
            Func<int> fRefreshes;
            logicWandCfg wc = TestedWand(out fRefreshes);

            wc.GetTime();
            Assert.True(HubCommsTests.WaitFor(() => fRefreshes() == 1));
            Assert.StartsWith("02:00:0", wc.offsetText);
            Assert.Equal("0", wc.gpsStatusText);

            wc.setTime();
            Assert.True(HubCommsTests.WaitFor(() => fRefreshes() == 2));
            Assert.Equal(new[] { "GWT", "TIME", "GWT" }, m_Rig.Received().Select(s => s.Split(':')[0]).ToArray());
            Assert.InRange(Unit.m_tsClock.TotalSeconds, -5, 5);
            Assert.StartsWith("0 minutes, ", wc.offsetText);

            // A wand clock ahead of UTC shows a negative offset.
            Unit.m_tsClock = TimeSpan.FromHours(2);
            wc.GetTime();
            Assert.True(HubCommsTests.WaitFor(() => fRefreshes() == 3));
            Assert.StartsWith("-01:59:5", wc.offsetText);
        }
    }
}
