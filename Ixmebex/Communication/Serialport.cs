/*
 * Extends the framework SerialPort with an asynchronous read loop that hands each received chunk
 * to subscribers as its own byte array, fire-and-forget writes, a timed break signal and
 * once-a-second throughput counters. Every constructor calls InitialiseAsyncCallbackSubSystem,
 * which builds the timers and callback delegates that Open, Close, SendBreak and the completion
 * handlers depend on. Open resets the counters, opens the base port, posts the first BeginRead and
 * starts the ticker; each OnCompleteRead then posts the next read while the port stays open.
 * Status changes pass through UpdateConnectionState, which raises m_ConnectedEvent only on a real
 * change, and Open, Close, WriteAsync and SendBreak catch exceptions and keep their text for
 * getLastError.
 */
using System;
using System.IO.Ports;
using System.Linq;
using Microsoft.Win32;
using ns;
using System.Collections.Generic;

namespace Ixmebex.Communication
{
    public class Serialport : SerialPort
    {
        /// <summary>
        /// Running total for the life of the object, never reset by Open; it grows only in
        /// OnCompleteRead when a subscriber exists, and the error handler prints it as the position
        /// of the error.
        /// </summary>
        private ulong m_nTotalBytesReceived = 0;

        #region Events
        public event DataReceivedEvent m_ReceiveDataEvent;
        public event ConnectionStatusEvent m_ConnectedEvent;
        #endregion

        #region Members
        /// <summary>
        /// Path under HKEY_LOCAL_MACHINE whose values getPortList reads.
        /// </summary>
        protected static string sRegKey = @"Hardware\DeviceMap\SerialComm";

        protected string m_sLastError = "";
        /// <summary>
        /// Hands back the stored error text and clears it, so each error is reported once; a second
        /// call returns an empty string until a new error is stored.
        /// </summary>
        public string getLastError()
        {
            string sTmp = m_sLastError;
            m_sLastError = "";
            return sTmp;
        }
        protected void setError(string sErr) { m_sLastError = sErr; }

        /// <summary>
        /// Break length in milliseconds, copied to the break timer by SendBreak only when it is
        /// greater than zero.
        /// </summary>
        public int m_nBreakDuration = 80;

        // Reception buffer
        private byte[] m_ReceiveBuffer = new byte[65536];

        // Callbacks
        AsyncCallback m_AsyncReadCallback;
        AsyncCallback m_AsyncWriteCallback;

        // Cable state
        public HubHelper.ConnectionStatus m_Connected = HubHelper.ConnectionStatus.DISCONNECTED;
        #endregion

        #region Construction and Destruction
        /// <summary>
        /// Each constructor must call InitialiseAsyncCallbackSubSystem, because Open, Close and
        /// SendBreak use the timers and callbacks it creates.
        /// </summary>
        public Serialport()
        {
            InitialiseAsyncCallbackSubSystem();
        }
        public Serialport(string sPortName) : base(sPortName)
        {
            InitialiseAsyncCallbackSubSystem();
        }
        public Serialport(System.ComponentModel.IContainer iContainer): base(iContainer)
        {
            InitialiseAsyncCallbackSubSystem();
        }
        public Serialport(string sPortName, Int32 nBaudRate): base(sPortName, nBaudRate)
        {
            InitialiseAsyncCallbackSubSystem();
        }
        public Serialport(string sPortName, int baudrate, Parity parity): base(sPortName, baudrate,parity)
        {
            InitialiseAsyncCallbackSubSystem();
        }
        public Serialport(string sPortName, Int32 baudrate, Parity parity, Int32 databits): base(sPortName, baudrate, parity,databits)
        {
            InitialiseAsyncCallbackSubSystem();
        }
        public Serialport(string sPortName, int baudrate, Parity parity, int databits, StopBits stopbits): base(sPortName, baudrate,parity,databits,stopbits)
        {
            InitialiseAsyncCallbackSubSystem();
        }
        
        #endregion

        #region Actions
        /// <summary>
        /// Declared with new, so it hides the base method: a call made through a plain SerialPort
        /// reference runs the base Open and skips the setup here.
        /// </summary>
        public new void Open()
        {
            try
            {
                // Ensure subthreads are shutdown before reopening port....
                System.Threading.Thread.Sleep(100);

                // When the port is already open, nothing is reset and no second read is posted; it
                // only reports CONNECTED again.
                if (!IsOpen)
                {
                    // Zeroing all four counters keeps throughput from an earlier session out of
                    // the first readings.
                    m_BpsRead = 0;
                    m_BpsSent = 0;
                    m_totalReceivedBytes = 0;
                    m_totalSentBytes = 0;

                    UpdateConnectionState(HubHelper.ConnectionStatus.CONNECTING);

                    //Hand off to Kernel32 to acquire the exclusive serial port handle
                    SerialPortTester.SerialPortFixer.Execute(this.PortName);

                   base.Open();
                   this.Handshake = System.IO.Ports.Handshake.None;

                   this.RtsEnable = true;

                   // Setup reception
                   BaseStream.BeginRead(m_ReceiveBuffer, 0, m_ReceiveBuffer.Length, m_AsyncReadCallback, this);

                   // CONNECTED is reported only after the first read is posted; any exception
                   // before this point lands in the catch and reports ERROR instead.
                   UpdateConnectionState(HubHelper.ConnectionStatus.CONNECTED);

                   // Start Ticker / Bps timing
                   m_tmTicker.Start();
                }
                else
                {
                    UpdateConnectionState(HubHelper.ConnectionStatus.CONNECTED);
                }
            }
            catch (Exception e)
            {
                this.setError(e.ToString());
                UpdateConnectionState(HubHelper.ConnectionStatus.ERROR);
            }
          
        }

        /// <summary>
        /// Wired to ErrorReceived; logs the port, the error type and how many bytes had arrived
        /// when it happened.
        /// </summary>
        void Serialport_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            System.Console.WriteLine(String.Format("Port {0} - {1} Error Found @ {2}", this.PortName, e.EventType.ToString(), m_nTotalBytesReceived));
        }

        /// <summary>
        /// DISCONNECTED is reported before base.Close, so subscribers hear it even if closing
        /// throws; after this OnCompleteRead sees IsOpen false and posts no further reads.
        /// </summary>
        public new void Close()
        {
            try
            {
                this.m_tmTicker.Stop();
                UpdateConnectionState(HubHelper.ConnectionStatus.DISCONNECTED);
                base.Close();
            }
            catch (Exception e)
            {
                this.setError(e.ToString());
            }
        }

        /// <summary>
        /// A closed port or null data is ignored without error; bytes are counted when the write is
        /// posted, not when it completes.
        /// </summary>
        public void WriteAsync(byte[] DataToWrite)
        {
            try
            {
                // Write....
                if (this.IsOpen && DataToWrite != null && BaseStream.CanWrite)
                {
                    BaseStream.BeginWrite(DataToWrite, 0, DataToWrite.Length, m_AsyncWriteCallback, this);
                    m_totalSentBytes += DataToWrite.Length;
               }
            }
            catch (Exception e)
            {
                UpdateConnectionState(HubHelper.ConnectionStatus.ERROR);
                this.setError(e.ToString());
              }
        }

        /// <summary>
        /// Returns the per-second figures from the last ticker period rather than live totals; for
        /// example 960 bytes arriving in the previous second yields nRead = 960.
        /// </summary>
        public void GetCounters(ref int nRead, ref int nSent)
        {
            nRead = this.m_BpsRead;
            nSent = this.m_BpsSent;
        }

        /// <summary>
        /// Raises the break line and lets m_tmBreakTimer lower it later; if m_nBreakDuration is
        /// zero or negative the timer keeps whatever interval it had before.
        /// </summary>
        public void SendBreak()
        {
            try
            {
                if (this.IsOpen)
                {
                    if (m_nBreakDuration > 0)
                        m_tmBreakTimer.Interval = m_nBreakDuration;
                    this.BreakState = true;
                    m_tmBreakTimer.Start();
                }
            }
            catch (Exception e)
            {
                this.setError(e.ToString());
            }
        }
        #endregion

        #region Events
        public void SubscribeForReception(DataReceivedEvent RXDataHandler)
        {
            m_ReceiveDataEvent += RXDataHandler;
            int nNum = this.m_ReceiveDataEvent.GetInvocationList().Length;
        }
        public void UnSubscribeForReception(DataReceivedEvent RXDataHandler)
        {
            if (this.m_ReceiveDataEvent != null)
                m_ReceiveDataEvent -= RXDataHandler;
        }
        /// <summary>
        /// Adds to the current second's receive count and passes the array by reference, so a
        /// handler can replace it.
        /// </summary>
        protected void SendDataReceived(ref byte[] data)
        {
            m_totalReceivedBytes += data.Length;

            if (this.m_ReceiveDataEvent != null)
                m_ReceiveDataEvent(ref data);
        }

        public void SubscribeToConnectionStatus(ConnectionStatusEvent ev)
        {
            m_ConnectedEvent += ev;
        }
        public void UnsubscribeToConnectionStatus(ConnectionStatusEvent ev)
        {
            m_ConnectedEvent -= ev;
        }
        /// <summary>
        /// Raises the event only when the state actually changes; for example calling Open on a
        /// port already CONNECTED fires nothing.
        /// </summary>
        protected void UpdateConnectionState(HubHelper.ConnectionStatus newState)
        {
            if (newState != m_Connected)
            {
                m_Connected = newState;
 
                if (this.m_ConnectedEvent != null)
                    m_ConnectedEvent.Invoke(m_Connected);
            }
        }

        #endregion

        #region Event Wrappers
        public HubHelper.ConnectionStatus Connected { get { return m_Connected;}}

        private void SubscribeToControlLineChange()
        {
        }
       
        #endregion

        #region Initialise
        /// <summary>
        /// Field initialisers run before the constructor body, so the break timer starts with the
        /// 80 ms default; the ticker period is 1000 ms, which makes the Bps counters bytes per
        /// second.
        /// </summary>
        void InitialiseAsyncCallbackSubSystem()
        {
            try
            {
                // Ticker / Bps timing
                m_tmTicker = new System.Timers.Timer(1000);
                m_tmTicker.Elapsed += new System.Timers.ElapsedEventHandler(m_tmTicker_Elapsed);

                // Asynchronous processing
                m_AsyncReadCallback = new AsyncCallback(OnCompleteRead);
                m_AsyncWriteCallback = new AsyncCallback(OnCompleteWrite);

                // Break Line simulation through timer
                m_tmBreakTimer = new System.Timers.Timer(m_nBreakDuration);
                m_tmBreakTimer.Elapsed += new System.Timers.ElapsedEventHandler(m_tmBreakTimer_Elapsed);

                // Callback for Port errors
                ErrorReceived += new SerialErrorReceivedEventHandler(Serialport_ErrorReceived);
            }
            catch (Exception e)
            {
                UpdateConnectionState(HubHelper.ConnectionStatus.ERROR);
                this.setError(e.ToString());
            }
        }

        #endregion

        #region Timers related actions

        // Used to simulate break - send Break = true and after the break duration set break state to false and return;
        void m_tmBreakTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopping the timer after clearing the break makes each SendBreak produce one break
            // pulse.
            if (this.IsOpen)
            {
                this.BreakState = false;
                m_tmBreakTimer.Stop();
            }
        }

        /// <summary>
        /// Each tick moves the counts gathered during the past second into the Bps fields and
        /// starts a fresh count.
        /// </summary>
        void m_tmTicker_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            m_BpsSent = m_totalSentBytes;
            m_BpsRead = m_totalReceivedBytes;

            m_totalReceivedBytes = 0;
            m_totalSentBytes = 0;

        }
        #endregion

        #region Asynchronous Calls Specific

        private int m_totalReceivedBytes = 0;
        private int m_totalSentBytes = 0;
        private int m_BpsRead = 0;
        private int m_BpsSent = 0;
        private System.Timers.Timer m_tmTicker;
        private System.Timers.Timer m_tmBreakTimer;

        // Callback after asynchronous read has been called....
        void OnCompleteRead(IAsyncResult asyncResult)
        {
            try
            {
                // If the port has closed, the completion is dropped and no new read is posted,
                // which ends the read loop.
                if (IsOpen && BaseStream.CanRead)
                {
                    int nReadBytes = BaseStream.EndRead(asyncResult);

                    if (nReadBytes > 0)
                    {
                        m_totalReceivedBytes += nReadBytes;

                        // Incoming data.....
                        if (m_ReceiveDataEvent != null)
                        {
                            // copy data....
                            byte[] data = new byte[nReadBytes];
                            // The copy is required because m_ReceiveBuffer is reused by the next
                            // BeginRead; each handler gets an array of exactly nReadBytes.
                            Array.Copy(m_ReceiveBuffer, data, nReadBytes);

                            m_nTotalBytesReceived += (ulong)data.Length;

                            m_ReceiveDataEvent(ref data);
                        }
                    }

                    // Setup next reception callback - if PORT still open
                    if (IsOpen)
                        BaseStream.BeginRead(m_ReceiveBuffer, 0, m_ReceiveBuffer.Length, m_AsyncReadCallback, asyncResult.AsyncState);
                }
            }
            catch (Exception e)
            {
                // Any read failure reports ERROR and then closes the port, so subscribers see
                // ERROR followed by DISCONNECTED.
                UpdateConnectionState(HubHelper.ConnectionStatus.ERROR);
                this.setError(e.ToString());
                this.Close();
               }
        }

        // Write completed....
        void OnCompleteWrite(IAsyncResult asyncResult)
        {
            try
            {
                // EndWrite is called only while the port is open; after a close the completion is
                // left alone.
                if (this.IsOpen)
                {
                    this.BaseStream.EndWrite(asyncResult);
                }
            }
            catch (Exception e)
            {
                UpdateConnectionState(HubHelper.ConnectionStatus.ERROR);
                this.setError(e.ToString());
               }
        }
        #endregion

        #region Static Members
        /// <summary>Returns a list of all serial port names on the current computer</summary>
        public static new string[] GetPortNames()
        {
            // Strips the first three characters from each name, sorts the remainders with
            // NumericComparer, then puts "COM" back on each; for example COM10, COM2, COM1 become
            // 10, 2, 1 before sorting.
            string[] ports = new string[1];

            // Get a list of serial port names. 
            try
            {
                ports = SerialPort.GetPortNames();

                for (int i = 0; i != ports.Length; i++) ports[i] = ports[i].Remove(0, 3);

                Array.Sort(ports, new NumericComparer());

                for (int i = 0; i != ports.Length; i++) ports[i] = ports[i].Insert(0, "COM");
             }
            catch (Exception)
            {
            }
            // Exceptions are swallowed, so after a failure the array is returned as it stands: one
            // null entry if the port listing itself failed.
            return ports;
        }


        /// <summary>
        /// Returns a list of all serial ports
        /// </summary>
        /// <returns></returns>
        public static Tuple<string,string>[] getPortList() 
        {
            // Each value name is split on backslashes and its third segment is paired with the
            // value data; for example a name "\Device\Serial0" gives the parts "", "Device" and
            // "Serial0", so the pair is Serial0 and the data. A missing key gives an empty array.
            RegistryKey rk1 = Registry.LocalMachine.OpenSubKey(sRegKey);

            List<Tuple<string, string>> portlist = new List<Tuple<string, string>>();

            if (rk1 != null)
            {
                string[] sa = rk1.GetValueNames();
                object obj = null;
                string[] saSplit = null;

                foreach (string s in sa)
                {
                    obj = rk1.GetValue(s);
                    saSplit = s.Split(new char[] { '\\' });
                    if (obj != null && saSplit.Length > 2)
                    {
                        portlist.Add(new Tuple<string, string>(saSplit[2], obj.ToString()));
                    }
                }
            }

            return portlist.ToArray();
        }

        #endregion
    }



}
