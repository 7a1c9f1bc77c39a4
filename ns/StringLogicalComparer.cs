namespace ns
{
    /// <summary>
    /// Compares strings the way people read them: runs of digits compare by value, so "2" sorts
    /// before "10"; other characters compare ignoring case.
    /// </summary>
    public static class StringLogicalComparer
    {
        public static int Compare(string s1, string s2)
        {
            int i1 = 0, i2 = 0;
            while (i1 < s1.Length && i2 < s2.Length)
            {
                int nResult;
                if (char.IsDigit(s1[i1]) && char.IsDigit(s2[i2]))
                {
                    int nStart1 = i1, nStart2 = i2;
                    while (i1 < s1.Length && char.IsDigit(s1[i1])) i1++;
                    while (i2 < s2.Length && char.IsDigit(s2[i2])) i2++;
                    // Dropping leading zeros lets digit count decide first, so "10" beats "9"
                    // however long the run, and "007" equals "7".
                    string sNum1 = s1.Substring(nStart1, i1 - nStart1).TrimStart('0');
                    string sNum2 = s2.Substring(nStart2, i2 - nStart2).TrimStart('0');
                    nResult = sNum1.Length != sNum2.Length ? sNum1.Length.CompareTo(sNum2.Length) : string.CompareOrdinal(sNum1, sNum2);
                }
                else
                {
                    nResult = char.ToUpperInvariant(s1[i1++]).CompareTo(char.ToUpperInvariant(s2[i2++]));
                }
                if (nResult != 0)
                    return nResult;
            }
            // Once one side is used up, the one with more characters left sorts later; "a1" and
            // "a01" end equal.
            return (s1.Length - i1).CompareTo(s2.Length - i2);
        }
    }
}
