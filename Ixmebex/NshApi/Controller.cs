/*
 * Keeps the single link to the hub controller's text port and the list of hub ports learnt from
 * it. Connect builds a SocketClient; a Connected report makes Query send the version, time and
 * port commands. Received bytes are buffered and cut into lines in OnData, and each line is
 * offered to the command singletons, whose notifications come back to OnReply. OnReply adds or
 * updates a port and raises Changed, or marks the hub tested on a version reply. CloseLink drops
 * the link and clears the flags, the buffer and the ports.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

using Ixmebex.Communication;
using Ixmebex.CommsLib6G;
using Ixmebex.HubHelper;

namespace Ixmebex.NshApi
{
    /// <summary>
    /// The network hub's controller, one per process, reached over its text port. Once connected it
    /// asks for the version (an answer marks the hub as tested), the time and the port list; each
    /// port line adds or updates an NshPort and raises Changed.
    /// </summary>
    public class Controller
    {
        #region Variables

        /// <summary>
        /// Read only when a new link is built, so a change takes effect on the next Connect to a
        /// different address.
        /// </summary>
        public static int s_nControlSocket = 23;
        /// <summary>
        /// Built when the type is initialised; the constructor is private, so getController is the
        /// only way to reach the instance.
        /// </summary>
        private static Controller s_Controller = new Controller();

        private SocketClient m_Link;
        private IPAddress m_IpAddress;
        private bool m_bConnected = false;
        private bool m_bTested = false;
        private string m_sReceived = "";
        private List<NshPort> m_lsPorts = new List<NshPort>();
        private Action<ConnectionStatus> m_actConnected;
        private Action m_actChanged;

        #endregion

        #region Construct

        public static Controller getController()
        {
            return s_Controller;
        }

        Controller()
        {
            // The command objects are singletons too, so these subscriptions are made once per
            // process and never removed.
            CmdVersion.getCommand().SubscribeToNotify(OnReply);
            CmdTime.getCommand().SubscribeToNotify(OnReply);
            CmdPort.getCommand().SubscribeToNotify(OnReply);
        }

        #endregion

        #region Properties

        public IPAddress IpAddress
        {
            get { return m_IpAddress; }
        }

        public bool isConnected
        {
            get { return m_bConnected; }
        }

        public bool isTested
        {
            get { return m_bTested; }
        }

        #endregion

        #region Connection

        /// <summary>
        /// Connecting again to the address already connected only asks the hub again, so the port
        /// list is refreshed. An address that is not an IP address reports connFailed.
        /// </summary>
        public void Connect(string sAddress)
        {
            IPAddress ip;
            if (!IPAddress.TryParse(sAddress, out ip))
            {
                OnConnection(ConnectionStatus.connFailed);
            }
            else if (m_bConnected && ip.Equals(m_IpAddress))
            {
                Query();
            }
            else
            {
                // The old link is unsubscribed before being replaced so its late reports cannot
                // reach this controller, and the previous hub's ports and partial line are
                // cleared.
                CloseLink();
                m_IpAddress = ip;
                m_Link = new SocketClient(ip, s_nControlSocket);
                m_Link.Init();
                // Subscriptions are made before Open so the reports raised by opening reach
                // OnConnection and OnData.
                m_Link.SubscribeToConnectionStatus(OnConnection);
                m_Link.SubscribeForReception(OnData);
                m_Link.Open();
            }
        }

        public void Disconnect()
        {
            // Without a link nothing is reported, so subscribers only hear eConnNone after a real
            // connection attempt.
            if (m_Link != null)
            {
                CloseLink();
                OnConnection(ConnectionStatus.eConnNone);
            }
        }

        private void CloseLink()
        {
            if (m_Link != null)
            {
                m_Link.UnsubscribeToConnectionStatus(OnConnection);
                m_Link.UnSubscribeForReception(OnData);
                m_Link.Close();
                m_Link = null;
            }
            m_bConnected = false;
            m_bTested = false;
            m_sReceived = "";
            m_lsPorts.Clear();
        }

        private void OnConnection(ConnectionStatus conn)
        {
            // Any status other than Connected counts as disconnected and clears isTested; a
            // Connected report sends the queries at once.
            m_bConnected = (conn == ConnectionStatus.Connected);
            if (m_bConnected)
                Query();
            else
                m_bTested = false;

            if (m_actConnected != null)
                m_actConnected(conn);
        }

        private void Query()
        {
            Write(CmdVersion.getCommand().getText());
            Write(CmdTime.getCommand().getText());
            Write(CmdPort.getCommand().getText());
        }

        /// <summary>
        /// Sends one line; false when the hub is not connected.
        /// </summary>
        public bool Write(string sCmd)
        {
            // The && means Transmit is not called while disconnected, so a null link is not
            // touched; each command is sent with CR LF appended.
            bool bSent = m_bConnected && m_Link.Transmit(Encoding.ASCII.GetBytes(sCmd + "\r\n"));
            CommsLib.Report(DbgLevel.DbgInfo3, "NSH", string.Format("{0} {1}", sCmd, bSent ? "sent" : "not sent"));
            return bSent;
        }

        /// <summary>
        /// Replies are split into lines; the hub's prompt may stand in front of a line.
        /// </summary>
        private bool OnData(ref byte[] data)
        {
            // Data may arrive in pieces; the buffer keeps the unfinished tail until a later call
            // brings its newline.
            m_sReceived += Encoding.ASCII.GetString(data);
            int n;
            while ((n = m_sReceived.IndexOf('\n')) >= 0)
            {
                // For example a buffer of "V1.2\r\nPO" yields the line "V1.2" and keeps "PO" for
                // the next reception.
                string sLine = m_sReceived.Substring(0, n).TrimEnd('\r');
                m_sReceived = m_sReceived.Substring(n + 1);
                // The version command is tried first and the time command next; the port command
                // only sees lines neither of them took.
                if (!CmdVersion.getCommand().ParseMsg(sLine) && !CmdTime.getCommand().ParseMsg(sLine))
                    CmdPort.getCommand().ParseMsg(sLine);
            }
            return true;
        }

        private void OnReply(BaseCmd cmd)
        {
            CmdPort cp = cmd as CmdPort;
            if (cp != null)
            {
                // Ports are matched by name and updated in place, so NshPort objects already
                // handed out by GetPorts see the new values.
                NshPort port = m_lsPorts.Find(p => p.sPort == cp.m_sPort);
                if (port == null)
                    m_lsPorts.Add(new NshPort(cp));
                else
                    port.update(cp);

                if (m_actChanged != null)
                    m_actChanged();
            }
            else
            {
                // |= keeps the hub tested once a version reply has come, until a disconnect or
                // CloseLink clears it; a time reply never clears it.
                m_bTested |= (cmd is CmdVersion);
                CommsLib.Report(DbgLevel.eDbgInfo, "NSH", string.Format("{0} firmware {1}, time {2}",
                    m_IpAddress, CmdVersion.getCommand().m_sVersion, CmdTime.getCommand().m_sTime));
            }
        }

        #endregion

        #region Ports

        public NshPort[] GetPorts()
        {
            // Returns a copy of the list, so callers cannot add or remove ports, though the
            // NshPort objects are shared.
            return m_lsPorts.ToArray();
        }

        /// <summary>
        /// The port whose data socket is nSocket, or null.
        /// </summary>
        public NshPort findPort(uint nSocket)
        {
            // The socket is compared as text, so 4001 matches an sData of "4001" but not one
            // written any other way.
            return m_lsPorts.Find(p => p.sData == nSocket.ToString());
        }

        #endregion

        #region Subscriptions

        /// <summary>
        /// Delegates are combined with +=, so subscribing the same handler twice makes it run
        /// twice.
        /// </summary>
        public void SubscribeToConnected(Action<ConnectionStatus> act) { m_actConnected += act; }
        public void UnsubscribeToConnected(Action<ConnectionStatus> act) { m_actConnected -= act; }
        public void SubscribeToChanged(Action act) { m_actChanged += act; }
        public void UnsubscribeToChanged(Action act) { m_actChanged -= act; }

        #endregion
    }
}
