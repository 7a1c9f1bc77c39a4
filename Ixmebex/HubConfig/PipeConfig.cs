using System;
using System.IO;
using System.Xml;
using Ixmebex.HubHelper;

namespace Ixmebex.HubConfig
{
    /// <summary>
    /// A pipe is a virtual serial port. 
    /// It takes messages from one port and transfers it to another, with an optional filter.
    /// Pipe instances are held in a Pipes instance.
    /// </summary>
    public class PipeConfig : XmlHelper
    {
        /// <summary>
        /// Unique number to assign to the next pipe created, if not assigned a UID at the time of configuration loaded.
        /// </summary>
        private static ushort s_Uid = 1;
        /// <summary>
        /// Display name.
        /// </summary>
        public string Name;
        /// <summary>
        /// Incoming port number.
        /// </summary>
        public ushort InPort;
        /// <summary>
        /// Outgoing port number.
        /// </summary>
        public ushort OutPort;
        /// <summary>
        /// Message filter.
        /// </summary>
        public TelegramUid Filter;
        /// <summary>
        /// Is this pipe supposed to be operational?
        /// This can be toggled off if the ports are not till ready
        /// to be used. This is used as a double-check before starting
        /// ports.
        /// </summary>
        public bool bEnabled;
        /// <summary>
        /// Configuration option to add timestamp to outgoing port.
        /// </summary>
        public bool bAddTimestamp;
        /// <summary>
        /// This port's unique id, useful for recalling 
        /// pipes after they have been persisted.
        /// </summary>
        public ushort m_Uid;
        /// <summary>
        /// Constructor for a blank object.
        /// </summary>
        public PipeConfig()
        {
            // Each blank pipe takes the next number, so UIDs stay unique within this run.
            m_Uid = s_Uid++;
            InPort = 0;
            OutPort = 0;
            Filter = TelegramUid.Filter_None();
            bEnabled = false;
        }
        /// <summary>
        /// Constructor that gets its config from inside an XML element.
        /// </summary>
        /// <param name="el"></param>
        public PipeConfig(XmlElement el)
        {
            // A missing UID takes the next free number; a stored one raises the counter past it,
            // so later new pipes never reuse a loaded UID. For example, loading UID 7 when the
            // counter is 3 sets the counter to 8.
            m_Uid = System.Convert.ToUInt16(GetXmlString(el, "UID", s_Uid.ToString()));
            // A stored UID of 65535 wraps the counter to 0 when cast.
            if (m_Uid >= s_Uid)
                s_Uid = (ushort)(m_Uid+1);
            Name = GetXmlString(el, "Name", string.Format("Pipe {0}", m_Uid));
            // An empty default makes Convert.ToUInt16 throw, so InPort and OutPort must be present
            // in the element.
            InPort = System.Convert.ToUInt16(GetXmlString(el, "InPort", ""));
            OutPort = System.Convert.ToUInt16(GetXmlString(el, "OutPort", ""));
            Filter = new TelegramUid(el);
            // Pipes from older files without this value come up enabled, unlike the blank
            // constructor.
            bEnabled = System.Convert.ToBoolean(GetXmlString(el, "Enabled", "True"));
            bAddTimestamp = System.Convert.ToBoolean(GetXmlString(el, "AddTimestamp", "False"));
        }
        /// <summary>
        /// Creates the port configuration that was stored previously.
        /// </summary>
        /// <param name="doc">Document the configuration is written to.</param>
        /// <param name="el">Parent element that receives the pipe element.</param>
        public override void SetConfig(XmlDocument doc, XmlElement el)
        {
            // Make the header element.
            XmlElement port = doc.CreateElement("Pipe");
            // The pipe becomes a child of el, so several pipes can share one parent.
            el.AppendChild(port);
            SetXmlString(doc, port, "UID", m_Uid.ToString());
            SetXmlString(doc, port, "Name", Name);
            SetXmlString(doc, port, "InPort", InPort.ToString());
            SetXmlString(doc, port, "OutPort", OutPort.ToString());
            Filter.SetConfig(doc, port);
            SetXmlString(doc, port, "Enabled", bEnabled.ToString());
            SetXmlString(doc, port, "AddTimestamp", bAddTimestamp.ToString());
        }
        /// <summary>
        /// Export our configuration as a stream.
        /// Makes a copy of the configuration in memory as a stream.
        /// </summary>
        /// <param name="s">the output stream handle.</param>
        public void CvtCfgToStream(ref System.IO.Stream s)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Wraps this single pipe in its own root so the stream holds a complete XML document.
            XmlElement root = xmlDoc.CreateElement("PipeConfiguration");
            xmlDoc.AppendChild(root);
            // get each port to put its own config in.
            SetConfig(xmlDoc, root);
            // Writes at the stream's current position; the stream stays open for the caller.
            xmlDoc.Save(s);
        }
    }
}
