/*
 * Base for network clients that can be reached across remoting boundaries. It holds the server
 * endpoint and passes received data and connection changes on to subscribers. Throughput is
 * measured by a one-second timer that runs only while connected. Derived classes supply opening,
 * closing, transmitting and the asynchronous read and write completions.
 */
using System;
using Ixmebex.HubComms;
using System.Net.Sockets;
using System.Net;
using System.Timers;
using Ixmebex.HubHelper;

namespace Ixmebex.Communication
{
    public abstract class NetworkClientBase : MarshalByRefObject
    {
        public bool bUdp = false;
        protected bool m_bClose = false;
        protected int m_ServerPortNumber = Int32.MinValue;
        protected ConnectionStatus m_Connected = ConnectionStatus.Unused;
        protected System.Net.IPAddress m_ServerAddress;
        protected DataReceivedEvent m_ReceiveDataEvent;
        protected Action<ConnectionStatus> m_ConnectedEvent;

        /// <summary>
        /// Running totals since the last tick; m_nBpsRead and m_nBpsSent hold the totals of the
        /// last completed second.
        /// </summary>
        protected Int32 m_totalBytesRead;
        protected Int32 m_totalBytesSent;
        protected Int32 m_nBpsRead;
        protected Int32 m_nBpsSent;
        protected Timer m_tmTicker = null;

        public NetworkClientBase(System.Net.IPAddress ipAddress,Int32 nPort)
        {
            m_ServerAddress = ipAddress;
            m_ServerPortNumber = nPort;

            m_totalBytesRead = 0;
            m_totalBytesSent = 0;
            m_nBpsRead = 0;
            m_nBpsSent = 0;

            m_tmTicker = new Timer(1000);
            m_tmTicker.Elapsed += new ElapsedEventHandler(m_tmTicker_Elapsed);
        }

        /// <summary>
        /// Runs on a timer thread every 1000 ms, turning the totals into per-second rates and
        /// restarting the count from zero.
        /// </summary>
        private void m_tmTicker_Elapsed(object sender, ElapsedEventArgs e)
        {
            m_nBpsSent = m_totalBytesSent;
            m_nBpsRead = m_totalBytesRead;
            m_totalBytesRead = 0;
            m_totalBytesSent = 0;
        }

        /// <summary>
        /// Returns the last per-second rates, not running totals; once the timer stops they keep
        /// their last values.
        /// </summary>
        public void GetCounters(ref int nReceivedBytes, ref int nSentBytes)
        {
            nReceivedBytes = m_nBpsRead;
            nSentBytes = m_nBpsSent;           
        }

        public void SubscribeForReception(DataReceivedEvent RXDataHandler)
        {
            m_ReceiveDataEvent += RXDataHandler;
        }

        public void UnSubscribeForReception(DataReceivedEvent RXDataHandler)
        {
            m_ReceiveDataEvent -= RXDataHandler;
        }

        /// <summary>
        /// Passed by ref so a handler can replace the buffer seen by later handlers and by the
        /// caller.
        /// </summary>
        protected void DataReceived(ref byte[] data)
        {
            if (m_ReceiveDataEvent != null)
                m_ReceiveDataEvent(ref data);
        }

        protected void Log(string sMsg)
        {
            if(FileWriter.s_ErrorLogging != null)
                FileWriter.s_ErrorLogging.LogMsg(sMsg);
        }

        public void SubscribeToConnectionStatus(Action<ConnectionStatus> ev)
        {
            m_ConnectedEvent += ev; 
        }

        public void UnsubscribeToConnectionStatus(Action<ConnectionStatus> ev)
        {
            m_ConnectedEvent -= ev;
        }


        /// <summary>
        /// Stores the status before notifying; a Disconnected raised while m_bClose is set is not
        /// passed on, and the rate timer runs only in the Connected state.
        /// </summary>
        protected void ConnectionUpdate(ConnectionStatus conn)
        {
            m_Connected = conn;
            if (m_ConnectedEvent != null)
            {
                if (!((m_bClose) && (conn == ConnectionStatus.Disconnected))) //only send disconnect if not closing
                    m_ConnectedEvent(conn);
            }

            if (m_Connected == ConnectionStatus.Connected)
            {
                m_tmTicker.Start();
            }
            else
            {
               
                m_tmTicker.Stop();
            }
        }

        public ConnectionStatus Connected
        {
            get { return m_Connected; }
        }


        public override object InitializeLifetimeService()
        {
            return null;//so the class never dies
        }

        public abstract bool IsOpen();
        public abstract void Open();
        public abstract void Close();
        public abstract bool Transmit(byte[] DataToWrite);

        protected abstract void OnCompleteRead(IAsyncResult asyncResult);
        protected abstract void OnCompleteWrite(IAsyncResult asyncResult);

    }
}
