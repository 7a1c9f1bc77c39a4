/*
 * Wraps a System.IO.Ports serial port as a Connection. Open copies baud rate, data bits, parity
 * and port name from the ISerialConfig. If the port is not open yet, a thread-pool delegate opens
 * it, and its completion reports Open and starts a one-second ticker. Writes pass through the base
 * Write and then an asynchronous BaseStream.BeginWrite, which OnCompleteWrite ends. Received bytes
 * reach a static handler that finds the owning instance in a static port-to-instance dictionary
 * and hands them to the base DataReceived. The ticker turns running byte totals into the
 * per-second counters that GetCounters returns.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using Ixmebex.HubHelper;
using System.Timers;

namespace Ixmebex.HubComms
{
    public class BthSerial : Connection
    {
        /// <summary>
        /// Lets the static DataReceivedHandler find the instance that owns the sending port. The
        /// constructor adds each entry and the finalizer removes it.
        /// </summary>
        private static Dictionary<SerialPort, BthSerial> s_dicPorts = new Dictionary<SerialPort,BthSerial>();
        protected ISerialConfig m_PortConfig;
        private SerialPort m_Port;
        /// <summary>
        /// Stops AsyncOpen from starting a second open. OnCompleteOpen clears it, and so does a
        /// failed open.
        /// </summary>
        private bool m_bOpenInProgress;
        private AsyncCallback m_AsyncWriteCallback;
        /// <summary>
        /// The running totals for received and sent bytes grow between ticks. m_tmTicker_Elapsed
        /// copies them into m_BpsRead and m_BpsSent and then resets them to zero.
        /// </summary>
        private int m_totalReceivedBytes;
        private int m_totalSentBytes;
        private int m_BpsRead = 0;
        private int m_BpsSent = 0;
        private System.Timers.Timer m_tmTicker;
        private System.Timers.Timer m_tmBreakTimer;
        /// <summary>
        /// Break length in milliseconds. Initialise reads it once, when it builds the break timer,
        /// so assigning it after construction does not change the timer interval.
        /// </summary>
        public int m_nBreakDuration = 80;

		/// <summary>
		/// Candidates that ConvertParityFromString matches by enum name.
		/// </summary>
		private static Parity[] s_ParityList = new Parity[] 
		{	Parity.None, 
			Parity.Mark, 
			Parity.Even, 
			Parity.Odd, 
			Parity.Space 
		};
       
        /// <summary>
        /// Creates the port, registers it in s_dicPorts and wires the timers and port events. The
        /// port stays closed until Open is called.
        /// </summary>
        public BthSerial(ISerialConfig sp) : base(sp,null,null)
        {
            m_Port = new SerialPort();
            m_PortConfig = sp;

            s_dicPorts.Add(m_Port, this);
            Initialise();
        }
        ~BthSerial()
        {
            s_dicPorts.Remove(m_Port);
        }
        /// <summary>
        /// Returns the stored error text and clears it. A second call with no new error in between
        /// gets the cleared value.
        /// </summary>
        public override string getLastError()
        {
            string sError = m_sLastError;
            m_sLastError = "";
            return sError;
        }

        public override void Open()
        {
			try
			{
                // If Convert.ToInt32 cannot convert a config value, it throws and the catch below
                // marks the connection Failed.
                m_Port.BaudRate = Convert.ToInt32(m_PortConfig.GetBaudRate());
                m_Port.DataBits = Convert.ToInt32(m_PortConfig.GetDataBits());
                m_Port.Parity = ConvertParityFromString(m_PortConfig.GetParity());
                // SerialPort refuses a PortName change while open, so a port open under another
                // name is closed before renaming. A port already open under the same name keeps
                // its name and stays open.
                if (m_Port.PortName != m_PortConfig.GetPortId() && m_Port.IsOpen)
                {
                    m_Port.Close();
                    m_Port.PortName = m_PortConfig.GetPortId();
                }
                else if (!m_Port.IsOpen)
                {
                    m_Port.PortName = m_PortConfig.GetPortId();
                }
                
                // A closed port is handed to BeginOpen and reported Closed for now, and
                // OnCompleteOpen reports Open later. A port that is already open is reported Open
                // at once.
                if (!m_Port.IsOpen)
                {
                    BeginOpen();
                    ConnectionUpdate(ConnectionStatus.Closed);
                }
                else
                {
                    ConnectionUpdate(ConnectionStatus.Open);
                }
			}
            catch (Exception e)
			{
                setError(e.ToString());
                ConnectionUpdate(ConnectionStatus.Failed);
				// Close stops the ticker and closes the port on another thread.
				Close();
			}

        }

        /// <summary>
        /// Stops the rate ticker, reports Closing and leaves the actual close to a thread-pool
        /// delegate. Exceptions here are stored but not reported as Failed.
        /// </summary>
        public override void Close()
        {
			try
			{
                m_tmTicker.Stop();
                ConnectionUpdate(ConnectionStatus.Closing);
				BeginClose();
			}
            catch (Exception e)
			{
                setError(e.ToString());
			}
        }
        
        /// <summary>
        /// Does nothing unless the status is Open.
        /// </summary>
        public override void Write(ref byte[] data)
        {
            if (m_Connected == ConnectionStatus.Open)
            {
                WriteAsync(data);
            }
        }
        public void WriteAsync(byte[] DataToWrite)
        {
            try
            {
                // A null array, a closed port or a stream that cannot write makes the call a no-op
                // and records no error.
                if (m_Connected == ConnectionStatus.Open && m_Port.IsOpen && DataToWrite != null && m_Port.BaseStream.CanWrite)
                {
                    // The base gets its own reference variable. If it replaces the array through
                    // ref, the port still sends the original DataToWrite.
                    byte[] d = DataToWrite;
                    base.Write(ref d);
                    // Begin the asynchronous write.
                    m_Port.BaseStream.BeginWrite(DataToWrite, 0, DataToWrite.Length, m_AsyncWriteCallback, this);
                    // Bytes are counted when the write starts, not when it completes.
                    m_totalSentBytes += DataToWrite.Length;
                }
            }
            catch (Exception e)
            {
                setError(e.ToString());
                ConnectionUpdate(ConnectionStatus.Failed);
            }
        }

        /// <summary>
        /// Returns the totals from the last completed tick, not the running ones. Both stay at
        /// their initial zero until the first tick.
        /// </summary>
        public override void GetCounters(ref int nRead, ref int nSent)
        {
            nRead = m_BpsRead;
            nSent = m_BpsSent;
        }

        /// <summary>
        /// Raises the break line and starts the break timer. Its handler clears the break and stops
        /// the timer, so the break lasts about m_nBreakDuration milliseconds (80 by default). Does
        /// nothing on a closed port.
        /// </summary>
        public void SendBreak()
        {
            try
            {
                if (m_Port.IsOpen)
                {
                    m_Port.BreakState = true;
                    m_tmBreakTimer.Start();
                }
            }
            catch (Exception e)
            {
                setError(e.ToString());
            }
        }

        private void ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
        }

        /// <summary>
        /// Static, so one handler serves every port. It reads exactly BytesToRead bytes into a new
        /// array, adds the count to the receive total and passes the array to DataReceived. For
        /// example, 12 waiting bytes give a 12-byte array and add 12 to the total.
        /// </summary>
        private static void DataReceivedHandler(
                            object sender,
                            SerialDataReceivedEventArgs e)
        {
            SerialPort sp = sender as SerialPort;
            if (sp != null)
            {
                BthSerial bthSer = s_dicPorts[sp];
                if (bthSer != null)
                {
                    int nLen = sp.BytesToRead;
                    byte[] bRead = new byte[nLen];
                    sp.Read(bRead, 0, nLen);
                    bthSer.m_totalReceivedBytes += nLen;

                    bthSer.DataReceived(ref bRead);
                }
            }
        }

        /// <summary>
        /// If the port has closed by the time this fires, neither the break state nor the timer is
        /// changed.
        /// </summary>
        private void m_tmBreakTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (m_Port.IsOpen)
            {
                m_Port.BreakState = false;
                m_tmBreakTimer.Stop();
            }
        }

        /// <summary>
        /// Fires every 1000 ms. For example, 480 bytes sent during the last second set m_BpsSent to
        /// 480, and the running total starts again at 0.
        /// </summary>
        private void m_tmTicker_Elapsed(object sender, ElapsedEventArgs e)
        {
            m_BpsSent = m_totalSentBytes;
            m_BpsRead = m_totalReceivedBytes;
            m_totalReceivedBytes = 0;
            m_totalSentBytes = 0; 
        }

        /// <summary>
        /// Allows for asynchronous writing to the serial port.  Previous call
        /// BeginWrite(...) and provides this method as the callback.
        /// </summary>
        /// <param name="asyncResult">
        /// An IAsyncResult that stores state information and any user defined data for
        /// this asynchronous operation.
        /// </param>
        private void OnCompleteWrite(IAsyncResult asyncResult)
        {
            try
            {
                if (m_Port.IsOpen)
                {
                    // End the asynchronous write by calling EndWrite method.  This method
                    // will block until the write operation is completed.
                    m_Port.BaseStream.EndWrite(asyncResult);
                }
            }
            catch (Exception e)
            {
                ConnectionUpdate(ConnectionStatus.Failed);
                setError(e.ToString());
            }
        }
        /// <summary>
        /// Lets AsyncOpen run through BeginInvoke.
        /// </summary>
        private delegate void delAsyncOpen();
        /// <summary>
        /// The open runs on a thread-pool delegate so a slow Open call does not block the caller.
        /// It is skipped when the port is already open.
        /// </summary>
        private void BeginOpen()
        {
            if (!m_Port.IsOpen)
            {
                delAsyncOpen dAsync = new delAsyncOpen(AsyncOpen);
                dAsync.BeginInvoke(new AsyncCallback(OnCompleteOpen), this);
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread. It turns off handshaking and raises RTS before opening. On
        /// failure it reports Failed, clears the flag and calls Close.
        /// </summary>
        private void AsyncOpen()
        {
            try
            {
                if (m_bOpenInProgress == false && !m_Port.IsOpen)
                {
                    m_Port.Handshake = Handshake.None;
                    m_Port.RtsEnable = true;
                    m_Port.Open();
                    m_bOpenInProgress = true;
                }
            }
            catch (Exception e)
            {
                setError(e.ToString());
                ConnectionUpdate(ConnectionStatus.Failed);
                m_bOpenInProgress = false;
                Close();
            }
        }
        /// <summary>
        /// Completion callback for AsyncOpen. It clears the in-progress flag whether the open
        /// worked or not. Only a port that is really open is reported Open and starts the ticker,
        /// because a failed open was already reported in AsyncOpen.
        /// </summary>
        private void OnCompleteOpen(IAsyncResult asyncResult)
        {
            try
            {
                m_bOpenInProgress = false;
                if (m_Port.IsOpen)
                {
                    // Drops bytes that arrived before Open is reported, so receivers start with an
                    // empty input buffer.
                    m_Port.DiscardInBuffer();
                    ConnectionUpdate(ConnectionStatus.Open);
                    m_tmTicker.Start();
                }
            }
            catch (Exception e)
            {
                setError(e.ToString());
                ConnectionUpdate(ConnectionStatus.Failed);
                Close();
            }
        }

        private delegate void delAsyncClose();
        private void BeginClose()
        {
            delAsyncClose dAsync = new delAsyncClose(AsyncClose);
            dAsync.BeginInvoke(new AsyncCallback(OnCompleteClose), this);
        }
        /// <summary>
        /// Closes the base connection first, then the port. Only the port close is inside the try,
        /// and its error is stored.
        /// </summary>
        private void AsyncClose()
        {
            base.Close();
            try
            {
                m_Port.Close();
            }
            catch (Exception e)
            {
                setError(e.ToString());
            }
        }
        private void OnCompleteClose(IAsyncResult asyncResult)
        {
        }

        /// <summary>
        /// The ticker fires every second and the break timer uses the current m_nBreakDuration. The
        /// write callback is created once and reused for every BeginWrite.
        /// </summary>
        private void Initialise()
        {
            m_tmTicker = new System.Timers.Timer(1000);
            m_tmTicker.Elapsed += new ElapsedEventHandler(m_tmTicker_Elapsed);
            m_tmBreakTimer = new System.Timers.Timer(m_nBreakDuration);
            m_tmBreakTimer.Elapsed += new ElapsedEventHandler(m_tmBreakTimer_Elapsed);
            m_Port.ErrorReceived += new SerialErrorReceivedEventHandler(ErrorReceived);
            m_Port.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
            m_AsyncWriteCallback = new AsyncCallback(OnCompleteWrite);
       }
       				
		/// <summary>
		/// Compares against the enum names exactly, including case. "Even" gives Parity.Even, while
		/// "even" or any unmatched text gives Parity.None.
		/// </summary>
		private Parity ConvertParityFromString(string p)
		{
			Parity parity = Parity.None;
			foreach (Parity cur in s_ParityList)
			{
			    if (p == cur.ToString())
			    {
				    parity = cur;
				    break;
			    }
			}
			return parity;
		} 
    }
}
