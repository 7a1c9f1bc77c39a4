/*
 * Kinds of connected device; eCtUnknown is 0, the default value.
 */
namespace DalneTo
{
    public enum enumConnectionType
    {
        eCtUnknown,
        eCtTransceiver,
        eCtTransponder,
        eCtIwand
    }
}
