/*
 * Reads the pages' bitmaps by name from this assembly's resources through one shared
 * ResourceManager.
 */
using System.Drawing;
using System.Resources;

namespace Ixmebex.Pages.Properties
{
    /// <summary>
    /// The pages' images, read from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager s_ResourceManager = new ResourceManager("Ixmebex.Pages.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap icOK
        {
            get { return (Bitmap)s_ResourceManager.GetObject("icOK"); }
        }
    }
}
