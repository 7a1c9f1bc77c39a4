/*
 * Declares a named-setting lookup with a default value, plus a settable job name.
 */
namespace Ixmebex.Helpers
{
    public interface IProductSettings
    {
        string GetSettingsData(string sName, string sProperty, string sDefaultValue);
        string JobName { get; set; }
    }

}
