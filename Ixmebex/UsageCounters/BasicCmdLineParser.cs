/*
 * Reads the application startup type from command-line arguments of the form /appType:<name>. The
 * constructor collects the process arguments without the executable path. When the AppDomain name
 * ends with vshost.exe, it instead reads arguments from a text file. It uses the debug set if that
 * set is non-empty, prints the chosen line to the console and parses it. The results are left in
 * public fields.
 */
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System;
using System.Collections.Generic;

namespace Ixmebex.UsageCounters
{
    public class BasicCmdLineParser
    {
        public BasicCmdLineParser()
        {
            // ParsedOK stays false until Parse finishes.
            this.ParsedOK = false;
            // Kept as the result when no argument names appType.
            ApplicationStartupType = "Unknown";

            // Get the command lines the app was started with from the Environment
            var environmentCommandLineArgs = new List<string>(Environment.GetCommandLineArgs());

            // The first argument of the arg array is the application path and file name of the assembly that is executing this application.
            environmentCommandLineArgs.RemoveAt(0);
            this.EnvironmentCommandLineArgs = environmentCommandLineArgs.ToArray();
            this.EnvironmentCommandLine = string.Empty;
            foreach (string a in this.EnvironmentCommandLineArgs)
            {
                // Each argument is followed by a space, so "a" and "b" join as "a b "; this text
                // is only printed and stored, never parsed.
                this.EnvironmentCommandLine += a + " ";
            }

            // Debugging section
            try
            {
                // Get the command line args for the process being used for debugging
                // Need to be able to process VirtualStudio's host exe file name and give it the same command line
                string currentAppDomainName;
                currentAppDomainName = AppDomain.CurrentDomain.FriendlyName;
                // Under the Visual Studio hosting process, the arguments come from the file read
                // below instead of the real process arguments.
                if (currentAppDomainName.EndsWith("vshost.exe"))
                {
                    this.DebugCommandLineArgs = this.GetDebugCommandLineArgsFromFile("C:\\AllDeNovoProcessesCmdLine.txt");
                    this.DebugCommandLine = string.Empty;
                    foreach (string a in this.DebugCommandLineArgs)
                    {
                        this.DebugCommandLine += a + " ";
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here only leaves the debug arguments unset; construction continues
                // with the environment arguments.
                Trace.WriteLine("CmdLineParser Constructor Error obtaining Debug command line arguments\r\n" + ex.ToString());
            }

            // A missing, unreadable or empty-argument debug file leaves this array empty, so the
            // real process arguments are used.
            if (this.DebugCommandLineArgs != null && this.DebugCommandLineArgs.Length > 0)
            {
                this.ParserCommandLineArgs = this.DebugCommandLineArgs;
                this.ParserCommandLine = this.DebugCommandLine;
            }
            else
            {
                this.ParserCommandLineArgs = this.EnvironmentCommandLineArgs;
                this.ParserCommandLine = this.EnvironmentCommandLine;
            }

            Console.WriteLine("Command Line Args Used:\n" + this.ParserCommandLine);
            this.Parse();
            // Removes surrounding whitespace from the parsed name.
            ApplicationStartupType = ApplicationStartupType.Trim();
        }

        private void Parse()
        {
            // Each argument is handled alone, so "/appType:" followed by a separate "Viewer" sets
            // an empty type and ignores "Viewer".
            foreach (string fullCommandLine in this.ParserCommandLineArgs)
            {
                var remainingCmdLine = fullCommandLine;
                // Example: "/appType:Viewer" gives section "appType" and remainder "Viewer"; the
                // empty entry before the slash is dropped.
                var section = this.Chomp(ref remainingCmdLine);

                if (section.Equals("appType", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Only the text up to the next delimiter is kept, so "/appType:My.App" yields
                    // "My". A later appType argument overwrites an earlier one.
                    var val = this.Chomp(ref remainingCmdLine);
                    ApplicationStartupType = val;
                }
            }
            // Set even when no argument matched; it records only that parsing ran.
            this.ParsedOK = true;
        }

        public string GetHelpString()
        {
            // GetCallingAssembly returns the assembly of the method that called GetHelpString,
            // which need not be the one that holds this class.
            var assemblyInfo = System.Reflection.Assembly.GetCallingAssembly();
            string assemblyName = Path.GetFileNameWithoutExtension(assemblyInfo.Location);
            string result = string.Format(CultureInfo.InvariantCulture, "{0}  [/appType:<applicationName>\n", assemblyName);

            return result;
        }

        /// <summary>
        /// Produces text such as "/appType:Viewer", which Parse reads back to the same type unless
        /// the name contains a delimiter.
        /// </summary>
        public string FormatAllArgsAsCmdLine()
        {
            string result = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                          "/appType:{0}",
                                          this.ApplicationStartupType);
            return result;
        }

        /// <summary>
        /// This method takes the first part of the argument string seperated by commas, periods, semicolons, colons or forward slashes
        /// and returns that first substring as a result.
        /// The input is then updated to hold the remainder of the argument string.
        /// </summary>
        private string Chomp(ref string input)
        {
            string result = "";
            char[] delimiters = new char[] { ',', '.', ';', ':', '/' };
            // With a count of 2, the second element holds the rest unsplit, leaving further
            // delimiters for the next call. Empty input, or input made only of delimiters, yields
            // "" and leaves input as "".
            var split = input.Split(delimiters, 2, System.StringSplitOptions.RemoveEmptyEntries);
            if (split.Length == 2)
            {
                input = split[1];
            }
            else
            {
                input = "";
            }
            if (split.Length >= 1)
            {
                result = split[0];
            }
            return result;
        }

        private string[] GetDebugCommandLineArgsFromFile(string debugCommandLineArgsFile)
        {
            // Returned unchanged when the file is absent or reading throws.
            string[] result = new string[0];
            try
            {
                if (File.Exists(debugCommandLineArgsFile))
                {
                    string fileContents = string.Empty;
                    FileStream fileStream = null;
                    StreamReader streamReader = null;
                    fileStream = new FileStream(debugCommandLineArgsFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                    if (fileStream != null)
                    {
                        streamReader = new StreamReader(fileStream);
                    }
                    if (fileStream != null && streamReader != null)
                    {
                        string line = null;
                        while ((line = streamReader.ReadLine()) != null)
                        {
                            if (line.Length == 0)
                            {
                                // Skip this empty line
                            }
                            else
                            {   // Consecutive lines are just concatenated together 
                                // Lines are joined with no separator, so "a" and "b" on separate
                                // lines become "ab". Arguments need spaces to stay apart.
                                fileContents += line;
                            }
                        }
                    }
                    if (streamReader != null)
                        streamReader.Close();
                    if (fileStream != null)
                        fileStream.Close();

                    // Tabs and line breaks become spaces, and the replacements that follow shrink
                    // runs of spaces before Split(' ') cuts the text into arguments.
                    fileContents = fileContents.Replace('\r', ' ');
                    fileContents = fileContents.Replace('\n', ' ');
                    fileContents = fileContents.Replace('\t', ' ');
                    fileContents = fileContents.Replace("    ", " ");
                    fileContents = fileContents.Replace("   ", " ");
                    fileContents = fileContents.Replace("  ", " ");
                    fileContents = fileContents.Trim();

                    result = fileContents.Split(' ');
                }
            }
            catch (Exception)
            {
                // No Debug Command Line Args
            }

            return result;
        }

        public bool ParsedOK;
        public string ApplicationStartupType = String.Empty;
        public string[] EnvironmentCommandLineArgs = new string[0];
        public string EnvironmentCommandLine = string.Empty;
        public string[] DebugCommandLineArgs = new string[0];
        public string DebugCommandLine = string.Empty;
        /// <summary>
        /// The parser fields hold whichever of the environment or debug sets the constructor chose.
        /// </summary>
        public string[] ParserCommandLineArgs = new string[0];
        public string ParserCommandLine = string.Empty;
    }
}
