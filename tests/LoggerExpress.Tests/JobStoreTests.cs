using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ixmebex.CommsLib6G;
using Ixmebex.DalneTo;
using Ixmebex.DecodeData;
using Ixmebex.MessageHandler;
using Ixmebex.Modem;
using Ixmebex.NewJobWizard;
using Xunit;
using static LoggerExpress.Tests.UnitRig;

namespace LoggerExpress.Tests
{
    /// <summary>
    /// The job store and the data: jobs made from the NewJobWizard templates, saved and
    /// loaded back, a node selected and cleared, retrieved pages exported to CSV, modem data
    /// exported, and the job wizard dialog, each as fmMain drives them. The store is the program's
    /// singleton, so these run in the command-link collection, not beside the other store users.
    /// </summary>
    [Collection("Command link")]
    public class JobStoreTests : IDisposable
    {
        private readonly string m_sFolder;
        private readonly IBaseNodeStore m_ns;
        private Form m_fm;
        private Action<string, string, bool> m_actReports;
        private readonly DbgLevel m_eDbgLevel = CommsLib.s_DbgLevel;

        public JobStoreTests()
        {
            m_sFolder = TempFolder("tjobstore");
            BaseNodeStore.HideMessageBoxesForTests();
            m_ns = BaseNodeStore.getNodeStore();
            // The finaliser saves the job and writes the registry, which brings Mono down at exit.
            GC.SuppressFinalize(m_ns);
        }

        public void Dispose()
        {
            if (m_actReports != null)
            {
                CommsLib.UnsubscribeToReports(m_actReports);
                CommsLib.s_DbgLevel = m_eDbgLevel;
            }
            if (m_fm != null)
            {
                m_fm.Dispose();
            }
            DeleteFolders(m_ns, m_sFolder);
        }

        /// <summary>
        /// As fmMain.CreateJob: the store reset from the template into the job file, then saved.
        /// </summary>
        private string CreateJob(string sTemplate, string sName)
        {
            JobTemplate tpl = Template(sTemplate);
            tpl.Job.Apply(sName, "", m_sFolder);
            string sPath = Path.Combine(m_sFolder, sName + ".xml");
            m_ns.ResetConfiguration(sPath, tpl);
            m_ns.SaveXml();
            return sPath;
        }

        /// <summary>
        /// A retrieved page as the unit sends it: a time record (253, then sec | min &lt;&lt; 6 |
        /// hour &lt;&lt; 12 | day &lt;&lt; 17 | month &lt;&lt; 22 | (year - 2000) &lt;&lt; 26, low byte first),
        /// temperature records (1, then the int16 in hundredths of a degree) and 0xFF filler.
        /// </summary>
        private static byte[] Page(DateTime dt, params short[] anTemps)
        {
            List<byte> lsPage = new List<byte> { 253 };
            uint nTime = (uint)(dt.Second | dt.Minute << 6 | dt.Hour << 12 | dt.Day << 17 | dt.Month << 22 | (dt.Year - 2000) << 26);
            lsPage.AddRange(BitConverter.GetBytes(nTime));
            foreach (short n in anTemps)
            {
                lsPage.Add(1);
                lsPage.AddRange(BitConverter.GetBytes(n));
            }
            while (lsPage.Count < 512)
            {
                lsPage.Add(0xFF);
            }
            return lsPage.ToArray();
        }

        private static string[] DataLines(string sCsv)
        {
            return File.ReadAllLines(sCsv).SkipWhile(s => s != "# Data").Skip(1).ToArray();
        }

        private List<string> CollectReports()
        {
            List<string> lsReports = new List<string>();
            CommsLib.s_DbgLevel = DbgLevel.eDbgInfo;     // as fmMain sets it
            Action<string, string, bool> act = (sSrc, sMsg, bWarn) => { lock (lsReports) { lsReports.Add(sMsg); } };
            CommsLib.SubscribeToReports(act);
            m_actReports = act;
            return lsReports;
        }

        [Fact]
        public void NewJob_FromEachTemplate_SavesAndOpensAgain()
        {
            string[] saTemplates = Assembly.Load("NewJobWizard").GetManifestResourceNames().Where(s => s.EndsWith("tpl.xml")).Select(s => s.Substring("NewJobWizard.".Length)).ToArray();
            Assert.Equal(new[] { "Logger", "Modem", "SVP" }, saTemplates.Select(s => Template(s).JobType).OrderBy(s => s));

            foreach (string sTemplate in saTemplates)
            {
                string sType = Template(sTemplate).JobType;
                string sPath = CreateJob(sTemplate, sType + "Job");
                // Another job open in between, as when the user opens this one later.
                CreateJob(saTemplates.First(s => s != sTemplate), "Other");

                m_ns.LoadXml(sPath);

                Assert.Equal(sType, m_ns.getJobType());
                Assert.Equal(sType + "Job", m_ns.getJob().Name);
                Assert.Equal("25m", m_ns.FindHeaderParam("Depth"));
                Assert.Single(m_ns.NodeList());
                Assert.Equal("2010", m_ns.NodeList()[0].getAddress());
                Assert.StartsWith(m_sFolder, m_ns.getDataPath());
            }
        }

        [Fact]
        public void NewJob_SeveralBeacons_TakeAddressesFromCis()
        {
            JobTemplate tpl = Template("Loggertpl.xml");
            tpl.Job.UpdateBeaconCount(3);
            tpl.Job.UpdateCIS(2);
            tpl.Job.Apply("Three", "", m_sFolder);
            m_ns.ResetConfiguration(Path.Combine(m_sFolder, "Three.xml"), tpl);
            m_ns.SaveXml();

            m_ns.LoadXml(Path.Combine(m_sFolder, "Three.xml"));

            Assert.Equal(new[] { "1901", "1902", "1903" }, m_ns.NodeList().Select(n => n.getAddress()));
            Assert.Equal(new[] { 1, 2, 3 }, m_ns.NodeList().Select(n => n.Id));
        }

        [Fact]
        public void SelectNode_ThenClearConfiguration_IsKeptInTheJobFile()
        {
            string sPath = CreateJob("Loggertpl.xml", "Select");
            // The list selects node 1; SelectTransponder saves the job.
            m_ns.setCurrentNode(1);
            IBaseNode bn = m_ns.findNodeFromId(m_ns.getCurrentNode());
            bn.setUID("X");
            bn.getTest().setTime(eTimeType.eTimeTest);
            m_ns.SaveXml();
            m_ns.LoadXml(sPath);
            Assert.NotNull(m_ns.findNodeFromUID("X"));
            Assert.NotEqual("", m_ns.findNodeFromUID("X").getTest().getTime(eTimeType.eTimeTest));

            // fmMain.cmsNodeList_Click on the current node; the next save keeps it.
            Assert.True(m_ns.isCurrentNodeSelected());
            m_ns.findNodeFromId(m_ns.getCurrentNode()).setUID("");
            m_ns.SaveXml();
            m_ns.LoadXml(sPath);

            Assert.Null(m_ns.findNodeFromUID("X"));
            Assert.Equal("", m_ns.NodeList()[0].getUID());
            Assert.Equal("", m_ns.NodeList()[0].getTest().getTime(eTimeType.eTimeTest));
        }

        [Fact]
        public void CommandHistory_IsKeptInTheJobFile()
        {
            string sPath = CreateJob("Modemtpl.xml", "History");
            // As fmMain takes the manual command window's list back into the job.
            m_ns.CmdHistoryCount = 2;
            m_ns.setCmdHistory(new[] { "VS", "FS", "CS" });
            m_ns.SaveXml();
            m_ns.setCmdHistory(new string[0]);
            m_ns.CmdHistoryCount = 20;

            m_ns.LoadXml(sPath);

            Assert.Equal(new[] { "FS", "CS" }, m_ns.getCmdHistory());
            Assert.Equal(2, m_ns.CmdHistoryCount);

            // Opened over a job with its own commands and parameters, fewer commands than the limit.
            m_ns.CmdHistoryCount = 3;
            m_ns.SaveXml();
            m_ns.setCmdHistory(new[] { "TIME" });
            m_ns.setHeaderParam(new BaseNodeParam("Earlier", "1"));
            m_ns.LoadXml(sPath);
            Assert.Equal(new[] { "FS", "CS" }, m_ns.getCmdHistory());
            Assert.Equal("", m_ns.FindHeaderParam("Earlier"));
        }

        [Fact]
        public void OpenJob_UnreadableFile_IsNotOverwrittenByTheNextSave()
        {
            string sPath = Path.Combine(m_sFolder, "Corrupt.xml");
            File.WriteAllText(sPath, "<Job><Header>");
            m_ns.LoadXml(sPath);
            // As the store's finaliser and every later save do.
            m_ns.SaveXml();
            Assert.Equal("<Job><Header>", File.ReadAllText(sPath));
            // The defaults went to Default.xml in the data directory.
            Assert.Equal("Default.xml", Path.GetFileName(m_ns.GetFileName()));
            File.Delete(m_ns.GetFileName());
        }

        [Fact]
        public void SaveJob_IntoAMissingFolder_IsReported()
        {
            CreateJob("Modemtpl.xml", "Lost");
            BaseNodeStore.HideMessageBoxesForTests();     // clears the messages collected so far

            m_ns.SaveXml(Path.Combine(m_sFolder, "gone", "Lost.xml"));

            Assert.Contains("Unable to save Job file - maybe it is read only?", BaseNodeStore.HiddenMessageStrings());

            // A path the job cannot be written to (a folder: root writes even read-only files).
            BaseNodeStore.HideMessageBoxesForTests();
            m_ns.SaveXml(Directory.CreateDirectory(Path.Combine(m_sFolder, "Sub", "Folder.xml")).FullName);
            Assert.Contains("Unable to save Job file - maybe it is read only?", BaseNodeStore.HiddenMessageStrings());
        }

        [Fact]
        public void ExportData_RetrievedPageIntoCsv()
        {
            CreateJob("Loggertpl.xml", "Csv");
            IBaseNode bn = m_ns.NodeList()[0];
            string sCsv = Path.Combine(m_sFolder, "Data_1_2010.csv");
            using (UnitRig rig = new UnitRig())
            {
                // The page as the Retrieve tab fetches it into the data folder.
                CommonHandling.SetConnection(rig.Comms);
                m_ns.setConnectedDevice(enumConnectionType.modem);
                RetrievePages rp = new RetrievePages();
                Assert.True(RunToEnd(rp, () => rp.Run(bn, 1, 1)));

                // The Export button, with nothing connected, on a PC that writes a decimal comma.
                CommonHandling.SetConnection(null);
                CultureInfo ciOld = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    new ExportData().ProcessData(bn, sCsv, false);
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = ciOld;
                }

                string[] saTemps = DataLines(sCsv).Where(s => s.StartsWith("TMP,")).ToArray();
                // A page number record, then 62 time + temperature records of 8 bytes.
                Assert.Equal((512 - 9) / 8, saTemps.Length);
                Assert.All(saTemps, s => Assert.EndsWith(",1,21.5", s));
                Assert.StartsWith("TMP," + rig.Unit.m_lsPageTimes[0].ToString("yyyy/MM/dd HH:mm:ss") + ",", saTemps[0]);
            }
        }

        [Fact]
        public void ExportData_KeepsNewestCopyOfEachPage_AndReportsBadPages()
        {
            CreateJob("Loggertpl.xml", "Pages");
            IBaseNode bn = m_ns.NodeList()[0];
            CommonHandling.SetConnection(null);
            List<string> lsReports = CollectReports();
            string sCsv = Path.Combine(m_sFolder, "Pages.csv");

            // No data folder: nothing is written.
            new ExportData().ProcessData(bn, sCsv, false);
            Assert.Contains("No data found", lsReports);
            Assert.False(File.Exists(sCsv));

            string sData = m_ns.getDataPath();
            Directory.CreateDirectory(sData);
            DateTime dt = new DateTime(2024, 3, 15, 8, 30, 0);
            File.WriteAllBytes(Path.Combine(sData, "Data_2010_1_240315083000.dat"), Page(dt, 100));
            File.WriteAllBytes(Path.Combine(sData, "Data_2010_1_240316083000.dat"), Page(dt, 200, -125));
            // A page saved with the leading '&' of the reply.
            File.WriteAllBytes(Path.Combine(sData, "Data_2010_2_240315083000.dat"), new byte[] { (byte)'&' }.Concat(Page(dt.AddHours(1), 300)).ToArray());
            File.WriteAllBytes(Path.Combine(sData, "Data_2010_3_240315083000.dat"), Enumerable.Repeat((byte)0x77, 512).ToArray());
            File.WriteAllBytes(Path.Combine(sData, "Data_2011_1_240317083000.dat"), Page(dt, 400));

            new ExportData().ProcessData(bn, sCsv, false);

            string[] saData = DataLines(sCsv);
            Assert.Equal(new[] { "TIM", "TMP,2024/03/15 08:30:00,2024/03/16 08:30:00,1,2", "TMP,2024/03/15 08:30:00,2024/03/16 08:30:00,1,-1.25", "TIM", "TMP,2024/03/15 09:30:00,2024/03/15 08:30:00,1,3" },
                saData.Select(s => s.StartsWith("TIM") ? "TIM" : s));
            Assert.Contains("Transponder 1, Errors in pages:3", lsReports);
        }

        [Fact]
        public void ModemExport_WritesDatedLinesOldestFirst()
        {
            CreateJob("Modemtpl.xml", "Modem");
            IBaseNode bn = m_ns.NodeList()[0];
            string sData = m_ns.getDataPath();
            Directory.CreateDirectory(sData);
            // The newest read saved three files within one second, named to the millisecond; a line
            // runs on from one file into the next, and the last one ends without a newline.
            File.WriteAllText(Path.Combine(sData, "Data_2010_240316090000105.dat"), "C,3\r\n");
            File.WriteAllText(Path.Combine(sData, "Data_2010_240316090000480.dat"), "D,");
            File.WriteAllText(Path.Combine(sData, "Data_2010_240316090000912.dat"), "4\r\nE,5");
            File.WriteAllText(Path.Combine(sData, "Data_2010_240315083000.dat"), "A,1\r\nB,2\n");
            // A logger page of the same unit is not modem data.
            File.WriteAllBytes(Path.Combine(sData, "Data_2010_1_240315083000.dat"), Page(DateTime.Now, 1));
            string sOut = Path.Combine(m_sFolder, "Modem.csv");

            // As ucModem's Export button opens it.
            fmExport fm = new fmExport(bn);
            m_fm = fm;
            fm.Show();
            fm.Controls.Find("tbSaveFile", true)[0].Text = sOut;
            ((CheckBox)fm.Controls.Find("cbInsertRetrieval", true)[0]).Checked = true;
            Click(fm, "btnOk");

            Assert.Equal(DialogResult.OK, fm.DialogResult);
            Assert.Equal(new[] { "2024-03-15 08:30,A,1", "2024-03-15 08:30,B,2", "2024-03-16 09:00,C,3", "2024-03-16 09:00,D,4", "2024-03-16 09:00,E,5" }, File.ReadAllLines(sOut));
        }

        [Fact]
        public void JobWizard_FinishesWithTheTemplateJob()
        {
            fmNewJob fm = new fmNewJob();
            m_fm = fm;
            fm.m_sTemplate = "NewJobWizard.Loggertpl.xml";
            Exception exShown = null;
            fm.Shown += (s, e) =>
            {
                try
                {
                    // The user points the job at a folder, steps through and finishes.
                    ucJobDetails uc = Find<ucJobDetails>(fm);
                    uc.Controls.OfType<TextBox>().ElementAt(2).Text = m_sFolder;
                    Click(fm, "m_btnNext");
                    Click(fm, "m_btnNext");
                    Click(fm, "m_btnFinish");
                }
                catch (Exception ex)
                {
                    exShown = ex;
                }
                // A wizard that did not finish is closed, so the test fails rather than hangs.
                if (fm.DialogResult != DialogResult.OK)
                {
                    fm.Close();
                }
            };

            DialogResult dr = fm.ShowDialog();

            Assert.Null(exShown);
            Assert.Equal(DialogResult.OK, dr);

            Assert.Equal("Logger", fm.m_Job.JobType);
            Assert.Equal(Path.Combine(m_sFolder, "LoggerJob.xml"), fm.sJobName);
            // fmMain.CreateJob.
            m_ns.ResetConfiguration(fm.sJobName, fm.m_Job);
            m_ns.SaveXml();
            m_ns.LoadXml(fm.sJobName);
            Assert.Equal("LoggerJob", m_ns.getJob().Name);
            Assert.Single(m_ns.NodeList());
        }

        [Fact]
        public void JobWizard_TemplateThatWillNotLoad_IsShownAndBlocked()
        {
            fmNewJob fm = new fmNewJob();
            m_fm = fm;
            fm.m_sTemplate = "NewJobWizard.Nonetpl.xml";
            fm.Show();

            Assert.True(fm.Controls.Find("m_lblError", true)[0].Visible);
            Assert.Equal("Failed to Load Template information.", fm.Controls.Find("m_lblError", true)[0].Text);
            Assert.False(fm.Controls.Find("m_btnFinish", true)[0].Enabled);
            Assert.False(fm.Controls.Find("m_btnNext", true)[0].Enabled);
        }

        private static T Find<T>(Control ctl) where T : Control
        {
            foreach (Control c in ctl.Controls)
            {
                T t = c as T ?? Find<T>(c);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }
    }
}
