using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Ixmebex.AssetConversion;
using Ixmebex.Commands6G;
using Ixmebex.CommandsDAS;
using Ixmebex.CommsLib6G;
using Ixmebex.HubComms;
using Ixmebex.HubConfig;
using Ixmebex.HubHelper;
using Ixmebex.MessageHandler;
using Ixmebex.UIControls;
using UnitStandIn;
using Xunit;

namespace LoggerExpress.Tests
{
    /// <summary>
    /// The commands are static singletons and one message is current at a time (GenericMsg.s_CurrentMsg),
    /// so these tests run alone, not beside other classes that drive commands.
    /// </summary>
    [CollectionDefinition("Command link", DisableParallelization = true)]
    public class CommandLinkCollection
    {
    }

    /// <summary>
    /// The command layer (003/004/005) over the link to the stand-in unit.
    /// </summary>
    [Collection("Command link")]
    public class CommandsTests
    {
        /// <summary>
        /// What a handler (CommonHandling) observes of one command: its errors and its completion.
        /// </summary>
        private sealed class MsgWatch : IObserver<GenericMsg>
        {
            public readonly List<Exception> m_lsErrors = new List<Exception>();
            public volatile bool m_bCompleted;

            public void OnNext(GenericMsg gm)
            {
            }

            public void OnError(Exception ex)
            {
                lock (m_lsErrors)
                {
                    m_lsErrors.Add(ex);
                }
            }

            public void OnCompleted()
            {
                m_bCompleted = true;
            }
        }

        /// <summary>
        /// Sends one command as the handlers do (a specific handler that takes the reply) and waits for it to complete.
        /// </summary>
        private static MsgWatch Exchange(UnitRig rig, GenericMsg gm, int nSecs = 2)
        {
            MsgWatch watch = new MsgWatch();
            gm.setSpecificHandler(g => true);
            gm.Subscribe(watch);
            try
            {
                rig.Comms.sendCmd(gm, nSecs);
                Assert.True(HubCommsTests.WaitFor(() => watch.m_bCompleted), gm.sName + " did not complete");
            }
            finally
            {
                // The command is a singleton: leave it to the next user as it was found.
                gm.clearSpecificHandler();
            }
            return watch;
        }

        private static string LastReceived(UnitRig rig)
        {
            lock (rig.Unit)
            {
                return rig.Unit.m_lsReceived.LastOrDefault();
            }
        }

        [Fact]
        public void FS_QueryIdentifiesTheUnit()
        {
            using (UnitRig rig = new UnitRig())
            {
                CommandFS fs = CommandFS.getCommand("");
                Exchange(rig, fs, 3);
                Assert.Equal("FS", LastReceived(rig));
                Assert.Equal("1A2B3C", fs.m_sUID);
                Assert.Equal("1714", fs.m_sAddress);
                // What TestConnection decides on: a logger, not a transceiver, MF transducer.
                Assert.True(fs.FS.FL.HasFlag(EFunctionFlags.AMT));
                Assert.False(fs.FS.FL.HasFlag(EFunctionFlags.flTransceiver));
                Assert.Equal("MF", fs.FS.TdcrBand);
                Assert.Equal(15, fs.FS.PowerLevels.Length);

                // A range from highest to lowest, and a list that the release descriptor follows.
                rig.Unit.m_sTdr = "MF;STD;78-30";
                Exchange(rig, fs, 3);
                Assert.Equal(new[] { 17, 78, 30 }, new[] { fs.FS.PowerLevels.Length, fs.FS.PowerLevels.First(), fs.FS.PowerLevels.Last() });
                rig.Unit.m_sTdr = "MF;STD;199;196;193;RRL;30;300";
                Exchange(rig, fs, 3);
                Assert.Equal(new[] { 199, 196, 193 }, fs.FS.PowerLevels);
            }
        }

        [Fact]
        public void FlushLogfiles_ClosesTheLinkLogsThatHoldTheExchange()
        {
            // The link logs both ways under the log folder; Comms > Flush Logfiles (GenericWriter.Flush)
            // closes the open logs and names them.
            string sOld = FileWriter.s_BaseLogPath;
            string sFolder = UnitRig.TempFolder("tlogs");
            FileWriter.s_BaseLogPath = Path.Combine(sFolder, "LogFiles");
            try
            {
                using (UnitRig rig = new UnitRig())
                {
                    Exchange(rig, CommandFS.getCommand(""), 3);
                    string[] asLogs = GenericWriter.Flush().Where(s => s.StartsWith(sFolder)).ToArray();
                    Assert.NotEmpty(asLogs);
                    Assert.Contains(asLogs, s => File.ReadAllText(s).Contains("FS"));
                    Assert.DoesNotContain(GenericWriter.Flush(), s => s.StartsWith(sFolder));
                }

                // The log monitor as fmMain sets it up: a log folder that cannot be made fails the
                // log, not the line.
                FileWriter.s_BaseLogPath = Path.Combine(sFolder, "Blocked");
                File.WriteAllText(FileWriter.s_BaseLogPath, "");
                using (ucMonitor uc = new ucMonitor())
                {
                    uc.bLogging = true;
                    ((IMonitor)uc).AddLine("Test", "Line", LineDisplayTypes.eInfo);
                }
            }
            finally
            {
                FileWriter.s_BaseLogPath = sOld;
                Directory.Delete(sFolder, true);
            }
        }

        [Fact]
        public void CS_SetThenReadReturnsWhatWasSet()
        {
            using (UnitRig rig = new UnitRig())
            {
                Exchange(rig, CommandCS.getCommand("1714", "TAT240", true));
                Assert.Equal("CS:TAT240", LastReceived(rig));
                Assert.Equal("240", rig.Unit.m_dicCS["TAT"]);

                CommandCS cs = CommandCS.getCommand("1714");
                Exchange(rig, cs);
                Assert.Equal("CS:", LastReceived(rig));
                Assert.Contains(",TAT240,", cs.m_sParams);
                Assert.Equal(240, cs.oCS.TAT.ParameterValue);
                Assert.Equal(100, cs.oCS.BLK.ParameterValue);
            }
        }

        [Fact]
        public void RelayedReply_DiagnosticsReachTheSignalLights()
        {
            using (UnitRig rig = new UnitRig())
            {
                // A transceiver relaying the unit's reply appends the acoustic link quality.
                rig.Unit.m_dicFaults["CS"] = "TAT200,BLK100[XC12,SNR-3,DBV40]";
                List<int[]> lsDiag = new List<int[]>();
                rig.Comms.SubscribeToDiagnostics((nXc, nSnr, nDbv) => { lock (lsDiag) lsDiag.Add(new[] { nXc, nSnr, nDbv }); });
                rig.Comms.setDirect(false);
                Exchange(rig, CommandCS.getCommand("1714"));
                Assert.Equal("CS:1714;W1", LastReceived(rig));
                lock (lsDiag)
                {
                    Assert.Equal(new[] { 12, -3, 40 }, lsDiag.Single());
                }
            }
        }

        [Fact]
        public void CommsTab_ShowsTheLinesSentAndReceived()
        {
            // fmMain's "Comms" tab: the link is made with the tab's ucTextView as its monitor.
            StandInUnit unit = new StandInUnit(0);
            unit.Start();
            NetClient cfg = new NetClient();
            cfg.SetIpAddress(IPAddress.Loopback);
            cfg.SetSocketId((uint)unit.nPort);
            using (Form fm = new Form())
            {
                ucTextView view = new ucTextView();
                fm.Controls.Add(view);
                fm.Show();
                Comms6G comms = new Comms6G(true, "Command", cfg, view);
                try
                {
                    comms.Connect();
                    RichTextBox rtb = (RichTextBox)view.Controls.Find("rtbView", true).Single();
                    CommandFS fs = CommandFS.getCommand("");
                    fs.setSpecificHandler(g => true);
                    Assert.True(WaitPumping(() => comms.getConnection().getStatus() == ConnectionStatus.Connected));
                    comms.sendCmd(fs, 2);
                    Assert.True(WaitPumping(() => rtb.Text.Contains(">FS:1714,U1A2B3C")));
                    fs.clearSpecificHandler();
                    Assert.Contains("Command: FS", rtb.Text);
                }
                finally
                {
                    comms.Disconnect();
                    unit.Stop();
                }
            }
        }

        /// <summary>
        /// WaitFor, running the queued view updates of the test's own (UI) thread meanwhile.
        /// </summary>
        private static bool WaitPumping(Func<bool> condition)
        {
            return HubCommsTests.WaitFor(() =>
            {
                Application.DoEvents();
                return condition();
            });
        }

        [Fact]
        public void RPAG_PagesArriveByteForByteWithCrAndPipeInside()
        {
            using (UnitRig rig = new UnitRig())
            {
                Assert.True(rig.Unit.m_lsPages.Count >= 2);
                // Bytes that end a text line must not cut a page: line splitting waits while the pages come in.
                rig.Unit.m_lsPages[0][100] = (byte)'\r';
                rig.Unit.m_lsPages[1][200] = (byte)'|';
                Dictionary<int, byte[]> dicPages = new Dictionary<int, byte[]>();
                cmdRPAG rpag = cmdRPAG.getCommand("1714", 1, 2);
                Action<byte[], int> actSave = (ab, n) => dicPages[n] = ab;
                rpag.subscribeToSavePage(actSave);
                try
                {
                    MsgWatch watch = Exchange(rig, rpag);
                    Assert.Empty(watch.m_lsErrors);
                }
                finally
                {
                    rpag.unsubscribeToSavePage(actSave);
                }
                Assert.Equal("DCMD:RPAG1,2", LastReceived(rig));
                Assert.Equal(new[] { 1, 2 }, dicPages.Keys.OrderBy(n => n));
                Assert.Equal(rig.Unit.m_lsPages[0], dicPages[1]);
                Assert.Equal(rig.Unit.m_lsPages[1], dicPages[2]);
                Assert.Equal(2, rpag.m_nCurrentPage);

                // Line mode is back after the pages: the next command is answered.
                CommandFS fs = CommandFS.getCommand("");
                Exchange(rig, fs);
                Assert.Equal("1A2B3C", fs.m_sUID);
            }
        }

        [Fact]
        public void GBMK_RelayedReplyIsReadFromTheMdftHeaderAndCountedBytes()
        {
            using (UnitRig rig = new UnitRig())
            {
                rig.Unit.m_lsBookmarks.Add(rig.Unit.m_lsPages.Count + 1);
                rig.Comms.setDirect(false);
                CommandGBMK gbmk = CommandGBMK.getCommand("1714", "0");
                MsgWatch watch = Exchange(rig, gbmk);
                Assert.Equal("MDFT:1714;W1,RS3|GBMK0", LastReceived(rig));
                Assert.Empty(watch.m_lsErrors);
                Assert.Equal("0", gbmk.m_sRda);
                Assert.Equal("2", gbmk.m_sBmCount1);
                Assert.Equal((rig.Unit.m_lsPages.Count + 1).ToString(), gbmk.m_sBmCount2);
            }
        }

        [Fact]
        public void ErrorReplies_EndTheCommandWithTheirError()
        {
            using (UnitRig rig = new UnitRig())
            {
                rig.Unit.m_dicFaults["CS"] = "NO_REPLY";
                CommandCS cs = CommandCS.getCommand("1714");
                MsgWatch watch = Exchange(rig, cs);
                Assert.True(cs.m_bNoReply);
                Assert.IsType<GenericMsgNoReplyException>(watch.m_lsErrors.Single());

                // A command the unit does not know: ">SID:FAILED" counts as no data.
                CommandSID sid = CommandSID.getCommand();
                watch = Exchange(rig, sid);
                Assert.Equal("SID", LastReceived(rig));
                Assert.True(sid.m_bNoData);
                Assert.IsType<GenericMsgNoDataException>(watch.m_lsErrors.Single());

                // Logger commands: NO_REPLY in a DCMD reply, and "%*1" (not recognised) inside the counted bytes.
                rig.Unit.m_dicFaults["GBMK"] = "NO_REPLY";
                CommandGBMK gbmk = CommandGBMK.getCommand("1714", "0");
                watch = Exchange(rig, gbmk);
                Assert.True(gbmk.m_bNoReply);
                Assert.IsType<GenericMsgNoReplyException>(watch.m_lsErrors.Single());

                rig.Unit.m_dicFaults["GBMK"] = "%*1";
                gbmk = CommandGBMK.getCommand("1714", "0");
                watch = Exchange(rig, gbmk);
                Assert.True(gbmk.bDasFail);
                Assert.Equal("", gbmk.m_sBmCount1);
                Assert.Null(GenericMsg.isBusy());
            }
        }

        [Fact]
        public void Silence_TimesOutAndTheQueuedCommandThenGoesOut()
        {
            using (UnitRig rig = new UnitRig())
            {
                rig.Unit.m_dicFaults["CS"] = "SILENT";
                CommandCS cs = CommandCS.getCommand("1714");
                MsgWatch watchCs = new MsgWatch();
                cs.Subscribe(watchCs);
                rig.Comms.sendCmd(cs, 1);
                Assert.True(HubCommsTests.WaitFor(() => LastReceived(rig) == "CS:"));

                // Sent while CS waits for its reply: held, not lost.
                CommandMS ms = CommandMS.getCommand("1714");
                MsgWatch watchMs = new MsgWatch();
                ms.setSpecificHandler(g => true);
                ms.Subscribe(watchMs);
                Assert.False(rig.Comms.sendCmd(ms, 2));

                Assert.True(HubCommsTests.WaitFor(() => watchCs.m_bCompleted));
                Assert.True(cs.m_bTimedout);
                Assert.IsType<GenericMsgTimeoutException>(watchCs.m_lsErrors.Single());
                Assert.True(HubCommsTests.WaitFor(() => watchMs.m_bCompleted));
                ms.clearSpecificHandler();
                Assert.Empty(watchMs.m_lsErrors);
                lock (rig.Unit)
                {
                    Assert.Equal(new[] { "CS:", "MS:" }, rig.Unit.m_lsReceived);
                }
            }
        }

        [Fact]
        public void Variants_UsedByTheHandlersSendTheirCommands()
        {
            using (UnitRig rig = new UnitRig())
            {
                // ArmRelease: OPEN_CHANNEL / CLOSED_CHANNEL / JIGGLE; SetConfig: SC store;
                // StopLogging and SetConfig: SVPC stop and start.
                // The commands are singletons: each is made just before it is sent.
                Tuple<Func<GenericMsg>, string>[] atCases =
                {
                    Tuple.Create<Func<GenericMsg>, string>(() => CommandREL.getCommand("1714", "1A2B3C", -1, CommandREL.cmdVariants.OPEN_CHANNEL), "REL:U1A2B3C,FOPEN"),
                    Tuple.Create<Func<GenericMsg>, string>(() => CommandREL.getCommand("1714", "1A2B3C", -1, CommandREL.cmdVariants.CLOSED_CHANNEL), "REL:U1A2B3C,FCLOSE"),
                    Tuple.Create<Func<GenericMsg>, string>(() => CommandREL.getCommand("1714", "1A2B3C", -1, CommandREL.cmdVariants.JIGGLE), "REL:U1A2B3C,JIG"),
                    Tuple.Create<Func<GenericMsg>, string>(() => CommandSC.getCommand("1714", "1A2B3C", CommandSC.cmdVariants.vSTORE), "SC:U1A2B3C,STR;CS;MS"),
                    Tuple.Create<Func<GenericMsg>, string>(() => CommandSVPC.getCommand("1714", SvpcCommands.eSVPOFF, false), "DCMD:SVPC,STOP"),
                    Tuple.Create<Func<GenericMsg>, string>(() => CommandSVPC.getCommand("1714", SvpcCommands.GoInit, true), "DCMD:SVPC,START,INC"),
                    // SetConfig: a node with no sensor enabled; the unit answers with no sensors.
                    Tuple.Create<Func<GenericMsg>, string>(() => CommandSCNF.getCommand("1714", "0", true), "DCMD:SCNF0"),
                };
                foreach (Tuple<Func<GenericMsg>, string> t in atCases)
                {
                    MsgWatch watch = Exchange(rig, t.Item1());
                    Assert.Equal(t.Item2, LastReceived(rig));
                    Assert.Empty(watch.m_lsErrors);
                }
                Assert.Equal(2, rig.Unit.m_nSvpState);
            }
        }
    }
}
