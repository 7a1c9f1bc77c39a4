/*
 * Numbers fourteen counter categories 0 to 13 without gaps; each failed category directly follows
 * its matching total, as 6 after 5 and 8 after 7.
 */
using System.ComponentModel;

namespace Ixmebex.UsageCounters
{
    /// <summary>
    /// Category types
    /// </summary>
    public enum Category
    {
        Unknown = 0,

        Event = 1,


        TransceiverReset = 2,

        LostConnections = 3,

        ReConnections = 4,


        AcousticRanges = 5,

        AcousticRangesFailed = 6,

        TelemetryCommands = 7,

        TelemetryCommandsFailed = 8,
        

        UntrappedExceptions = 9,


        UserStartup = 10,

        UserShutdown = 11,

        TotalRunTimeMinutes  = 12,
        
        TotalTrackingTimeMinutes = 13,                
    }
}
