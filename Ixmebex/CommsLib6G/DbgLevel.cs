/*
 * Defines debug verbosity levels, with five base levels from DbgNone (0) to DbgInfo3 (4), each
 * carrying an EnumString display name. The aliases that follow let many different level names
 * resolve to one of those five values.
 */
using Ixmebex.HubHelper;

namespace Ixmebex.CommsLib6G
{
    public enum DbgLevel
    {
        [EnumString("NoDebug")]
        DbgNone,
        [EnumString("Warning")]
        DbgWarning,
        [EnumString("Info1")]
        DbgInfo1,
        [EnumString("Info2")]
        DbgInfo2,
        [EnumString("Info3")]
        DbgInfo3,

        /// <summary>
        /// Every alias shares a base value, so comparisons and casts treat them as identical.
        /// Error-style names rank as DbgWarning, since there is no separate error level. With
        /// duplicate values, Enum.ToString may return any of the matching names.
        /// </summary>
        Error = DbgWarning, eError = DbgWarning, DBG_ERROR = DbgWarning, DbgLevelError = DbgWarning,
        Exception = DbgWarning, DL_COMERR = DbgWarning, Warning = DbgWarning, SHOW = DbgWarning,
        DBG_ESSENTIAL = DbgWarning, HIGH = DbgWarning, eDbgGeneral = DbgWarning,
        REPORT = DbgInfo1, DBG_VERYBRIEF = DbgInfo1, DBG_BRIEF = DbgInfo1, MED = DbgInfo1,
        eMinimum = DbgInfo1, TEST = DbgInfo1,
        Info = DbgInfo2, DBG_INFO = DbgInfo2, DL_INFO = DbgInfo2, eDbgInfo = DbgInfo2,
        DBG_NORMAL = DbgInfo2, dbgNormal = DbgInfo2, MINOR = DbgInfo2,
        Detail = DbgInfo3, DBG_DETAIL = DbgInfo3, eDbgDetail = DbgInfo3, VERBOSE = DbgInfo3,
        DBG_VERBOSE = DbgInfo3, Debug = DbgInfo3, DEBUG = DbgInfo3, DBG_DEBUG = DbgInfo3,
        DebugMsg = DbgInfo3, Diag = DbgInfo3, DIAGNOSTICS = DbgInfo3, Data = DbgInfo3, SQL = DbgInfo3
    };
}
