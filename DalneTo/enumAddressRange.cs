/*
 * Names three address range variants; eWBV1 is the default value 0.
 */
namespace DalneTo
{
    public enum enumAddressRange
    {
        eWBV1,
        eWBV2,
        eWBV2p
    }
}
