/*
 * Helps code decide whether a call must be marshalled onto the UI thread, and posts delegates to a
 * control asynchronously. Once SetMainUIWindow stores a window, InvokeRequired answers from that
 * window for every control. Before then, it climbs the given control's parent chain and asks the
 * topmost ancestor. A null control is logged through WindowsEvent and gives false.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace Ixmebex.Helpers
{
    public class FormHelper
    {
        /// <summary>
        /// Shared by all callers and null until SetMainUIWindow runs; while null, InvokeRequired
        /// falls back to the passed control's parents.
        /// </summary>
        private static Form g_MainUIWindow = null;

        public static void SetMainUIWindow(Form fm)
        {
            g_MainUIWindow = fm;
        }

        public static IAsyncResult BeginInvoke(Control ctrl, Delegate del, params object[] args)
        {
            // Any exception from BeginInvoke is swallowed, so the caller gets null instead of a
            // result it could wait on.
            try
            {
                return ctrl.BeginInvoke(del, args);
            }
            catch (System.Exception)
            {
            }

            return null;
        }

        public static bool InvokeRequired(Control ctl)
        {
            if (g_MainUIWindow != null)
            {
                return g_MainUIWindow.InvokeRequired;
            }

            if (ctl != null)
            {
                Control pMain = ctl;

                if (pMain != null)
                {
                    int nCount = 0;

                    // Climbs to the root ancestor; for example, a button in a panel on a form ends
                    // on the form after two steps.
                    while (pMain.Parent != null)
                    {
                        pMain = pMain.Parent;

                        nCount++;
                    }

                    var bIsHandleCreated = pMain.IsHandleCreated;

                    bool bInvokeRequired = pMain.InvokeRequired;

                    string sStackTrace = GetStackTrace(15);

                    return bInvokeRequired;
                }
                else
                {
                    WindowsEvent.Log("FormHelper.InvokeRequired : Control has no containing form : " + ctl.ToString(), System.Diagnostics.EventLogEntryType.Warning);
                }

                return false;
            }
            else
            {
                WindowsEvent.Log("FormHelper.InvokeRequired : Control is null : ");
            }

            return false;
        }

        private static string GetStackTrace(int nMaxDepth)
        {
            string sText = string.Empty;

            StackTrace st = new StackTrace(true);

            sText += "\nGGG:----- Begin Stack --------\n";
            
            // Starts at frame 1 to skip this method itself and stops before nMaxDepth, so 15
            // yields at most 14 frames.
            for (int i = 1; i < st.FrameCount && i < nMaxDepth; ++i)
            {
                StackFrame sf = st.GetFrame(i);

                string sFile = sf.GetFileName();

                sText += string.Format("GGG:{0}, {1}, {2}\n", Path.GetFileName(sFile), sf.GetFileLineNumber(), sf.GetMethod());

                // Stops after the first frame without source file info, which still gets a line
                // with an empty file name.
                if (sFile == null || sFile == "")
                {
                    break;
                }
            }

            sText += "GGG:-----   End Stack --------\n";

            return (sText);
        }
    }
}
