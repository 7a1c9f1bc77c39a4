/*
 * Contract for a per-sensor data window: buffer records, clear them, hold a title, and display.
 */
using DalneTo;
using Ixmebex;

namespace DataVisualisation
{
    interface IDataForm
    {
        bool ViewData();
        void Clear();
        string Title { get; set; }
        void Add(RecoveredData r);

    }
}
