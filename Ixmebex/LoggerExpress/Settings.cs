/*
 * Supplies one shared settings store, created on the first call and reused afterwards; the
 * application name and registry key path are reset on every call.
 */
using System;
using System.Windows.Forms;
using Ixmebex.DalneTo;

namespace Ixmebex.LoggerExpress
{
    public class Settings : BaseNodeStore
    {
        public static IBaseNodeStore getNodeStore()
        {
            s_sApplication = "Monitor";
            sRegKey = String.Format("Software\\Ixmebex International Ltd\\{0}\\Settings", s_sApplication);
            if (s_NodeStore == null)
            {
                s_NodeStore = new Settings();
            }
            return s_NodeStore;
        }
        public Settings() { }
    }
}
