/*
 * Holds the address, socket number and UDP choice shared by network port configurations. Each
 * property setter marks m_bChanged only when the value actually changes. The Get/Set methods go
 * through those properties, so they mark changes the same way.
 */
using System;
using System.Net;
using System.Xml;
using Ixmebex.HubHelper;
using HubComms;

namespace HubConfig
{
    /// <summary>
    /// Generic network properties shared by NetClient and NetServer
    /// </summary>
    public abstract class NetConfigBase : PortConfig
    {
        protected IPAddress m_IpAddress;
        protected uint m_SocketId;
        protected bool m_Udp;

        public IPAddress IpAddress
        {
            get
            {
                return m_IpAddress;
            }
            set
            {
                if (m_IpAddress != value)
                {
                    m_IpAddress = value;
                    m_bChanged = true;
                }
            }
        }

        public uint SocketId
        {
            get
            {
                return m_SocketId;
            }
            set
            {
                if (m_SocketId != value)
                {
                    m_SocketId = value;
                    m_bChanged = true;
                }
            }
        }

        public bool Udp
        {
            get
            {
                return m_Udp;
            }
            set
            {
                if (m_Udp != value)
                {
                    m_Udp = value;
                    m_bChanged = true;
                }
            }
        }

        public NetConfigBase()
            : base()
        {
            // m_Uid is already set because PortConfig's constructor runs first. The default
            // address is the first one returned when resolving the local host name, and the socket
            // is 4000 plus the unique id, so id 3 gives 4003.
            IpAddress = Dns.GetHostAddresses(Dns.GetHostName())[0];
            SocketId = 4000u + m_Uid;
            Udp = false;
        }

        public NetConfigBase(XmlElement el)
            : base(el)
        {
            // Defaults are computed before reading, so a missing element falls back to them: with
            // UID 7 from the XML and no SocketId, SocketId becomes 4007. Convert.ToUInt32 and
            // IPAddress.Parse throw on text they cannot parse.
            SocketId = 4000u + m_Uid;
            SocketId = Convert.ToUInt32(GetXmlString(el, "SocketId", SocketId.ToString()));
            IpAddress = Dns.GetHostAddresses(Dns.GetHostName())[0];
            IpAddress = IPAddress.Parse(GetXmlString(el, "IpAddress", IpAddress.ToString()));
            // Convert.ToBoolean accepts the True/False text that Udp.ToString() writes.
            Udp = Convert.ToBoolean(GetXmlString(el, "Udp", "false"));
        }

        public override string getSummary()
        {
            // Joins address and socket number with a colon.
            return String.Format("{0}:{1}", IpAddress, SocketId);
        }

        public uint GetSocketId() { return SocketId; }

        public void SetSocketId(uint n) { SocketId = n; }

        public IPAddress GetIpAddress() { return IpAddress; }

        public void SetIpAddress(IPAddress n) { IpAddress = n; }

        public bool GetUdp() { return Udp; }

        public void SetUdp(bool b) { Udp = b; }
    }
}
