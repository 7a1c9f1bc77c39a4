using System;

namespace Multimedia
{
    /// <summary>
    /// Thrown when a timer could not be started.
    /// </summary>
    public class TimerStartException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimerStartException"/> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        public TimerStartException(string message)
            : base(message)
        {
        }
    }
}
