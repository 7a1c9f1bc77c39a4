using System.Threading;

namespace Ixmebex.Helpers
{
    /// <summary>
    /// Implemented by a subscriber (a form) whose handlers must run on the firing thread, never on a new one.
    /// </summary>
    public interface IForceSynchronizeInvoke
    {
    }

    public static class SimpleThread
    {
        /// <summary>
        /// Starts a new thread running start with the given argument.
        /// </summary>
        public static Thread Start(ParameterizedThreadStart start, object oArgument, bool bBackground, string sName)
        {
            Thread thread = new Thread(start);
            thread.IsBackground = bBackground;
            thread.Name = sName;
            thread.Start(oArgument);
            return thread;
        }
    }
}
