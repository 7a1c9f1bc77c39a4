/*
 * Holds serial-line settings as strings, which come either from fixed defaults or from a `Serial`
 * XML element, and writes them back under a new `Serial` child element. Every property setter sets
 * the shared m_bChanged flag only when the new value differs, and UpdateDetails returns that flag
 * to report whether copying another configuration altered anything. The Get/Set method pairs go
 * through the same properties, so they track changes the same way. CreateConnection passes this
 * object to a SerialStream, so the connection is built from these settings.
 */
using System;

namespace HubConfig
{
    using HubComms;
    using System.Xml;
    using Ixmebex.HubHelper;

    public class SerialPortConfig : PortConfig, ISerialConfig
    {
        private String m_PortId;
        private String m_BaudRate;
        private String m_DataBits;
        private String m_StopBits;
        private String m_Parity;
        private String m_BreakDuration;

        public String PortId
        {
            get { return this.m_PortId; }
            // Strings are compared by value, so assigning "9600" over "9600" leaves m_bChanged as
            // it was. Every property setter follows this same pattern.
            set { if (this.m_PortId != value) { this.m_PortId = value; this.m_bChanged = true; } }
        }

        public String BaudRate
        {
            get { return this.m_BaudRate; }
            set { if (this.m_BaudRate != value) { this.m_BaudRate = value; this.m_bChanged = true; } }
        }

        public String DataBits
        {
            get { return this.m_DataBits; }
            set { if (this.m_DataBits != value) { this.m_DataBits = value; this.m_bChanged = true; } }
        }

        public String StopBits
        {
            get { return this.m_StopBits; }
            set { if (this.m_StopBits != value) { this.m_StopBits = value; this.m_bChanged = true; } }
        }

        public String Parity
        {
            get { return this.m_Parity; }
            set { if (this.m_Parity != value) { this.m_Parity = value; this.m_bChanged = true; } }
        }

        public String BreakDuration
        {
            get { return this.m_BreakDuration; }
            set { if (this.m_BreakDuration != value) { this.m_BreakDuration = value; this.m_bChanged = true; } }
        }

        /// <summary>
        /// Factory method for SerialPortConfig objects
        /// </summary>
        /// <param name="el">An XmlElement describing the SerialPortConfig.  If
        /// null then a default instance is created.</param>
        public static PortConfig Factory(XmlElement el = null)
        {
            PortConfig pc = null;

            // A null element gives the hard-coded defaults; otherwise the settings are read from
            // the element.
            if (el == null)
            {
                pc = new SerialPortConfig();
            }
            else
            {
                pc = new SerialPortConfig(el);
            }

            return (pc);
        }

        /// <summary>
        /// Default constructor for a SerialPortConfig object.
        /// </summary>
        public SerialPortConfig()
        {
            // These values go through the property setters, and the fields start as null, so a
            // newly built instance already has m_bChanged set to true.
            this.PortId = "COM1";
            this.BaudRate = "9600";
            this.DataBits = "8";
            this.StopBits = "1";
            this.Parity = "None";
            this.BreakDuration = "80";  // mSec
        }

        /// <summary>
        /// Construct a SerialPortConfig object from a `Serial` element
        /// within an XML file.
        /// </summary>
        public SerialPortConfig(XmlElement el) : base(el)
        {
            // Each fallback value here matches the default constructor's value. The base
            // constructor has already read the shared settings from the same element.
            this.PortId = this.GetXmlString(el, "PortId", "COM1");
            this.BaudRate = this.GetXmlString(el, "BaudRate", "9600");
            this.DataBits = this.GetXmlString(el, "DataBits", "8");
            this.StopBits = this.GetXmlString(el, "StopBits", "1");
            this.Parity = this.GetXmlString(el, "Parity", "None");
            this.BreakDuration = this.GetXmlString(el, "BreakDuration", "80");
        }

        public override void SetConfig(XmlDocument doc, XmlElement el)
        {
            XmlElement serialEl;
            serialEl = doc.CreateElement("Serial");
            el.AppendChild(serialEl);

            // The base settings are written inside serialEl, not beside it, which matches the
            // constructor passing that same element to base(el).
            base.SetConfig(doc, serialEl);

            this.SetXmlString(doc, serialEl, "PortId", this.PortId);
            this.SetXmlString(doc, serialEl, "BaudRate", this.BaudRate);
            this.SetXmlString(doc, serialEl, "DataBits", this.DataBits);
            this.SetXmlString(doc, serialEl, "StopBits", this.StopBits);
            this.SetXmlString(doc, serialEl, "Parity", this.Parity);
            this.SetXmlString(doc, serialEl, "BreakDuration", this.BreakDuration);
        }

        public override Boolean UpdateDetails(IPortConfig pc)
        {
            // The base result is stored first. After that, the property setters below can only
            // raise the flag. The method therefore returns true if the base fields or any serial
            // field changed.
            this.m_bChanged = base.UpdateDetails(pc);

            try
            {
                // A direct cast of a non-serial configuration throws, and the empty catch swallows
                // the exception, so only the base result counts. A null pc casts to null and is
                // skipped by the check below.
                SerialPortConfig s = (SerialPortConfig)pc;

                if (s != null)
                {
                    this.PortId = s.PortId;
                    this.BaudRate = s.BaudRate;
                    this.DataBits = s.DataBits;
                    this.StopBits = s.StopBits;
                    this.Parity = s.Parity;
                    this.BreakDuration = s.BreakDuration;
                }
            }
            catch (Exception) { }

            return (this.m_bChanged);
        }

        public override string ToString()
        {
            return ("Serial");
        }

        public String GetPortId() { return this.PortId; }
        public void SetPortId(String s) { this.PortId = s; }
        public String GetBaudRate() { return this.BaudRate; }
        public void SetBaudRate(String s) { this.BaudRate = s; }
        public String GetDataBits() { return this.DataBits; }
        public void SetDataBits(String s) { this.DataBits = s; }
        public String GetStopBits() { return this.StopBits; }
        public void SetStopBits(String s) { this.StopBits = s; }
        public String GetParity() { return this.Parity; }
        public void SetParity(String s) { this.Parity = s; }
        public String GetBreakDuration() { return this.BreakDuration; }
        public void SetBreakDuration(String s) { this.BreakDuration = s; }

        /// <summary>
        /// The summary is only the port identifier, for example "COM1" with the defaults.
        /// </summary>
        public override String getSummary()
        {
            return (this.m_PortId);
        }

        public override IConnection CreateConnection()
        {
            // The stream receives this instance itself, so it sees the settings as they are held
            // in this object.
            IConnection ic = new SerialStream(this);

            return (ic);
        }
    }
}
