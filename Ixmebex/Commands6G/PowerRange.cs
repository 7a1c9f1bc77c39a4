using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Ixmebex.Commands6G
{
    /// <summary>
    /// Extracts the list of available navigation and Telemetry NPL/TPLs
    /// </summary>
    public class PowerRange
    {
        /// <summary>
        /// This caps the telemetry level returned by getTPL. A "DIR" token in the modem reply
        /// raises the cap to DIR_TPL.
        /// </summary>
        private const int OMNI_TPL = 190;
        private const int DIR_TPL = 196;

        private string[] saNavPower;
        private string[] saTelemPower;
        private int[] m_PowerLevels;
        private System.Collections.Generic.List<int> powerRange = new System.Collections.Generic.List<int>();
        private int limitTPL = OMNI_TPL;

        /// <summary>
        /// Constructor
        /// </summary>
        public PowerRange()
        {
            // The default list is 166, then 169 to 208 in steps of 3 (169, 172 … 208). That gives
            // 15 ascending entries.
            string sPow = "166";

            for (int i = 169; i <= 208; i += 3)
            {
                sPow += string.Format(",{0}", i);
            }

            saNavPower = sPow.Split(',');

            // A second Split gives a separate array, so changing one list never alters the other.
            saTelemPower = sPow.Split(',');
        }

        /// <summary>
        /// Gets the array of Navigation power levels.
        /// </summary>
        public string[] NavPower
        {
            get { return saNavPower; }
        }

        /// <summary>
        /// Gets the array of Telemetry power levels.
        /// </summary>
        public string[] TelemPower
        {
            get { return saTelemPower; }
        }

        /// <summary>
        /// Sets the power levels available, automatically populates
        /// both Telemetry and Navigation power levels arrays
        /// </summary>
        public int[] PowerLevels
        {
            // Assigning a value rebuilds both string arrays. Assigning null leaves them unchanged.
            set { m_PowerLevels = value; setPowerLevels(); }
        }

        /// <summary>
        /// Returns the next power level that is highest or equal to the value supplied.
        /// </summary>
        /// <param name="Val"></param>
        /// <returns>Next (highest) Power Level</returns>
        private int getHigher(decimal Val)
        {
            // The result is 0 when no power range has been populated.
            int ReturnVal = 0;
            if (powerRange.Count > 0)
            {
                ReturnVal = powerRange[0];
                for (int i = 0; i < powerRange.Count - 1; i++)
                {
                    if (powerRange[i] >= Val)
                    {
                        ReturnVal = powerRange[i];
                    }
                }
            }
            return ReturnVal;
        }

        /// <summary>
        /// Returns the next power level that is lowest or equal to the value supplied.
        /// </summary>
        /// <param name="Val"></param>
        /// <returns>Next (lowest) Power Level</returns>
        private int getLower(decimal Val)
        {
            int ReturnVal = 0;
            if (powerRange.Count > 0)
            {
                ReturnVal = powerRange[powerRange.Count - 1];
                for (int i = 0; i < powerRange.Count - 1; i++)
                {
                    if (powerRange[i] <= Val)
                    {
                        ReturnVal = powerRange[i];
                    }
                }
            }
            return ReturnVal;
        }

        /// <summary>
        /// Populates the Power Arrays from the supplied values (ints)
        /// </summary>
        public void setPowerLevels()
        {
            if (m_PowerLevels != null)
            {
                string sPower = "";
                // The input order is reversed. For example, [199,196,193] becomes "193,196,199".
                foreach (int i in Enumerable.Reverse(m_PowerLevels))
                {
                    sPower += String.Format("{0},", i);
                }
                // An empty input array leaves sPower empty, so each array becomes a single empty
                // entry.
                sPower = sPower.TrimEnd(',');
                saNavPower = sPower.Split(',');
                saTelemPower = sPower.Split(',');
            }
        }

        public int getTPL(int Index)
        {
            // An index beyond the array returns the cap. A present but non-numeric entry returns
            // 0, because TryParse writes 0 on failure. A numeric entry above the cap is clamped;
            // for example, 208 becomes 190, or 196 after "DIR".
            int TPL = limitTPL;
            if (saTelemPower.Length > Index && Int32.TryParse(saTelemPower[Index], out TPL) == true)
            {
                if (TPL > limitTPL)
                {
                    TPL = limitTPL;
                }
            }

            return TPL;
        }

        /// <summary>
        /// Takes in the string from the modem and creates a list of power levels
        /// for use with the Navigation and Telemetry Power.
        /// </summary>
        /// <param name="sParams">List of power levels in array form</param>
        public void PopulatePower(string sParams)
        {
            //Process Power from Modem.
            //Get Max Power
            powerRange.Clear();
            // The cap is reset on every call so that "DIR" from an earlier reply does not persist.
            limitTPL = OMNI_TPL;

            int nVal;
            // The reply is ';'-separated, e.g. "199;196;193;DIR". Tokens that are neither integers
            // nor exactly "DIR" are ignored.
            foreach (string sVal in sParams.Split(';'))
            {
                if (Int32.TryParse(sVal, out nVal) == true)
                {
                    powerRange.Add(nVal);
                }
                else if (sVal == "DIR")
                {
                    limitTPL = DIR_TPL;
                }
            }

            //Legacy transponder support
            if (powerRange.Count == 0)
            {
                // This handles replies that give a range such as "169-208" or "78-30", and only the first
                // match is used. Stepping by 3 can stop short of End; for example, "169-176"
                // yields 169, 172 and 175. The list is reversed to descending, and setPowerLevels
                // reverses it again, so the arrays end up ascending.
                Regex oReg = new Regex(@"(?<Start>[0-9]+)-(?<End>[0-9]+)");
                if (oReg.IsMatch(sParams))
                {
                    Match oMatch = oReg.Matches(sParams)[0];
                    Group start = oMatch.Groups["Start"];
                    Group end = oMatch.Groups["End"];

                    if (start != null && end != null)
                    {
                        int nStart;
                        int nEnd;

                        if (Int32.TryParse(start.Value, out nStart) == true && Int32.TryParse(end.Value, out nEnd) == true)
                        {
                            for (int i = nStart; i <= nEnd; i += 3)
                            {
                                powerRange.Add(i);
                            }

                            powerRange.Reverse();

                            // A descending range such as "78-30" is stepped down from its start.
                            for (int i = nStart; i >= nEnd && nStart > nEnd; i -= 3)
                            {
                                powerRange.Add(i);
                            }
                        }
                    }
                }
            }

            // If nothing was parsed, the setter leaves both arrays holding one empty entry.
            PowerLevels = powerRange.ToArray();
        }

        /// <summary>
        /// Converts a Navigation Power setting 
        /// to an index.
        /// </summary>
        /// <param name="sVal">value in array</param>
        /// <returns>index (default 0)</returns>
        public int convertNPLtoIndex(string sVal)
        {
            // An unmatched value returns 0, the same index as the first entry. The comparison is
            // exact, so "190 " does not match "190".
            int nRet = 0;
            for (int i = 0; i < this.saNavPower.Length; i++)
            {
                if (sVal == this.saNavPower[i])
                {
                    nRet = i;
                    break;
                }
            }
            return nRet;
        }

        /// <summary>
        /// Converts a Telemetry power setting 
        /// to an index.
        /// </summary>
        /// <param name="sVal">value in array</param>
        /// <returns>index (default 0)</returns>
        public int convertTPLtoIndex(string sVal)
        {
            // This behaves like convertNPLtoIndex but searches the telemetry array, which can
            // differ only if one array was replaced.
            int nRet = 0;
            for (int i = 0; i < this.saTelemPower.Length; i++)
            {
                if (sVal == this.saTelemPower[i])
                {
                    nRet = i;
                    break;
                }
            }
            return nRet;
        }
    }
}
