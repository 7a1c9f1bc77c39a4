/*
 * Adapts a SocketServer to Connection. Each Open builds a new server from the INetServer settings,
 * subscribes this object's data and status handlers and opens it; Close detaches and closes it,
 * and Write forwards data to Transmit only while connected.
 */
using Ixmebex.Communication;
using Ixmebex.HubHelper;

namespace Ixmebex.HubComms
{
    // Connection wrapper for network server handling
    public class ServerStream: Connection
    {

        protected INetServer m_Config;

        protected NetworkClientBase m_Port;

        public ServerStream(INetServer ns):base(ns)
        {
            m_Config = ns;

        }

        public override void Open()
        {
            // A fresh server is built on every Open and replaces m_Port; bUdp is set before Init
            // is called.
            SocketServer ss = new SocketServer(m_Config.GetMaxConnections(), m_Config.GetIpAddress(), (int)m_Config.GetSocketId());
            ss.bUdp = m_Config.GetUdp();
            ss.Init();
            m_Port = ss;

            // Subscribe for updates - cable state & data received
            m_Port.SubscribeToConnectionStatus(ConnectionUpdate);
            m_Port.SubscribeForReception(this.DataReceived);

            m_Port.Open();
        }


        public override void UpdateConfig(IPortConfig sp)
        {
            base.UpdateConfig(sp);
        }

        public override void Close()
        {
            if (m_Port != null)
            {
                m_Port.UnSubscribeForReception(this.DataReceived);
                m_Port.Close();
                // The status handler is removed after Close so the final status update still
                // arrives.
                m_Port.UnsubscribeToConnectionStatus(this.ConnectionUpdate);
            }

            base.Close();
        }
        /// <summary>
        /// Before the first Open there is no server, so both counts are reported as zero.
        /// </summary>
        public override void GetCounters(ref int nReceivedBytes, ref int nSentBytes)
        {
            if (m_Port != null)
            {
                m_Port.GetCounters(ref nReceivedBytes, ref nSentBytes);
                return;
            }

            nReceivedBytes = 0;
            nSentBytes = 0;
        }

        public override void Write(ref byte[] data)
        {
            // Data written while not CONNECTED is dropped without error.
            if (m_Connected == ConnectionStatus.CONNECTED)
            {
                base.Write(ref data);
                m_Port.Transmit(data);
            }
        }
    }
}
