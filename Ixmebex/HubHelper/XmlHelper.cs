using System.Xml;
using Ixmebex.Helpers;

namespace Ixmebex.HubHelper
{
    /// <summary>
    /// Base for classes that save themselves into an XML document; values are attributes.
    /// </summary>
    public abstract class XmlHelper
    {
        public abstract void SetConfig(XmlDocument doc, XmlElement el);

        protected static string GetXmlString(XmlElement el, string sName, string sDefault)
        {
            return XMLHelper.LoadAttribute(el, sName, sDefault, false);
        }

        protected static void SetXmlString(XmlDocument doc, XmlElement el, string sName, string sValue)
        {
            XMLHelper.SaveAttribute(ref doc, ref el, sName, sValue);
        }
    }
}
