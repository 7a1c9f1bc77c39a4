using System;
using System.Linq;
using System.Net;
using System.Xml;
using Ixmebex.HubHelper;
using HubComms;

namespace HubConfig
{
    /// <summary>
    /// This class configures network traffic that consumes a remote server. It's included in the generic network support properties of NetConfigBase
    /// 
    /// Added bRetry support, which defers the originating openPort from failing to returning true, even as it can't create the required serverStream. It will keep trying its config.
    /// The serverStream object handles a NULL Client Acceptation callback (as this should never occur), and recreates the server at that point. It used to recreate the server on connection loss.
    /// </summary>
    public class NetClient : NetConfigBase, INetClient
    {
        protected bool m_bRetry = false;
        public bool bRetry { get { return m_bRetry; } 
                            // The flag is compared before the assignment so the change is recorded
                            // only on a real difference.
                            set { if (m_bRetry != value) m_bChanged = true;
                                  m_bRetry = value; } 
                            }

        /// <summary>
        /// The optional argument lets the same method serve both the loader and CreatePortConfig.
        /// </summary>
        public static PortConfig Factory(XmlElement el = null)
        {
            PortConfig pc = null;
            if (el == null)
            {
                pc = new NetClient();
            }
            else
            {
                pc = new NetClient(el);
            }
            return pc;
        }

        public NetClient()
            : base()
        {
            SocketId = 4000u + m_Uid;
            // Clients default to loopback rather than the host address chosen by the base.
            IpAddress = IPAddress.Loopback;
            Udp = false;
            bRetry = false;
        }

        public NetClient(XmlElement el)
            : base(el)
        {
            bRetry = Convert.ToBoolean(GetXmlString(el, "Retry", "false"));
        }

        public override void SetConfig(XmlDocument doc, XmlElement el)
        {
            XmlElement n = doc.CreateElement("NetClient");
            el.AppendChild(n);
            // Common fields go inside the NetClient element so the loader can dispatch on its
            // name.
            base.SetConfig(doc, n);
            SetXmlString(doc, n, "SocketId", SocketId.ToString());
            SetXmlString(doc, n, "IpAddress", IpAddress.ToString());
            SetXmlString(doc, n, "Udp", Udp.ToString());
            SetXmlString(doc, n, "Retry", bRetry.ToString());
        }

        public override string ToString()
        {
            return "Client";
        }

        public bool GetRetry() { return bRetry; }

        public void SetRetry(bool b) { bRetry = b; }

        public override bool UpdateDetails(IPortConfig pc)
        {
            // Assigned first so the property setters below can only add to the result, never clear
            // it.
            m_bChanged = base.UpdateDetails(pc);

            // A pc that is not an INetClient throws on the cast and is ignored, leaving the
            // network settings unchanged.
            try
            {
                INetClient nc = (INetClient)pc;
                SocketId = nc.GetSocketId();
                IpAddress = nc.GetIpAddress();
                Udp = nc.GetUdp();
                bRetry = nc.GetRetry();
            }
            catch (Exception ) { }

            return m_bChanged;
        }

        public override IConnection CreateConnection()
        {
            IConnection ic = new ClientStream(this);
            return ic;
        }
    }
}
