/*
 * Keeps the editable port and baud-rate lists and a default address and socket for a port
 * configuration control, and resolves an address to a host name. GetIpAddress stores the resolved
 * name in a shared field that CompareIPAddress later checks against. The change check therefore
 * uses the resolved host only after a lookup has succeeded or fallen back to the local machine
 * name. The list properties return new arrays and replace their whole contents when set.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace Ixmebex.NshApi
{
    /// <summary>
    /// Logic behind the port configuration control, holds the port and baud rate
    /// lists and the default network settings.
    /// </summary>
    public class ucPortConfigLogic
    {
        /// <summary>
        /// The constructor copies these values into each instance's baud list, and the sBaudList
        /// setter can replace them later.
        /// </summary>
        private static string[] c_sBaudRates = new string[] { "2400", "4800", "9600", "19200", "38400", "115200" };

        private List<PortAccumulator> m_sPortList = new List<PortAccumulator>();
        private List<string> m_sBaudList = new List<string>();
        /// <summary>
        /// Stays empty until GetIpAddress stores a name; while it is empty, CompareIPAddress
        /// compares against the old value instead.
        /// </summary>
        private string m_sHost = "";
        private string m_sDefaultIp = "";
        private int m_nDefaultSocket = 4000;

        public ucPortConfigLogic()
        {
            m_sBaudList.AddRange(c_sBaudRates);
        }

        public PortAccumulator[] sPortList
        {
            get { return m_sPortList.ToArray(); }
            set
            {
                // Setting null leaves the list empty rather than throwing.
                m_sPortList.Clear();
                if (value != null)
                {
                    m_sPortList.AddRange(value);
                }
            }
        }

        public string[] sBaudList
        {
            get { return m_sBaudList.ToArray(); }
            set
            {
                m_sBaudList.Clear();
                if (value != null)
                {
                    m_sBaudList.AddRange(value);
                }
            }
        }

        public string DefaultIpAddress
        {
            get { return m_sDefaultIp; }
            set { m_sDefaultIp = value; }
        }

        public int DefaultSocket
        {
            get { return m_nDefaultSocket; }
            set { m_nDefaultSocket = value; }
        }

        /// <summary>
        /// Returns true when the displayed address differs from the resolved host,
        /// or from the old value when no host has been resolved.
        /// </summary>
        public bool CompareIPAddress(string sDisplayed, string sOldValue)
        {
            // Example: once host "srv1" is stored, a displayed "srv1" gives false whatever the old
            // value is; with no host stored, a displayed "a" and an old "a" give false.
            bool bChanged = false;
            if (!string.IsNullOrEmpty(m_sHost))
            {
                if (m_sHost != sDisplayed)
                {
                    bChanged = true;
                }
            }
            else
            {
                bChanged = sDisplayed != sOldValue;
            }
            return bChanged;
        }

        /// <summary>
        /// Resolves the given address (or the default one) to a host name.
        /// </summary>
        public string GetIpAddress(string sIpAddress)
        {
            string sResult = sIpAddress;
            // A null or empty argument falls back to the default address.
            if (string.IsNullOrEmpty(sIpAddress))
            {
                sResult = m_sDefaultIp;
            }
            if (string.IsNullOrEmpty(sResult))
            {
                // With no address at all, the local machine name becomes both the result and the
                // stored host.
                m_sHost = Dns.GetHostName();
                sResult = m_sHost;
            }
            else
            {
                string sHost = null;
                try
                {
                    sHost = GetHostEntry(sResult);
                }
                catch (Exception ex)
                {
                    // A failed lookup is logged, the input address is returned unchanged, and any
                    // host stored earlier stays in place.
                    Ixmebex.Helpers.WindowsEvent.Log(ex);
                }
                if (sHost != null)
                {
                    m_sHost = sHost;
                    sResult = m_sHost;
                }
            }
            return sResult;
        }

        /// <summary>
        /// Virtual so a derived class can replace the DNS lookup; a null return is handled in
        /// GetIpAddress the same way as a failed lookup.
        /// </summary>
        protected virtual string GetHostEntry(string sHost)
        {
            string sName = null;
            IPHostEntry entry = Dns.GetHostEntry(sHost);
            if (entry != null)
            {
                sName = entry.HostName;
            }
            return sName;
        }
    }//End of class ucPortConfigLogic

}//End of namespace Ixmebex.NshApi
