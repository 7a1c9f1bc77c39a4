/*
 * Receives the progress and error text the wrapper's classes report; its body does nothing with
 * it.
 */
using System;
using Ixmebex.Helpers;

namespace Ixmebex.BthWrapper
{
    public class Helpers
    {
        public static void Report(String report)
        {
        }
    }
}
