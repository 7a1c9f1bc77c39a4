using System;
using System.Collections.Generic;
using System.Timers;
using System.IO.Ports;
using Ixmebex.HubHelper;

namespace HubComms
{
    /// <summary>
    /// Bluetooth SPP serial VSP port - a serial port that uses .NET SerialPort component configured for Bluetooth SPP connection
    /// </summary>
    public class BthSerial : Connection
    {
        #region Constructor
        /// <summary>
        /// Serial port configuration
        /// </summary>
        protected ISerialConfig m_PortConfig;
        /// <summary>
        /// .NET SerialPort access component
        /// </summary>
        private SerialPort m_Port = null;
        private bool m_bOpenInProgress = false;
        /// <summary>
        /// Assynchronous call back for writing data
        /// </summary>
        private AsyncCallback m_AsyncWriteCallback = null;
        private int m_totalReceivedBytes = 0;
        private int m_totalSentBytes = 0;
        private int m_BpsRead = 0;
        private int m_BpsSent = 0;
        private System.Timers.Timer m_tmTicker = null;
        private System.Timers.Timer m_tmBreakTimer = null;
        /// <summary>
        /// Maps each SerialPort to its owner so the static DataReceived handler can find the
        /// instance that raised the event.
        /// </summary>
        private static Dictionary<SerialPort, BthSerial> s_dicPorts = new Dictionary<SerialPort, BthSerial>();
        /// <summary>
        /// Available serial port configuration list
        /// </summary>
        private static Parity[] s_ParityList = { Parity.None, Parity.Mark, Parity.Even, Parity.Odd, Parity.Space };
        /// <summary>
        /// Break length in milliseconds; it is read once in Initialise, so setting it after
        /// construction does not change the break timer.
        /// </summary>
        public int m_nBreakDuration = 80;
        /// <summary>
        /// Serial port class constructor where the port is an object from Microsoft SerialPort class
        /// </summary>
        /// <param name="sp"></param>
        public BthSerial(ISerialConfig sp)
            : base(sp)
        {
            m_Port = new SerialPort();
            m_PortConfig = sp;
            // The port is registered before Initialise attaches the handlers, so the lookup in
            // DataReceivedHandler finds this instance from the first event.
            s_dicPorts.Add(m_Port, this);
            Initialise();
        }
        ~BthSerial()
        {
            // Removes the map entry only when the finalizer runs; while the static map still holds
            // the port, it also holds this instance.
            s_dicPorts.Remove(m_Port);
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Returns the last error string and flashing it out if we ask to find out about it.
        /// </summary>
        /// <returns></returns>
        public override string getLastError()
        {
            // The error is read once: the first call returns it and clears it, and later calls
            // return an empty string until setError runs again.
            string str = m_sLastError;
            m_sLastError = "";
            return str;
        }
        /// <summary>
        /// Open serial port communication to target. After the communication port is opened, serial port read an input
        /// queue Read thread is created to wait for serial port data ready event to receive serial port data coming
        /// from a slave device (Note: In serial port protocol, slave device never actively send, instead, it waits a
        /// master device to poll it) Be notified by Base layer serial port thread to re-initialise serial port baud
        /// rate, data bits, parity, communication port.
        /// </summary>
        /// <exception cref="System.Exception"></exception>
        public override void Open()
        {
            try
            {
                // Line settings are reapplied on every Open, so a changed config takes effect
                // without building a new object.
                m_Port.BaudRate = Convert.ToInt32(m_PortConfig.GetBaudRate());
                m_Port.DataBits = Convert.ToInt32(m_PortConfig.GetDataBits());
                m_Port.Parity = ConvertParityFromString(m_PortConfig.GetParity());
                // The port name cannot be changed while the port is open, so an open port on a
                // different name is closed first and then renamed.
                if (m_Port.PortName != m_PortConfig.GetPortId() && m_Port.IsOpen)
                {
                    m_Port.Close();
                    m_Port.PortName = m_PortConfig.GetPortId();
                }
                else if (!m_Port.IsOpen)
                    m_Port.PortName = m_PortConfig.GetPortId();
                // The port opens on a worker thread, so the status is Listening until
                // OnCompleteOpen reports Connected.
                if (!m_Port.IsOpen)
                {
                    BeginOpen();
                    ConnectionUpdate(ConnectionStatus.Listening);
                }
                else
                    ConnectionUpdate(ConnectionStatus.Connected);
            }
            catch (Exception exc)
            {
                setError(exc.ToString());
                ConnectionUpdate(ConnectionStatus.Unconnected);
                Close();
            }
        }

        /// <summary>
        /// Close serial port communication. After the communication port is closed, serial port read thread will be
        /// terminated.
        /// </summary>
        public override void Close()
        {
            try
            {
                // The byte-rate ticker is stopped before the close begins, so the counters stop
                // updating once the status is Terminating.
                m_tmTicker.Stop();
                ConnectionUpdate(ConnectionStatus.Terminating);
                BeginClose();
            }
            catch (Exception exc)
            {
                setError(exc.ToString());
            }
        }

        /// <summary>
        /// Write message slice according to max length allowed.
        /// </summary>
        /// <param name="data"></param>
        /// <exception cref="System.Exception"></exception>
        public override void Write(ref byte[] data)
        {

            // Writes are dropped without an error unless the status is Connected.
            if (m_Connected == ConnectionStatus.Connected)
                WriteAsync(data);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Asynchronous write of a buffer.
        /// </summary>
        /// <param name="DataToWrite">Buffer to write</param>
        public void WriteAsync(byte[] DataToWrite)
        {
            try
            {
                if (m_Connected == ConnectionStatus.Connected && m_Port.IsOpen && DataToWrite != null &&
                    m_Port.BaseStream.CanWrite)
                {
                    byte[] byData = DataToWrite;
                    // The base class sees the data before the asynchronous write starts.
                    base.Write(ref byData);
                    m_Port.BaseStream.BeginWrite(DataToWrite, 0, DataToWrite.Length, m_AsyncWriteCallback, this);
                    // Bytes are counted when the write is queued, not when it completes, so the
                    // per-second rate counts queued bytes.
                    m_totalSentBytes += DataToWrite.Length;
                }
            }
            catch (Exception exc)
            {
                setError(exc.ToString());
                ConnectionUpdate(ConnectionStatus.Unconnected);
            }
        }

        /// <summary>
        /// Returns the byte counts for the last one-second ticker period, not running totals.
        /// </summary>
        public override void GetCounters(ref int nRead, ref int nSent)
        {
            nRead = m_BpsRead;
            nSent = m_BpsSent;
        }

        public void SendBreak()
        {
            try
            {
                if (m_Port.IsOpen)
                {
                    // Holds the line in break; m_tmBreakTimer clears it after m_nBreakDuration
                    // milliseconds.
                    m_Port.BreakState = true;
                    m_tmBreakTimer.Start();
                }
            }
            catch (Exception exc)
            {
                setError(exc.ToString());
            }
        }

        private void ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
        }

        private static void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort sp = sender as SerialPort;
            if (sp != null)
            {
                // The indexer throws KeyNotFoundException for a port not in the map, so the null
                // check below cannot catch an unknown port.
                BthSerial bthSer = s_dicPorts[sp];
                if (bthSer != null)
                {
                    // Reads only what is buffered now; a longer transmission can arrive over
                    // several events and several DataReceived calls.
                    int nLen = sp.BytesToRead;
                    byte[] LogIt = new byte[nLen];
                    sp.Read(LogIt, 0, nLen);
                    bthSer.m_totalReceivedBytes += nLen;
                    bthSer.DataReceived(ref LogIt);
                }
            }
        }

        private void m_tmBreakTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (m_Port.IsOpen)
            {
                m_Port.BreakState = false;
                // The timer is stopped only while the port is open; if the port closes during a
                // break, the timer keeps firing.
                m_tmBreakTimer.Stop();
            }
        }

        private void m_tmTicker_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs once a second, so the totals from the last period become bytes-per-second
            // figures. Example: 480 bytes sent in the period gives m_BpsSent = 480.
            m_BpsSent = m_totalSentBytes;
            m_BpsRead = m_totalReceivedBytes;
            m_totalReceivedBytes = 0;
            m_totalSentBytes = 0;
        }

        /// <summary>
        /// Callback used by BeginWrite():
        /// After the write operation has completed, the callback function is invoked.
        /// </summary>
        /// <param name="asyncResult">Result of write operation.
        /// asyncResult.AsyncWaitHandle is also signaled.</param>
        private void OnCompleteWrite(IAsyncResult asyncResult)
        {
            try
            {
                if (m_Port.IsOpen)
                {
                    // EndWrite is called only when the port is still open; a write still pending
                    // when the port closes is never ended here.
                    m_Port.BaseStream.EndWrite(asyncResult);
                }
            }
            catch (Exception exc)
            {
                ConnectionUpdate(ConnectionStatus.Unconnected);
                setError(exc.ToString());
            }
        }

        /// <summary>
        /// Begin opening port communication asynchronously
        /// </summary>
        private void BeginOpen()
        {
            // Open already sets the status to Listening straight after this call, so this guard
            // only blocks a second open once the first has reached Listening.
            if (m_Connected != ConnectionStatus.Listening)
            {
                delAsyncOpen asyncOpen = new delAsyncOpen(AsyncOpen);
                asyncOpen.BeginInvoke(new AsyncCallback(OnCompleteOpen), this);
            }
        }/// <summary>
        /// Begin opening port communication
        /// </summary>
        private void AsyncOpen()
        {
            try
            {
                // m_bOpenInProgress is set only after a successful Open and cleared in
                // OnCompleteOpen, so it marks the time between those two points.
                if (m_bOpenInProgress == false && !m_Port.IsOpen)
                {
                    // RTS is raised and hardware handshake is turned off before Open, so the
                    // settings apply as the port opens.
                    m_Port.Handshake = Handshake.None;// no hardware handshake
                    m_Port.RtsEnable = true;
                    m_Port.Open();
                    m_bOpenInProgress = true;
                }
            }
            catch (Exception exc)
            {
                setError(exc.ToString());
                ConnectionUpdate(ConnectionStatus.Unconnected);
                m_bOpenInProgress = false;
                Close();
            }
        }

        /// <summary>
        /// Called when the asynchronous Open has completed
        /// </summary>
        /// <param name="asyncResult"></param>
        /// <exception cref="System.Exception"></exception>
        private void OnCompleteOpen(IAsyncResult asyncResult)
        {
            try
            {
                // The flag is cleared whether or not the open worked, so a later Open can try
                // again.
                m_bOpenInProgress = false;
                if (m_Port.IsOpen)
                {
                    // Throws away bytes received before the link was reported Connected, so they
                    // never reach DataReceived.
                    m_Port.DiscardInBuffer();// Get rid of any startup-gen junk
                    ConnectionUpdate(ConnectionStatus.Connected);
                    // The rate ticker runs only while the port is connected.
                    m_tmTicker.Start();
                }
            }
            catch (Exception exc)
            {
                setError(exc.ToString());
                ConnectionUpdate(ConnectionStatus.Unconnected);
                Close();
            }
        }

        /// <summary>
        /// Begin asynchronous close
        /// </summary>
        private void BeginClose()
        {
            delAsyncClose asyncClose = new delAsyncClose(AsyncClose);
            asyncClose.BeginInvoke(new AsyncCallback(OnCompleteClose), this);
        }/// <summary>
        /// Close port communication
        /// </summary>
        private void AsyncClose()
        {
            // The base class is closed before the port itself; a failure in m_Port.Close is only
            // recorded as the last error.
            base.Close();
            try
            {
                m_Port.Close();
            }
            catch (Exception exc)
            {
                setError(exc.ToString());
            }
        }

        /// <summary>
        /// Call back function - called whenever asynchronous close operation has completed
        /// </summary>
        /// <param name="asyncResult"></param>
        /// <exception cref="System.Exception"></exception>
        private void OnCompleteClose(IAsyncResult asyncResult)
        {
        }
        /// <summary>
        /// Initialise the timers and the port event handlers
        /// </summary>
        private void Initialise()
        {
            // get and init a timer so we can recompute the bps
            m_tmTicker = new System.Timers.Timer(1000);
            m_tmTicker.Elapsed += new ElapsedEventHandler(m_tmTicker_Elapsed);
            // The interval is taken from m_nBreakDuration here, once.
            m_tmBreakTimer = new System.Timers.Timer(m_nBreakDuration);
            m_tmBreakTimer.Elapsed += new ElapsedEventHandler(m_tmBreakTimer_Elapsed);
            // Attach to the Error Event
            m_Port.ErrorReceived += new SerialErrorReceivedEventHandler(ErrorReceived);
            // Attach to the Data Received Event
            m_Port.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
            // Registe write callback routine
            m_AsyncWriteCallback = new AsyncCallback(OnCompleteWrite);
        }


        private Parity ConvertParityFromString(string p)
        {
            Parity parity = Parity.None;
            foreach (Parity p2 in s_ParityList)
            {
                // Compares against enum names, so the config must hold the exact name, such as
                // "Even". Any other text, null included, gives Parity.None.
                if (p == p2.ToString())
                {
                    parity = p2;
                    break;
                }
            }

            return parity;
        }
        #endregion
        #region Delegate
        private delegate void delAsyncOpen();

        private delegate void delAsyncClose();
        #endregion
    }
}
