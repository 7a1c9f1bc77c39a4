/*
 * Contract for a form that gathers recovered records, clears them, and reports whether to show
 * them.
 */
namespace Ixmebex.DataVisualisation
{
    using Ixmebex.DecodeData;

    internal interface IDataForm
    {
        void Add(RecoveredData r);
        void Clear();
        bool ViewData();

        string Title { get; set; }
    }
}
