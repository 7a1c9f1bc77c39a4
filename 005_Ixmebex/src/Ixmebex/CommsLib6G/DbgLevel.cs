using Ixmebex.HubHelper;

namespace Ixmebex.CommsLib6G
{
    /// <summary>
    /// Ordered from no output to most detailed.
    /// </summary>
    public enum DbgLevel
    {
        /// <summary>
        /// EnumString gives the display name for each level.
        /// </summary>
        [EnumString("NoDebug")]
        DbgNone,
        [EnumString("Warning")]
        DbgWarning,
        [EnumString("Info1")]
        DbgInfo1,
        [EnumString("Info2")]
        DbgInfo2,
        [EnumString("Info3")]
        DbgInfo3
    };
}
