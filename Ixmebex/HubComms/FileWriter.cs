/*
 * Log writer on top of GenericWriter. Each Write or WriteText opens a file lazily when logging is
 * on and no writer exists, then writes while holding a lock on the writer. After the write it
 * closes the file if the file is older than the configured minutes or logging has been switched
 * off, so the next write starts a new timestamped file. Names are built from the shared base
 * folder or an explicit path, plus an optional counter prefix, a suffix and an extension. Static
 * helpers prepare the data folder under CommonDocuments and forward messages and alarms to
 * s_ErrorLogging when it is set.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Principal;
using Ixmebex.HubHelper;

namespace Ixmebex.HubComms
{
    public class FileWriter : GenericWriter, IFileLogger, ILogging
    {
        /// <summary>
        /// The time the current file was opened. It is used both in the file name and for the age
        /// check.
        /// </summary>
        private System.DateTime m_FileDateTime = new DateTime();
        private string m_sSuffix = "";
        private string m_sFilePath;
        /// <summary>
        /// Each new instance copies this into its age limit at construction, so changing it later
        /// affects only writers created afterwards.
        /// </summary>
        static ushort s_DefaultPeriod = 10;
        /// <summary>
        /// When null, LogMessage and SendAlarm(Telegram) do nothing.
        /// </summary>
        public static IErrorReport s_ErrorLogging;
        /// <summary>
        /// Log folder shared by every instance without its own path. checkBasePath fills it on
        /// first use unless it was assigned earlier.
        /// </summary>
        public static string s_BaseLogPath;

        protected static string s_sApplication = "HubComms";
        private bool m_bLogging = false;
        public static void LogMessage( string sMsg)
        {
            if (s_ErrorLogging != null)
            {
                s_ErrorLogging.LogMsg(sMsg);
            }
        }
        public static void SendAlarm(Telegram tg)
        {
            if (s_ErrorLogging != null)
            {
                s_ErrorLogging.SendAlarm(tg);
            }
        }
        private ushort m_MaxFileAgeMinutes = 10; //=0 ==> never change file

        public FileWriter()
        {
            m_bLogging = false;
            m_MaxFileAgeMinutes = s_DefaultPeriod;
        }
        /// <summary>
        /// Returns CommonDocuments\Ixmebex, optionally with the application subfolder, and applies
        /// the user access rules to it. A non-empty sApplication also replaces the static
        /// application name for later calls. On failure, the path built so far is still returned
        /// after an alarm.
        /// </summary>
        public static String GetDataDirectory(bool bUseApplicationFolder,string sApplication="")
        {
            string sUserPath = "";
			if (!String.IsNullOrEmpty(sApplication))
				s_sApplication = sApplication;
            try
            {
                try
                {
                    // For example, with bUseApplicationFolder true and the default name, this
                    // gives <CommonDocuments>\Ixmebex\HubComms.
                    sUserPath = String.Format("{0}\\Ixmebex{1}",
                        Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments),
                        (bUseApplicationFolder?"\\"+ s_sApplication:""));
                }
                catch (System.Exception e)
                {
                    LogMessage(String.Format("FileWriter exception SpecialDirectories: {0}", e.ToString()));
                    // Used only when GetFolderPath throws.
                    sUserPath = String.Format("C:\\Documents and Settings\\All Users\\Shared Documents\\Ixmebex{0}", (bUseApplicationFolder ? "\\" + s_sApplication : ""));
                }
                // The same access rules are applied whether the folder is created or already
                // exists.
                if (!Directory.Exists(sUserPath))
                {
                    DirectorySecurity ds = new DirectorySecurity();
                    SystemSecurity.SetUserDirectorySecurity(ds);
                    Directory.CreateDirectory( sUserPath,ds);
                }
                else
                {
                    DirectorySecurity ds = new DirectorySecurity();
                    SystemSecurity.SetUserDirectorySecurity(ds);
                    Directory.SetAccessControl(sUserPath,ds);
                }
            }
			catch (Exception ex)
            {
                string sMsg = String.Format("FileWriter exception : {0}", ex.ToString());
                LogMessage(sMsg);
                SendAlarm(EAlarmLevel.Error, 0, sMsg);
            }
            return sUserPath;
        }
        /// <summary>
        /// Replaces %ALLUSERPROFILE% with the data folder, adding the application subfolder only
        /// when sApplication is given. For example, "%ALLUSERPROFILE%\Logs" with "X" becomes
        /// &lt;CommonDocuments&gt;\Ixmebex\X\Logs. Paths without the token are returned unchanged,
        /// and null or empty input gives "".
        /// </summary>
        public static String ParseForAllUserProfile(string sPath, string sApplication = "")
        {
            string sReturn = "";
            bool bAddApplicationFolder = !String.IsNullOrEmpty(sApplication);
            if (!String.IsNullOrEmpty(sPath))
            {
                if (sPath.Contains("%ALLUSERPROFILE%"))
                {
                    string sDir = GetDataDirectory(bAddApplicationFolder, sApplication);
                    sReturn = sPath.Replace("%ALLUSERPROFILE%", sDir);
                }
                else
                {
                    sReturn = sPath;
                }
            }
            return sReturn;
        }
        /// <summary>
        /// Appends sSubFolder with no separator, so it must start with a backslash. For example,
        /// "\Data" gives ...\Ixmebex\HubComms\Data. Folder errors are not caught here.
        /// </summary>
        public static String CreateSubDirectory(string sSubFolder, string sApplication = "")
        {
            string sReturn = "";
            if (!String.IsNullOrEmpty(sSubFolder))
            {
                string sDir = GetDataDirectory(true, sApplication) + sSubFolder;
                if (!Directory.Exists(sDir))
                {
                    DirectorySecurity ds = new DirectorySecurity();
                    SystemSecurity.SetUserDirectorySecurity(ds);
                    Directory.CreateDirectory(sDir, ds);
                }
                else
                {
                    DirectorySecurity ds = new DirectorySecurity();
                    SystemSecurity.SetUserDirectorySecurity(ds);
                    Directory.SetAccessControl(sDir, ds);
                }
                sReturn = sDir;
            }
            return sReturn;
        }
        protected virtual void checkBasePath()
        {
            if (String.IsNullOrEmpty(s_BaseLogPath))
            {
                // For example, <CommonDocuments>\Ixmebex\HubComms\LogFiles.
                s_BaseLogPath = GetDataDirectory(true) + "\\LogFiles";
            }
        }
        /// <summary>
        /// Makes sure the target folder exists with the access rules applied, then builds the name
        /// from m_FileDateTime.
        /// </summary>
        protected virtual string setLogFile(DateTime dt)
        {
            string strBuffer = "";
            if (String.IsNullOrEmpty(m_sFilePath))
            {
                if (!Directory.Exists(s_BaseLogPath))
                {
                    DirectorySecurity ds = new DirectorySecurity();
                    SystemSecurity.SetUserDirectorySecurity(ds);
                    Directory.CreateDirectory(s_BaseLogPath, ds);
                }
                else
                {
                    DirectorySecurity ds = new DirectorySecurity();
                    SystemSecurity.SetUserDirectorySecurity(ds);
                    Directory.SetAccessControl(s_BaseLogPath, ds);
                }
                // Pattern: prefix, then yyyyMMdd_HH.mm_, then the suffix, then the extension.
                // Colons in the suffix become '_' because Windows file names cannot contain ':'.
                // GetPrefix advances its counter, so with bPrefix on each new file gets the next
                // number.
                strBuffer = String.Format("{0}\\{1}{2}{3}{4}", s_BaseLogPath, GetPrefix(), m_FileDateTime.ToString("yyyyMMdd_HH.mm_"),
                    m_sSuffix.Replace(':', '_'), GetSuffix());
            }
            else
            {
                if (!Directory.Exists(m_sFilePath))
                {
                    DirectorySecurity ds = new DirectorySecurity();
                    SystemSecurity.SetUserDirectorySecurity(ds);
                    Directory.CreateDirectory(m_sFilePath, ds);
                }
                else
                {
                    DirectorySecurity ds = new DirectorySecurity();
                    SystemSecurity.SetUserDirectorySecurity(ds);
                    Directory.SetAccessControl(m_sFilePath, ds);
                }
                // With an explicit path the name has no prefix and is precise to the second. Two
                // files opened in the same second with the same suffix get the same name, and
                // append mode continues that file.
                strBuffer = m_sFilePath + "\\" + m_FileDateTime.ToString("yyyy.MM.dd_HH.mm.ss_") + m_sSuffix.Replace(':', '_') + GetSuffix();
            }
            return strBuffer;
        }
        /// <summary>
        /// Returns whether logging is on, not whether a file was opened. If a writer already exists
        /// nothing is opened. A failed open still returns true but leaves Locker null, so the
        /// caller skips the write.
        /// </summary>
        protected virtual bool OpenFile()
        {
            bool bLogging = m_bLogging;
            if (bLogging && Locker() ==null)
            {
                this.m_FileDateTime = getNow();
                try
                {
                    checkBasePath();
                    m_strLogFile = setLogFile(m_FileDateTime);
                    // Append mode continues an existing file of the same name, and ReadWrite
                    // sharing lets other processes open it meanwhile.
                    FileStream fs= new System.IO.FileStream(m_strLogFile, System.IO.FileMode.Append, System.IO.FileAccess.Write, FileShare.ReadWrite);
                    CreateWriter(fs);
                }
                catch (System.Exception e)
                {
                    SendAlarm(EAlarmLevel.Error, 0, String.Format("Failed to open log file {0}, error {1}", m_strLogFile, e.ToString()));
                }
            }
            return bLogging;
        }
        /// <summary>
        /// Wraps the message in a $HBALR sentence with the level name, the source, a literal 00
        /// field and a literal *FF ending, tagged (0, 90) and stamped with getNow. For example,
        /// Error, 0, "x" gives "$HBALR,Error,0,00,x*FF\r\n".
        /// </summary>
        public static void SendAlarm(EAlarmLevel nLevel, Int32 nSource,String sMsg)
        {
            HubHelper.Telegram tg = new HubHelper.Telegram();
            tg.m_MsgTag = new TelegramUid((Byte)0, (UInt16)90);
            tg.Timestamp = FileWriter.getNow();
            ASCIIEncoding enc = new ASCIIEncoding();
            tg.Packet = enc.GetBytes(String.Format("$HBALR,{0},{1},00,{2}*FF\r\n", nLevel,nSource,sMsg));
            SendAlarm(tg);
        }
        /// <summary>
        /// Turns write failures into Error alarms instead of exceptions.
        /// </summary>
        protected override void WriteData(byte[] Data)
        {
            try
            {
                base.WriteData(Data);
            }
            catch (System.Exception e)
            {
                SendAlarm(EAlarmLevel.Error, 0, String.Format("Error writing to logfile {0}, error {1}", m_strLogFile, e.ToString()));
            }
        }
        /// <summary>
        /// Runs after each write while the lock is held. With a period of 10, a file opened at
        /// minute 0 is closed by the first write at minute 10 or later, and the next write opens a
        /// new file. A period of 0 turns off this age check.
        /// </summary>
        private void CheckFileState()
        {
            if (m_MaxFileAgeMinutes > 0 && getNow() >= m_FileDateTime.AddMinutes(m_MaxFileAgeMinutes))
            {
                CloseFile();
                SendAlarm(EAlarmLevel.Information, 0, String.Format("Closing log file {0}", m_strLogFile));
            }
            if (m_bLogging == false)
            {
                CloseFile();
            }
        }
        /// <summary>
        /// Opens, then locks, writes and checks age in that order. Exceptions from the write are
        /// swallowed so that CheckFileState still runs.
        /// </summary>
        public void Write(byte[] Bytes)
        {
            bool bOpen = false;
			if (m_bLogging)
			{
                bOpen = OpenFile();
			}
            if (bOpen)
            {
                object lck = Locker();
                if (m_bLogging && lck!=null)
                {
                    bool bLockTaken = false;
                    try
                    {
                        Monitor.Enter(lck, ref bLockTaken);
                        try
                        {
                            WriteData(Bytes);
                        }
                        catch (System.Exception)
                        {
                        }
                        CheckFileState();
                    }
                    finally
                    {
                        if (bLockTaken)
                        {
                            Monitor.Exit(lck);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same flow as Write, but the text is passed on as is with no line feed. In binary mode no
        /// text writer exists, so nothing is written.
        /// </summary>
        public void WriteText(string sMsg)
        {
            bool bOpen = false;
            if (m_bLogging)
            {
                bOpen = OpenFile();
            }
            if (bOpen)
            {
                object lck = Locker();
                if (m_bLogging && lck != null)
                {
                    bool bLockTaken = false;
                    try
                    {
                        Monitor.Enter(lck, ref bLockTaken);
                        try
                        {
                            WriteText(sMsg, false);
                        }
                        catch (System.Exception)
                        {
                        }
                        CheckFileState();
                    }
                    finally
                    {
                        if (bLockTaken)
                        {
                            Monitor.Exit(lck);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Turning it on restarts numbering at 1, and turning it off removes the prefix. It reads
        /// true while the counter is non-zero.
        /// </summary>
        public bool bPrefix { get { return m_nPrefixCount != 0; } set {
            if (value)
            {
                m_nPrefixCount = 1;
            }
            else
            {
                m_nPrefixCount = 0;
            }
        } }
        public static ushort DefaultPeriod
        {
            get { return s_DefaultPeriod; }
            set { s_DefaultPeriod = value; }
        }
        /// <summary>
        /// Switching to or from BinaryData closes the file, because binary and text use different
        /// writer classes. A switch between text and hex keeps the open writer, which then writes
        /// in the new format.
        /// </summary>
        public EFileType FileType { 
			get { return m_Type; }
			set
			{
                if (m_Type != value)
                {
                    if (value == EFileType.BinaryData || m_Type == EFileType.BinaryData)
                    {
                        CloseFile();
                    }
				}
                ChangeType(value);
			}
		}
        public String Name { get { return m_strLogFile; } }
        /// <summary>
        /// Turning it off also forces TextData, which closes a binary file.
        /// </summary>
        public bool bSplitOnPipe
        {
            get { return m_bSplitOnPipe; }
            set
            {
                m_bSplitOnPipe = value;
                if (!m_bSplitOnPipe)
                {
                    this.FileType = EFileType.TextData;
                }
            }
        }
        /// <summary>
        /// Copies the settings through the ILogging setters, so changing the path or suffix, or
        /// turning logging off, closes the current file. Suffix is appended to the source suffix.
        /// </summary>
        public void setLogParameters(ILogging il,string Suffix="")
        {
            ILogging i = this;
            i.bLogging = il.bLogging;
            i.sLogPath = il.sLogPath;
            i.sLogSuffix = il.sLogSuffix + Suffix;
            i.nLogPeriod = il.nLogPeriod;
        }
        /// <summary>
        /// Turning logging off closes the file at once. Turning it on opens nothing until the next
        /// write.
        /// </summary>
        bool ILogging.bLogging 
        { 
            get 
            { 
                return m_bLogging; 
            } 
            set 
            { 
                m_bLogging = value;
				if (m_bLogging == false)
				{
					CloseFile();
				}
            } 
        }
        /// <summary>
        /// A changed path closes the file so the next write opens in the new folder. An empty path
        /// makes setLogFile use the shared base folder.
        /// </summary>
        String ILogging.sLogPath { 
            get { return m_sFilePath; } 
            set 
            {
                if (m_sFilePath != value)
                {
                    CloseFile();
                    m_sFilePath = value;
                }
            } 
        }
        /// <summary>
        /// A changed suffix closes the file and, if bPrefix is on, restarts numbering at 1.
        /// </summary>
        String ILogging.sLogSuffix
        {
            get { return m_sSuffix; }
            set
            {
                if (m_sSuffix != value)
                {
                    CloseFile();
                    m_sSuffix = value;
                    if (bPrefix)
                    {
                        m_nPrefixCount = 1;
                    }
                }
            }
        }
        /// <summary>
        /// A new value takes effect at the next age check.
        /// </summary>
        UInt16 ILogging.nLogPeriod
        {
            get { return m_MaxFileAgeMinutes; }
            set { m_MaxFileAgeMinutes = value; }
        }
        /// <summary>
        /// Adds CRLF and encodes as ASCII, so characters outside ASCII become '?'.
        /// </summary>
        public void WriteLn(String sMsg)
        {
            ASCIIEncoding enc = new ASCIIEncoding();
            Write(enc.GetBytes(sMsg + "\r\n"));
        }
    };

};
