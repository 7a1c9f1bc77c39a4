/*
 * Grants and revokes NTFS access rules on files and folders, logging failures instead of throwing
 * them. SetFileUserSecurity and SetFolderUserSecurity give full control to the SYSTEM account and
 * the built-in Users group by calling the Add methods. Each Add or Remove method checks that the
 * path exists, reads the current ACL, adds or removes one FileSystemAccessRule and writes the ACL
 * back. SetUserDirectorySecurity instead edits a DirectorySecurity object in memory and leaves it
 * to the caller to apply.
 */
using System;
using System.Security.AccessControl;
using Ixmebex.HubHelper;
using System.IO;
using System.Security;

namespace Ixmebex.HubComms
{
   /// <summary>
   /// Every member is static, and errors go to FileWriter.LogMessage rather than to the caller.
   /// </summary>
   public class SystemSecurity
   {
      #region File Security
      /// <summary>
      /// Each AddFileSecurity call catches and logs its own errors, so this handler sees failures
      /// outside them, such as building the Users SecurityIdentifier.
      /// </summary>
      static public void SetFileUserSecurity(string sFileName)
      {
         try
         {
            // SYSTEM is passed by account name, while Users is passed as a well-known SID, which
            // does not depend on the localised group name.
            SystemSecurity.AddFileSecurity(sFileName, @"SYSTEM", FileSystemRights.FullControl, AccessControlType.Allow);
            SystemSecurity.AddFileSecurity(sFileName, new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
         }
         catch (Exception e)
         {
            // The exception is formatted with its full ToString, including the stack trace.
            FileWriter.LogMessage(String.Format(@"Helpers SystemSecurity.SetFileUserSecurity() throw an exception - {0}", e));
         }
      }

      /// <summary>
      /// Rules added through the string and SID overloads carry no inheritance flags, so they apply
      /// to the folder itself and not to files or subfolders created inside it.
      /// </summary>
      static public void SetFolderUserSecurity(string sFolder)
      {
         try
         {
            SystemSecurity.AddDirectorySecurity(sFolder, @"SYSTEM", FileSystemRights.FullControl, AccessControlType.Allow);
            SystemSecurity.AddDirectorySecurity(
               sFolder, new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
         }
         catch (Exception e)
         {
            FileWriter.LogMessage(String.Format(@"Helpers SystemSecurity.SetFolderUserSecurity() throw an exception - {0}", e));
         }
      }

      /// <summary>
      /// Only ds is modified and nothing is written to disk here; the caller must apply ds itself,
      /// and a null ds leaves nothing changed.
      /// </summary>
      static public void SetUserDirectorySecurity(DirectorySecurity ds)
      {
         // This SID is the built-in system operators group, which differs from the SYSTEM account
         // used by the file and folder helpers above.
         SystemSecurity.AddFullControlToDirectorySecurity(ds, new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinSystemOperatorsSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
         SystemSecurity.AddFullControlToDirectorySecurity(ds, new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
      }

      /// <summary>
      /// Adds one rule for sAccount and writes the whole ACL back; an account name that cannot be
      /// resolved ends in the catch block and is only logged.
      /// </summary>
      static public void AddFileSecurity(string sFileName, string sAccount, FileSystemRights rights, AccessControlType controltype)
      {
        // FileExists swallows its own errors and returns false, so a missing or malformed path is
        // silently skipped here.
        if (FileExists(sFileName))
        {
           // Get a FileSecurity object that represents the 
           // current security settings.
           try
           {
              // The returned FileSecurity is an in-memory copy; adding a rule changes nothing on
              // disk until File.SetAccessControl writes it back.
              FileSecurity FileSec = File.GetAccessControl(sFileName);
              if (FileSec != null)
              {
                 // Add the FileSystemAccessRule to the security settings.
                 FileSec.AddAccessRule(new FileSystemAccessRule(sAccount, rights, controltype));
              
                 // Set the new access settings.
                 File.SetAccessControl(sFileName, FileSec);
              }
           }
           catch (Exception e)
           {
              // The arguments are logged first and the exception text as a second message.
              string sError = String.Format(@"[LOG]:[RA] Unexpected exception thrown calling AddFileSecurity for file {0}, (Account {1}, FileSystemRights {2}, AccessControlType {3}).", sFileName, sAccount, rights.ToString(), controltype.ToString());
              FileWriter.LogMessage(sError);
              FileWriter.LogMessage(e.ToString());
           }
        }
      }

      /// <summary>
      /// Same steps as the account-name overload, but the identity is already a SecurityIdentifier,
      /// so no name lookup is involved.
      /// </summary>
      static public void AddFileSecurity(string sFileName, System.Security.Principal.SecurityIdentifier iAccount, FileSystemRights rights, AccessControlType controltype)
      {
         // Get a FileSecurity object that represents the 
         // current security settings.
         if (FileExists(sFileName))
         {
            try
            {
               FileSecurity FileSec = File.GetAccessControl(sFileName);
               if (FileSec != null)
               {
                  // Add the FileSystemAccessRule to the security settings.
                  FileSec.AddAccessRule(new FileSystemAccessRule(iAccount, rights, controltype));
              
                  // Set the new access settings.
                  File.SetAccessControl(sFileName, FileSec);
               }
            }
            catch (Exception e)
            {
               // iAccount.ToString() writes the SID in its S-1-... string form.
               string sError = String.Format(@"[LOG]:[RA] Unexpected exception thrown calling AddFileSecurity for file {0}, (Security Id {1}, FileSystemRights {2}, AccessControlType {3}).", sFileName, iAccount.ToString(), rights.ToString(), controltype.ToString());
               FileWriter.LogMessage(sError);
               FileWriter.LogMessage(e.ToString());
            }
         }
      }

      /// <summary>
      /// The bool returned by RemoveAccessRule is not checked, so the ACL is written back even when
      /// no matching rule was found.
      /// </summary>
      static public void RemoveFileSecurity(string sFileName, string sAccount, FileSystemRights rights, AccessControlType controltype)
      {
         // Get a FileSecurity object that represents the 
         // current security settings.
         if (FileExists(sFileName))
         {
            try
            {
               FileSecurity FileSec = File.GetAccessControl(sFileName);
               if (FileSec != null)
               {
                  // Remove the FileSystemAccessRule from the security settings.
                  FileSec.RemoveAccessRule(new FileSystemAccessRule(sAccount, rights, controltype));
              
                  // Set the new access settings.
                  File.SetAccessControl(sFileName, FileSec);
               }
            }
            catch (Exception e)
            {
               string sError = String.Format(@"[LOG]:[RA] Unexpected exception thrown calling RemoveFileSecurity for file {0}, (Account {1}, FileSystemRights {2}, AccessControlType {3}).", sFileName, sAccount, rights.ToString(), controltype.ToString());
               FileWriter.LogMessage(sError);
               FileWriter.LogMessage(e.ToString());
            }
         }
      }
      #endregion

      /// <summary>
      /// Returns false instead of throwing for null, empty or malformed paths: FileInfo's
      /// constructor throws on those, and the catch logs and falls through to false. A directory
      /// path also gives false, since FileInfo.Exists is true only for files.
      /// </summary>
      static public bool FileExists(string sFileName)
      {
         bool bRet = false;
         try
         {
            FileInfo fi = new FileInfo(sFileName);
            if (fi != null && fi.Exists)
            {
               bRet = true;
            }
         }
         catch (Exception e)
         {
            string sError = String.Format(@"[LOG]:[RA] Unexpected exception thrown calling FileExists for file {0}.", sFileName);
            FileWriter.LogMessage(sError);
            FileWriter.LogMessage(e.ToString());
         }
         return bRet;
      }

      #region Folder Security
      /// <summary>
      /// Directory.Exists returns false rather than throwing on null or invalid paths, so unlike
      /// the file helpers nothing is logged when the folder is missing.
      /// </summary>
      static public void AddDirectorySecurity(string sFolder, string sAccount, FileSystemRights rights, AccessControlType controltype)
      {
         // Get a DirectorySecurity object that represents the 
         // current security settings.
         if (Directory.Exists(sFolder))
         {
            try
            {
               DirectoryInfo dirInfo = new DirectoryInfo(sFolder);
               // dirSec is a copy; the rule takes effect only when SetAccessControl writes it back
               // to the folder.
               DirectorySecurity dirSec = dirInfo.GetAccessControl();
               if (dirInfo != null && dirSec != null)
               {
                  // Add the FileSystemAccessRule to the security settings.
                  dirSec.AddAccessRule(new FileSystemAccessRule(sAccount, rights, controltype));

                  // Set the new access settings.
                  dirInfo.SetAccessControl(dirSec);
               }
            }
            catch (Exception e)
            {
               string sError = String.Format(@"[LOG]:[RA] Unexpected exception thrown calling AddDirectorySecurity for folder {0}, (Account {1}, FileSystemRights {2}, AccessControlType {3}).", sFolder, sAccount, rights.ToString(), controltype.ToString());
               FileWriter.LogMessage(sError);
               FileWriter.LogMessage(e.ToString());
            }
         }
      }

      /// <summary>
      /// SID form of the method above, with the same silent skip when the folder is absent.
      /// </summary>
      static public void AddDirectorySecurity(string sFolder, System.Security.Principal.SecurityIdentifier iAccount, FileSystemRights rights, AccessControlType controltype)
      {
         // Get a DirectorySecurity object that represents the 
         // current security settings.
         if (Directory.Exists(sFolder))
         {
            try
            {
               DirectoryInfo dirInfo = new DirectoryInfo(sFolder);
               DirectorySecurity dirSec = dirInfo.GetAccessControl();
               if (dirInfo != null && dirSec != null)
               {
                  // Add the FileSystemAccessRule to the security settings.
                  dirSec.AddAccessRule(new FileSystemAccessRule(iAccount, rights, controltype));

                  // Set the new access settings.
                  dirInfo.SetAccessControl(dirSec);
               }
            }
            catch (Exception e)
            {
               string sError = String.Format(@"[LOG]:[RA] Unexpected exception thrown calling AddDirectorySecurity for folder {0}, (Security Id {1}, FileSystemRights {2}, AccessControlType {3}).", sFolder, iAccount.ToString(), rights.ToString(), controltype.ToString());
               FileWriter.LogMessage(sError);
               FileWriter.LogMessage(e.ToString());
            }
         }
      }

      /// <summary>
      /// As with files, the result of RemoveAccessRule is not checked before the ACL is written
      /// back.
      /// </summary>
      static public void RemoveDirectorySecurity(string sFolder, string sAccount, FileSystemRights rights, AccessControlType controltype)
      {
         // Get a DirectorySecurity object that represents the 
         // current security settings.
         if (Directory.Exists(sFolder))
         {
            try
            {
               DirectoryInfo dirInfo = new DirectoryInfo(sFolder);
               DirectorySecurity dirSec = dirInfo.GetAccessControl();
               if (dirInfo != null && dirSec != null)
               {
                  // Remove the FileSystemAccessRule from the security settings.
                  dirSec.RemoveAccessRule(new FileSystemAccessRule(sAccount, rights, controltype));

                  // Set the new access settings.
                  dirInfo.SetAccessControl(dirSec);
               }
            }
            catch (Exception e)
            {
               string sError = String.Format(@"[LOG]:[RA] Unexpected exception thrown calling RemoveDirectorySecurity for folder {0}, (Account {1}, FileSystemRights {2}, AccessControlType {3}).", sFolder, sAccount, rights.ToString(), controltype.ToString());
               FileWriter.LogMessage(sError);
               FileWriter.LogMessage(e.ToString());
            }
         }
      }

      /// <summary>
      /// Adds three rules: one for the folder itself (no inheritance, so no propagation flags), and
      /// InheritOnly rules with ContainerInherit and with ObjectInherit. Does nothing when ds is null.
      /// </summary>
      static public void AddFullControlToDirectorySecurity(DirectorySecurity ds, System.Security.Principal.SecurityIdentifier iAccount, FileSystemRights rights, AccessControlType controltype)
      {
         // rights and controltype are used as given, so the access granted depends on the caller;
         // SetUserDirectorySecurity passes FullControl and Allow.
         if (ds != null)
         {
            ds.AddAccessRule(new FileSystemAccessRule(iAccount, rights, InheritanceFlags.None, PropagationFlags.None, controltype));
            // InheritOnly makes this rule and the next apply to subfolders and files but not to
            // the folder, which the first rule already covers.
            ds.AddAccessRule(new FileSystemAccessRule(iAccount, rights, InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, controltype));
            ds.AddAccessRule(new FileSystemAccessRule(iAccount, rights, InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly, controltype));
         }
      }
      #endregion
   }   
}
