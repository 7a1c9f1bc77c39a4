using System;
using Ixmebex.Communication;
using Ixmebex.HubHelper;

namespace Ixmebex.HubComms
{
    /// <summary>
    /// Base of every live port. Received bytes go to the listeners as they came; status changes
    /// and exceptions go to their subscribers. While logging is on, bytes in and out are also
    /// written to the incoming and outgoing log files.
    /// </summary>
    public abstract class Connection : IConnection
    {
        protected ConnectionStatus m_Connected = ConnectionStatus.Disconnected;
        protected string m_sLastError = "";
        protected IFileLogger m_InLog;
        protected IFileLogger m_OutLog;

        private DataReceivedEvent m_evDataReceived;
        private Action<ConnectionStatus> m_actStatus;
        private Action<Exception> m_actException;

        /// <summary>
        /// Null loggers are made here; both take their settings from the port config.
        /// </summary>
        public Connection(IPortConfig pc, IFileLogger inLog = null, IFileLogger outLog = null)
        {
            m_InLog = inLog ?? new FileWriter();
            m_OutLog = outLog ?? new FileWriter();
            UpdateConfig(pc);
        }

        public abstract void Open();

        /// <summary>
        /// Subclasses close their port and call this, which reports the closed state once.
        /// </summary>
        public virtual void Close()
        {
            if (m_Connected != ConnectionStatus.Disconnected)
                ConnectionUpdate(ConnectionStatus.Disconnected);
        }

        /// <summary>
        /// Subclasses send the data after this has logged it.
        /// </summary>
        public virtual void Write(ref byte[] data)
        {
            WriteLog(m_OutLog, data);
        }

        public virtual void UpdateConfig(IPortConfig sp)
        {
            m_InLog.setLogParameters(sp, "_In");
            m_OutLog.setLogParameters(sp, "_Out");
            UpdateLogFlags(sp.GetLogFlags());
        }

        public virtual void GetCounters(ref int nReceivedBytes, ref int nSentBytes)
        {
        }

        public virtual void SendBreak(int nDuration)
        {
        }

        /// <summary>
        /// Returns the last error and clears it.
        /// </summary>
        public virtual string getLastError()
        {
            string s = m_sLastError;
            m_sLastError = "";
            return s;
        }

        protected void setError(string sError)
        {
            m_sLastError = sError;
        }

        protected void ConnectionUpdate(ConnectionStatus conn)
        {
            m_Connected = conn;
            if (m_actStatus != null)
                m_actStatus(conn);
        }

        protected virtual bool DataReceived(ref byte[] data)
        {
            WriteLog(m_InLog, data);
            return m_evDataReceived == null || m_evDataReceived(ref data);
        }

        /// <summary>
        /// A log that cannot be written is reported as an exception; the data still goes on.
        /// </summary>
        private void WriteLog(IFileLogger log, byte[] data)
        {
            try
            {
                log.Write(data);
            }
            catch (Exception e)
            {
                FireException(e);
            }
        }

        protected void FireException(Exception e)
        {
            if (m_actException != null)
                m_actException(e);
        }

        public ConnectionStatus getStatus()
        {
            return m_Connected;
        }

        public void AddListener(DataReceivedEvent ev) { m_evDataReceived += ev; }
        public void RemoveListener(DataReceivedEvent ev) { m_evDataReceived -= ev; }
        public int CountListeners() { return m_evDataReceived == null ? 0 : m_evDataReceived.GetInvocationList().Length; }
        public void AddConnectionStatus(Action<ConnectionStatus> ev) { m_actStatus += ev; }
        public void RemoveConnectionStatus(Action<ConnectionStatus> ev) { m_actStatus -= ev; }
        public void AddExceptionHandler(Action<Exception> ev) { m_actException += ev; }
        public void RemoveExceptionHandler(Action<Exception> ev) { m_actException -= ev; }

        public bool NshStream { get; set; }

        /// <summary>
        /// Text logs when set, binary logs otherwise.
        /// </summary>
        public bool bAscii
        {
            get { return m_InLog.FileType == EFileType.TextData; }
            set { m_InLog.FileType = m_OutLog.FileType = value ? EFileType.TextData : EFileType.BinaryData; }
        }

        public bool bLogging
        {
            get { return m_InLog.bLogging; }
            set { m_InLog.bLogging = m_OutLog.bLogging = value; }
        }

        public void UpdateLogFlags(LogFlags lf)
        {
            bAscii = (lf & LogFlags.Ascii) != 0;
            m_InLog.bPrefix = m_OutLog.bPrefix = (lf & LogFlags.NumericLogPrefix) != 0;
        }

        public ILogging getIncomingLogger() { return m_InLog; }
        public ILogging getOutgoingLogger() { return m_OutLog; }

        public void setLogPath(string sPath)
        {
            m_InLog.sLogPath = m_OutLog.sLogPath = sPath;
        }

        public void setSplitOnPipe(bool bSet)
        {
            m_InLog.bSplitOnPipe = m_OutLog.bSplitOnPipe = bSet;
        }
    }
}
