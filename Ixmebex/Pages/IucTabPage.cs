/*
 * Contract for a tab page whose displayed content can be refreshed on demand.
 */
namespace Ixmebex.Pages
{
    public interface IucTabPage
    {
        void RefreshPage();
    }
}
