/*
 * Owns one connection built from a port configuration and turns its incoming bytes into strings or
 * binary messages for observers. ResetConnection and setConnection attach DataHandler,
 * ConnectionHandler and ExceptionHandler to the connection. Received bytes pass through
 * ProcessByte, which either feeds a pending binary message or collects text until a pipe or
 * carriage return, then notifies every subscriber, with the monitor view subscribed first.
 * Outgoing text goes through Write, and WriteLn also echoes it to the view. A message registered
 * with expectBinary takes over byte handling until it reports completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CommsLib6G
{
    using LogFlags = HubComms.LogFlags;
    // ====================================
    public interface ICommsWrap
    {
        bool isViewVisible();
        DateTime getLastReceipt();
        HubComms.IPortConfig getConfig();
        HubComms.IPortConfig UpdateConfig(HubComms.IPortConfig pc);
        string getLastError();
        HubComms.IConnection getConnection();
        void setConnection(HubComms.IConnection newConn);
        void SubscribeToData(Ixmebex.Communication.DataReceivedEvent ev);
        void UnsubscribeToData(Ixmebex.Communication.DataReceivedEvent ev);
        void SubscribeToExceptions(System.Action<Exception> act);
        void UnsubscribeToExceptions(System.Action<Exception> act);
        void ResetConnection();
        void Connect();
        void Disconnect();
        void sendBreak();
        void ShowView(bool bShow);
        System.Drawing.Point DockView(bool Enable, System.Drawing.Point p);
        string sLogPath { get; set; }
        bool bIgnorePipe { get; set; }
    }
    // =============================================
    public class CommsWrap : Observable<string>, ICommsWrap
    {
        // ====================================
        protected string m_sName = "";
        /// <summary>
        /// Updated on every received byte; Comms6G measures its blocking window from it.
        /// </summary>
        protected DateTime m_dtLastReceipt = DateTime.UtcNow;
        protected HubComms.IConnection m_Connection;
        protected HubComms.IPortConfig m_PortConfig;
        /// <summary>
        /// Set only when the class creates its own form. It is null when a monitor is passed in,
        /// and then ShowView, DockView and isViewVisible do nothing.
        /// </summary>
        protected fmComView m_fmView;
        protected IMonitor m_iView;           // Easier for derived classes to use
        string m_sLogPath = "";

        public bool isViewVisible()
        {   
            bool bVisible = false;
            if (m_fmView != null)
            {
                bVisible = m_fmView.Visible;
            }
            return bVisible;
        }
        public DateTime getLastReceipt()
        {
            return m_dtLastReceipt;
        }
        /// <summary>
        /// ASCII in both directions: characters outside ASCII are written as '?', and received
        /// bytes above 127 decode as '?'.
        /// </summary>
        protected System.Text.ASCIIEncoding m_Encoding = new ASCIIEncoding();
        /// <summary>
        /// Holds the text line being built between terminators.
        /// </summary>
        protected List<Byte> m_Buffer = new List<byte>();

        /// <summary>
        /// When set, a pipe is not treated as a line end; the carriage return that ends the next
        /// line clears it.
        /// </summary>
        private bool m_bIgnorePipe;
        public bool bIgnorePipe
        {
            get { return m_bIgnorePipe; }
            set { m_bIgnorePipe = value; }
        }
        // ====================================
        public static bool EnableAsynchSerial = false;

        public CommsWrap(string sName, HubComms.IPortConfig pc, IMonitor im = null)
        {
            m_sName = sName;
            m_PortConfig = pc;
            // The view does not exist yet, so ResetConnection skips its title update here and the
            // title is set to the name below. A later ResetConnection replaces that title with the
            // config summary.
            ResetConnection();

            // Without a monitor, the class creates, shows and owns its own form.
            if (im == null)
            {
                m_fmView = new fmComView();
                m_iView = m_fmView;             // Easier for derived classes to use
            }
            else
            {
                m_iView = im;
            }
            // ===================
            m_iView.sTitle = sName;
            m_iView.pComm = this;
            m_iView.bWrapLines = pc.bCheckFlag(LogFlags.WrapLines);
            m_iView.nMaxColumn = pc.nMaxColumns;
            // =====================================
            ShowView(m_fmView != null);
            // =====================================
            this.Subscribe(m_iView);
        }
        // ====================================
        System.Action<Exception> actException = null;

        /// <summary>
        /// Implemented explicitly, so these are reachable only through an ICommsWrap reference.
        /// </summary>
        void ICommsWrap.SubscribeToExceptions(System.Action<Exception> act)
        {
            actException += act;
        }
        void ICommsWrap.UnsubscribeToExceptions(System.Action<Exception> act)
        {
            if (actException != null)
            {
                actException -= act;
            }
        }
        // ====================================
        // ====================================
        // ====================================
        public virtual string[] GetSerialPorts()
        {
            // Lists port names from the communication library; a subclass can override this to
            // supply its own list.
            string[] sPorts = Ixmebex.Communication.Serialport.GetPortNames();
            return sPorts;
        }
        public HubComms.IPortConfig getConfig()
        {
            // When the class has its own form, the view's wrap and column settings are copied into
            // the config first, so the returned config reflects changes made in the form.
            if (m_fmView != null)
            {
                m_PortConfig.UpdateFlag(LogFlags.WrapLines, m_iView.bWrapLines);
                m_PortConfig.nMaxColumns = m_iView.nMaxColumn;
            }
            return m_PortConfig;
        }
        public HubComms.IPortConfig UpdateConfig(HubComms.IPortConfig pc)
        {
            // A null config keeps the current one and returns null, but the connection is still
            // closed and rebuilt.
            HubComms.IPortConfig ipcRetVal = null;
            if (pc != null)
            {
                m_iView.bWrapLines = pc.bCheckFlag(LogFlags.WrapLines);
                m_iView.nMaxColumn = pc.nMaxColumns;
                m_PortConfig = pc;
                ipcRetVal = m_PortConfig;
            }
            ResetConnection();
            return ipcRetVal;
        }
        public string getLastError()
        {
            return m_Connection.getLastError();
        }
        public HubComms.IConnection getConnection()
        {
            return m_Connection;
        }
        public void setConnection(HubComms.IConnection newConn)
        {
            // The previous connection is detached from the data and status handlers but not closed
            // by this method.
            if (m_Connection != null)
            {
                m_Connection.RemoveListener(DataHandler);
                m_Connection.RemoveConnectionStatus(ConnectionHandler);
                m_Connection = null;
            }
            m_Connection = newConn;
            m_Connection.AddConnectionStatus(ConnectionHandler);
            m_Connection.AddListener(DataHandler);
            m_Connection.AddExceptionHandler(ExceptionHandler);
        }
        /// <summary>
        /// Detaches and closes the current connection, creates a new one from m_PortConfig and
        /// attaches the three handlers to it. If the config returns null, no handlers are attached.
        /// </summary>
        public void ResetConnection()
        {
            if (m_Connection != null)
            {
                m_Connection.RemoveListener(DataHandler);
                m_Connection.RemoveConnectionStatus(ConnectionHandler);
                m_Connection.RemoveExceptionHandler(ExceptionHandler);
                m_Connection.Close();
                m_Connection = null;
            }
            m_Connection = CreateConnection(m_PortConfig);

            if (m_Connection != null)
            {
                m_Connection.AddConnectionStatus(ConnectionHandler);
                m_Connection.AddListener(DataHandler);
                m_Connection.AddExceptionHandler(ExceptionHandler);
            }
            // The view title becomes the config summary whenever the connection is rebuilt.
            if (m_iView != null)
            {
                m_iView.sTitle = m_PortConfig.getSummary();
            }
        }
        protected virtual void Report(DbgLevel lvl, string sMsg)
        {
            CommsLib.Report(lvl, m_sName, sMsg);
        }
        // ====================================
        protected HubComms.IConnection CreateConnection(HubComms.IPortConfig pc)
        {
            HubComms.IConnection conn = pc.CreateConnection();
            return conn;
        }
        // ====================================
        // ====================================
        // ====================================
        public void SubscribeToData(Ixmebex.Communication.DataReceivedEvent ev)
        {
            m_Connection.AddListener(ev);
        }
        public void UnsubscribeToData(Ixmebex.Communication.DataReceivedEvent ev)
        {
            m_Connection.RemoveListener(ev);
        }
        public void Connect()
        {
            // Opening is skipped while connecting or connected, so repeated calls do not reopen
            // the port.
            if ((m_Connection.getStatus() == Ixmebex.HubHelper.ConnectionStatus.Connecting) ||
                (m_Connection.getStatus() == Ixmebex.HubHelper.ConnectionStatus.Connected) )
            {
                Report(DbgLevel.DbgInfo3, "Already connected");
                return;
            }
            Report(DbgLevel.DbgInfo3, "Port: try to connect");
            m_Connection.Open();
        }
        public virtual void Disconnect()
        {
            Report(DbgLevel.DbgInfo3, "Port: disconnect");
            m_Connection.Close();
        }
        // ====================================
        // Write
        public virtual void sendBreak()
        {
            // Only serial configs send a break. The duration string must parse as an integer,
            // otherwise no break is sent.
            if (m_PortConfig is HubConfig.SerialPortConfig)
            {
                HubConfig.SerialPortConfig spc = m_PortConfig as HubConfig.SerialPortConfig;
                if (spc != null)
                {
                    int nDuration;
                    if (int.TryParse(spc.GetBreakDuration(), out nDuration))
                    {
                        m_Connection.SendBreak(nDuration);
                    }
                }
            }
        }
        // ====================================
        //  GUI
        // ====================================
        public void ShowView(bool bShow)
        {
            // Does nothing without an own form. Showing a form that is already visible brings it
            // to the front instead of calling Show again.
            if (m_fmView != null)
            {
                if (bShow)
                {
                    if (m_fmView.Visible)
                    {
                        m_fmView.BringToFront();
                    }
                    else
                    {
                        m_fmView.Show();
                    }
                }
                else
                {
                    m_fmView.Hide();
                }
            }
        }
        // ====================================
        public System.Drawing.Point DockView(bool Enable, System.Drawing.Point p)
        {
            // Stacks forms vertically: a visible form is moved to p, and the point just below it
            // is returned. For example, p = (0, 100) with a form 300 high returns (0, 400); a
            // hidden or absent form leaves p unchanged.
            if (m_fmView != null && m_fmView.Visible)
            {
                m_fmView.DesktopLocation = p;
                p.Y += m_fmView.Height;
            }
            return p;
        }
        // ====================================
        // Comms Log File
        // ====================================
        public string sLogPath
        {
            get	
            { 
                return m_sLogPath;
            }
            set	
            { 
                // Only the current connection receives the new path.
                m_sLogPath = value;
                if (m_Connection != null)
                {
                    m_Connection.setLogPath(m_sLogPath);
                }
            }
        }
        // ====================================
        protected void ConnectionHandler(Ixmebex.HubHelper.ConnectionStatus conn)
        {
            // Logs the status, updates the view, then notifies status subscribers, in that order.
            CommsLib.Report(DbgLevel.DbgInfo1, getConfig().getSummary(), "Port: " + conn);
            m_iView.ConnectionHandler(conn);
            if (m_actConnectionEvent != null)
            {
                m_actConnectionEvent(conn);
            }
        }
        // ====================================
        System.Action<Ixmebex.HubHelper.ConnectionStatus> m_actConnectionEvent = null;

        public void SubscribeToConnection(System.Action<Ixmebex.HubHelper.ConnectionStatus> ev)
        {
            m_actConnectionEvent += ev;
        }
        public void UnsubscribeToConnection(System.Action<Ixmebex.HubHelper.ConnectionStatus> ev)
        {
            if (m_actConnectionEvent != null)
            {
                m_actConnectionEvent -= ev;
            }
        }
        // ====================================
        protected GenericMsg m_BinaryReceiver = null;
        // ====================================
        // ====================================
        protected virtual bool DataHandler(ref byte[] bData)
        {
            // Bytes are handled one at a time, so a single packet may complete several lines or
            // leave a partial one in m_Buffer for the next packet. Always returns false.
            foreach (byte b in bData)
            {
                ProcessByte(b);
            }
            Report(DbgLevel.DbgInfo3, String.Format("Received packet of {0} bytes", bData.Length));
            return false;
        }
        // ====================================
        protected virtual void ExceptionHandler(Exception ex)
        {
            if (actException != null)
            {
                actException(ex);
            }
        }
        // ====================================
        protected virtual bool ProcessByte(Byte b)
        {
            bool bReady = false;
            // Every byte, text or binary, moves the last-receipt time forward.
            m_dtLastReceipt = DateTime.UtcNow;

            // In binary mode every byte goes to the pending message. When the message reports
            // completion, its translated data goes to observers and text framing resumes.
            if (m_BinaryReceiver != null)
            {
                if (m_BinaryReceiver.ReceiveBinary((byte)b))
                {
                    if (m_BinaryReceiver != null)
                    {
                        Notify(m_BinaryReceiver.TranslateData());
                    }
                    m_BinaryReceiver = null;
                    bReady = true;
                }
            }
            else
            {
                // A line ends on a carriage return, or on a pipe unless bIgnorePipe is set, but
                // only when something is already buffered. A terminator arriving at the start is
                // therefore kept as the first character of the next line.
                if (m_Buffer.Count > 0)
                {
                    if ( ((b == '|') && !bIgnorePipe) || (b == 13))
                    {
                        // Pipe suppression lasts for one line: the carriage return that ends it
                        // clears the flag.
                        if (bIgnorePipe)
                        {
                            bIgnorePipe = false;
                        }
                        bReady = true;
                    }
                }
                // The terminator stays at the end of the notified string. For example, O, K, CR
                // gives OK followed by CR; a line feed after it then starts the next line, as in
                // LF, NEXT, CR.
                m_Buffer.Add(b);
                if (bReady)
                {
                    Notify(m_Encoding.GetString(m_Buffer.ToArray()));
                    m_Buffer.Clear();
                }
            }
            return bReady;
        }
        public virtual void WriteLn(string sMsg)
        {
            // Echoes the line to the view as sent, then writes it with CR LF appended.
            m_iView.AddLine(m_sName, sMsg, Ixmebex.UIControls.LineDisplayTypes.Sent);
            Write(sMsg + "\r\n");
        }
        // Write
        public virtual void Write(string sMsg)
        {
            byte[] bData = m_Encoding.GetBytes(sMsg);
            m_Connection.Write(ref bData);
            Report(DbgLevel.DbgInfo3, String.Format("sending '{0}'", sMsg));
        }
        public void expectBinary(GenericMsg gm)
        {
            if (gm != null)
            {
                Report(DbgLevel.DbgInfo3, string.Format("{0} now expecting binary", gm));
            }
            else
            {
                Report(DbgLevel.DbgInfo3, "No more binary expected");
            }
            // Passing null returns ProcessByte to text framing. The connection is told to split on
            // pipes only while a binary message is pending.
            m_BinaryReceiver = gm;
            m_Connection.setSplitOnPipe(m_BinaryReceiver != null);
        }
    }

}
