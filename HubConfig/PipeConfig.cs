using System;
using System.Xml;
using System.IO;

using Ixmebex.HubHelper;

namespace HubConfig
{
    /// <summary>
    /// Settings for one pipe, read from and written to a `Pipe` XML element, each instance tagged
    /// with a per-process unique id.
    /// </summary>
    public class PipeConfig : XmlHelper
    {
        /// <summary>
        /// Next id to hand out. Shared by all instances and raised past any id loaded from XML, so
        /// new pipes never reuse a loaded id.
        /// </summary>
        static ushort s_Uid = 1;

        /// <summary>
        /// Name of the Pipe.
        /// </summary>
        public String Name;

        /// <summary>
        /// TCP port on which to listen for client connections
        /// </summary>
        public UInt16 InPort;

        /// <summary>
        /// TCP port on which to listen for client connections
        /// </summary>
        public UInt16 OutPort;

        /// <summary>
        /// Controls 'UId#' telegram filtering.
        /// </summary>
        public TelegramUid Filter;

        /// <summary>
        /// If True, the Pipe is enabled.
        /// </summary>
        public Boolean bEnabled;

        /// <summary>
        /// If True, Add a (milli-second resolution) timestamp to the Pipe output.
        /// </summary>
        public Boolean bAddTimestamp;

        /// <summary>
        /// unique identifier for this class
        /// </summary>
        public UInt16 m_Uid;

        public PipeConfig()
        {
            // Post-increment: the first default pipe gets id 1 and the counter moves to 2.
            this.m_Uid = s_Uid++;
            this.InPort = 0;
            this.OutPort = 0;
            this.Filter = TelegramUid.Filter_None();
            this.bEnabled = false;
        }

        /// <summary>
        /// Construct a Pipe instance from the contents of
        /// a `Pipe` element within an XML file.
        /// </summary>
        public PipeConfig(XmlElement el)
        {
            // first because of s_Uid counter
            this.m_Uid = Convert.ToUInt16(this.GetXmlString(el, "UID", s_Uid.ToString())); if (this.m_Uid >= s_Uid) s_Uid = (UInt16)(this.m_Uid + 1);
            // The default name uses the id just assigned, so the UID must be read before this
            // line.
            this.Name = this.GetXmlString(el, "Name", "Pipe " + this.m_Uid.ToString());
            // The default is an empty string, so a missing or empty port element makes the
            // conversion throw rather than yield zero.
            this.InPort = Convert.ToUInt16(this.GetXmlString(el, "InPort", ""));
            this.OutPort = Convert.ToUInt16(this.GetXmlString(el, "OutPort", ""));
            this.Filter = new TelegramUid(el);
            // A pipe read from XML is enabled when the element is absent, while a newly
            // constructed pipe starts disabled.
            this.bEnabled = Convert.ToBoolean(this.GetXmlString(el, "Enabled", true.ToString()));
            this.bAddTimestamp = Convert.ToBoolean(this.GetXmlString(el, "AddTimestamp", false.ToString()));
        }

        /// <summary>
        /// export this set of parameters as XML
        /// </summary>
        /// <param name="doc">The parent XmlDocument instance.</param>
        /// <param name="el">The parent XmlElement instance.</param>
        public override void SetConfig(XmlDocument doc, XmlElement el)
        {
            XmlElement pEl;

            pEl = doc.CreateElement("Pipe");
            el.AppendChild(pEl);

            // Written first so that reading the element back restores the id before the name
            // default and the counter update need it.
            this.SetXmlString(doc, pEl, "UID", this.m_Uid.ToString());
            this.SetXmlString(doc, pEl, "Name", this.Name);
            this.SetXmlString(doc, pEl, "InPort", this.InPort.ToString());
            this.SetXmlString(doc, pEl, "OutPort", this.OutPort.ToString());
            this.Filter.SetConfig(doc, pEl);
            this.SetXmlString(doc, pEl, "Enabled", this.bEnabled.ToString());
            this.SetXmlString(doc, pEl, "AddTimestamp", this.bAddTimestamp.ToString());
        }

        /// <summary>
        /// Writes this pipe alone, wrapped in a `PipeConfiguration` root, to the given stream.
        /// </summary>
        public void CvtCfgToStream(ref Stream s)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement el = doc.CreateElement("PipeConfiguration");
            doc.AppendChild(el);
            SetConfig(doc, el);
            doc.Save(s);
        }
    }
}
