using System;
using System.Reflection;
using Ixmebex.HubHelper;
using Ixmebex.Helpers;

namespace Ixmebex.HubConfig
{
    /// <summary>
    /// Class to do the loading of the dynamic deciding filters.
    /// </summary>
    public class TgFilter
    {
        /// <summary>
        /// Try to load an instance of the first type in the DLL that implements the ITgFilter interface.
        /// </summary>
        /// <param name="sPath">Full path to the DLL.</param>
        /// <returns>Interface instance based upon the ITgFilter interface.</returns>
        public static ITgFilter loadFilter(string sPath)
        {
            // Loads a filter plug-in by reflection; returns null when the path is empty, no type
            // matches, or the match has no public parameterless constructor.
            Assembly myDLL = null;
            ITgFilter retValue = null;
            if (!string.IsNullOrEmpty(sPath))
            {
                // Throws for a missing or bad file; this method does not catch it.
                myDLL = Assembly.LoadFrom(sPath);
                // Load up all the types in the DLL 
                // find the first type matching the interface we are after
                Type myType = null;
                // GetTypes can throw if some types in the DLL cannot be loaded.
                Type[] allMyTypes = myDLL.GetTypes();
                Type[] foundMyInterfaces = null;
                foreach (Type t in allMyTypes)
                {
                    // Matches on the interface's short name only, so any interface called
                    // ITgFilter counts, whatever its namespace. Only the first type found is used.
                    foundMyInterfaces = t.FindInterfaces(new TypeFilter(typeFilter), "ITgFilter");
                    if (foundMyInterfaces.Length > 0)
                    {
                        myType = t;
                        break;
                    }
                }
                // If that type exists, make an instance of it.
                // Invoke the constructorinformation to create an instance
                if (myType != null)
                {
                    ConstructorInfo construct = myType.GetConstructor(Type.EmptyTypes);
                    if (construct != null)
                    {
                        object myClass = construct.Invoke(null);
                        // Gives null when the created object does not really implement this
                        // ITgFilter.
                        retValue = myClass as ITgFilter;
                    }
                }
            }
            return retValue;
        }
        protected static bool typeFilter(Type t, object criteria)
        {
            // The criteria value is the name of the interface being looked for.
            return t.Name == criteria.ToString();
        }

        public static ITgFilter loadFilter(IXmlLoad xl)
        {
            ITgFilter retValue = null;
            // With no stored path, no filter is loaded and null is returned.
            string path = xl.Load("Path", "");
            if (!string.IsNullOrEmpty(path))
            {
                retValue = loadFilter(path);
                // Initialise receives the same loader, so the filter reads its settings from
                // beside its path.
                if (retValue != null)
                    retValue.Initialise(xl);
            }
            return retValue;
        }

        protected TgFilter()
        {
        }
    }
}
