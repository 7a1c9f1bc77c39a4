/*
 * Writes diagnostic entries to the Windows Application event log under a fixed source name,
 * recorded as errors. Every public Log overload forwards to _Log and fills in null for a missing
 * exception or description and 0 for a missing event ID. _Log assembles the text from the entry
 * assembly's version, the frame that called Log, a short stack listing from GetStackTrace and the
 * exception text. It then creates the event source if needed and writes the entry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Ixmebex.Helpers
{
    /// <summary>
    /// Helper class for simplfied writing of Windows Log Events. Will write to an application called "Marksman", to
    /// the Applications log.
    /// </summary>
    /// <example>
    ///     try
    ///     {
    ///     }   catch (System.Exception e)
    ///     {
    ///         WindowsEvent.Log(e);
    ///     }
    /// </example>
    public class WindowsEvent
    {
        public static void Log(System.Exception e, string sDescription)
        {
            _Log(e, sDescription, 0);
        }

        public static void Log(System.Exception e)
        {
            _Log(e, null, 0);
        }

        public static void Log(string sDescription)
        {
            _Log(null, sDescription, 0);
        }

        public static void Log(string sDescription, int nID)
        {
            _Log(null, sDescription, nID);
        }

        public static void Log(System.Exception e, string sDescription, int nID)
        {
            _Log(e, sDescription, nID);
        }

        /// <summary>
        /// The order of the text is fixed: the description line when given, then the header fields,
        /// the stack listing, and the exception's ToString last.
        /// </summary>
        private static void _Log(System.Exception e, string sDescription, int nID)
        {
            string message = "";

            // Description
            if (!string.IsNullOrEmpty(sDescription))
            {
                message += sDescription + "\n";
            }

            // Version number
            string sVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();

            // Determine the callee so that we can log the caller.
            StackFrame stackFrame = new System.Diagnostics.StackFrame(2, true);

            string fileName = stackFrame.GetFileName();
            int lineNumber = stackFrame.GetFileLineNumber();
            string methodName = stackFrame.GetMethod().ToString();

            message += "Version:\t" + sVersion +
                        "\nFileName:\t" + fileName +
                        "\nMethod:\t" + methodName +
                        "\nLine:\t" + lineNumber +
                        "\nID:\t" + nID +
                        "\n\n";
            // A depth of 12 lists frames 1 to 11 at most. Those start at _Log and the Log
            // overload, so the real caller appears third in the listing.
            message += GetStackTrace(12);

            if (e != null)
            {
                message += e.ToString();
            }

            // Specify a name for our source.
            string sourceName = "Marksman";
            // Creating a source usually needs administrator rights. Any failure in creating the
            // source or writing the entry is swallowed here, so it does not reach the caller.
            try
            {
                // Look for source.
                if (!EventLog.SourceExists(sourceName))
                {
                    // Create source
                    EventLog.CreateEventSource(sourceName, "Application");
                }

                // Log it.
                EventLog.WriteEntry(sourceName, message, System.Diagnostics.EventLogEntryType.Error, nID);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Frame 0 is this method, so the listing starts at 1. A frame without a file name is still
        /// printed, but it stops the loop, so later frames are left out.
        /// </summary>
        private static string GetStackTrace(int nMaxDepth)
        {
            string s = string.Empty;

            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);

            s += "\n----- Begin Stack --------\n";
            for (int i = 1; i < stackTrace.FrameCount && i < nMaxDepth; i++)
            {
                System.Diagnostics.StackFrame sf = stackTrace.GetFrame(i);
                string fileName = sf.GetFileName();

                s += String.Format("{0}, {1}, {2}\n", Path.GetFileName(fileName),
                                                        sf.GetFileLineNumber(),
                                                        sf.GetMethod());

                if ((fileName == null) || (fileName == ""))
                {
                    break;
                }
            }
            s += "-----   End Stack --------\n";

            return s;
        }
    }
}
