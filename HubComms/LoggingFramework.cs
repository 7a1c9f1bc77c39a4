using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Security.AccessControl;
using Ixmebex.HubHelper;


namespace HubComms
{
    public abstract class GenericWriter
    {
        /// <summary>
        /// A static registry of every writer, so Flush can close all open log files at once.
        /// </summary>
        protected static List<GenericWriter> s_gwList;
        protected string m_strLogFile;
        protected EFileType m_Type;
        /// <summary>
        /// Closes every open log file and returns their paths. A later Write reopens a new file
        /// when logging is still enabled.
        /// </summary>
        public static string[] Flush()
        {
            var lst = new List<string>();
            if (s_gwList != null)
            {
                foreach (var w in s_gwList)
                {
                    if (w.IsOpen())
                    {
                        lst.Add(w.m_strLogFile);
                        w.CloseFile();
                    }
                }
            }
            return lst.ToArray();
        }
        #region Private variables

        private TextWriter m_tw;
        private BinaryWriter m_bw;
        private ulong m_nLength;
        #endregion
        #region Protected variables

        protected uint m_nPrefixCount;
        protected bool m_bSplitOnPipe;
        #endregion
        #region Private variables

        private bool m_bSecondPipe;
        #endregion
        #region Constructors and destructors

        public GenericWriter()
        {
            if (s_gwList == null)
            {
                s_gwList = new List<GenericWriter>();
            }
            s_gwList.Add(this);
        }
        ~GenericWriter()
        {
            // Only the finalizer removes an entry, and the list keeps a reference to every writer,
            // so in practice writers stay in the list.
            s_gwList.Remove(this);
        }
        #endregion
        protected void CloseFile()
        {
            try
            {
                if (m_tw != null)
                {
                    m_tw.Close();
                    m_tw = null;
                }
                if (m_bw != null)
                {
                    m_bw.Close();
                    m_bw = null;
                }
            }
            catch (Exception)
            {
                // we don't care here....
            }
        }
        protected void ChangeType(EFileType type)
        {
            if (type != m_Type)
            {
                m_Type = type;
            }
        }
        protected string GetSuffix()
        {
            var suf = ".txt";
            if (m_Type == EFileType.BinaryData)
                suf = ".bin";
            return suf;
        }
        protected string GetPrefix()
        {
            var prefix = "";
            if (m_nPrefixCount > 0)
            {
                // Rolling prefix: each call uses the count and then adds one. Example: count 1
                // gives "000001_" and the next call gives "000002_".
                prefix = m_nPrefixCount.ToString("D6") + "_";
                m_nPrefixCount++;
            }
            return prefix;
        }
        protected bool CreateWriter(FileStream fs)
        {
            var bOk = true;
            if (m_Type == EFileType.BinaryData)
            {
                m_bw = new BinaryWriter(fs);
                bOk = (m_bw != null);
            }
            else
            {
                var sw = new StreamWriter(fs);
                // Text output is wrapped as Synchronized so that several threads can write to it.
                m_tw = TextWriter.Synchronized(sw);
                bOk = (m_tw != null);
            }

            m_nLength = 0;
            return bOk;
        }
        /// <summary>
        /// The lock object is the current writer, so it is null while no file is open. It changes
        /// whenever a file is reopened.
        /// </summary>
        protected object Locker()
        {
            object locker = null;
            if (m_Type == EFileType.BinaryData)
            {
                locker = m_bw;
            }
            else
            {
                locker = m_tw;
            }
            return locker;
        }
        #region public Methods

        public ulong getLength() { return m_nLength; }

        public virtual bool IsOpen()
        {
            return (m_bw != null || m_tw != null);
        }
        #endregion

        #region Private methods

        private void WriteB(byte[] Data)
        {
            if (m_bw != null)
            {
                m_bw.Write(Data);
                m_bw.Flush();
                // Length counts bytes for binary files and characters for text and hex files;
                // these counts feed getLength.
                m_nLength += (ulong)Data.Length;
            }
        }

        private void WriteText(byte[] Data, bool bLF = false)
        {
            if (m_tw != null)
            {
                var str = "";
                var enc = new System.Text.ASCIIEncoding();
                // ASCII decoding turns every byte above 0x7F into '?', so a text log does not
                // always show the raw bytes.
                str = enc.GetString(Data);
                if (bLF)
                    m_tw.WriteLine(str);
                else
                    m_tw.Write(str);
                m_tw.Flush();
                m_nLength += (ulong)str.Length;
            }
        }

        private static string GetLineHex(byte[] Data, int nOffset)
        {
            var result = "";
            var line = "0123456789ABCDEF";
            string strSpace = " ";
            byte bitstoappend, addthese;
            var index = 0;
            var convert = "";
            char conv = '.';
            // One line holds 16 bytes: hex pairs with an extra space after the eighth byte, then a
            // space and a character column with '.' for any byte that is not a letter or digit.
            for (var i = 0; i < 16; i++)
            {
                index = nOffset + i;
                if (Data.Length > index)
                {
                    bitstoappend = (byte)(Data[index] & 0x0F);// lower nibble
                    addthese = (byte)(Data[index] >> 4);// upper nibble
                    result += string.Format("{0}{1}", line[addthese], line[bitstoappend]);
                    conv = (char)Data[index];
                    if (Char.IsLetterOrDigit(conv))
                        convert = string.Format("{0}", conv);
                    else
                        convert = ".";
                }
                else
                {
                    // Past the end of the data, the hex and character cells are filled with spaces
                    // so columns line up on the last line.
                    result += "  ";
                    convert = " ";
                }
                if (i == 7)
                    result += "  ";
                else
                    result += " ";
                strSpace += convert;
            }
            result += strSpace;
            return result;
        }

        /// <summary>
        /// nLen only sets how far the start moves for each line; GetLineHex always prints 16 bytes.
        /// A step other than 16 skips or repeats bytes.
        /// </summary>
        public static string[] ConvertToHex(byte[] Data, int nLen)
        {
            // First do the hex bytes
            string result;
            var lst = new List<string>();
            for (var i = 0; i < Data.Length; i += nLen)
            {
                result = GetLineHex(Data, i);
                lst.Add(result);
            }
            return lst.ToArray();
        }

        private void WriteHex(byte[] Data)
        {
            // First do the hex bytes
            {
                if (m_tw == null)
                    return;
                string result;
                for (var i = 0; i < Data.Length; i += 16)
                {
                    result = GetLineHex(Data, i);
                    m_tw.WriteLine(result);
                    m_tw.Flush();
                    m_nLength += (ulong)result.Length;
                }
            }
        }

        private bool findPipe(byte b)
        {
            return (b == '|');
        }

        protected virtual void WriteData(byte[] Data)
        {
            var bWriteHex = true;
            // Split-on-pipe mode: the first write switches the file to hex. A later write that
            // holds '|' has its text up to the pipe written as a text line and the rest as hex,
            // and then the mode ends.
            if (m_bSplitOnPipe && (m_Type == EFileType.TextData || m_bSecondPipe))
            {
                if (m_bSecondPipe)
                {
                    var lstD = new List<byte>(Data);
                    if (lstD.Contains((byte)'|'))
                    {
                        var index = lstD.FindIndex(findPipe);
                        WriteText(lstD.GetRange(0, index + 1).ToArray(), true);
                        lstD.RemoveRange(0, index + 1);
                        WriteHex(lstD.ToArray());
                        bWriteHex = false;
                        // Split mode ends after the first pipe. m_Type stays HexData, so the
                        // writes after it are hex.
                        m_bSplitOnPipe = false;
                        m_bSecondPipe = false;
                    }
                }
                else
                {
                    m_bSecondPipe = true;
                    ChangeType(EFileType.HexData);
                }
            }
            if (bWriteHex)
            {
                switch (m_Type)
                {
                    case EFileType.BinaryData:
                        WriteB(Data);
                        break;
                    case EFileType.HexData:
                        WriteHex(Data);
                        break;
                    case EFileType.TextData:
                        WriteText(Data);
                        break;
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// File logger
    /// </summary>
    public class FileWriter : GenericWriter, IFileLogger, ILogging
    {
        #region Public variables
        private static ushort s_DefaultPeriod = 10;
        /// <summary>
        /// originally a pointer out to the MainWindow of (one) application
        /// </summary>
        public static IErrorReport s_ErrorLogging;

        /// <summary>
        /// sets the base path for where the log files are
        /// </summary>
        public static string s_BaseLogPath;
        #endregion
        #region Private variables

        protected static string s_sApplication = "HubComms";
        private DateTime m_FileDateTime;
        private bool m_bLogging;    // Is logging enabled?
        private string m_sSuffix = "";
        private string m_sFilePath;
        private ushort m_MaxFileAgeMinutes = 10;
        #endregion

        public static void LogMessage(string sMsg)
        {
            if (s_ErrorLogging != null)
                s_ErrorLogging.LogMsg(sMsg);
        }

        public static void SendAlarm(Telegram tg)
        {
            if (s_ErrorLogging != null)
                s_ErrorLogging.SendAlarm(tg);
        }

        public FileWriter()
        {
            m_bLogging = false;
            m_MaxFileAgeMinutes = s_DefaultPeriod;
        }        /// <summary>
                 /// Get the shared documents based data directory of the application
                 /// </summary>
                 /// <remarks>
                 /// Informed by static string s_sApplication but you must provide the application here
                 /// </remarks>
                 /// <param name="sApplication"></param>
                 /// <returns></returns>
        public static string GetDataDirectory(string sApplication = "")
        {
            string dir = "";
            if (!string.IsNullOrEmpty(sApplication))
                s_sApplication = sApplication;
            try
            {
                try
                {
                    dir = string.Format("{0}\\Ixmebex\\{1}",
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), s_sApplication);
                }
                catch (Exception eBadEnum)
                {
                    LogMessage(string.Format("FileWriter exception SpecialDirectories: {0}", eBadEnum.ToString()));
                    dir = string.Format("C:\\Documents and Settings\\All Users\\Shared Documents\\Ixmebex\\{0}", s_sApplication);
                }
                // Now permission to modify the directory
                if (!Directory.Exists(dir))
                {
                    DirectorySecurity sec = new DirectorySecurity();
                    SystemSecurity.SetUserDirectorySecurity(sec);
                    Directory.CreateDirectory(dir, sec);
                }
                else
                {
                    // Ensure correct permission
                    DirectorySecurity sec1 = new DirectorySecurity();
                    SystemSecurity.SetUserDirectorySecurity(sec1);
                    Directory.SetAccessControl(dir, sec1);
                }

            }
            catch (Exception e1)
            {
                string sMsg = string.Format("FileWriter exception : {0}", e1.ToString());
                LogMessage(sMsg);
                FileWriter.SendAlarm(EAlarmLevel.Error, 0, sMsg);
            }
            return dir;
        }

        public static string ParseForAllUserProfile(string sPath, string sApplication = "")
        {
            string sParsed = "";
            if (!string.IsNullOrEmpty(sApplication))
                s_sApplication = sApplication;
            if (!string.IsNullOrEmpty(sPath))
            {
                if (sPath.Contains("%ALLUSERPROFILE%"))
                {
                    string dir = FileWriter.GetDataDirectory("");// creates the directory if it does not exist
                    sParsed = sPath.Replace("%ALLUSERPROFILE%", dir);
                }
                else
                    sParsed = sPath;
            }
            return sParsed;
        }
        /// <summary>
        /// Get and ensure existence of subdirectory - for log tape dumps, mostly of binary strings ...
        /// </summary>
        /// <remarks>
        /// If no subfolder is requested then an empty string is returned.
        /// </remarks>
        /// <param name="sSubFolder">subfolder name with no trailing or starting slashes</param>
        /// <param name="sApplication">optional application override of what was set by s_sApplication or the name in getLogDirectory</param>
        /// <returns></returns>
        public static string CreateSubDirectory(string sSubFolder, string sApplication = "")
        {
            string dir = "";
            if (!string.IsNullOrEmpty(sSubFolder))
            {
                dir = FileWriter.GetDataDirectory(sApplication) + "\\" + sSubFolder;
                if (!Directory.Exists(dir))
                {
                    DirectorySecurity sec = new DirectorySecurity();
                    SystemSecurity.SetUserDirectorySecurity(sec);
                    Directory.CreateDirectory(dir, sec);
                }
                else
                {
                    // Ensure correct permission
                    DirectorySecurity sec1 = new DirectorySecurity();
                    SystemSecurity.SetUserDirectorySecurity(sec1);
                    Directory.SetAccessControl(dir, sec1);
                }
            }
            return dir;
        }
        // Internal method to open a log file if necessary
        private bool OpenFile()
        {
            bool bOk = m_bLogging;
            // A file is opened only when logging is on and no writer exists; an open file is
            // reused until it is closed.
            if (bOk && Locker() == null)
            {
                // No writer is open yet, so create the log file
                m_FileDateTime = DateTime.UtcNow;
                try
                {
                    if (string.IsNullOrEmpty(s_BaseLogPath))
                    {
                        // set the default
                        s_BaseLogPath = string.Format("{0}\\LogFiles", GetDataDirectory(""));
                    }
                    if (string.IsNullOrEmpty(m_sFilePath))
                    {
                        // Determine the filename to save in this directory.
                        // Check on permissions
                        if (!Directory.Exists(s_BaseLogPath))
                        {
                            DirectorySecurity sec = new DirectorySecurity();
                            SystemSecurity.SetUserDirectorySecurity(sec);
                            Directory.CreateDirectory(s_BaseLogPath, sec);
                        }
                        else
                        {
                            // Ensure correct permission
                            DirectorySecurity sec = new DirectorySecurity();
                            SystemSecurity.SetUserDirectorySecurity(sec);
                            Directory.SetAccessControl(s_BaseLogPath, sec);
                        }
                        // Default folder name form: optional rolling prefix, UTC minute stamp, then
                        // the suffix with ':' replaced by '_'. Example:
                        // "000001_20240101_12.30_COM3.txt" (invented values).
                        m_strLogFile = string.Format("{0}\\{1}{2}{3}{4}", s_BaseLogPath, GetPrefix(),
                            m_FileDateTime.ToString("yyyyMMdd_HH.mm_"),
                            m_sSuffix.Replace(':', '_'), GetSuffix());
                    }
                    else
                    {
                        if (!Directory.Exists(m_sFilePath))
                        {
                            DirectorySecurity sec = new DirectorySecurity();
                            SystemSecurity.SetUserDirectorySecurity(sec);
                            Directory.CreateDirectory(m_sFilePath, sec);
                        }
                        else
                        {
                            // Ensure correct permission
                            DirectorySecurity sec = new DirectorySecurity();
                            SystemSecurity.SetUserDirectorySecurity(sec);
                            Directory.SetAccessControl(m_sFilePath, sec);
                        }
                        // A folder given in the config uses a second-level stamp and no rolling
                        // prefix.
                        m_strLogFile = string.Concat(m_sFilePath, "\\",
                            m_FileDateTime.ToString("yyyy.MM.dd_HH.mm.ss_"),
                            m_sSuffix.Replace(':', '_'), GetSuffix());
                    }
                    // Append with ReadWrite sharing: reopening the same name in the same minute
                    // adds to that file, and other processes can read it while it is written.
                    FileStream fs = new FileStream(m_strLogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    CreateWriter(fs);
                }
                catch (Exception e)
                {
                    // A failed open raises an alarm, but the method still returns true; Write then
                    // finds no writer through Locker and skips the data.
                    FileWriter.SendAlarm(EAlarmLevel.Error, 0, string.Format("Failed to open log file {0}, error {1}", m_strLogFile, e.ToString()));
                }
            }
            return bOk;
        }
        /// <summary>
        /// This class sends an alarm package using the Ixmebex alarm HISC telegram
        /// </summary>
        /// <param name="nLevel">Wether it be information or error </param>
        /// <param name="nSource">The Source of this alarm enumerated by Ixmebex</param>
        /// <param name="sMsg">The message being sent back to the data base</param>
        public static void SendAlarm(EAlarmLevel nLevel, int nSource, string sMsg)
        {
            //Generate an alarm message
            Telegram tlgm = new Telegram();
            tlgm.m_MsgTag = new TelegramUid((byte)0, (ushort)90);
            tlgm.Timestamp = DateTime.UtcNow;
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
            // The alarm uses an NMEA-like sentence with a fixed "*FF" where a checksum would go.
            // The level is written by its enum name.
            tlgm.Packet = enc.GetBytes(string.Format("$HBALR,{0},{1},00,{2}*FF\r\n", nLevel, nSource, sMsg));
            SendAlarm(tlgm);

        }

        protected override void WriteData(byte[] Data)
        {
            try
            {
                base.WriteData(Data);
            }
            catch (Exception e)
            {
                SendAlarm(EAlarmLevel.Error, 0, string.Format("Error writing to logfile {0}, error {1}", 
                    m_strLogFile, e.ToString()));
            }
        }

        private void CheckFileState()
        {
            // A period of 0 turns off age-based rolling; the file stays open until it is closed
            // for another reason.
            if (m_MaxFileAgeMinutes > 0)
            {
                // Age is counted from the time the file was opened, not from the last write. After
                // it closes, the next Write opens a file with a new name.
                if (DateTime.UtcNow >= m_FileDateTime.AddMinutes(m_MaxFileAgeMinutes))
                {
                    CloseFile();
                    SendAlarm(EAlarmLevel.Information, 0,
                        string.Format("Closing log file {0}", m_strLogFile));
                }
            }
            // This will have been set to false by changing the config from the config page.
            if (!m_bLogging)
            {
                CloseFile();
            }
        }
        #region Public Methods
        /// <summary>
        /// Sets or gets a variable that determines whether or not a file will be created that has previously
        /// been created. 
        /// In this instance the previously created file will have a sequential file number added to it. 
        /// This is also known as "file rolling". So if a file was created to be named
        /// 'MarkerName'-'Company'-'Station'-'yyyyMMdd_HHmmss'-'(Suffix)' 
        /// With a prefix enabled it will write the file in the following manner. #####-'MarkerName'-'Company'-'Station'-'yyyyMMdd_hhmm'-'(Suffix)'.bin
        /// </summary>
        public bool bPrefix
        {
            // The property is true while counting is on, whatever the current count is.
            get { return (m_nPrefixCount == 0) ? false : true; }
            set
            {
                if (value == true)
                    m_nPrefixCount = 1; // meaning we have one prefix count saved 1.
                else
                    m_nPrefixCount = 0; // meaning no rolling files
            }
        }
        /// <summary>
        /// Get and set the period to be used on all file types when new objects are created.
        /// </summary>
        public static ushort DefaultPeriod
        {
            get { return s_DefaultPeriod; }
            set { s_DefaultPeriod = value; }
        }
        /// <summary>
        ///		Get or set the type of file to log
        /// </summary>
        ///	<remarks>If the current file type changes, the current log file will be closed,
        ///	and a new one will be created according to the set file type</remarks>
        public EFileType FileType
        {
            get { return m_Type; }
            set
            {
                if (m_Type != value)
                {
                    // Only a change to or from binary closes the file; a change between text and
                    // hex keeps the same open text writer.
                    if (value == EFileType.BinaryData || m_Type == EFileType.BinaryData)
                    {
                        // Differing storage methods, so must close the current file
                        // If we are going for Binary data, we want to then reopen the file as 
                        // binary regardless of the setting of logging, Special exception.
                        CloseFile();
                    }
                }
                ChangeType(value);
            }
        }
        /// <summary>
        /// Returns the name of the file currently being logged
        /// </summary>
        public string Name { get { return m_strLogFile; } }

        /// <summary>
        /// Tells the file wether to split data start pipe and end pipe data
        /// </summary>
        public bool bSplitOnPipe
        {
            get { return m_bSplitOnPipe; }
            set
            {
                m_bSplitOnPipe = value;
                if (!m_bSplitOnPipe)
                {
                    // Turning split mode off also forces the file type back to text.
                    this.FileType = EFileType.TextData;
                }
            }
        }

        #endregion
        #region Interface-provided Methods
        public void setLogParameters(ILogging il, string Suffix = "")
        {
            ILogging log = (ILogging)this;
            log.bLogging = il.bLogging;
            log.sLogPath = il.sLogPath;
            // The caller's suffix is appended to the suffix from the source settings.
            log.sLogSuffix = il.sLogSuffix + Suffix;
            log.nLogPeriod = il.nLogPeriod;
        }
        #region ILogging
        bool ILogging.bLogging
        {
            get { return m_bLogging; }
            set
            {
                m_bLogging = value;
                if (m_bLogging == false)
                {
                    CloseFile();
                }
            }
        }
        string ILogging.sLogPath
        {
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
        /// What suffix does the user wish to add to the outgoing file
        /// </summary>
        /// <remarks>
        /// There is no suffix from the user by default.
        /// </remarks>
        string ILogging.sLogSuffix
        {
            get { return m_sSuffix; }
            set
            {
                if (m_sSuffix != value)
                {
                    CloseFile();
                    m_sSuffix = value;
                    // A new suffix starts the rolling prefix count again at 1.
                    if (bPrefix == true)
                        m_nPrefixCount = 1;
                }
            }
        }
        ushort ILogging.nLogPeriod
        {
            get { return m_MaxFileAgeMinutes; }
            // A change to the period applies to the open file too, because the age is checked
            // against it on every write.
            set { m_MaxFileAgeMinutes = value; }
        }       

        #endregion

        #region ILogger

        /// <summary>
        /// Write the bytes to the log file according to the file type
        /// </summary>
        /// <param name="Bytes"></param>
        public void Write(byte[] Bytes)
        {
            bool bOk = false;
            if (m_bLogging)
            {
                // Only calling checkfile and openfile if binlog is true so no files if false
                bOk = OpenFile();
            }

            if (bOk == true)
            {
                // Lock on the current writer
                object locker = Locker();
                if ((m_bLogging == true) && (locker != null))
                {
                    // The lock is on the writer that was open when the write began. CheckFileState
                    // can close that writer while the lock is held.
                    lock (locker)
                    {
                        try
                        {
                            WriteData(Bytes);
                        }
                        catch (Exception)
                        {
                            //reserved for future use.
                        }
                        // The age check runs after the write, so the write that reaches the age
                        // limit still goes into the old file.
                        CheckFileState();
                    }
                }
            }
        }
        public void WriteLn(string sMsg)
        {
            var enc = new System.Text.ASCIIEncoding();
            var Data = enc.GetBytes(string.Concat(sMsg, "\r\n"));
            Write(Data);
        }
        #endregion
        #endregion
    }
}
