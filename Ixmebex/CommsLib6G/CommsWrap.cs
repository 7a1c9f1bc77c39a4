/*
 * Wraps a connection built from a port config and hooks its status, data and exception events.
 * Incoming bytes are either collected into text lines or, while a binary message is expected, fed
 * to that message; each completed result goes to every observer, which includes the monitor view
 * and any receivers. Outgoing text is ASCII-encoded and written to the connection, and WriteLn
 * also echoes it to the view. Replacing the config rebuilds the connection, so handlers that were
 * attached directly to the old connection are not carried over.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ixmebex.Communication;
using Ixmebex.HubComms;
using Ixmebex.HubConfig;
using Ixmebex.HubHelper;
using Ixmebex.UIControls;

namespace Ixmebex.CommsLib6G
{
    /// <summary>
    /// Is both the observable source of assembled lines, through Notify, and the ICommsWrap used by
    /// callers to connect, write and configure.
    /// </summary>
    public class CommsWrap : Observable<string>, ICommsWrap
    {
        protected IConnection m_Connection;     //!< Pointer to Connection hub. 
        protected IPortConfig m_PortConfig;
        protected fmComView m_fmView;           //!< If fmComm was loaded as standalone.
        protected IMonitor m_iView;
        private string m_sLogPath = "";         //!< Path to logging directory
        protected string m_sName = "";         //!< Name of unit being controlled
        /// <summary>
        /// Refreshed on every received byte in ProcessByte, text or binary, and returned by
        /// getLastReceipt.
        /// </summary>
        protected DateTime m_dtLastReceipt = GenericWriter.getNow();
        protected ASCIIEncoding m_Encoding = new ASCIIEncoding();
        /// <summary>
        /// Bytes of the text line being built. Cleared only after a terminator completes a line.
        /// </summary>
        protected List<byte> m_Buffer = new List<byte>();
        /// <summary>
        /// While non-null, every received byte goes to this message instead of the text buffer. It
        /// is set by expectBinary and cleared once ReceiveBinary reports completion.
        /// </summary>
        protected GenericMsg m_BinaryReceiver = null;
        /// <summary>
        /// One-shot switch: while true, '|' does not end a line. It goes back to false when the
        /// next '\r' ends a line.
        /// </summary>
        private bool m_bIgnorePipe = false;
        public static bool EnableAsynchSerial = false;

        #region Monitor Management
        /// <summary>
        /// Receives exceptions raised by the connection, through ExceptionHandler.
        /// </summary>
        private Action<Exception> actException = null;

        /// <summary>
        /// Determines whether view is visible
        /// </summary>
        /// <returns>true, is control visible</returns>
        public bool isViewVisible()
        {
            // False when an external monitor was supplied, because then no own form exists.
            bool bRet = false;

            if (m_fmView != null)
            {
                bRet = m_fmView.Visible;
            }

            return bRet;
        }
        /// <summary>
        /// System time representing last successfully received byte on stream
        /// </summary>
        /// <returns></returns>
        public DateTime getLastReceipt()
        {
            return m_dtLastReceipt;
        }

        public bool bIgnorePipe
        {
            get { return m_bIgnorePipe; }
            set { m_bIgnorePipe = value; }
        }
        #endregion
        #region Lifecycle Management
        /// <summary>
        /// The connection is created before the view exists, so the summary title set in
        /// ResetConnection is skipped here and the title becomes sName instead.
        /// </summary>
        public CommsWrap(string sName, IPortConfig pc, IMonitor im = null)
        {
            m_sName = sName;
            m_PortConfig = pc;
            ResetConnection();
            if (im == null)
            {
                // With no monitor given, a private form is created and used as the view. ShowView
                // below then displays it.
                m_fmView = new fmComView();
                m_iView = m_fmView;
            }
            else
            {
                m_iView = im;
            }
            m_iView.sTitle = sName;
            m_iView.pComm = this;
            m_iView.bWrapLines = pc.bCheckFlag(LogFlags.LOG_WRAP);
            m_iView.nMaxColumn = pc.nMaxColumns;
            ShowView((m_fmView != null));
            // The view becomes an observer, so it receives every completed line and every
            // translated binary result.
            Subscribe(m_iView);
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through an ICommsWrap reference.
        /// </summary>
        void ICommsWrap.SubscribeToExceptions(Action<Exception> act)
        {
            actException += act;
        }
        void ICommsWrap.UnsubscribeToExceptions(Action<Exception> act)
        {
            if (actException != null)
            {
                actException -= act;
            }
        }
        #endregion
        #region Connection specific routines
        /// <summary>
        /// Get Available serial ports
        /// </summary>
        public virtual string[] GetSerialPorts()
        {
            return Serialport.GetPortNames();
        }
        /// <summary>
        /// Get port configuration including any live changes to settings.
        /// </summary>
        /// <returns>Configured Port Config object</returns>
        public IPortConfig getConfig()
        {
            // Copies the live wrap and column settings from the own form back into the config
            // before returning it. With an external monitor the config is returned unchanged.
            if (m_fmView != null)
            {
                m_PortConfig.UpdateFlag(LogFlags.LOG_WRAP, m_iView.bWrapLines);
                m_PortConfig.nMaxColumns = m_iView.nMaxColumn;
            }

            return m_PortConfig;
        }
        /// <summary>
        /// Set new port config.as the new connection to use. .
        /// </summary>
        /// <returns>Configured Port Config object</returns>
        /// 
        public IPortConfig UpdateConfig(IPortConfig pc)
        {
            // A null config keeps the current one and returns null, but the connection is still
            // rebuilt from the existing config.
            IPortConfig pc_res = null;

            if (pc != null)
            {
                m_iView.bWrapLines = pc.bCheckFlag(LogFlags.LOG_WRAP);
                m_iView.nMaxColumn = pc.nMaxColumns;
                m_PortConfig = pc;
                pc_res = m_PortConfig;
                
            }
            ResetConnection();
            return pc_res;
        }
        /// <summary>
        /// Obtains last error reported on port.
        /// </summary>
        /// <returns>string containing error message</returns>
        public string getLastError()
        {
            return m_Connection.getLastError();
        }
        /// <summary>
        /// Determines whether the current connection is a USB connection
        /// </summary>
        public bool isUSB
        {
            get
            {
                bool b = false;

                // Decided only by whether the connection's ToString text contains "USB".
                if( m_Connection != null && m_Connection.ToString().Contains("USB"))
                {
                    b = true;
                }
                return b;
            }
        }
        /// <summary>
        /// Returns connection
        /// </summary>
        public IConnection getConnection()
        {
            return m_Connection;
        }
        /// <summary>
        /// Sets subsection of wrapper
        /// </summary>
        public void setConnection(IConnection newConn)
        {
            // Detaches the data and status handlers from the previous connection; unlike
            // ResetConnection, it does not close it.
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
        /// destroys current connection and creates a new one. If any associated view is hidden, it is destoyed
        /// </summary>
        public void ResetConnection()
        {
            // Unhooks all three handlers and closes the old connection first, so no further events
            // from it reach this wrapper.
            if (m_Connection != null)
            {
                m_Connection.RemoveListener(DataHandler);
                m_Connection.RemoveConnectionStatus(ConnectionHandler);
                m_Connection.RemoveExceptionHandler(ExceptionHandler);
                m_Connection.Close();
                m_Connection = null;
            }

            // The config acts as the factory; a null result is tolerated below.
            m_Connection = CreateConnection(m_PortConfig);
            if (m_Connection != null)
            {
                m_Connection.AddConnectionStatus(ConnectionHandler);
                m_Connection.AddListener(DataHandler);
                m_Connection.AddExceptionHandler(ExceptionHandler);
            }
            if( m_iView != null)
            {
                // After a rebuild the title shows the config summary rather than the name given to
                // the constructor.
                m_iView.sTitle = m_PortConfig.getSummary();
            }
        }
        /// <summary>
        /// Prints a message to information window onboard .exe
        /// </summary>
        protected virtual void Report(DbgLevel lvl, string sMsg)
        {
            // Uses m_sName as the source; level filtering and delivery happen in CommsLib.Report.
            CommsLib.Report(lvl, m_sName, sMsg);
        }
        /// <summary>
        /// Factory creation of any connection type
        /// </summary>
        /// <param name="pc">Config defining souce</param>
        /// <returns>Interface of Py Config</returns>
        protected IConnection CreateConnection(IPortConfig pc)
        {
            return pc.CreateConnection();
        }

        /// <summary>
        /// one or more subscribers can handle the event
        /// </summary>
        /// <param name="ev">Handler to process on event</param>
        public void SubscribeToData(DataReceivedEvent ev)
        {
            {
                // The handler is attached to the current connection only, so it must be added
                // again after ResetConnection or UpdateConfig replaces that connection.
                m_Connection.AddListener(ev);
            }
        }

        /// <summary>
        /// Unsubscribes a subscriber from event
        /// </summary>
        /// <param name="ev">Handler to remove</param>
        public void UnsubscribeToData(DataReceivedEvent ev)
        {
            {
                m_Connection.RemoveListener(ev);
            }
        }

        #endregion
        public void Connect()
        {
            // An open or connected port is only reported. Any other status leads to an Open
            // attempt.
            if (m_Connection.getStatus() == ConnectionStatus.StatusOpen ||
                m_Connection.getStatus() == ConnectionStatus.StatusConnected)
            {
                Report(DbgLevel.DbgInfo3, "Already connected");
            }
            else
            {
                Report(DbgLevel.DbgInfo3, "Port: try to connect");
                m_Connection.Open();
            }
            return;
        }
        public virtual void Disconnect()
        {
            Report(DbgLevel.DbgInfo3, "Port: disconnect");
            m_Connection.Close();
        }
        public virtual void sendBreak()
        {
            // Breaks are sent only for serial configs, and only when the configured duration text
            // parses as an int; otherwise nothing happens.
            if (m_PortConfig is SerialPortConfig)
            {
                SerialPortConfig spc = m_PortConfig as SerialPortConfig;
                int nDur;

                if (spc != null && int.TryParse(spc.GetBreakDuration(), out nDur))
                {
                    m_Connection.SendBreak(nDur);
                }
            }
        }
        #region Connection Management
        /// <summary>
        /// Does nothing when an external monitor is in use.
        /// </summary>
        public void ShowView(bool bShow)
        {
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

        /// <summary>
        /// Moves the visible own form to p and returns p shifted down by the form height, so the
        /// next view can stack below it. For example, Y=100 with a 300-pixel-high form returns
        /// Y=400. A hidden or absent form returns p unchanged.
        /// </summary>
        public System.Drawing.Point DockView(bool Enable, System.Drawing.Point p)
        {
            if (m_fmView != null && m_fmView.Visible)
            {
                m_fmView.DesktopLocation = p;
                 p.Y += m_fmView.Height;
            }
            return p;
        }
        /// <summary>
        /// Sets where log files should be kept
        /// </summary>
        public string sLogPath
        {
            // The path is applied to the connection present at the time of setting.
            // ResetConnection does not apply it again.
            set
            {
                m_sLogPath = value;
                if (m_Connection != null)
                    m_Connection.setLogPath(m_sLogPath);
            }
            get
            {
                return m_sLogPath;
            }
        }

		#endregion
		#region Connection related

		private Action<ConnectionStatus> m_actConnectionEvent = null;

        /// <summary>
        /// Calling getConfig here also copies the view's wrap and column settings into the config.
        /// The status then goes to the view and after that to subscribers.
        /// </summary>
        protected void ConnectionHandler(ConnectionStatus conn)
        {
            CommsLib.Report(DbgLevel.DbgInfo1, getConfig().getSummary(), String.Format("Port: {0}", conn.ToString()));
            m_iView.ConnectionHandler(conn);
            if (m_actConnectionEvent != null)
            {
                m_actConnectionEvent(conn);
            }
        }

        public void SubscribeToConnection(Action<ConnectionStatus> ev)
        {
            m_actConnectionEvent += ev;
        }

        public void UnsubscribeToConnection(Action<ConnectionStatus> ev)
        {
            if (m_actConnectionEvent != null)
            {
                m_actConnectionEvent -= ev;
            }
        }
        /// <summary>
        /// Feeds the bytes to ProcessByte one at a time, in order. Returns false whether or not any
        /// line was completed.
        /// </summary>
        protected virtual bool DataHandler(ref byte[] bData)
        {
            bool bRet = false;
            foreach (byte b in bData)
            {
                ProcessByte(b);
            }
            Report(DbgLevel.DbgInfo3, String.Format("Received packet of {0} bytes",bData.Length));


            return bRet;
        }

        protected virtual void ExceptionHandler(Exception ex)
        {
            if (actException != null)
            {
                actException(ex);
            }
        }

        /// <summary>
        /// Trace with an empty buffer and input "OK\r": 'O' and 'K' are added, then '\r' arrives
        /// with a count of 2, so it is appended and "OK\r" is published. The terminator stays in
        /// the published text. A '\r' or '|' that arrives when the buffer is empty does not end a
        /// line; it becomes the first byte of the next one.
        /// </summary>
        protected virtual bool ProcessByte(byte b)
        {
            bool bRet = false;
            m_dtLastReceipt = GenericWriter.getNow();

            if (m_BinaryReceiver != null)
            {
                if (m_BinaryReceiver.ReceiveBinary(b))
                {
                    // Tested again so that TranslateData runs only if a receiver is still set
                    // after ReceiveBinary returns.
                    if (m_BinaryReceiver != null)
                    {
                        Notify(m_BinaryReceiver.TranslateData());
                    }
                    // Binary mode ends here, and later bytes go back to the text buffer.
                    m_BinaryReceiver = null;
                    bRet = true;
                }
            }
            else
            {
                if (m_Buffer.Count > 0)
                {
                    if ((b == '|' && !bIgnorePipe) || b == '\r')
                    {
                        if (bIgnorePipe)
                        {
                            bIgnorePipe = false;
                        }

                        bRet = true;

                    }
                }

                m_Buffer.Add(b);

                if (bRet)
                {
                    Notify(m_Encoding.GetString(m_Buffer.ToArray()));
                    m_Buffer.Clear();
                }
            }
            return (bRet);
        }
        #endregion
        #region Message handling
        /// <summary>
        /// Write a message which is terminates a packet of data with a newline sequence. 
        /// </summary>
        /// <param name="sMsg">Session data that we want to terminate</param>
        public virtual void WriteLn(string sMsg)
        {
            // Echoes the message to the view, tagged as transmitted, before writing it with CR LF
            // added.
            m_iView.AddLine(m_sName, sMsg, LineDisplayTypes.LineTypeTxToLoc);
            // write out message and put a newline for good measure.(unix autobaud detect)
            Write(sMsg + "\r\n");
        }
        /// <summary>
        /// Write a message to the connection as it stands. 
        /// </summary>
        /// <param name="sMsg">Session data that we want to send</param>
        public virtual void Write(string sMsg)
        {
            // ASCII encoding turns characters outside 0 to 127 into '?'.
            byte[] bData = m_Encoding.GetBytes(sMsg);
            m_Connection.Write(ref bData);
            Report(DbgLevel.DbgInfo3, String.Format("sending '{0}'",sMsg));
        }

        /// <summary>
        /// Null returns to text mode. A message routes all following bytes to itself until its
        /// ReceiveBinary returns true.
        /// </summary>
        public void expectBinary(GenericMsg gm)
        {
            if (gm != null)
            {
                Report(DbgLevel.DbgInfo3, String.Format("{0} now expecting binary", gm));
            }
            else
            {
                Report(DbgLevel.DbgInfo3, "No more binary expected");
            }
            m_BinaryReceiver = gm;
        }
        #endregion
    }
}
