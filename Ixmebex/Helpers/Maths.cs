using System;

namespace Ixmebex.Helpers
{
    /// <summary>
    /// A simple class, designed to hole various Math functions that aren't currently in .net or we may need somewhere else.
    /// </summary>
    class Maths
    {
        public static double fmod(double x, double y)
        {
            if (y == 0)
            {
                return double.NaN;
            }

            // The result takes the sign of x: fmod(-7, 3) = -7 - 3 * (-2) = -1.
            return x - y * Math.Truncate(x / y);
        }
    }
}
