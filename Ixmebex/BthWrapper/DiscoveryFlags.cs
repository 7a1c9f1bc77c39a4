/*
 * Bit values that are combined to choose which kinds of device a discovery asks for.
 */
using System;

namespace Ixmebex.BthWrapper
{
    [Flags]
    public enum DiscoveryFlags : int
    {
        authenticated = 1,
        remembered = 2,
        unknown = 4,
        discoverableOnly = 8,
    }
}
