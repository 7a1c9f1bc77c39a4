/*
 * Non-generic comparer that orders strings through StringLogicalComparer; any pair where either
 * side is not a string compares as -1.
 */
using System.Collections.Generic;
using System.Collections;


namespace ns
{
    public class NumericComparer : IComparer
    {
        // Compares two numeric strings
        public NumericComparer()
        {
        }
        public int Compare(object x, object y)
        {
            if (x is string && y is string)
                return StringLogicalComparer.Compare((string)x, (string)y);
            else
                return -1;
        }

    }
}
