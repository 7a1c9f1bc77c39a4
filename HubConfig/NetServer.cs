/*
 * Configures a network server port: NetConfigBase's address, socket and UDP settings plus a
 * maximum connection count. It is built either with defaults through Factory or from a NetServer
 * XML element, and is written back under a NetServer element. UpdateDetails refreshes it from
 * another config, and CreateConnection turns it into a ServerStream.
 */
using System;
using System.Net;
using System.Xml;
using HubComms;
using Ixmebex.HubHelper;

namespace HubConfig
{
    public class NetServer : NetConfigBase, INetServer
    {
        protected UInt16 m_MaxConnections;
        public UInt16 MaxConnections
        {
            get
            {
                return m_MaxConnections;
            }
            set
            {
                if (m_MaxConnections != value)
                {
                    m_MaxConnections = value;
                    m_bChanged = true;
                }
            }
        }

        public static PortConfig Factory(XmlElement el = null)
        {
            PortConfig pc = null;
            if (el == null)
            {
                // A null element gives defaults: the DNS-resolved host address, socket 4000 plus
                // the unique id, and one connection.
                pc = new NetServer(false);
            }
            else
            {
                pc = new NetServer(el);
            }
            return pc;
        }

        public NetServer(bool bUseLoopBackIpAddress = false)
            : base()
        {
            if (bUseLoopBackIpAddress)
            {
                IpAddress = IPAddress.Loopback;
            }
            MaxConnections = 1;
        }

        public NetServer(XmlElement el)
            : base(el)
        {
            // Convert.ToUInt16 throws for text that is not a whole number from 0 to 65535.
            MaxConnections = Convert.ToUInt16(GetXmlString(el, "MaxConnections", "1"));
        }

        public override void SetConfig(XmlDocument doc, XmlElement el)
        {
            // The element name matches the NetServer key that LoadPortConfig uses, so a saved
            // element loads back through Factory.
            XmlElement n = doc.CreateElement("NetServer");
            el.AppendChild(n);
            base.SetConfig(doc, n);
            SetXmlString(doc, n, "IpAddress", IpAddress.ToString());
            SetXmlString(doc, n, "SocketId", SocketId.ToString());
            SetXmlString(doc, n, "MaxConnections", MaxConnections.ToString());
            SetXmlString(doc, n, "Udp", Udp.ToString());
        }

        public override string ToString()
        {
            return "Server";
        }

        public UInt16 GetMaxConnections() { return MaxConnections; }

        public void SetMaxConnections(UInt16 n) { MaxConnections = n; }

        public override bool UpdateDetails(IPortConfig pc)
        {
            // m_bChanged restarts from the base comparison of format, name and logging, and the
            // setters below can only turn it true. If pc is not an INetServer, the cast throws and
            // the catch leaves only the base fields copied.
            m_bChanged = base.UpdateDetails(pc);

            try
            {
                INetServer ns = (INetServer)pc;
                SocketId = ns.GetSocketId();
                IpAddress = ns.GetIpAddress();
                Udp = ns.GetUdp();
                MaxConnections = ns.GetMaxConnections();
            }
            catch (Exception) { }

            return m_bChanged;
        }

        public override IConnection CreateConnection()
        {
            IConnection ic = new ServerStream(this);
            return ic;
        }
    }
}
