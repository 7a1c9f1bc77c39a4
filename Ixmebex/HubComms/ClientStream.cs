/*
 * Connection over a socket. Open builds a SocketClient from the INetClient address, socket id, UDP
 * and retry settings, subscribes the base ConnectionUpdate and DataReceived to it and opens it.
 * For the Nsh format, a second SocketClient on socket id + 1 serves as a control channel, and
 * SendBreak sends ASCII commands over it. Writes reach the socket only while the status is Open,
 * and Close shuts both sockets before the base.
 */
using System;
using System.Text;
using Ixmebex.Communication;

namespace Ixmebex.HubComms
{
    public class ClientStream : Connection
    {
        protected NetworkClientBase m_Port;
        protected INetClient m_Config;
        protected NetworkClientBase m_CtlPort;

        public ClientStream(INetClient nc) : base(nc,null,null)
        {
            m_Config = nc;
        }
        public override void Open()
        {
            SocketClient sc = new SocketClient(m_Config.GetIpAddress(), (Int32)m_Config.GetSocketId());
            sc.bUdp = m_Config.GetUdp();
            sc.bRetry = m_Config.GetRetry();
            sc.Init();
            m_Port = sc;
            m_Port.SubscribeToConnectionStatus(ConnectionUpdate);
            m_Port.SubscribeForReception(DataReceived);
            
            m_Port.Open();
            // create a control port for ShipsHorn
            if (m_Config.IsType(StreamFormat.Nsh))
            {
                // The control port gets neither the UDP nor the retry setting, and has no
                // subscriptions.
                sc = new SocketClient(m_Config.GetIpAddress(), (Int32)m_Config.GetSocketId() + 1);
                sc.Init();
                m_CtlPort = sc;
                m_CtlPort.Open();
            }
        }
        public override void SendBreak(Int32 nDuration)
        {
            if (m_Config.IsType(StreamFormat.Nsh) && m_CtlPort != null && m_CtlPort.IsOpen())
            {
                ASCIIEncoding encoding = new ASCIIEncoding();
                // For example, nDuration 250 sends the ASCII bytes of "Break 250".
                byte[] sendBytes = encoding.GetBytes(String.Format("Break {0}",nDuration));
                m_CtlPort.Transmit(sendBytes);
            }
        }

        public override void UpdateConfig(IPortConfig sp)
        {
            base.UpdateConfig(sp);
        }
        public override void Close()
        {
            if(m_Port != null)
            {
                m_Port.Close();
            }
            if (m_CtlPort != null)
            {
                m_CtlPort.Close();
            }
            base.Close();
        }
        /// <summary>
        /// Before Open has created a socket, the ref arguments keep whatever values the caller
        /// passed in.
        /// </summary>
        public override void GetCounters(ref int nReceivedBytes,ref int nSentBytes)
        {
            if (m_Port != null)
            {
                m_Port.GetCounters(ref nReceivedBytes, ref nSentBytes);
            }
        }

        public override void Write(ref byte[] data)
        {
            if (m_Connected == Ixmebex.HubHelper.ConnectionStatus.Open)
            {
                // The base sees the data before the socket transmits it.
                base.Write(ref data);
                m_Port.Transmit(data);
            }
        }
    }
}
