/*
 * Hands out one shared Settings object as the node store, creating it only while
 * BaseNodeStore.s_NodeStore is null, after setting the static application name and registry key
 * path on each call.
 */
using System;

using DalneTo;


namespace LoggerExpress
{
    #region Settings Class

    public class Settings : BaseNodeStore
    {
        #region Node Store Management

        public static IBaseNodeStore getNodeStore()
        {
            BaseNodeStore.s_sApplication = "Monitor";
            BaseNodeStore.sRegKey = String.Format("Software\\Ixmebex International Ltd\\{0}\\Settings", BaseNodeStore.s_sApplication);

            // The name and key are reassigned on every call, so any later call returns the
            // existing store with them reset.
            if (BaseNodeStore.s_NodeStore == null)
            {
                BaseNodeStore.s_NodeStore = new Settings();
            }

            return BaseNodeStore.s_NodeStore;
        }

        #endregion

        #region Housekeeping

        public Settings()
            : base()
        {
        }

        #endregion
    }

    #endregion
}
