/*
 * Grants Windows access-control rules on files and folders. The SYSTEM account or a
 * system-operators SID and the built-in Users group get full control, and the Everyone (World) SID
 * gets read and execute. SetFileUserSecurity and SetFolderUserSecurity call the single-rule Add
 * overloads three times; each call reads the path's current ACL, appends one allow rule and writes
 * the whole ACL back. CreateFolderWithSecurity instead builds a new DirectorySecurity in memory
 * and hands it to Directory.CreateDirectory. Most methods catch every exception and either write
 * it to Trace or discard it, and a missing path makes them do nothing.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;
using System.Diagnostics;


namespace Ixmebex.Helpers
{
    public static class FileSecurityHelpers
    {
        // Sets the security on a given File to allow Users to have full control over the file
        public static void SetFileUserSecurity(string sFileName)
        {
            // Each AddFileSecurity call skips a missing file and catches its own errors, so one
            // failed rule does not stop the next. This handler only sees errors raised outside
            // those calls, such as while building the SecurityIdentifier values.
            try
            {
                // Allow 'NT Authority\System' and 'BUILTIN\Users' to have FullControl of the file
                AddFileSecurity(sFileName, "SYSTEM", FileSystemRights.FullControl, AccessControlType.Allow);
                // Users is given as a SID, so it does not depend on the localized group name,
                // while SYSTEM is resolved from the account name string.
                AddFileSecurity(sFileName, new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
                // Everyone gets only ReadAndExecute, not FullControl.
                AddFileSecurity(sFileName, new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.ReadAndExecute, AccessControlType.Allow);
            }
            catch (Exception e)
            {
                Trace.WriteLine("Helpers SystemSecurity.SetFileUserSecurity() throw an exception.  Exception Info: " + e.ToString());
            }
        }

        /// <summary>
        /// These rules use the three-argument FileSystemAccessRule constructor, which sets no
        /// inheritance flags. They cover the folder itself but are not inherited by files or
        /// subfolders created inside it, unlike the rules CreateFolderWithSecurity builds.
        /// </summary>
        public static void SetFolderUserSecurity(string sFolder)
        {
            // Any exception here is discarded without a Trace message, so a caller cannot tell
            // whether the rules were applied.
            try
            {
                AddDirectorySecurity(sFolder, "SYSTEM", FileSystemRights.FullControl, AccessControlType.Allow);
                AddDirectorySecurity(sFolder, new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
                AddDirectorySecurity(sFolder, new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.ReadAndExecute, AccessControlType.Allow);
            }
            catch
            { }
        }

        /// <summary>
        /// Only changes the DirectorySecurity object in memory and writes nothing to disk; the
        /// caller must pass ds to CreateDirectory or SetAccessControl. Unlike the other methods, it
        /// uses the system-operators SID rather than the SYSTEM account name.
        /// </summary>
        public static void SetUserDirectorySecurity(DirectorySecurity ds)
        {
            // Ensure owner has full control and everyone else has access causing files to inherit permission
            AddFullControlToDirectorySecurity(ds, new SecurityIdentifier(WellKnownSidType.BuiltinSystemOperatorsSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
            AddFullControlToDirectorySecurity(ds, new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
            AddFullControlToDirectorySecurity(ds, new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.ReadAndExecute, AccessControlType.Allow);
        }

        /// <summary>
        /// An existing folder is left as it is, with no rules added, so its ACL is not changed by
        /// this call.
        /// </summary>
        public static void CreateFolderWithSecurity(string sPath)
        {
            try
            {
                if (!Directory.Exists(sPath))
                {
                    DirectorySecurity ds = new DirectorySecurity();

                    // Ensure owner has full control and everyone else has access causing files to inherit permission
                    SetUserDirectorySecurity(ds);
                    // The ACL is attached when the directory is created, so no separate
                    // read-modify-write of the ACL is needed afterwards.
                    Directory.CreateDirectory(sPath, ds);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("CreateFolderWithSecurity exception creating folder '{0}'.  Exception Info: {1}", sPath, e.ToString()));
            }

        }

        /// <summary>
        /// Overload for an account given by name; the name is translated to a SID when the rule is
        /// built, so an unknown name throws and is logged below.
        /// </summary>
        public static void AddFileSecurity(string sFileName, string sAccount, FileSystemRights rights, AccessControlType controltype)
        {
            // A missing file, or a path that names a directory, makes the call a silent no-op.
            if (FileExists(sFileName))
            {
                try
                {
                    // Get a FileSecurity object that represents the
                    // current security settings.
                    FileSecurity fSecurity = System.IO.File.GetAccessControl(sFileName);

                    if (fSecurity != null)
                    {
                        // Add the FileSystemAccessRule to the security settings. 
                        fSecurity.AddAccessRule(new FileSystemAccessRule(sAccount, rights, controltype));

                        // Set the new access settings.
                        System.IO.File.SetAccessControl(sFileName, fSecurity);
                    }
                }
                catch (Exception e)
                {
                    string sError = string.Format("AddFileSecurity exception adding security for file '{0}'.  Exception Info: {1}", sFileName, e.ToString());
                    Trace.WriteLine(sError);
                }
            }
        }

        /// <summary>
        /// Same read, add, write sequence as the name-based overload, but takes the account as a
        /// SID, so no name lookup is needed.
        /// </summary>
        public static void AddFileSecurity(string sFileName, SecurityIdentifier iAccount, FileSystemRights rights, AccessControlType controltype)
        {
            if (FileExists(sFileName))
            {
                try
                {
                    // Get a FileSecurity object that represents the
                    // current security settings.
                    FileSecurity fSecurity = System.IO.File.GetAccessControl(sFileName);

                    if (fSecurity != null)
                    {
                        // Add the FileSystemAccessRule to the security settings. 
                        fSecurity.AddAccessRule(new FileSystemAccessRule(iAccount, rights, controltype));

                        // Set the new access settings.
                        System.IO.File.SetAccessControl(sFileName, fSecurity);
                    }
                }
                catch (Exception e)
                {
                    string sError = string.Format("AddFileSecurity exception adding security for file '{0}'.  Exception Info: {1}", sFileName, e.ToString());
                    Trace.WriteLine(sError);
                }
            }
        }

        /// <summary>
        /// RemoveAccessRule removes the given rights for this account and type from the matching
        /// allow or deny rules in the ACL. The updated ACL is written back, and errors are
        /// swallowed with no log.
        /// </summary>
        public static void RemoveFileSecurity(string sFileName, string sAccount, FileSystemRights rights, AccessControlType controltype)
        {
            if (FileExists(sFileName))
            {
                try
                {
                    // Get a FileSecurity object that represents the
                    // current security settings.
                    FileSecurity fSecurity = System.IO.File.GetAccessControl(sFileName);

                    if (fSecurity != null)
                    {
                        // Remove the FileSystemAccessRule from the security settings. 
                        fSecurity.RemoveAccessRule(new FileSystemAccessRule(sAccount, rights, controltype));

                        // Set the new access settings.
                        System.IO.File.SetAccessControl(sFileName, fSecurity);
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Returns false instead of throwing for a null, empty or malformed path, because the
        /// FileInfo constructor's exception is caught. It also returns false for a directory: given
        /// the path of an existing folder, fi.Exists is false and the result stays false.
        /// </summary>
        public static bool FileExists(string sFileName)
        {
            bool bResult = false;

            try
            {
                FileInfo fi = new FileInfo(sFileName);
                if (fi != null
                 && fi.Exists)
                {
                    bResult = true;
                }
            }
            catch
            { }

            return bResult;
        }

        /// <summary>
        /// Folder counterpart of AddFileSecurity. It checks Directory.Exists first, then reads,
        /// edits and rewrites the folder's ACL through one DirectoryInfo.
        /// </summary>
        public static void AddDirectorySecurity(string sFolder, string sAccount, FileSystemRights rights, AccessControlType controltype)
        {
            if (Directory.Exists(sFolder))
            {
                try
                {
                    // Get a DirectorySecurity object that represents the
                    // current security settings.
                    DirectoryInfo di = new DirectoryInfo(sFolder);
                    // GetAccessControl returns the folder's current rules, so the added rule is
                    // appended to them rather than replacing them.
                    DirectorySecurity dSecurity = di.GetAccessControl();

                    if (di != null
                     && dSecurity != null)
                    {
                        // Add the FileSystemAccessRule to the security settings. 
                        dSecurity.AddAccessRule(new FileSystemAccessRule(sAccount, rights, controltype));

                        // Set the new access settings.
                        di.SetAccessControl(dSecurity);
                    }
                }
                catch (Exception e)
                {
                    string sError = string.Format("AddDirectorySecurity exception adding security for folder '{0}'.  Exception Info: {1}", sFolder, e.ToString());
                    Trace.WriteLine(sError);
                }
            }
        }

        /// <summary>
        /// SID-based overload of the folder add; otherwise identical to the name-based version
        /// above.
        /// </summary>
        public static void AddDirectorySecurity(string sFolder, SecurityIdentifier iAccount, FileSystemRights rights, AccessControlType controltype)
        {
            if (Directory.Exists(sFolder))
            {
                try
                {
                    // Get a DirectorySecurity object that represents the
                    // current security settings.
                    DirectoryInfo di = new DirectoryInfo(sFolder);
                    DirectorySecurity dSecurity = di.GetAccessControl();

                    if (di != null
                     && dSecurity != null)
                    {
                        // Add the FileSystemAccessRule to the security settings. 
                        dSecurity.AddAccessRule(new FileSystemAccessRule(iAccount, rights, controltype));

                        // Set the new access settings.
                        di.SetAccessControl(dSecurity);
                    }
                }
                catch (Exception e)
                {
                    string sError = string.Format("AddDirectorySecurity exception adding security for folder '{0}'.  Exception Info: {1}", sFolder, e.ToString());
                    Trace.WriteLine(sError);
                }
            }
        }

        /// <summary>
        /// Mirrors RemoveFileSecurity for folders: an absent folder is skipped and failures are
        /// discarded without a log.
        /// </summary>
        public static void RemoveDirectorySecurity(string sFolder, string sAccount, FileSystemRights rights, AccessControlType controltype)
        {
            if (Directory.Exists(sFolder))
            {
                try
                {
                    // Get a DirectorySecurity object that represents the
                    // current security settings.
                    DirectoryInfo di = new DirectoryInfo(sFolder);
                    DirectorySecurity dSecurity = di.GetAccessControl();

                    if (di != null
                     && dSecurity != null)
                    {
                        // Remove the FileSystemAccessRule from the security settings. 
                        dSecurity.RemoveAccessRule(new FileSystemAccessRule(sAccount, rights, controltype));

                        // Set the new access settings.
                        di.SetAccessControl(dSecurity);
                    }
                }
                catch
                { }
            }
        }
        /// <summary>
        /// Adds three rules per account, using the rights passed in rather than always FullControl;
        /// SetUserDirectorySecurity passes ReadAndExecute for Everyone. Together the three rules
        /// cover the folder, its subfolders and its files. A null ds makes the call do nothing.
        /// </summary>
        public static void AddFullControlToDirectorySecurity(DirectorySecurity ds, SecurityIdentifier iAccount, FileSystemRights rights, AccessControlType controltype)
        {
            if (ds != null)
            {
                // Rule for the folder itself only: it has no inheritance, so children do not
                // receive it.
                ds.AddAccessRule(new FileSystemAccessRule(iAccount, rights, InheritanceFlags.None,
                                                          PropagationFlags.None, controltype));
                // InheritOnly with ContainerInherit does not apply to this folder but is inherited
                // by subfolders created beneath it.
                ds.AddAccessRule(new FileSystemAccessRule(iAccount, rights, InheritanceFlags.ContainerInherit,
                                                          PropagationFlags.InheritOnly, controltype));
                // InheritOnly with ObjectInherit is inherited only by files created in the folder,
                // so new files get the same rights without a separate ACL write.
                ds.AddAccessRule(new FileSystemAccessRule(iAccount, rights, InheritanceFlags.ObjectInherit,
                                                          PropagationFlags.InheritOnly, controltype));
            }
        }
    }



}
