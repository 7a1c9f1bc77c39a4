/*
 * Lists the kinds of measured quantity, with None as zero.
 */
namespace Ixmebex.UIControls
{
    public enum UnitType
    {
        None        = 0,
        Distance    = 1,
        Speed       = 2,
        Temperature = 3,
        Angle       = 4,
    }
}
