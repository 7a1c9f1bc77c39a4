/*
 * Holds the process-wide IProductSettings. It starts as the default singleton until
 * SetProductSettings replaces it for every later GetProductSettings call.
 */
namespace Ixmebex.Helpers
{
    public class ProductHelper
    {
        static IProductSettings s_iProductSettings = DefaultProductSettings.GetDefaultProductSettings();

        ProductHelper()
        {
        }

        public static void SetProductSettings(IProductSettings iPS)
        {
            s_iProductSettings = iPS;
        }

        public static IProductSettings GetProductSettings()
        {
            return s_iProductSettings;
        }
    }
}
