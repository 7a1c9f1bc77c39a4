using System;

namespace Ixmebex.Pages
{
    /// <summary>
    /// Minimum distance in metres at which a neighbour's reply, sent at navigation power NPL (dB re
    /// 1 uPa at 1 m), no longer saturates a receiver at gain LG (dB). The level falls by spherical
    /// spreading, 20 log10(r), and the receiver saturates at c_nSaturationLevel less its gain.
    /// </summary>
    public static class SaturationTable
    {
        private const int c_nSaturationLevel = 160;
        /// <summary>
        /// Distance for each dB by which the source exceeds the saturation level, 0 to 120 dB.
        /// </summary>
        private static int[] s_naDistance;

        public static void Init()
        {
            if (s_naDistance == null)
            {
                s_naDistance = new int[121];
                for (int nExcess = 0; nExcess < s_naDistance.Length; nExcess++)
                {
                    s_naDistance[nExcess] = (int)Math.Ceiling(Math.Pow(10.0, nExcess / 20.0));
                }
            }
        }

        /// <summary>
        /// 0 when the reply cannot saturate the receiver at any distance.
        /// </summary>
        public static int findSaturation(int nNPL, int nLG)
        {
            int nExcess = nNPL + nLG - c_nSaturationLevel;
            return nExcess <= 0 ? 0 : s_naDistance[Math.Min(nExcess, s_naDistance.Length - 1)];
        }
    }
}
