/*
 * Wraps one XmlElement for writing (IXmlSave) or reading (IXmlLoad) named values, child elements,
 * text and comments. Writers come from XmlSaveRoot, XmlSave or GetChild, which create the element
 * and append it to its parent at once, so elements appear in the order they are requested. Writers
 * keep the document so they can create nodes, while readers from XmlLoad hold only the element.
 * Scalar values pass through XMLHelper.SaveAttribute and LoadAttribute, with Int16 and byte
 * widened to int and UInt16 on the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Ixmebex.Helpers
{
    public interface IXmlLoad
    {
        string[] GetComments();
        bool TryGetChild(string sName, out IXmlLoad xl);
        IXmlLoad[] GetArray(string sName);
        bool Contains(string sName);
        string Load(string sName, string defaultVal);
        UInt16 Load(string sName, UInt16 defaultVal);
        UInt32 Load(string sName, UInt32 defaultVal);
        Int16 Load(string sName, Int16 defaultVal);
        Int32 Load(string sName, Int32 defaultVal);
        bool Load(string sName, bool defaultVal);
        byte Load(string sName, byte defaultVal);
        double Load(string sName, double defaultVal);
        Int64 Load(string sName, Int64 defaultVal);
        DateTime Load(string sName, DateTime defaultVal);
        string GetValue();

    };

    public interface IXmlSave
    {
        IXmlSave GetChild(string sChildName);
        string ToString();
        void SetValue(string sVal);
        void SetComments(string[] saVal);
        void Save(string sName, string Val);
        void Save(string sName, UInt16 Val);
        void Save(string sName, UInt32 Val);
        void Save(string sName, Int16 Val);
        void Save(string sName, Int32 Val);
        void Save(string sName, bool Val);
        void Save(string sName, byte Val);
        void Save(string sName, double Val);
        void Save(string sName, Int64 Val);
        void Save(string sName, DateTime Val);
        void SaveIfNotNull(string sName, string Val);
    };

    public class XmlSupport : IXmlLoad, IXmlSave
    {
        /// <summary>
        /// Null for objects built by XmlLoad, which are handed out only as IXmlLoad.
        /// </summary>
        XmlDocument m_Doc;
        XmlElement m_El;
        private XmlSupport(XmlDocument doc, XmlElement xEl)
        {
            m_Doc = doc;
            m_El = xEl;
        }
        private XmlSupport(XmlElement xEl)
        {
            m_El = xEl;
        }

        public static IXmlLoad XmlLoad(XmlElement xEl)
        {
            return new XmlSupport(xEl);
        }

        public static IXmlSave XmlSave(XmlDocument xDoc, XmlElement xParent, string sName)
        {
            XmlElement xEl = xDoc.CreateElement(sName);
            xParent.AppendChild(xEl);
            return new XmlSupport(xDoc, xEl);
        }

        /// <summary>
        /// XmlDocument accepts a single document element, so a second call on the same document
        /// throws.
        /// </summary>
        public static IXmlSave XmlSaveRoot(XmlDocument xDoc, string sName)
        {
            XmlElement xEl = xDoc.CreateElement(sName);
            xDoc.AppendChild(xEl);
            return new XmlSupport(xDoc, xEl);
        }

        /// <summary>
        /// Explicit implementation: through an IXmlSave reference, ToString gives the whole
        /// document's XML. Through an XmlSupport reference, the override at the end gives only the
        /// element name.
        /// </summary>
        string IXmlSave.ToString()
        {
            return m_Doc.OuterXml;
        }

        /// <summary>
        /// Creates and appends a new child on each call, so repeating a name makes sibling elements
        /// that GetArray can read back.
        /// </summary>
        public IXmlSave GetChild(string sChildName)
        {
            return XmlSave(m_Doc, m_El, sChildName);
        }

        /// <summary>
        /// Each string becomes its own comment node, appended after existing children in array
        /// order; a null array throws.
        /// </summary>
        void IXmlSave.SetComments(string[] saVal)
        {
            XmlComment xm = null;

            foreach (string sVal in saVal)
            {
                xm = m_Doc.CreateComment(sVal);
                m_El.AppendChild(xm);
            }
        }
        /// <summary>
        /// Setting InnerText replaces all child nodes, so comments and child elements added earlier
        /// are removed.
        /// </summary>
        void IXmlSave.SetValue(string sVal)
        {
            m_El.InnerText =sVal;
        }

        void IXmlSave.Save(string sName, string val)
        {
            XMLHelper.SaveAttribute(ref m_Doc, ref m_El, sName, val);
        }

        void IXmlSave.Save(string sName, UInt16 val)
        {
            XMLHelper.SaveAttribute(ref m_Doc, ref m_El, sName, val);
        }

        void IXmlSave.Save(string sName, UInt32 val)
        {
            XMLHelper.SaveAttribute(ref m_Doc, ref m_El, sName, val);
        }

        void IXmlSave.Save(string sName, Int16 val)
        {
            // Widened to int; Load(string, Int16) reads it back the same way.
            XMLHelper.SaveAttribute(ref m_Doc, ref m_El, sName, (int)val);
        }

        void IXmlSave.Save(string sName, Int32 val)
        {
            XMLHelper.SaveAttribute(ref m_Doc, ref m_El, sName, val);
        }

        void IXmlSave.Save(string sName, bool val)
        {
            XMLHelper.SaveAttribute(ref m_Doc, ref m_El, sName, val);
        }

        void IXmlSave.Save(string sName, byte val)
        {
            // Stored as UInt16; Load(string, byte) narrows it back with an unchecked cast, so a
            // UInt16 result of 300 would come back as 44.
            XMLHelper.SaveAttribute(ref m_Doc, ref m_El, sName, (UInt16)val);
        }

        void IXmlSave.Save(string sName, double val)
        {
            XMLHelper.SaveAttribute(ref m_Doc, ref m_El, sName, val);
        }

        void IXmlSave.Save(string sName, long val)
        {
            XMLHelper.SaveAttribute(ref m_Doc, ref m_El, sName, val);
        }

        void IXmlSave.Save(string sName, DateTime val)
        {
            XMLHelper.SaveAttribute(ref m_Doc, ref m_El, sName, val);
        }

        void IXmlSave.SaveIfNotNull(string sName, string val)
        {
            // Empty strings are skipped as well as null.
            if (!String.IsNullOrEmpty(val))
            {
                XMLHelper.SaveAttribute(ref m_Doc, ref m_El, sName, val);
            }
        }

        /// <summary>
        /// Returns comment text from direct children only, in document order, which round-trips
        /// what SetComments wrote.
        /// </summary>
        public string[] GetComments()
        {
            List<string> ls = new List<string>();
            foreach (XmlNode xN in m_El.ChildNodes)
            {
                if (xN is XmlComment)
                {
                    ls.Add(xN.Value);
                }
            }
            return ls.ToArray();
        }

        /// <summary>
        /// Compares the Name of every direct child node; text and comment nodes are named "#text"
        /// and "#comment", so in practice this tests for a child element.
        /// </summary>
        public bool Contains(string sName)
        {
            bool bContained = false;
            foreach (XmlNode xN in m_El.ChildNodes)
            {
                if (xN.Name == sName)
                {
                    bContained = true;
                    break;
                }
            }

            return bContained;
        }

        /// <summary>
        /// Only the first matching child element is returned; xl stays null when none matches.
        /// </summary>
        public bool TryGetChild(string sName, out IXmlLoad xl)
        {
            xl = null;
            foreach(XmlNode xN in m_El.ChildNodes)
            {
                if((xN is XmlElement) && (xN.Name == sName))
                {
                    xl = XmlLoad(xN as XmlElement);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// All matching direct child elements in document order, or an empty array when none match.
        /// </summary>
        public IXmlLoad[] GetArray(string sName)
        {
            List<IXmlLoad> le = new List<IXmlLoad>();
            foreach (XmlNode xN in m_El.ChildNodes)
            {
                if ((xN is XmlElement) && (xN.Name == sName))
                {
                    le.Add(XmlLoad(xN as XmlElement));
                }
            }
            return le.ToArray();
        }

        /// <summary>
        /// InnerText joins the text of all descendant nodes, not just this element's own text.
        /// </summary>
        public string GetValue()
        {
            return m_El.InnerText;
        }

        public string Load(string sName, string vDefault)
        {
            return XMLHelper.LoadAttribute(m_El, sName, vDefault);
        }

        public UInt16 Load(string sName, UInt16 vDefault)
        {
            return XMLHelper.LoadAttribute(m_El, sName, vDefault);
        }

        public UInt32 Load(string sName, UInt32 vDefault)
        {
            return XMLHelper.LoadAttribute(m_El, sName, vDefault);
        }

        public Int16 Load(string sName, Int16 vDefault)
        {
            // Read as int and cast back, mirroring the widening done when saving.
            return (Int16)XMLHelper.LoadAttribute(m_El, sName, (int)vDefault);
        }

        public Int32 Load(string sName, Int32 vDefault)
        {
            return XMLHelper.LoadAttribute(m_El, sName, vDefault);
        }

        public bool Load(string sName, bool vDefault)
        {
            return XMLHelper.LoadAttribute(m_El, sName, vDefault);
        }

        public byte Load(string sName, byte vDefault)
        {
            return (byte)XMLHelper.LoadAttribute(m_El, sName, (UInt16)vDefault);
        }

        public double Load(string sName, double vDefault)
        {
            return XMLHelper.LoadAttribute(m_El, sName, vDefault);
        }

        public Int64 Load(string sName, Int64 vDefault)
        {
            return XMLHelper.LoadAttribute(m_El, sName, vDefault);
        }
        public DateTime Load(string sName, DateTime vDefault)
        {
            return XMLHelper.LoadAttribute(m_El, sName, vDefault);
        }
        public override string ToString()
        {
            return m_El.Name;
        }
    }
}
