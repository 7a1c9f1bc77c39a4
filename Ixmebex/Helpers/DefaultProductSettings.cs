/*
 * A fallback IProductSettings singleton that answers every settings lookup with the caller's own
 * default value, and keeps a job name that starts as "Default" and can be changed.
 */
namespace Ixmebex.Helpers
{
    public class DefaultProductSettings : IProductSettings
    {
        protected DefaultProductSettings()
        {
        }

        public static IProductSettings GetDefaultProductSettings()
        {
            return s_me;
        }

        #region IProductSettings Members

        public string GetSettingsData(string sName, string sProperty, string sDefaultValue)
        {
            return sDefaultValue;
        }

        #endregion

        /// <summary>
        /// Created once when the type initialises, so every call to GetDefaultProductSettings
        /// returns this same instance.
        /// </summary>
        private static IProductSettings s_me = new DefaultProductSettings();

        protected string m_sJobName = "Default";
        public string JobName
        {
            get { return m_sJobName; }
            set { m_sJobName = value; }
        }

    }
}
