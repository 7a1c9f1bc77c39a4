/*
 * Supplies one shared settings object whose two product checks always answer false; callers get it
 * from the static accessor because the constructor is private.
 */
namespace Ixmebex.UI
{
    internal class DefaultProductSettings : IWpfFastAddressGridProductSettings
    {
        private DefaultProductSettings()
        {
        }

        public static IWpfFastAddressGridProductSettings GetDefaultProductSettings()
        {
            return s_me;
        }

        /// <summary>
        /// Built once when the type initializes, so every call to the accessor returns this same
        /// instance.
        /// </summary>
        private static IWpfFastAddressGridProductSettings s_me = new DefaultProductSettings();

        public bool IsRanger2Pro()
        {
            return false;
        }

        public bool IsMarksman()
        {
            return false;
        }
    }

    public interface IWpfFastAddressGridProductSettings
    {
        bool IsRanger2Pro();
        bool IsMarksman();
    }
}
