/*
 * Static conversions between transceiver and sensor enums, their names and display text, plus a
 * helper that snaps an integer to the nearest entry of a sorted list.
 */
namespace Commands6G
{
    using System;
    using CommsLib6G;

    public class Helpers
    {
        /// <summary>
        /// Order matters: the string conversion helpers test these entries in this sequence.
        /// </summary>
        public static object[] s_Transceiver = new object[] { eTransceiver.eTsvrHPT, 
                                                              eTransceiver.eTsvrDunker, 
                                                              eTransceiver.eTsvrROV };

        public static object[] s_SensorTypes = new object[] { eSensor.T, eSensor.PR,
                                                              eSensor.INC, eSensor.SV, 
                                                              eSensor.HRP };

        /// <summary>
        /// Compares against each enum name; a string that matches none, or null, yields eTsvrHPT.
        /// </summary>
        public static eTransceiver CvtStringToTransceiver(string s)
        {
            eTransceiver tcvr = eTransceiver.eTsvrHPT;
            foreach (eTransceiver t in s_Transceiver)
            {
                if (t.ToString() == s)
                {
                    tcvr = t;
                    break;
                }
            }
            return tcvr;
        }

        public static eTransceiver CvtIndexToTransceiver(int n)
        { 
            // A direct cast, so n is taken as the enum's underlying numeric value.
            eTransceiver tcvr = (eTransceiver)n;
            return tcvr;
        }

        /// <summary>
        /// Any value outside the three listed returns an empty string.
        /// </summary>
        public static string TransceiverToString(eTransceiver tcvr)
        {
            string s = "";
            switch (tcvr) { 
                    case eTransceiver.eTsvrHPT:
                        s = "HPT USBL";
                        break;
                    case eTransceiver.eTsvrDunker:
                        s = "DUNKER6";
                        break;
                    case eTransceiver.eTsvrROV:
                        s = "ROVNav6";
                        break;
                }
            return s;
        }

        /// <summary>
        /// Takes the first type whose name is a prefix and returns the rest as sParams. For
        /// example, "PR12.5" gives PR and "12.5"; no match gives None and "".
        /// </summary>
        public static eSensor CvtStringToSensor(string sSens, out string sParams)
        {
            eSensor sens = eSensor.None;
            sParams = "";
            foreach (eSensor s in s_SensorTypes)
            {
                if (sSens.StartsWith(s.ToString()))
                {
                    sens = s;
                    sParams = sSens.Substring(s.ToString().Length);
                    break;
                }
            }

            return sens;
        }

        public static string CvtSensorToString(eSensor e)
        {
            string s = "Unknown"; 
            switch(e)
            {
                case eSensor.HRP:
                    s="Lodestar";
                    break;
                case eSensor.INC:
                    s = "Inclinometer";
                    break;
                case eSensor.PR:
                    s = "Pressure";
                    break;
                case eSensor.SV:
                    s = "Sound Velocity";
                    break;
                case eSensor.T:
                    s = "Temperature"; 
                    break;
            }
            return s;
        }

        /// <summary>
        /// Expects ascending values and returns the nearest one, with ties going down. With
        /// {10,20,30}, 24 gives 20, 26 gives 30 (since 5+26 &gt; 30), 25 gives 20, 3 gives 10, and
        /// 99 gives 30.
        /// </summary>
        public static int SnapToValue(int[] nValues, int nVal)
        {
            int nRet = (int)nValues.GetValue(0);

            foreach (int n in nValues)
            {
                if (nVal > n)
                {
                    nRet = n;
                }
                else if ((n - nRet) / 2 + nVal > n)
                {
                    nRet = n;
                    break;
                }
                else
                    break;
            }
            return nRet;
        }
    }
}
