using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixmebex.Commands6G;
using Ixmebex.DalneTo;
using Ixmebex.MessageHandler;
using UnitStandIn;
using Xunit;
using static LoggerExpress.Tests.UnitRig;

namespace LoggerExpress.Tests
{
    /// <summary>
    /// The message handlers against the stand-in unit: a job from the program's own Logger
    /// template, the rig's Comms6G as the handlers' shared connection, as fmMain joins them.
    /// They share the node store and the handlers' static link, so they run in the serial
    /// "Command link" collection.
    /// </summary>
    [Collection("Command link")]
    public class HandlersTests : IDisposable
    {
        private readonly UnitRig m_Rig;
        private readonly string m_sFolder;
        /// <summary>
        /// Final texts the handlers report through the second progress callback; it is written and
        /// read under a lock, since the abort test polls it while the handler finishes.
        /// </summary>
        private readonly List<string> m_lsDone = new List<string>();
        /// <summary>
        /// Reassigned whenever NewJob runs, so Dispose deletes the folders of the last job a test
        /// made.
        /// </summary>
        private IBaseNodeStore m_ns;
        private IBaseNode m_bn;

        /// <summary>
        /// The temp folder has to exist before NewJob applies the template into it, and the
        /// connection has to be set before any handler sends.
        /// </summary>
        public HandlersTests()
        {
            m_Rig = new UnitRig();
            m_sFolder = TempFolder("thandlers");
            BaseNodeStore.HideMessageBoxesForTests();
            m_bn = NewJob("Loggertpl.xml");
            // The handlers take their link from this static setting rather than from the test, so
            // it must be set again for each rig.
            CommonHandling.SetConnection(m_Rig.Comms);
            // The per-message progress callback is ignored; only the end-of-command text is kept,
            // for the abort test.
            CommonHandling.setProgress((s, gm) => { }, s => { lock (m_lsDone) { m_lsDone.Add(s); } });
        }

        public void Dispose()
        {
            // Clears the static callbacks first, so handlers run by later tests no longer report
            // into this instance's list.
            CommonHandling.setProgress(null, null);
            m_Rig.Dispose();
            DeleteFolders(m_ns, m_sFolder);
        }

        /// <summary>
        /// A job as the wizard and fmMain.CreateJob make it: the template from the NewJobWizard
        /// assembly in a temp folder, its node added by ResetConfiguration; the unit connected on
        /// the cable.
        /// </summary>
        private IBaseNode NewJob(string sTemplate)
        {
            JobTemplate tpl = Template(sTemplate);
            // Apply names the job HandlersJob in the temp folder; the store file below must carry
            // the same name.
            tpl.Job.Apply("HandlersJob", "", m_sFolder);
            m_ns = BaseNodeStore.getNodeStore();
            // ResetConfiguration builds the store from the template, and its first node is the
            // logger these tests drive.
            m_ns.ResetConfiguration(Path.Combine(m_sFolder, "HandlersJob.xml"), tpl);
            // The unit on the cable, as TestConnection leaves the store for a logger.
            m_ns.setConnectedDevice(enumConnectionType.modem);
            return m_ns.NodeList()[0];
        }

        private StandInUnit Unit
        {
            get { return m_Rig.Unit; }
        }

        [Fact]
        public void TestConnection_IdentifiesLoggerAndReadsStatus()
        {
            TestConnection tc = new TestConnection();
            Assert.True(RunToEnd(tc, tc.Test));
            Assert.Equal("", tc.m_sError);
            Assert.True(tc.isTransponder);
            Assert.Equal(enumConnectionType.modem, m_ns.getConnectedDevice());
            // For a logger the handler sends exactly these three lines: FS identifies the unit,
            // and the UID comes from its reply.
            Assert.Equal(new[] { "FS", "dascal:OFF", "DCMD:STAT" }, m_Rig.Received());
            Assert.Equal("1A2B3C", tc.m_sUid);
        }

        [Fact]
        public void SetConfig_ConfiguresUnitFromJobAndStores()
        {
            SetConfig sc = new SetConfig(m_bn.getAddress());
            Assert.True(RunToEnd(sc, () => sc.Run(m_bn, true)));
            Assert.Equal("", sc.m_sError);
            Assert.True(sc.isCompleted);
            // Each CS name/value pair in the job must now be on the unit, so the unit was
            // configured from the job and not from defaults.
            Assert.All(StandInUnit.Parse(m_ns.getParam(m_bn, "CS")), kv => Assert.Equal(kv.Value, Unit.m_dicCS[kv.Key]));
            Assert.Equal("5", Unit.m_dicMS["TS"]);
            Assert.Equal(m_bn.getAddress(), Unit.m_sAddress);
            Assert.Equal("1A2B3C", m_bn.getUID());
            Assert.Equal(TimeSpan.FromMinutes(30), Unit.LogPeriod());
            // The last line stores the settings on the unit; it carries the UID read back from the
            // unit, which is also copied into the node.
            Assert.Equal("SC:U1A2B3C,STR;CS;MS", m_Rig.Received().Last());
        }

        [Fact]
        public void Acquire_ReadsFullStatus()
        {
            Acquire acq = new Acquire();
            Assert.True(RunToEnd(acq, () => acq.Run(null)));
            // Only the command word before ':' is compared, so arguments do not matter here, but
            // the order of all ten commands does.
            Assert.Equal(new[] { "FS", "VS", "CS", "MS", "TIME", "SC", "US", "REL", "FVI", "CKHW" }, m_Rig.Received().Select(s => s.Split(':')[0]).ToArray());
            List<string> lsResp = acq.getResponses();
            Assert.Contains(lsResp, s => s.StartsWith("US:") && s.Contains(Unit.m_sUS));
            Assert.Contains(lsResp, s => s.StartsWith("REL:") && s.Contains("CLOSED"));
            Assert.Equal("CKHW:OK", lsResp.Last());
        }

        [Fact]
        public void MemoryClear_EmptiesTheUnitsPages()
        {
            // Precondition: the unit starts with pages, otherwise an empty list after the clear
            // would prove nothing.
            Assert.NotEmpty(Unit.m_lsPages);
            MemoryClear mc = new MemoryClear();
            Assert.True(RunToEnd(mc, () => mc.Run(m_bn)));
            Assert.True(mc.m_bComplete);
            // PERM precedes MCLR, and the trailing STAT reads memory use back, which is where
            // m_sMemUsed "0" comes from.
            Assert.Equal(new[] { "DCMD:PERM", "DCMD:MCLR", "DCMD:STAT" }, m_Rig.Received());
            Assert.Empty(Unit.m_lsPages);
            Assert.Equal("0", mc.m_sMemUsed);
        }

        [Fact]
        public void StopLogging_ThenStartLogging_SwitchesTheUnit()
        {
            StopLogging sl = new StopLogging();
            Assert.True(RunToEnd(sl, () => sl.Run(m_bn)));
            Assert.Equal("", sl.m_sError);
            // Stopping sets the unit's log period to zero; the 30 minutes below come back from the
            // job.
            Assert.Equal(TimeSpan.Zero, Unit.LogPeriod());

            SetConfig sc = new SetConfig(m_bn.getAddress());
            bool bStarted = false;
            sc.SubscribeToLoggingStarted(() => bStarted = true);
            // StartLogging reports through an event rather than the RunToEnd path, so the test
            // polls the flag that the subscription sets.
            sc.StartLogging(m_bn);
            Assert.True(HubCommsTests.WaitFor(() => bStarted));
            Assert.StartsWith("DCMD:SLOG", m_Rig.Received().Last());
            Assert.Equal(TimeSpan.FromMinutes(30), Unit.LogPeriod());
            Assert.False(sc.m_bLoggingOff);
        }

        [Fact]
        public void SvpJob_StopLoggingAndStatus()
        {
            // Replaces the logger job with an SVP job for this test; the unit's SVP state 2 must
            // drop to 0 when logging stops.
            m_bn = NewJob("SVPtpl.xml");
            Unit.m_nSvpState = 2;
            StopLogging sl = new StopLogging();
            Assert.True(RunToEnd(sl, () => sl.Run(m_bn)));
            Assert.Equal("", sl.m_sError);
            Assert.True(sl.m_bLoggingOff);
            Assert.Equal(0, Unit.m_nSvpState);

            SvpStatus ss = new SvpStatus();
            Assert.True(RunToEnd(ss, () => ss.Run(m_bn)));
            // Received keeps everything sent during the test: STOP comes from StopLogging and
            // STATUS from SvpStatus.
            Assert.Equal(new[] { "DCMD:SVPC,STOP", "DCMD:SVPC,STATUS" }, m_Rig.Received());
            Assert.Equal("2048", ss.m_sMemSize);
            Assert.Equal(Unit.m_lsPages.Count.ToString(), ss.m_sPage);
        }

        [Fact]
        public void GetBuffer_SavesModemBuffer_AndSendModemDataReachesUnit()
        {
            // The saved file must equal the first 256 bytes of the unit's modem buffer, byte for
            // byte.
            byte[] abExpected = Unit.m_lsModemBuffer.Take(256).ToArray();
            GetBuffer gb = new GetBuffer();
            Assert.True(RunToEnd(gb, () => gb.Run(m_bn, true)));
            Assert.False(gb.m_bFailed);
            string sFile = Directory.GetFiles(m_ns.getDataPath(), "Data_2010_*.dat").Single();
            Assert.Equal(abExpected, File.ReadAllBytes(sFile));
            Assert.True(gb.m_bMoreData);

            SendModemData smd = new SendModemData();
            Assert.True(RunToEnd(smd, () => smd.Run(m_bn, "HELLO")));
            // The payload follows the '|' in the MDFT line the handler builds for the node.
            Assert.StartsWith("MDFT:2010;W1,RS3|HELLO", m_Rig.Received().Last());
            Assert.False(smd.m_bFailed);
        }

        [Fact]
        public void CheckConfig_PassesConfiguredUnit_FlagsChangedValue()
        {
            // The unit as configured for the job.
            Unit.m_dicCS = StandInUnit.Parse(m_ns.getParam(m_bn, "CS"));
            Unit.m_dicMS["TS"] = "5";
            // A check on a value that is not a number compares the text, the found value first.
            Unit.m_dicMS["MV"] = "1.2.3";
            // Adds a check MV>1.2.0 to the job's MS; "1.2.3" is not a number, so it is compared as
            // text, and "1.2.3" sorts after "1.2.0", so the check passes.
            m_ns.setParam(m_bn, "MS", m_ns.getParam(m_bn, "MS") + ",MV>1.2.0");
            CheckConfig cc = new CheckConfig();
            Assert.True(RunToEnd(cc, () => cc.Run(m_bn)));
            Assert.False(cc.hasFailed, cc.m_sError);
            Assert.True(cc.m_bConfigComplete);
            // TrimEnd drops the bare ':' that some requests carry, so only the order FS, CS, VS,
            // MS is compared.
            Assert.Equal(new[] { "FS", "CS", "VS", "MS" }, m_Rig.Received().Select(s => s.TrimEnd(':')).ToArray());

            // The job holds TAT80, so a unit value of 200 fails the check, and the error names the
            // job's entry.
            Unit.m_dicCS["TAT"] = "200";
            cc = new CheckConfig();
            Assert.True(RunToEnd(cc, () => cc.Run(m_bn)));
            Assert.True(cc.hasFailed);
            Assert.Contains("TAT80", cc.m_sError);
        }

        [Fact]
        public void CheckConfig_TimeSensorsBaselinesAndRange()
        {
            // The listeners ucCheckCfg sets, one per check.
            CheckConfig cc = new CheckConfig();
            // Each check calls only its own listener, so waiting for nDone to reach 1, 2, 3 and 4
            // in turn makes each check finish before the next one starts.
            int nDone = 0;
            cc.setStatComplete(() => nDone++);
            cc.setSensorComplete(() => nDone++);
            cc.setBaselineComplete(() => nDone++);
            cc.setRangeComplete(() => nDone++);
            cc.CheckTime(m_bn);
            Assert.True(HubCommsTests.WaitFor(() => nDone == 1));
            Assert.Equal("", cc.m_sError);
            Assert.False(cc.m_bLoggingOff);

            cc.CheckSensors(m_bn);
            Assert.True(HubCommsTests.WaitFor(() => nDone == 2));
            Assert.Contains("PR100.25", cc.SensorList);

            cc.CheckBaselines(m_bn);
            Assert.True(HubCommsTests.WaitFor(() => nDone == 3));
            Assert.Contains("DIAG1", cc.m_sRangesList);

            cc.CheckRange(m_bn, "1714");
            Assert.True(HubCommsTests.WaitFor(() => nDone == 4));
            Assert.Equal("", cc.m_sError);
            // The SI line is reduced to its command word because its argument varies; the MR line
            // ranges to the given address 1714.
            Assert.Equal(new[] { "TIME:", "DCMD:STAT", "SENS:", "SI", "MR:1714;W1" }, m_Rig.Received().Select(s => s.StartsWith("SI:") ? "SI" : s).ToArray());
        }

        [Fact]
        public void FindPage_GetBookmark_RetrievePages_WritePagesToDataFolder()
        {
            FindPage fp = new FindPage();
            // Asked for the current time, both first and last page are the unit's newest page,
            // whose number equals its page count.
            Assert.True(RunToEnd(fp, () => fp.Run(m_bn, DateTime.UtcNow)));
            Assert.Equal(Unit.m_lsPages.Count.ToString(), fp.m_sLastPage);
            Assert.Equal(Unit.m_lsPages.Count.ToString(), fp.m_sFirstPage);

            GetBookmark gb = new GetBookmark();
            Assert.True(RunToEnd(gb, () => gb.Run(m_bn)));
            Assert.Equal("1", gb.m_sBookmark1);
            Assert.Equal("1", gb.m_sBookmark2);
            Assert.Equal(Unit.m_lsPages.Count.ToString(), gb.m_sBookmark3);

            RetrievePages rp = new RetrievePages();
            // Pages 1 to 2 are fetched with one RPAG line, and each one goes to its own file named
            // with the page number.
            Assert.True(RunToEnd(rp, () => rp.Run(m_bn, 1, 2)));
            Assert.False(rp.m_bFailed);
            for (int nPage = 1; nPage <= 2; nPage++)
            {
                string sFile = Directory.GetFiles(m_ns.getDataPath(), string.Format("Data_2010_{0}_*.dat", nPage)).Single();
                // File page n must match the unit's list entry n-1, since the list is zero-based
                // and page numbers start at 1.
                Assert.Equal(Unit.m_lsPages[nPage - 1], File.ReadAllBytes(sFile));
            }
            Assert.Equal("DCMD:RPAG1,2", m_Rig.Received().Last());
        }

        [Fact]
        public void SetTelemetry_SetsSchemeOnUnitAndNode()
        {
            SetTelemetry st = new SetTelemetry();
            // Scheme 4 has to reach both the unit's MS TS value and the node's test settings.
            Assert.True(RunToEnd(st, () => st.Run(m_bn, 4)));
            Assert.True(st.m_bSetOk);
            Assert.Equal("4", Unit.m_dicMS["TS"]);
            Assert.Equal(4, m_bn.getTest().nTS);
        }

        [Fact]
        public void TestLink_Ping_Release_NoisePlot()
        {
            TestLink tl = new TestLink();
            Assert.True(RunToEnd(tl, () => tl.Run(m_bn)));
            Assert.Equal(new short[] { 12, 20, 40 }, new[] { tl.m_nXc, tl.m_nSnr, tl.m_nDbv });

            Ping ping = new Ping();
            Assert.True(RunToEnd(ping, () => ping.Run(m_bn)));
            Assert.True(ping.isCompleted);
            Assert.NotEqual("", ping.m_sRange);

            ArmRelease rel = new ArmRelease();
            Assert.True(RunToEnd(rel, () => rel.Status(m_bn)));
            Assert.Contains("CLOSED", rel.m_sStatus);
            Assert.True(RunToEnd(rel, () => rel.Arm(m_bn)));
            Assert.Equal("ARMED", Unit.m_sRelease);

            NoisePlot np = new NoisePlot();
            Assert.True(RunToEnd(np, () => np.Run(Ixmebex.Commands6G.CmdFftParams.NumPoints._256)));
            Assert.Equal(256, np.m_dblPoints.Length);
            Assert.All(np.m_dblPoints, d => Assert.Equal(40.0, d));
        }

        [Fact]
        public void WandJobs_SetTimeSetsClock_ListRefusedByLogger()
        {
            // The unit's clock starts one hour off, and after SetTime it must be within five
            // seconds of the PC.
            Unit.m_tsClock = TimeSpan.FromHours(1);
            SetTime st = new SetTime();
            Assert.True(RunToEnd(st, () => st.Run()));
            Assert.True(st.isCompleted);
            Assert.InRange(Unit.m_tsClock.TotalSeconds, -5, 5);

            // A logger is no iWand: it answers the list request with FAILED.
            GetWandList gwl = new GetWandList();
            Assert.True(RunToEnd(gwl, gwl.Run, 1500));
            Assert.Equal("GWD:GIL", m_Rig.Received().Last());
            Assert.Equal("Message Get iWand List received 'NO DATA'", gwl.m_sError);
            Assert.Equal(0, gwl.numDevices);
        }

        [Fact]
        public void WandData_SetThenListThenGetReturnsTheCommandsAndReplies()
        {
            // Flags and a transducer string naming IWAND replace the logger defaults, so the unit
            // takes the wand commands below.
            Unit.m_sFlags = "0088";
            Unit.m_sTdr = "IWAND;MF;STD;166-208";
            SetWandData swd = new SetWandData();
            swd.AddCommands(new[] { "CS:TAT250", "MS:TS5" });
            Assert.True(RunToEnd(swd, () => swd.Run("21D034")));
            // Run first sends the UID alone, then one line for each command, each prefixed by that
            // UID.
            Assert.Equal(new[] { "SWD:SID21D034", "SWD:SID21D034,CS:TAT250", "SWD:SID21D034,MS:TS5" }, m_Rig.Received());

            // A command line the unit refuses ends the queue: the commands after it are not sent.
            swd = new SetWandData();
            // XYZ:1 is refused, so MS:TS2 never goes out, and the refusal leaves m_sError empty.
            swd.AddCommands(new[] { "XYZ:1", "MS:TS2" });
            Assert.True(RunToEnd(swd, () => swd.Run("21D035")));
            Assert.Equal("SWD:SID21D035,XYZ:1", m_Rig.Received().Last());
            Assert.Equal("", swd.m_sError);

            GetWandList gwl = new GetWandList();
            Assert.True(RunToEnd(gwl, gwl.Run));
            Assert.Equal(new[] { "21D034" }, gwl.getDevices);
            Tuple<string, string, string> tDevice = gwl.getDevice("21D034");
            // The list entry's third and second fields decide whether the PC and the device need
            // updating; for this entry the combination is getAll.
            GetWandData.gwdActions eActions = GetWandData.ConvertWandDataOperations(CommandGWD_GIL.doesPcNeedUpdate(tDevice.Item3), CommandGWD_GIL.doesDeviceNeedUpdate(tDevice.Item2), false);
            Assert.Equal(GetWandData.gwdActions.getAll, eActions);

            GetWandData gwd = new GetWandData();
            Assert.True(RunToEnd(gwd, () => gwd.Run(tDevice.Item1, eActions)));
            Assert.Equal("", gwd.m_sError);
            Assert.Equal(new[] { "CS:TAT250", "MS:TS5" }, gwd.m_lsCurrent);
            Assert.Equal(new[] { "CS:TAT250", "MS:TS5" }, gwd.m_lsSet);
            Assert.Equal(2, gwd.m_lsResponse.Count);
            Assert.StartsWith("CS:" + Unit.m_sAddress + ",TAT250,", gwd.m_lsResponse[0]);
            Assert.StartsWith("MS:" + Unit.m_sAddress + ",", gwd.m_lsResponse[1]);
            Assert.Contains(",TS5,", gwd.m_lsResponse[1]);

            // Run with no commands only erases: the UID then holds nothing and leaves the list.
            swd = new SetWandData();
            // Run with an empty command list sends only the UID line, which erases the device's
            // stored commands.
            Assert.True(RunToEnd(swd, () => swd.Run("21D034")));
            Assert.True(RunToEnd(gwl, gwl.Run));
            Assert.Empty(gwl.getDevices);
        }

        [Fact]
        public void AbortCommand_StopsRetrieveWaitingOnSilentUnit()
        {
            // With RPAG silenced, the handler is started directly rather than through RunToEnd, so
            // the test can abort it while it waits.
            Unit.m_dicFaults["RPAG"] = "SILENT";
            RetrievePages rp = new RetrievePages();
            rp.Run(m_bn, 1, 1);
            Assert.True(HubCommsTests.WaitFor(() => m_Rig.Received().Contains("DCMD:RPAG1,1")));
            Assert.True(rp.isRunning());
            // The abort takes effect at once, as the next asserts check synchronously; the
            // "Command Aborted" text arrives later through the progress callback, hence the wait.
            CommonHandling.AbortCommand();
            Assert.True(rp.m_bAborted);
            Assert.False(rp.isRunning());
            Assert.True(HubCommsTests.WaitFor(() => { lock (m_lsDone) { return m_lsDone.Contains("Command Aborted"); } }, 3000));
            // No page file may be written; the data folder may not even exist, so its absence
            // counts as empty.
            Assert.Empty(Directory.Exists(m_ns.getDataPath()) ? Directory.GetFiles(m_ns.getDataPath()) : new string[0]);
        }

        [Fact]
        public void TestConnection_TransceiverWithoutDongle_StopsWithRefusal()
        {
            // With these flags the handler stops right after FS and reports the missing dongle.
            Unit.m_sFlags = "0819";
            TestConnection tc = new TestConnection();
            Assert.True(RunToEnd(tc, tc.Test));
            Assert.Equal("No Dongle!", tc.m_sError);
            Assert.True(tc.isTransceiver);
            Assert.Equal(new[] { "FS" }, m_Rig.Received());
        }

        [Fact]
        public void TestConnection_WrongTransducerOrNoReply_Reported()
        {
            // A transducer string without MF is refused after FS alone.
            Unit.m_sTdr = "LF;STD;166-208";
            TestConnection tc = new TestConnection();
            Assert.True(RunToEnd(tc, tc.Test));
            Assert.Equal("Not MF!", tc.m_sError);
            Assert.Equal(new[] { "FS" }, m_Rig.Received());

            // A silent FS ends the handler with a timeout message rather than leaving it waiting.
            Unit.m_dicFaults["FS"] = "SILENT";
            tc = new TestConnection();
            Assert.True(RunToEnd(tc, tc.Test));
            Assert.Equal("Message FS has Timed Out", tc.m_sError);
        }

        [Fact]
        public void FailedOrNoReply_EndHandlersWithMessage()
        {
            // A FAILED reply is reported as 'NO DATA' and marks the check as failed.
            Unit.m_dicFaults["CS"] = "FAILED";
            CheckConfig cc = new CheckConfig();
            Assert.True(RunToEnd(cc, () => cc.Run(m_bn)));
            Assert.True(cc.hasFailed);
            Assert.Equal("Message CS received 'NO DATA'", cc.m_sError);

            // A bad PERM reply stops MemoryClear before MCLR, so the unit keeps its pages.
            Unit.m_dicFaults["PERM"] = "%*1";
            MemoryClear mc = new MemoryClear();
            Assert.True(RunToEnd(mc, () => mc.Run(m_bn)));
            Assert.DoesNotContain("DCMD:MCLR", m_Rig.Received());
            Assert.NotEmpty(Unit.m_lsPages);

            // A command that once timed out runs in full the next time.
            Unit.m_dicFaults.Clear();
            // After MCLR times out, a second run with the fault cleared must complete, so a
            // timeout leaves nothing stuck for the next command.
            Unit.m_dicFaults["MCLR"] = "SILENT";
            mc = new MemoryClear();
            Assert.True(RunToEnd(mc, () => mc.Run(m_bn)));
            Assert.Equal("Message MCLR has Timed Out", mc.m_sError);
            Unit.m_dicFaults.Clear();
            mc = new MemoryClear();
            Assert.True(RunToEnd(mc, () => mc.Run(m_bn)));
            Assert.True(mc.m_bComplete);
            Assert.Empty(Unit.m_lsPages);

            // A bad FPAG reply leaves the first page empty instead of throwing.
            Unit.m_dicFaults["FPAG"] = "%*1";
            FindPage fp = new FindPage();
            Assert.True(RunToEnd(fp, () => fp.Run(m_bn, DateTime.UtcNow)));
            Assert.Equal("", fp.m_sFirstPage);

            // With no reply to STLG, the error is reported and the unit goes on logging.
            Unit.m_dicFaults["STLG"] = "NO_REPLY";
            StopLogging sl = new StopLogging();
            Assert.True(RunToEnd(sl, () => sl.Run(m_bn)));
            Assert.Equal("Failed to get Response", sl.m_sError);
            Assert.NotEqual(TimeSpan.Zero, Unit.LogPeriod());
        }
    }
}
