using System;
using System.Reflection;
using System.Xml;

using Ixmebex.HubHelper;

namespace HubConfig
{
    /// <summary>
    /// Class for loading and initialising .DLL filter instances.
    /// </summary>
    public class TgFilter : XmlHelper
    {
        /// <summary>
        /// Returns the filter from the first type in the library that has an interface named
        /// `ITgFilter` and a public parameterless constructor, or null if the path is empty or no
        /// such type exists. Load failures are not caught.
        /// </summary>
        public static ITgFilter loadFilter(String sPath)
        {
            Assembly dllAssy = null;
            ITgFilter f = null;

            if (!String.IsNullOrEmpty(sPath))
            {
                //Load the .DLL
                dllAssy = Assembly.LoadFrom(sPath);

                //Search for a type that supports ITgFilter interface
                Type tg = null;
                Type[] exportedTypes = dllAssy.GetTypes();
                Type[] Interfaces = null;
                foreach (Type t in exportedTypes)
                {
                    // Matches on the plain interface name, so an `ITgFilter` from any namespace
                    // qualifies.
                    Interfaces = t.FindInterfaces(new TypeFilter(typeFilter), "ITgFilter");
                    if (Interfaces.Length > 0)
                    {
                        tg = t;
                        // Only the first matching type is used; if that type has no parameterless
                        // constructor, later types are not tried.
                        break;
                    }
                }

                //Create an instance of the ITgFilter class
                if (tg != null)
                {
                    ConstructorInfo tgConstructor = tg.GetConstructor(Type.EmptyTypes);
                    if (tgConstructor != null)
                    {
                        object tgObject = tgConstructor.Invoke(null);
                        // If the instance does not cast to this `ITgFilter`, the result stays
                        // null.
                        f = (ITgFilter)(tgObject as ITgFilter);
                    }
                }
            }

            return (f);
        }

        protected static bool typeFilter(Type t, object criteria)
        {
            return (t.Name == criteria.ToString());
        }

        /// <summary>
        /// Reads the library path from the `Path` child element and passes the whole element to the
        /// loaded filter for its own settings. A missing or empty path gives null.
        /// </summary>
        public static ITgFilter loadFilter(XmlNode xNode)
        {
            ITgFilter f = null;
            XmlElement xe = xNode as System.Xml.XmlElement;
            // Instance needed only to reach the inherited XML read helpers.
            TgFilter xmlHelp = new TgFilter();

            //get path of the .dll
            String sPath = xmlHelp.GetXmlString(xe, "Path", "");
            if (!String.IsNullOrEmpty(sPath))
            {
                f = TgFilter.loadFilter(sPath);
                if (f != null)
                    f.Initialise(xe);
            }

            return (f);
        }

        /// <summary>
        /// Protected so that only the static loaders create instances.
        /// </summary>
        protected TgFilter() { }

        //
        // Not applicable to this class, but have to provide this method
        // because it's abstract in the base, XmlHelper class.
        public override void SetConfig(XmlDocument doc, XmlElement cEl)
        {
            throw new NotSupportedException();
        }
    }
}
