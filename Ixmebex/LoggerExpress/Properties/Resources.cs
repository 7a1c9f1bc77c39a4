/*
 * Looks up images by name in the assembly's embedded resources through one static ResourceManager,
 * made when the class is first used; red casts its object to Bitmap.
 */
using System.Drawing;
using System.Resources;

namespace LoggerExpress.Properties
{
    /// <summary>
    /// The program's images, read from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager s_ResourceManager = new ResourceManager("LoggerExpress.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap red
        {
            get { return (Bitmap)s_ResourceManager.GetObject("red"); }
        }
    }
}
