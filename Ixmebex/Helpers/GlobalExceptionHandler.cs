/*
 * Sends exceptions that escape the Windows Forms UI thread and exceptions that escape other
 * threads to one shared handler. That handler adds one to the untrapped-exception usage counter,
 * writes a Windows event and asks the user whether to continue. Answering No ends the process at
 * once.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Ixmebex.UsageCounters;

namespace Ixmebex.Helpers
{
    public class GlobalExceptionHandler
    {
        public static void AddHandler()
        {
            // Add the event handler for handling UI thread exceptions to the event.
            Application.ThreadException += new ThreadExceptionEventHandler(ThreadExceptionHandler);

            // Add the event handler for handling non-UI thread exceptions to the event.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);
        }

        private static void ThreadExceptionHandler(object sender, ThreadExceptionEventArgs e)
        {
            HandleException(e.Exception);
        }

        private static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception, so this cast can give null, and that null
            // is passed on unchanged.
            HandleException(e.ExceptionObject as Exception);
        }

        private static void HandleException(Exception e)
        {
            UsageCounterManager.IncrementCounter(Category.UntrappedExceptions, 1, true);
            WindowsEvent.Log(e, "Unhandled Exception", 99999);
            System.Windows.Forms.DialogResult dlgRes = System.Windows.Forms.MessageBox.Show("An Unhandled Exception has occurred.  Please report this to Ixmebex Customer Support.  Would you like to attempt to continue?", "Unhandled Exception", MessageBoxButtons.YesNo);
            if (dlgRes == System.Windows.Forms.DialogResult.No)
            {
                // Kill ends the process immediately, so no further handlers and no normal shutdown
                // code run.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
    }
}
