using System.Configuration;

namespace Ixmebex.UIControls.Properties
{
    /// <summary>
    /// User settings of the controls, kept between runs.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static Settings s_Default = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return s_Default; }
        }

        /// <summary>
        /// Index of the brightness in the View menu: 0 Night, 1 Twilight, 2 Day, 3 Bright.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int ColourScheme
        {
            get { return (int)this["ColourScheme"]; }
            set { this["ColourScheme"] = value; }
        }
    }
}
