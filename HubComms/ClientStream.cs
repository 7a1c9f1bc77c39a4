using Ixmebex.Communication;
using Ixmebex.HubHelper;


namespace HubComms
{
    public class ClientStream : Connection 
    {
        protected NetworkClientBase m_Port;
        protected INetClient m_Config;
        // port on which we send commands and retrieve responses
        protected NetworkClientBase m_CtlPort;


        public ClientStream(INetClient nc)
            : base(nc)
        {
            m_Config = nc;
        }
        /// <summary>
        /// Create underlying socket port, which can be tcp or udp client connection.
        /// </summary>
        public override void Open()
        {
            // A new socket client is built on every Open, and the status and reception handlers
            // are subscribed to each new one.
            SocketClient sc = new SocketClient(m_Config.GetIpAddress(), (int)m_Config.GetSocketId());
            sc.bUdp = m_Config.GetUdp();
            sc.bRetry = m_Config.GetRetry();
            sc.Init();
            m_Port = sc;
            m_Port.SubscribeToConnectionStatus(ConnectionUpdate);
            m_Port.SubscribeForReception(this.DataReceived);
            m_Port.Open();
            // For NSH, the command and response port is the data socket id plus one. Example: data
            // on 4001 means control on 4002.
            if (m_Config.IsType(StreamFormat.Nsh))// Our command and response channel port is the next socket after the data port
            {
                sc = new SocketClient(m_Config.GetIpAddress(), (int)m_Config.GetSocketId() + 1);
                // The control socket uses the defaults for UDP and retry; only the data socket
                // copies those settings from the config.
                sc.Init();
                m_CtlPort = sc;
                m_CtlPort.Open();
            }
        }

        /// <summary>
        /// Sends a break command on the control port, for NSH only.
        /// </summary>
        /// <param name="nDuration"></param>
        public override void SendBreak(int nDuration)
        {
            if (m_Config.IsType(StreamFormat.Nsh) && m_CtlPort != null && m_CtlPort.IsOpen())
            {
                System.Text.ASCIIEncoding Encoding = new System.Text.ASCIIEncoding();
                // Sends ASCII text such as "Break 250" with no line terminator.
                byte[] btTosend = Encoding.GetBytes(string.Format("Break {0}", nDuration));
                m_CtlPort.Transmit(btTosend);
            }
        }
        public override void UpdateConfig(IPortConfig sp)
        {
            base.UpdateConfig(sp);
            // Do nothing ...
        }

        public override void Close()
        {
            if (m_Port != null)
                m_Port.Close();
            if (m_CtlPort != null)
                m_CtlPort.Close();
            base.Close();
        }

        public override void GetCounters(ref int nReceivedBytes, ref int nSentBytes)
        {
            // Without an open data port, the caller's values are left as they were.
            if (m_Port != null)
                m_Port.GetCounters(ref nReceivedBytes, ref nSentBytes);
        }

        public override void Write(ref byte[] data)
        {
            // Check for Connected status before write
            if (m_Connected == ConnectionStatus.Connected)
            {
                base.Write(ref data);
                // Throws NullReferenceException if the status is Connected while Open has never
                // set m_Port.
                m_Port.Transmit(data);
            }
        }
    }
}
