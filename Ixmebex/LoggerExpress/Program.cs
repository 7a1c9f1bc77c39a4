using System;
using System.Windows.Forms;
using System.Diagnostics;
using Ixmebex.UIControls;

namespace Ixmebex.LoggerExpress
{
    /// <summary>
    /// Static container class for for overall monitor application.
    /// Only ever one instance.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Run the main application. If an instance is already running, then
        /// tell the user.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Instances are counted by process name, so any process sharing the executable's name
            // counts as a copy.
            string sProcessName = Process.GetCurrentProcess().ProcessName;
            Process[] aOtherProcesses = Process.GetProcessesByName(sProcessName);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The list includes this process, so more than one entry means another instance is
            // already running.
            if (aOtherProcesses.Length > 1)
                MessageForm.ShowDialog(sProcessName + " already running", MessageBoxButtons.OK, false);
            else
            {
                // Load up all our settings
                Ixmebex.LoggerExpress.Settings.getNodeStore();

                // The startup window runs its own message loop; the main window is created only
                // after it closes.
                Application.Run(new fmStartup());
                Application.Run(new fmMain());
            }
        }
    }
}
