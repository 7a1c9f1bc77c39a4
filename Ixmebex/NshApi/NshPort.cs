/*
 * Keeps a copy of one CmdPort's type, port name, data and control sockets and serial settings, and
 * uses the shared Controller to build a data-stream client or send a power command. The
 * constructor and update copy the same fields, so update must run again whenever the CmdPort
 * changes. getDataConfig returns null when the data socket text is not an unsigned integer.
 * setPower writes only after the controller is connected and tested.
 */
using Ixmebex.HubComms;
using Ixmebex.HubConfig;

namespace Ixmebex.NshApi
{
    public class NshPort
    {
        #region Variables
        
        private string m_sType = "";
        private string m_sPort = "";
        private string m_sSettings = "";
        private string m_sData = "";
        private string m_sCtrl = "";
        private StreamFormat m_sfBaseFormat = StreamFormat.Epson;
        
        #endregion

        #region Properties
        public string sType
        {
            get { return m_sType; }
        }

        public string sPort
        {
            get { return m_sPort; }
        }

        public string sSettings
        {
            get { return m_sSettings; }
        }

        public string sData
        {
            get { return m_sData; }
        }

        public string sCtrl
        {
            get { return m_sCtrl; }
        }

        public StreamFormat BaseFormat
        {
            get { return m_sfBaseFormat; }
            set { m_sfBaseFormat = value; }
        }
        #endregion

        #region NshPort
        /// <summary>
        /// Default Constructor
        /// </summary>
        public NshPort(CmdPort cp)
        {
            m_sCtrl = cp.m_sCtrlPort;
            m_sData = cp.m_sDataPort;
            m_sPort = cp.m_sPort;
            m_sType = cp.m_sType;
            // The settings are joined in the order baud, data bits, parity, stop bits. For
            // example, 9600, 8, N and 1 give "9600,8,N,1".
            m_sSettings = string.Format("{0},{1},{2},{3}",
                cp.m_sBaud, cp.m_sData, cp.m_sParity, cp.m_sStop);
        }

        /// <summary>
        /// Update the NshPort instance
        /// </summary>
        public void update(CmdPort cp)
        {
            m_sCtrl = cp.m_sCtrlPort;
            m_sData = cp.m_sDataPort;
            m_sPort = cp.m_sPort;
            m_sType = cp.m_sType;
            m_sSettings = string.Format("{0},{1},{2},{3}",
                cp.m_sBaud, cp.m_sData, cp.m_sParity, cp.m_sStop);
        }

        public override string ToString()
        {
            // The result also names the data client built in getDataConfig. For example, port "1"
            // gives "Nsh1".
            return string.Format("Nsh{0}", m_sPort);
        }

        public INetClient getDataConfig()
        {
            NetClient nc = null;
            Controller c = Controller.getController();

            NetClient ncData = new NetClient();
            ncData.SetIpAddress(c.IpAddress);

            uint uiSocket;
            // An empty, negative or non-numeric data socket leaves nc null, so callers must handle
            // a null result.
            if (uint.TryParse(m_sData, out uiSocket))
            {
                ncData.SetSocketId(uiSocket);
                // The Binary flag is ORed onto BaseFormat here, so BaseFormat must be set before
                // this call to take effect.
                ncData.SetFormat(this.BaseFormat | StreamFormat.Binary);
                ncData.Name = this.ToString();
                nc = ncData;
            }

            return nc;
        }

        public bool setPower(string sPower)
        {
            bool bResult = false;

            Controller c = Controller.getController();
            // Returns false without writing unless the controller is both connected and tested.
            // Otherwise it returns Write's result.
            if (c.isConnected && c.isTested)
            {
                bResult = c.Write(string.Format("Port {0} Power {1}", m_sPort, sPower));
            }
            return bResult;
        }
        #endregion
    }
}
