namespace Ixmebex.Pages
{
    /// <summary>
    /// Estimates beacon interrogations per day and the yearly battery draw that results from them.
    /// </summary>
    public interface IPageAndBatteryCalculator
    {
        /// <summary>
        /// Force a recalculation of the PagesPerDay.
        /// </summary>
        void RecalcPagesPerDay();

        double AhPerYear { get; }
        double PagesPerDay { get; }
    }
}
