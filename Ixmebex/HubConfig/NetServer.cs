using System;
using Ixmebex.HubComms;
using System.Net;
using Ixmebex.Helpers;

namespace Ixmebex.HubConfig
{
    /// <summary>
    /// Network server port settings; adds the connection limit to the address, socket and UDP
    /// settings held by the base class.
    /// </summary>
    public class NetServer : NetConfigBase, INetServer
    {
        /// <summary>
        /// Maximum number of connections that the server will allow.
        /// </summary>
        protected ushort m_MaxConnections;
        /// <summary>
        /// Maximum number of connections that the server will allow.
        /// </summary>
        public ushort MaxConnections
        {
            get { return m_MaxConnections; }
            set
            {
                // Only a real change marks the config as changed, so assigning the same value
                // leaves m_bChanged untouched.
                if (m_MaxConnections != value)
                {
                    m_MaxConnections = value;
                    m_bChanged = true;
                }
            }
        }
        /// <summary>
        /// Create the instance of this port config.
        /// </summary>
        /// <param name="xl">XML load interface actually pointing to the port config within the application's config file.</param>
        /// <returns>Port config class instance.</returns>
        public static new PortConfig Factory(IXmlLoad xl)
        {
            // A null loader gives a fresh default instance rather than a load from XML.
            PortConfig pc = null;
            if (xl == null)
                pc = new NetServer(false);
            else
                pc = new NetServer(xl);
            return pc;
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="bUseLoopBackIpAddress">Use 127.0.0.1 as the IP address to connect to, as opposed to asking the system to find all IP addresses and issue a new port to each of them, on multi-homed systems.</param>
        public NetServer(bool bUseLoopBackIpAddress = false)
        {
            // Without loopback the IP address keeps whatever default the base class sets.
            if (bUseLoopBackIpAddress)
                IpAddress = IPAddress.Loopback;
            // Defaults to a single connection; the load constructor uses the same fallback when
            // the value is missing.
            MaxConnections = 1;
        }
        /// <summary>
        /// Value-load constructor.
        /// </summary>
        /// <param name="xl">The XML-load interface actually pointing at this instance's configuration.</param>
        public NetServer(IXmlLoad xl)
            : base(xl)
        {
            MaxConnections = xl.Load("MaxConnections", (ushort)1);
        }
        /// <summary>
        /// Save the instance configuration for retrieval later.
        /// </summary>
        /// <param name="xs">XML-save interface that remembers the value you are supposed to save against.</param>
        public override void SetConfig(IXmlSave xs)
        {
            // Everything below, including the base values, is written under the "NetServer" child.
            xs = xs.GetChild("NetServer");
            base.SetConfig(xs);
            xs.Save("IpAddress", IpAddress.ToString());
            xs.Save("SocketId", SocketId);
            xs.Save("MaxConnections", MaxConnections);
            xs.Save("Udp", Udp);
        }
        /// <summary>
        /// For proper debugging.
        /// </summary>
        /// <returns>Fixed string.</returns>
        public override string ToString()
        {
            return "NetServer";
        }
        /// <summary>
        /// Get maximum number of concurrent connections allowed.
        /// </summary>
        /// <returns>Maximum number of concurrent connections allowed.</returns>
        public ushort GetMaxConnections()
        {
            return MaxConnections;
        }
        /// <summary>
        /// Set maximum number of concurrent connections allowed.
        /// </summary>
        /// <param name="n">Maximum number of concurrent connections allowed.</param>
        public void SetMaxConnections(ushort n)
        {
            MaxConnections = n;
        }
        /// <summary>
        /// Get the latest details from the form.
        /// </summary>
        public override bool UpdateDetails(IPortConfig pc)
        {
            // Starts from the base result; the property setters below can only raise the flag
            // further, never clear it.
            m_bChanged = base.UpdateDetails(pc);
            try
            {
                // A pc that is not an INetServer throws here and is swallowed, so only the base
                // details are taken over.
                INetServer ns = (INetServer)pc;
                SocketId = ns.GetSocketId();
                IpAddress = ns.GetIpAddress();
                Udp = ns.GetUdp();
                MaxConnections = ns.GetMaxConnections();
            }
            catch (Exception)
            {
            }
            // True when the base or any of the four values differed from before.
            return m_bChanged;
        }
        public override IConnection CreateConnection()
        {
            return new ServerStream(this);
        }
    }
}
