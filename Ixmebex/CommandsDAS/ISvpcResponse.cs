using System;

namespace Ixmebex.CommandsDAS
{
    /// <summary>
    /// Real Sensors have an interface to the Response of the Sound Velocity Profile Module
    /// </summary>
    public interface ISvpcResponse
    {
        /// <summary>
        /// Size of Sound Velocity Profile page
        /// </summary>
        int nSize { get; }

        /// <summary>
        /// Percent used in Sound Velocity Profile Buffer
        /// </summary>
        int nPercentUsed { get; }

        /// <summary>
        /// Sound Velocity Profile page number
        /// </summary>
        int nPageNum { get; }

        /// <summary>
        /// Status word for the Run
        /// </summary>
        int nRunStatus { get; }

        /// <summary>
        /// String value for the current time on the instrument
        /// </summary>
        string sCurrentTime { get; }

        /// <summary>
        /// Receovery time of current run, if required
        /// </summary>
        int nRemainingTime { get; }

        /// <summary>
        /// Pressure at the start of this run
        /// </summary>
        double dStartPressure { get; }

        /// <summary>
        /// State of the SVPC module as a value
        /// </summary>
        byte btState { get; }

        /// <summary>
        /// State of the SVPC module as a string value
        /// </summary>
        string sState { get; }

    }

}
