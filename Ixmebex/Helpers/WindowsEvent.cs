using System;
using System.IO;
using System.Text;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Diagnostics;
using System.Collections.Generic;
using Ixmebex.HubComms;

namespace Ixmebex.Helpers
{
    /// Provides functionality for writing log messages to file.
    /// 
    /// public static void WindowsEvent.Initialise(string source);
    /// public static void WindowsEvent.Log(string description);
    /// public static void WindowsEvent.Log(string description, int nID);
    /// public static void WindowsEvent.Log(string description, EventLogEntryType type);
    /// public static void WindowsEvent.Log(Exception except, string description, int nID);
    /// 
    /// Initialise is called once from each application to set the source name of logging messages.
    /// Log is called from the software whenever an event occurs that needs to be recorded.
    /// 
    /// The type of entry is defined by EventLogEntryType, for example:
    /// EventLogEntryType.Error         = 1        
    /// EventLogEntryType.Warning       = 2          
    /// EventLogEntryType.Information   = 4
    ///
    public class   WindowsEvent
    {
        static public void Initialise(string source)
        {
            try
            {
                s_BacklogToBeWritten.Clear();
            }
            catch
            {
            }
            
            s_Source = source;
            s_LoggingPath = FolderHelper.GetPublicFolderPath();
            s_LoggingPath += "\\Ixmebex\\Common\\";

            try
            {
                if (!Directory.Exists(s_LoggingPath))
                {
                    // Create a new directory and be sure to set system security to full control, including the computer administrator
                    DirectorySecurity ds = new DirectorySecurity();

                    SystemSecurity.SetUserDirectorySecurity(ds);

                    Directory.CreateDirectory(s_LoggingPath, ds);
                }

                if (!File.Exists(s_LoggingPath + s_ControlFile))
                {
                    File.WriteAllText(s_LoggingPath + s_ControlFile, "1");
                }

                if (!File.Exists(s_LoggingPath + s_SizeFile))
                {
                    File.WriteAllText(s_LoggingPath + s_SizeFile, s_MaxLogFileSize.ToString());
                }

                // Make sure that log files we create can be edited/deleted/moved by anyone (e.g. to allow LogFileTool to move control log.ctl file to parent directory, without Administrator privileges.
                try
                {
                    SetFileUserSecurity(s_LoggingPath + s_ControlFile);
                    SetFileUserSecurity(s_LoggingPath + s_SizeFile);

                    for (int i = 0; i < WindowsEvent.s_MaxLogFileCount; ++i)
                    {
                        string sLogFile = s_LoggingPath + s_LogFilePrefix + i.ToString() + s_LogFileExt;

                        if (File.Exists(sLogFile))
                        {
                            SetFileUserSecurity(sLogFile);
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }

            try
            {
                string s = File.ReadAllText(s_LoggingPath + s_SizeFile);

                if (!string.IsNullOrEmpty(s))
                {
                    int n = 0;

                    if (int.TryParse(s, out n))
                    {
                        WindowsEvent.s_MaxLogFileSize = n;
                    }
                }
            }
            catch
            {
            }
        }

        #region WindowsEvent Logging

        // Just the description and exception passed.
        public static void Log(Exception e, string sDescription)
        {
            _Log(e, sDescription, 0, EventLogEntryType.Error);
        }

        // Now we have just been passed the exception that needs writing to the event log. No description.
        public static void Log(System.Exception e)
        {
            _Log(e, null, 0, EventLogEntryType.Error);
        }

        // Now we have just been passed a description to be sent to the log. (Type is assumed to be an Error).
        public static void Log(string sDescription)
        {
            _Log(null, sDescription, 0, EventLogEntryType.Error);
        }

        // Now we have just been passed a description to be sent to the log, with a specific log type.
        public static void Log(string sDescription, EventLogEntryType type)
        {
            _Log(null, sDescription, 0, type);
        }

        // Now we have just been passed a description and an ID to be sent to the log. (Type is assumed to be an Error).
        public static void Log(string sDescription, int nID)
        {
            _Log(null, sDescription, nID, EventLogEntryType.Error);
        }

        // Now we have just been passed a description and an ID to be sent to the log, with a specific log type.
        public static void Log(string sDescription, int nID, EventLogEntryType eType)
        {
            _Log(null, sDescription, nID, eType);
        }

        // Now we have just been passed the exception and a description and an ID to be sent to the log. (Type is assumed to be an Error).
        public static void Log(System.Exception e, string sDescription, int nID)
        {
            _Log(e, sDescription, nID, EventLogEntryType.Error);
        }

        // Now we have just been passed the exception and a description and an ID to be sent to the log, with a specific log type.
        public static void Log(System.Exception e, string sDescription, int nID, EventLogEntryType evLgType)
        {
            _Log(e, sDescription, nID, evLgType);
        }

        private static void _Log(System.Exception e, string sDescription, int nID, EventLogEntryType type)
        {
            if (s_LoggingPath == null)
            {
                return;
            }

            string sText = string.Empty;
            
            string sType = type.ToString();
            sText += sType;
            sText += "|";

            DateTime n = System.DateTime.UtcNow;

            string sDateTime = n.ToString("yyyy/MM/dd HH:mm:ss.ffffff");
            sText += sDateTime;
            sText += "|";

            if (!System.String.IsNullOrEmpty(sDescription))
            {
                // Strip out '$' and '|' characters before sending to log-file or service-log/windows-log
                sDescription = sDescription.Replace("$", "£");
                sDescription = sDescription.Replace("|", "!");

                sDescription = sDescription.Replace("\r\n", "$");
                sDescription = sDescription.Replace("\r", "$");
                sDescription = sDescription.Replace("\n", "$");
             
                sText += sDescription;
            }
            else
            {
                sText += " ";
            }
            sText += "|";

            sText += s_Source;
            sText += "|";

            string sVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();  // "1.0.0.18"

            StackFrame sf = new StackFrame(2, true);

            string sFileName = sf.GetFileName();
            string sFileLine = sf.GetFileLineNumber().ToString();
            string sMethod = sf.GetMethod().ToString();

            string sID = nID.ToString();

            sText += sVersion + "$";
            sText += sFileName + "$";
            sText += sMethod + "$";
            sText += sFileLine + "$";
            sText += sID + "$";

            sText += "|";

            string sStackTrace = GetStackTrace(12);

            // Strip out '$' and '|' characters before sending to log-file or service-log/windows-log
            sStackTrace = sStackTrace.Replace("$", "£");
            sStackTrace = sStackTrace.Replace("|", "!");
            
            sStackTrace = sStackTrace.Replace("\r\n", "$");

            sText += sStackTrace;
            sText += "|";

            string sException;

            if (e != null)
            {
                sException = e.ToString();
                sException = sException.Trim();

                // Strip out '$' and '|' characters before sending to log-file or service-log/windows-log
                sException = sException.Replace("$", "£");
                sException = sException.Replace("|", "!");

                sException = sException.Replace("\r\n", "$");
                sException = sException.Replace("\r", "$");
                sException = sException.Replace("\n", "$");

                sText += sException;
            }
            else
            {
                sText += " ";
            }

            WriteData(sText);
        }

        private static string GetStackTrace(int nMaxDepth)
        {
            string sText = string.Empty;

            StackTrace st = new StackTrace(true);

            for (int i = 1; i < st.FrameCount && i < nMaxDepth; ++i)
            {
                StackFrame sf = st.GetFrame(i);

                string sFile = sf.GetFileName();

                sText += string.Format("{0} {1} {2}\r\n", Path.GetFileName(sFile), sf.GetFileLineNumber(), sf.GetMethod());

                if (sFile == null || sFile == "")
                {
                    break;
                }
            }

            return (sText);
        }

        private static bool WriteData(string text)
        {
            bool bWrittenToLog = false;

            string sControlFile = s_LoggingPath + s_ControlFile;

            lock (s_ThreadLockObject)
            {
                try
                {
                    FileStream fsControl = new FileStream(sControlFile, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);

                    try
                    {
                        try
                        {
                            int nLogFile = 0;

                            byte[] fileContents = new byte[200];
                            int nCount = fsControl.Read(fileContents, 0, fileContents.Length);

                            if (nCount < 0)
                            {
                                return false;
                            }

                            string sLogFile = Encoding.Default.GetString(fileContents, 0, nCount).TrimEnd('\0');

                            if (string.IsNullOrEmpty(sLogFile) || !int.TryParse(sLogFile, out nLogFile))
                            {
                                return false;
                            }

                            string sCurrentLogFile = s_LoggingPath + s_LogFilePrefix + nLogFile.ToString() + s_LogFileExt;

                            // Record whether this was a new log file rather than an existing one
                            // Note: this is needed for when Windows Vista or higher, we need to have this newly-created log file have user-write-security added, otherwise other processes cannot write to it!
                            bool bNewLogFile = false;

                            if (!File.Exists(sCurrentLogFile))
                            {
                                bNewLogFile = true;
                            }

                            FileStream fs = new FileStream(sCurrentLogFile, FileMode.Append, FileAccess.Write, FileShare.Read);

                            try
                            {
                                StreamWriter sw = new StreamWriter(fs);

                                try
                                {
                                    // Ensure events that were not saved to a log file earlier are recovered
                                    if (s_BacklogToBeWritten.Count > 0)
                                    {
                                        foreach (var logText in s_BacklogToBeWritten)
                                        {
                                            sw.WriteLine(logText);
                                        }

                                        s_BacklogToBeWritten.Clear();
                                    }

                                    sw.WriteLine(text);
                                    sw.Flush();
                                    sw.Close();

                                    // Check to see if we have exceeded the maximum log file length and so switch to the next log file
                                    FileInfo fi = new FileInfo(sCurrentLogFile);

                                    if (fi.Length > s_MaxLogFileSize)
                                    {
                                        ++nLogFile;

                                        if (nLogFile > s_MaxLogFileCount)
                                        {
                                            nLogFile = 1;
                                        }

                                        sLogFile = s_LoggingPath + s_LogFilePrefix + nLogFile.ToString() + s_LogFileExt;

                                        // Write the new log file number to the log control file
                                        byte[] bytes = Encoding.ASCII.GetBytes(nLogFile.ToString());

                                        fsControl.Seek(0, SeekOrigin.Begin);
                                        fsControl.SetLength(0);
                                        fsControl.Write(bytes, 0, bytes.Length);

                                        // Delete the file that we are just about to next use
                                        File.Delete(sLogFile);

                                    }

                                    fs.Close();

                                    bWrittenToLog = true;
                                }
                                finally
                                {
                                    if (sw != null)
                                    {
                                        sw.Dispose();
                                    }
                                }
                            }
                            finally
                            {
                                if (fs != null)
                                {
                                    fs.Dispose();
                                }
                            }

                            if (bNewLogFile)
                            {
                                try
                                {
                                    SetFileUserSecurity(sCurrentLogFile);
                                }
                                catch
                                {
                                    // Ignore exception due to one of the read of the 3 different attempts to set file security fails - we don't really care!
                                }
                            }
                        }
                        catch
                        {
                            // Just ignore this exception!
                        }
                    }
                    finally
                    {
                        fsControl.Close();
                    }
                }
                catch (System.Exception)
                {
                    // Worst case scenario is that we failed to write to a log-file due to it being open by another process

                    // Add this log to the end of any backlog - for when next write to log file is possible
                    bWrittenToLog = false;

                    s_BacklogToBeWritten.Add(text);
                }
            }

            return bWrittenToLog;
        }

        #endregion

        #region WindowsEvent Security

        // Add rights for all users on the PC to access this file
        public static void SetFileUserSecurity(string sFileName)
        {
            try
            {
                AddFileSecurity(sFileName, @"SYSTEM", FileSystemRights.FullControl, AccessControlType.Allow);
                AddFileSecurity(sFileName, new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.Modify, AccessControlType.Allow);
                AddFileSecurity(sFileName, new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, AccessControlType.Allow);
            }
            catch (System.Exception e)
            {
                WindowsEvent.Log(e, "Helpers SystemSecurity.SetFileUserSecurity() throw an exception.");
            }
        }

        public static void SetFolderUserSecurity(string sFolder)
        {
            try
            {
                AddDirectorySecurity(sFolder, @"SYSTEM", FileSystemRights.FullControl, AccessControlType.Allow);
                AddDirectorySecurity(sFolder, new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
                AddDirectorySecurity(sFolder, new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.ReadAndExecute, AccessControlType.Allow);
            }
            catch
            {
            }
        }

        public static void SetUserDirectorySecurity(DirectorySecurity ds)
        {
            AddFullControlToDirectorySecurity(ds, new SecurityIdentifier(WellKnownSidType.BuiltinSystemOperatorsSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
            AddFullControlToDirectorySecurity(ds, new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
            AddFullControlToDirectorySecurity(ds, new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.ReadAndExecute, AccessControlType.Allow);
        }

        public static void CreateFolderWithSecurity(string sPath)
        {
            try
            {
                if (!System.IO.Directory.Exists(sPath))
                {
                    // Create a new directory and be sure to set system security to full control, including the computer administrator
                    DirectorySecurity ds = new DirectorySecurity();

                    SetUserDirectorySecurity(ds);

                    Directory.CreateDirectory(sPath, ds);
                }
            }
            catch
            {
            }
        }

        // These two functions work together to allow/deny users access to certain folders/files
        public static void AddFileSecurity(string sFileName, string sAccount, FileSystemRights rights, AccessControlType controltype)
        {
            if (FileExists(sFileName))
            {
                try
                {
                    FileSecurity fSecurity = File.GetAccessControl(sFileName);

                    if (fSecurity != null)
                    {
                        fSecurity.AddAccessRule(new FileSystemAccessRule(sAccount, rights, controltype));
                        File.SetAccessControl(sFileName, fSecurity);
                    }
                }
                catch
                {
                }
            }
        }

        // These two functions work together to allow/deny users access to certain folders/files
        public static void AddFileSecurity(string sFileName, SecurityIdentifier iAccount, FileSystemRights rights, AccessControlType controltype)
        {
            if (FileExists(sFileName))
            {
                try
                {
                    FileSecurity fSecurity = File.GetAccessControl(sFileName);

                    if (fSecurity != null)
                    {
                        fSecurity.AddAccessRule(new FileSystemAccessRule(iAccount, rights, controltype));
                        File.SetAccessControl(sFileName, fSecurity);
                    }
                }
                catch
                {
                }
            }
        }

        public static void RemoveFileSecurity(string sFileName, string sAccount, FileSystemRights rights, AccessControlType controltype)
        {
            if (FileExists(sFileName))
            {
                try
                {
                    FileSecurity fSecurity = File.GetAccessControl(sFileName);

                    if (fSecurity != null)
                    {
                        fSecurity.RemoveAccessRule(new FileSystemAccessRule(sAccount, rights, controltype));
                        File.SetAccessControl(sFileName, fSecurity);
                    }
                }
                catch
                {
                }
            }
        }

        public static bool FileExists(string sFileName)
        {
            bool bExists = false;

            try
            {
                FileInfo fi = new FileInfo(sFileName);

                if (fi != null)
                {
                    if (fi.Exists)
                    {
                        bExists = true;
                    }
                }
            }
            catch
            {
            }

            return bExists;
        }

        public static void AddDirectorySecurity(string sFolder, string sAccount, FileSystemRights rights, AccessControlType controltype)
        {
            if (System.IO.Directory.Exists(sFolder))
            {
                try
                {
                    DirectoryInfo dInfo = new DirectoryInfo(sFolder);
                    DirectorySecurity dSecurity = dInfo.GetAccessControl();

                    if (dInfo != null && dSecurity != null)
                    {
                        dSecurity.AddAccessRule(new FileSystemAccessRule(sAccount, rights, controltype));
                        dInfo.SetAccessControl(dSecurity);
                    }
                }
                catch
                {
                }
            }
        }

        public static void AddDirectorySecurity(string sFolder, SecurityIdentifier iAccount, FileSystemRights rights, AccessControlType controltype)
        {
            if (System.IO.Directory.Exists(sFolder))
            {
                try
                {
                    DirectoryInfo dInfo = new DirectoryInfo(sFolder);
                    DirectorySecurity dSecurity = dInfo.GetAccessControl();

                    if (dInfo != null && dSecurity != null)
                    {
                        dSecurity.AddAccessRule(new FileSystemAccessRule(iAccount, rights, controltype));
                        dInfo.SetAccessControl(dSecurity);
                    }
                }
                catch
                {
                }
            }
        }

        public static void RemoveDirectorySecurity(string sFolder, string sAccount, FileSystemRights rights, AccessControlType controltype)
        {
            if (System.IO.Directory.Exists(sFolder))
            {
                try
                {
                    DirectoryInfo dInfo = new DirectoryInfo(sFolder);
                    DirectorySecurity dSecurity = dInfo.GetAccessControl();

                    if (dInfo != null && dSecurity != null)
                    {
                        dSecurity.RemoveAccessRule(new FileSystemAccessRule(sAccount, rights, controltype));
                        dInfo.SetAccessControl(dSecurity);
                    }
                }
                catch
                {
                }
            }
        }

        public static void AddFullControlToDirectorySecurity(DirectorySecurity ds, SecurityIdentifier iAccount, FileSystemRights rights, AccessControlType controltype)
        {
            if (ds != null)
            {
                ds.AddAccessRule(new FileSystemAccessRule(iAccount, rights, InheritanceFlags.None, PropagationFlags.None, controltype));
                ds.AddAccessRule(new FileSystemAccessRule(iAccount, rights, InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, controltype));
                ds.AddAccessRule(new FileSystemAccessRule(iAccount, rights, InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly, controltype));
            }
        }
        #endregion

        #region Private Members

        private static int              s_MaxLogFileSize    = 2000000;
        private static int              s_MaxLogFileCount   = 10;
        private static string           s_LoggingPath       = null;
        private static string           s_LogFileExt        = ".del";
        private static string           s_LogFilePrefix     = "log";
        private static string           s_ControlFile       = "log.ctl";
        private static string           s_SizeFile          = "log.siz";
        private static string           s_Source            = string.Empty;
        private static object           s_ThreadLockObject  = new Object();

        private static List<string> 
                                        s_BacklogToBeWritten     = new List<string>();
        #endregion
    }
}
