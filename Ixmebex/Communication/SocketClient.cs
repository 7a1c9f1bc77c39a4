/*
 * Connects to one server by TCP or UDP and keeps one read pending, copying each batch of received
 * bytes out of a shared buffer before passing it on and reading again. Init must run before Open
 * or Close, since it creates that buffer and the retry timer. Failures on connect, read or write
 * go through Failed. Failed either reports the state or, with bRetry, reports a pending reconnect
 * and runs Open again after c_nRetryDelay ms. Close sets m_bClose first, so failures caused by the
 * closing are silent.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Ixmebex.HubHelper;

namespace Ixmebex.Communication
{
    /// <summary>
    /// TCP or UDP client of one server address. Received bytes are passed on as they arrive. With
    /// bRetry a failed or dropped connection is tried again after c_nRetryDelay ms.
    /// </summary>
    public class SocketClient : NetworkClientBase
    {
        private const int c_nRetryDelay = 2000;
        /// <summary>
        /// When true, a failure schedules a new Open instead of reporting the failed state.
        /// </summary>
        public bool bRetry = false;
        private Socket m_Socket;
        /// <summary>
        /// Reused for every read; OnCompleteRead copies the bytes out before it starts the next
        /// read.
        /// </summary>
        private byte[] m_baBuffer;
        private Timer m_tmRetry;

        public SocketClient(IPAddress ipAddress, int nPort) : base(ipAddress, nPort)
        {
        }

        /// <summary>
        /// Makes the read buffer and the retry timer; called once before Open.
        /// </summary>
        public void Init()
        {
            m_baBuffer = new byte[65536];
            // Not started here. Failed arms it for a single shot, and its callback runs Open on a
            // thread-pool thread.
            m_tmRetry = new Timer(x => Open());
        }

        public override void Open()
        {
            // Clears the closed flag, so failures of this attempt are reported and can retry.
            m_bClose = false;
            try
            {
                ConnectionUpdate(ConnectionStatus.Connecting);
                m_Socket = new Socket(m_ServerAddress.AddressFamily, bUdp ? SocketType.Dgram : SocketType.Stream, bUdp ? ProtocolType.Udp : ProtocolType.Tcp);
                if (bUdp)
                {
                    // A UDP Connect only fixes the remote end, so reading starts at once; TCP
                    // connects asynchronously and starts reading in OnCompleteConnect.
                    m_Socket.Connect(m_ServerAddress, m_ServerPortNumber);
                    StartReading();
                }
                else
                {
                    m_Socket.BeginConnect(m_ServerAddress, m_ServerPortNumber, OnCompleteConnect, m_Socket);
                }
            }
            catch (Exception e)
            {
                Failed(ConnectionStatus.ERROR, e);
            }
        }

        private void OnCompleteConnect(IAsyncResult asyncResult)
        {
            // EndConnect throws when the connect failed, which sends the attempt to Failed.
            try
            {
                ((Socket)asyncResult.AsyncState).EndConnect(asyncResult);
                StartReading();
            }
            catch (Exception e)
            {
                Failed(ConnectionStatus.ERROR, e);
            }
        }

        /// <summary>
        /// Connected is reported once a read is pending.
        /// </summary>
        private void StartReading()
        {
            m_Socket.BeginReceive(m_baBuffer, 0, m_baBuffer.Length, SocketFlags.None, OnCompleteRead, m_Socket);
            ConnectionUpdate(ConnectionStatus.Connected);
        }

        /// <summary>
        /// A read of no bytes means the server closed the connection.
        /// </summary>
        protected override void OnCompleteRead(IAsyncResult asyncResult)
        {
            Socket s = (Socket)asyncResult.AsyncState;
            try
            {
                int nRead = s.EndReceive(asyncResult);
                if (nRead > 0)
                {
                    m_totalBytesRead += nRead;
                    // A fresh array of exactly nRead bytes: 12 bytes read gives a 12-byte copy,
                    // and the shared buffer is then free for the next read.
                    byte[] data = new byte[nRead];
                    Array.Copy(m_baBuffer, data, nRead);
                    DataReceived(ref data);
                    // The next read is queued only after DataReceived returns, so batches are
                    // delivered one at a time and in order.
                    s.BeginReceive(m_baBuffer, 0, m_baBuffer.Length, SocketFlags.None, OnCompleteRead, s);
                    return;
                }
                Failed(ConnectionStatus.Disconnected, null);
            }
            catch (Exception e)
            {
                Failed(ConnectionStatus.Disconnected, e);
            }
        }

        /// <summary>
        /// Ignored once Close has been called; otherwise reports the state, or waits to retry.
        /// </summary>
        private void Failed(ConnectionStatus conn, Exception e)
        {
            // The socket is closed even after Close, so a late failure leaves no socket open.
            if (m_Socket != null)
                m_Socket.Close();
            if (m_bClose)
                return;
            if (e != null)
                Log(string.Format("SocketClient {0}:{1} {2}", m_ServerAddress, m_ServerPortNumber, e.Message));
            if (bRetry)
            {
                ConnectionUpdate(ConnectionStatus.DownWithReconnectPending);
                // Due in c_nRetryDelay ms with no period, so it fires once per failure.
                m_tmRetry.Change(c_nRetryDelay, Timeout.Infinite);
            }
            else
            {
                ConnectionUpdate(conn);
            }
        }

        public override void Close()
        {
            // Set before the socket is closed, so Failed ignores the read failures this causes.
            m_bClose = true;
            m_tmRetry.Change(Timeout.Infinite, Timeout.Infinite);
            if (m_Socket != null)
                m_Socket.Close();
            ConnectionUpdate(ConnectionStatus.Disconnected);
        }

        public override bool IsOpen()
        {
            // Connecting and a pending reconnect both count as not open.
            return m_Connected == ConnectionStatus.Connected;
        }

        public override bool Transmit(byte[] DataToWrite)
        {
            bool bRet = false;
            try
            {
                m_Socket.BeginSend(DataToWrite, 0, DataToWrite.Length, SocketFlags.None, OnCompleteWrite, m_Socket);
                // Counted when the send is queued, not when it completes.
                m_totalBytesSent += DataToWrite.Length;
                bRet = true;
            }
            catch (Exception e)
            {
                Failed(ConnectionStatus.ERROR, e);
            }
            return bRet;
        }

        protected override void OnCompleteWrite(IAsyncResult asyncResult)
        {
            try
            {
                ((Socket)asyncResult.AsyncState).EndSend(asyncResult);
            }
            catch (Exception e)
            {
                Failed(ConnectionStatus.ERROR, e);
            }
        }
    }
}
