using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Ixmebex.CommsLib6G;
using Ixmebex.DalneTo;
using Ixmebex.Helpers;
using Ixmebex.HubComms;
using Ixmebex.HubConfig;
using Ixmebex.HubHelper;
using Ixmebex.LoggerExpress;
using Ixmebex.MessageHandler;
using UnitStandIn;
using Xunit;

namespace LoggerExpress.Tests
{
    /// <summary>
    /// The stand-in unit on a free loopback port, and the program's command link to it: a job's NetClient
    /// config for 127.0.0.1 and that port, opened by Comms6G as fmMain.InitComms opens it. Its statics are
    /// the helpers the test classes share: jobs from the NewJobWizard templates, hosted pages and their
    /// controls, and the temp folders.
    /// </summary>
    public sealed class UnitRig : IDisposable
    {
        public readonly StandInUnit Unit;
        public readonly NetClient Config;
        public readonly Comms6G Comms;

        public UnitRig()
        {
            Unit = new StandInUnit(0);
            Unit.Start();
            Config = new NetClient();
            Config.SetIpAddress(IPAddress.Loopback);
            Config.SetSocketId((uint)Unit.nPort);
            Comms = new Comms6G(true, "Command", Config);
            Comms.Connect();
            if (!HubCommsTests.WaitFor(() => Comms.getConnection().getStatus() == ConnectionStatus.Connected))
            {
                throw new InvalidOperationException("the link to the stand-in unit did not open");
            }
        }

        public void Dispose()
        {
            Comms.Disconnect();
            Unit.Stop();
        }

        /// <summary>
        /// The lines the rig's unit has received so far, copied under its lock.
        /// </summary>
        public string[] Received()
        {
            return Received(Unit);
        }

        /// <summary>
        /// The lines a unit has received so far, copied under its lock.
        /// </summary>
        public static string[] Received(StandInUnit unit)
        {
            lock (unit)
            {
                return unit.m_lsReceived.ToArray();
            }
        }

        /// <summary>
        /// A job joined to the rig as fmMain makes and joins it (InitComms): its command link to the
        /// stand-in unit, and the rig's link as the handlers' shared connection.
        /// </summary>
        public IBaseNodeStore NewJoinedJob(string sFolder, string sTemplate)
        {
            IBaseNodeStore ns = NewMainJob(sFolder, sTemplate, Config);
            CommonHandling.SetConnection(Comms);
            return ns;
        }

        /// <summary>
        /// A job template as the NewJobWizard assembly holds it (sTemplate: "Loggertpl.xml" and the like).
        /// </summary>
        public static JobTemplate Template(string sTemplate)
        {
            XmlDocument doc = new XmlDocument();
            using (Stream st = Assembly.Load("NewJobWizard").GetManifestResourceStream("NewJobWizard." + sTemplate))
            {
                doc.Load(st);
            }
            return new JobTemplate(XmlSupport.XmlLoad(doc.DocumentElement));
        }

        /// <summary>
        /// A job as fmMain makes it from a NewJobWizard template: the store from Settings, the job file
        /// in sFolder, its first node current; its command link is cfg where one is given, else whatever
        /// the new job gets.
        /// </summary>
        public static IBaseNodeStore NewMainJob(string sFolder, string sTemplate, IPortConfig cfg)
        {
            IBaseNodeStore ns = Settings.getNodeStore();
            // The finaliser saves the job and writes the registry, which brings Mono down at exit.
            GC.SuppressFinalize(ns);
            ns.ResetConfiguration(Path.Combine(sFolder, "Job.xml"), Template(sTemplate));
            ns.UpdatePaths(sFolder);
            if (cfg != null)
            {
                ns.setCommandCfg(cfg);
            }
            ns.setCurrentNode(ns.NodeList()[0].Id);
            return ns;
        }

        /// <summary>
        /// A new temp folder for a test's job, its name starting with sPrefix.
        /// </summary>
        public static string TempFolder(string sPrefix)
        {
            string sFolder = Path.Combine(Path.GetTempPath(), sPrefix + "_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sFolder);
            return sFolder;
        }

        /// <summary>
        /// Deletes the job's data folder, where the job has one, and the test's temp folder.
        /// </summary>
        public static void DeleteFolders(IBaseNodeStore ns, string sFolder)
        {
            if (ns != null && Directory.Exists(ns.getDataPath()))
            {
                Directory.Delete(ns.getDataPath(), true);
            }
            Directory.Delete(sFolder, true);
        }

        /// <summary>
        /// Hosts a page in a shown form, as the main window's tabs host it; fmHost is the form, to be
        /// closed by the test, sized szForm where one is given.
        /// </summary>
        public static T Host<T>(T ctl, out Form fmHost, Size szForm = default(Size)) where T : Control
        {
            fmHost = new Form();
            if (!szForm.IsEmpty)
            {
                fmHost.Size = szForm;
            }
            ctl.Dock = DockStyle.Fill;
            fmHost.Controls.Add(ctl);
            fmHost.Show();
            return ctl;
        }

        /// <summary>
        /// Closes and disposes a form a test showed, if it showed one.
        /// </summary>
        public static void CloseForm(Form fm)
        {
            if (fm != null)
            {
                fm.Close();
                fm.Dispose();
            }
        }

        /// <summary>
        /// Starts a handler job and waits for its completion event.
        /// </summary>
        public static bool RunToEnd(CommonHandling h, Action actStart, int nTimeoutMS = 8000)
        {
            bool bDone = false;
            h.SubscribeToComplete(() => bDone = true);
            actStart();
            return HubCommsTests.WaitFor(() => bDone, nTimeoutMS);
        }

        /// <summary>
        /// Waits for a condition, running the message loop meanwhile.
        /// </summary>
        public static bool Pump(Func<bool> condition, int nTimeoutMS = 8000)
        {
            return HubCommsTests.WaitFor(() => { Application.DoEvents(); return condition(); }, nTimeoutMS);
        }

        public static T Find<T>(Control ctl, string sName) where T : Control
        {
            return (T)ctl.Controls.Find(sName, true)[0];
        }

        public static void Click(Control ctl, string sButton)
        {
            Find<Button>(ctl, sButton).PerformClick();
        }

        /// <summary>
        /// Opens a page's modal dialog with a click and drives it from the message loop it runs:
        /// actDrive is called on each tick until it returns true, then the dialog is closed.
        /// </summary>
        public static T RunDialog<T>(Control page, string sButton, Func<T, bool> actDrive, int nTimeoutMS = 15000) where T : Form
        {
            T fm = null;
            DateTime dtEnd = DateTime.Now.AddMilliseconds(nTimeoutMS);
            Timer tm = new Timer();
            tm.Interval = 50;
            tm.Tick += (s, e) =>
            {
                if (fm == null)
                {
                    fm = Application.OpenForms.OfType<T>().FirstOrDefault();
                }
                if ((fm != null && actDrive(fm)) || DateTime.Now > dtEnd)
                {
                    tm.Stop();
                    if (fm != null)
                    {
                        fm.Close();
                    }
                }
            };
            tm.Start();
            Click(page, sButton);
            tm.Dispose();
            Assert.NotNull(fm);
            return fm;
        }

        /// <summary>
        /// The lines of a list box.
        /// </summary>
        public static string[] Lines(Control ctl, string sList)
        {
            return Find<ListBox>(ctl, sList).Items.Cast<string>().ToArray();
        }
    }
}
