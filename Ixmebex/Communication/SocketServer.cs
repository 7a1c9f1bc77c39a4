/*
 * Binds a TCP or UDP socket to the given address and passes on the bytes it receives. Over TCP
 * each accepted client gets its own buffer and read loop, carried with its socket as the callback
 * state. m_lsClients, guarded by its own lock, holds the clients that Transmit writes to. Over UDP
 * the bound socket reads by itself and remembers the last sender, which Transmit answers. Init
 * must run before Open or Close, since both use the client list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Ixmebex.HubHelper;

namespace Ixmebex.Communication
{
    /// <summary>
    /// TCP server that accepts up to nMaxConnections clients, or a UDP socket bound to the address.
    /// Bytes from any client are passed on; sent bytes go to every client, or over UDP to the last
    /// sender.
    /// </summary>
    public class SocketServer : NetworkClientBase
    {
        /// <summary>
        /// Both the listen backlog and the most clients kept at once.
        /// </summary>
        private ushort m_nMaxConnections;
        private Socket m_Listener;
        private List<Socket> m_lsClients;
        /// <summary>
        /// Sender of the last UDP datagram; null until one arrives, so Transmit sends nothing over
        /// UDP before then.
        /// </summary>
        private EndPoint m_epRemote;

        public SocketServer(ushort nMaxConnections, IPAddress ipAddress, int nPort) : base(ipAddress, nPort)
        {
            m_nMaxConnections = nMaxConnections;
        }

        public void Init()
        {
            m_lsClients = new List<Socket>();
        }

        /// <summary>
        /// TCP reports Listening until a client connects; UDP is Connected once bound.
        /// </summary>
        public override void Open()
        {
            m_bClose = false;
            try
            {
                m_Listener = new Socket(m_ServerAddress.AddressFamily, bUdp ? SocketType.Dgram : SocketType.Stream, bUdp ? ProtocolType.Udp : ProtocolType.Tcp);
                m_Listener.Bind(new IPEndPoint(m_ServerAddress, m_ServerPortNumber));
                if (bUdp)
                {
                    // The bound UDP socket is read directly and never enters m_lsClients.
                    StartReading(m_Listener, new byte[65536]);
                    ConnectionUpdate(ConnectionStatus.Connected);
                }
                else
                {
                    // This is the backlog of pending connections; OnCompleteAccept applies the
                    // client limit.
                    m_Listener.Listen(m_nMaxConnections);
                    ConnectionUpdate(ConnectionStatus.ConnectionListening);
                    m_Listener.BeginAccept(OnCompleteAccept, m_Listener);
                }
            }
            catch (Exception e)
            {
                Log(string.Format("SocketServer {0}:{1} {2}", m_ServerAddress, m_ServerPortNumber, e.Message));
                ConnectionUpdate(ConnectionStatus.ERROR);
            }
        }

        /// <summary>
        /// A client beyond the maximum is closed at once.
        /// </summary>
        private void OnCompleteAccept(IAsyncResult asyncResult)
        {
            try
            {
                Socket s = m_Listener.EndAccept(asyncResult);
                lock (m_lsClients)
                {
                    // With m_nMaxConnections 2 and two clients kept, a third is accepted and
                    // closed at once.
                    if (m_lsClients.Count < m_nMaxConnections)
                    {
                        m_lsClients.Add(s);
                        StartReading(s, new byte[65536]);
                        ConnectionUpdate(ConnectionStatus.Connected);
                    }
                    else
                    {
                        s.Close();
                    }
                }
                // The next accept is posted after rejected clients too; an exception in this
                // method ends the accept loop.
                m_Listener.BeginAccept(OnCompleteAccept, m_Listener);
            }
            catch (Exception e)
            {
                // After Close, EndAccept on the closed listener throws; that case is expected and
                // not logged.
                if (!m_bClose)
                    Log(e.ToString());
            }
        }

        private void StartReading(Socket s, byte[] baBuffer)
        {
            // Placeholder that BeginReceiveFrom requires; the sender is read later in
            // EndReceiveFrom.
            EndPoint ep = new IPEndPoint(IPAddress.Any, 0);
            if (bUdp)
                s.BeginReceiveFrom(baBuffer, 0, baBuffer.Length, SocketFlags.None, ref ep, OnCompleteRead, Tuple.Create(s, baBuffer));
            else
                s.BeginReceive(baBuffer, 0, baBuffer.Length, SocketFlags.None, OnCompleteRead, Tuple.Create(s, baBuffer));
        }

        /// <summary>
        /// A TCP read of no bytes or an error drops that client; with none left the server listens
        /// again.
        /// </summary>
        protected override void OnCompleteRead(IAsyncResult asyncResult)
        {
            // Each socket comes back with its own buffer, so one callback serves every client.
            Tuple<Socket, byte[]> state = (Tuple<Socket, byte[]>)asyncResult.AsyncState;
            try
            {
                EndPoint ep = new IPEndPoint(IPAddress.Any, 0);
                int nRead = bUdp ? state.Item1.EndReceiveFrom(asyncResult, ref ep) : state.Item1.EndReceive(asyncResult);
                // A zero-byte UDP datagram is still a datagram, while a zero-byte TCP read means
                // the client closed.
                if (nRead > 0 || bUdp)
                {
                    // Each datagram makes its sender the target of later UDP sends.
                    if (bUdp)
                        m_epRemote = ep;
                    m_totalBytesRead += nRead;
                    // Copies only the nRead bytes received, leaving the buffer free for the next
                    // read.
                    byte[] data = state.Item2.Take(nRead).ToArray();
                    DataReceived(ref data);
                    StartReading(state.Item1, state.Item2);
                    return;
                }
            }
            catch (Exception e)
            {
                if (!m_bClose)
                    Log(e.ToString());
            }
            // Reached on a closed TCP client or on any error; over UDP this closes the bound
            // socket itself.
            state.Item1.Close();
            lock (m_lsClients)
            {
                m_lsClients.Remove(state.Item1);
                // Over UDP the list stays empty, so a read error reports ERROR. Over TCP, the last
                // client leaving reports Listening.
                if (m_lsClients.Count == 0 && !m_bClose)
                    ConnectionUpdate(bUdp ? ConnectionStatus.ERROR : ConnectionStatus.ConnectionListening);
            }
        }

        public override void Close()
        {
            // Set first, so the errors raised by closing the listener and the clients are not
            // logged.
            m_bClose = true;
            if (m_Listener != null)
                m_Listener.Close();
            lock (m_lsClients)
            {
                foreach (Socket s in m_lsClients)
                    s.Close();
                m_lsClients.Clear();
            }
            ConnectionUpdate(ConnectionStatus.Disconnected);
        }

        public override bool IsOpen()
        {
            return m_Connected == ConnectionStatus.Connected;
        }

        public override bool Transmit(byte[] DataToWrite)
        {
            bool bRet = false;
            try
            {
                // Over UDP only the last sender gets the data; the client list is empty then, so
                // the loop below sends nothing.
                if (bUdp && m_epRemote != null)
                {
                    m_Listener.BeginSendTo(DataToWrite, 0, DataToWrite.Length, SocketFlags.None, m_epRemote, OnCompleteWrite, m_Listener);
                    bRet = true;
                }
                lock (m_lsClients)
                {
                    foreach (Socket s in m_lsClients)
                    {
                        s.BeginSend(DataToWrite, 0, DataToWrite.Length, SocketFlags.None, OnCompleteWrite, s);
                        bRet = true;
                    }
                }
                // Counted once per call, whatever the number of clients: 100 bytes sent to three
                // clients adds 100.
                if (bRet)
                    m_totalBytesSent += DataToWrite.Length;
            }
            catch (Exception e)
            {
                Log(e.ToString());
            }
            return bRet;
        }

        protected override void OnCompleteWrite(IAsyncResult asyncResult)
        {
            try
            {
                Socket s = (Socket)asyncResult.AsyncState;
                // A UDP send began with BeginSendTo, so it must end with EndSendTo.
                if (bUdp)
                    s.EndSendTo(asyncResult);
                else
                    s.EndSend(asyncResult);
            }
            catch (Exception e)
            {
                Log(e.ToString());
            }
        }
    }
}
