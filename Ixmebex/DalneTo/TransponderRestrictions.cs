/*
 * Holds the limits a transponder must meet for a job: minimum DAS and firmware version strings,
 * functionality requirements and sensor requirements. LoadConfig and SetConfig read and write them
 * under a TransponderRestrictions element and hand the two requirement lists to
 * FunctionalityRequirements and SensorRequirements. TestRequirements runs the functionality check
 * first and then the sensor check. CheckVersions compares reported versions with the stored
 * minimums part by part.
 */
using System;
using System.Collections.Generic;
using Ixmebex.Helpers;
using System.Linq;
using System.Text;
using Ixmebex.AssetConversion;

namespace Ixmebex.DalneTo
{
    public class TransponderRestrictions
    {
        /*****************************************************************************
         * Config                                                                    *
         * <TransponderRestrictions>                                                 *
         *  <DasVersion>3.2</DasVersion>                                             *
         *  <FirmwareVersion>3.2</FirmwareVersion>                                   *
         *  <Restriction>                                                            *
         *      <Report>Depth Rating Exceeded</Report>                               *
         *      <Function>Depth</Function>                                          *
         *      <Compare>GreaterThan</Compare>                                       *
         *      <Value>1000</Value>                                                  *
         *  </Restriction>                                                           *
         * </TransponderRestrictions>                                                *
         *****************************************************************************/

        protected const string c_Element = "TransponderRestrictions";
        /// <summary>
        /// Static, so all instances share one functionality comment list, whereas each instance has
        /// its own sensor comments.
        /// </summary>
        static protected List<string> m_lsFunctionalityComments = new List<string>();
        protected List<SensorRequirements> m_lsSensorRequirements = new List<SensorRequirements>();
        protected List<string> m_lsSensorComments = new List<string>();
        protected List<FunctionalityRequirements> m_lsFunctionalityRequirements = new List<FunctionalityRequirements>();

        private string m_sDasVersion = "";
        private string m_sFirmwareVersion = "";

        public TransponderRestrictions()
        {
        }

        public TransponderRestrictions(IXmlLoad xl)
        {
            LoadConfig(xl);
        }

        public void SetConfig(IXmlSave xs)
        {
            // Both version elements are written even when empty; an empty value reloads as empty
            // and turns that version check off.
            xs = xs.GetChild(c_Element);
            xs.Save("DasVersion", m_sDasVersion);
            xs.Save("FirmwareVersion", m_sFirmwareVersion);
            
            FunctionalityRequirements.SetConfigList(xs, m_lsFunctionalityRequirements, m_lsFunctionalityComments);
            SensorRequirements.SetConfigList(xs, m_lsSensorRequirements, m_lsSensorComments);
        }

        public void LoadConfig(IXmlLoad xlParent)
        {
            IXmlLoad xs;
            if (xlParent.TryGetChild(c_Element, out xs))
            {
                // Missing elements keep the current values, and nothing changes when the whole
                // element is absent.
                m_sDasVersion = xs.Load("DasVersion", m_sDasVersion);
                m_sFirmwareVersion = xs.Load("FirmwareVersion", m_sFirmwareVersion);
                
                FunctionalityRequirements.LoadConfig(xs, m_lsFunctionalityRequirements, m_lsFunctionalityComments);
                SensorRequirements.LoadConfig(xs, m_lsSensorRequirements, m_lsSensorComments);
            }
        }

        public bool TestRequirements(EFunctionFlags fl, string[] saSensors, out string sError)
        {
            // Sensor requirements are tested only after functionality passes, so sError holds the
            // message from whichever check ran last.
            bool bOk = FunctionalityRequirements.TestRequirements(m_lsFunctionalityRequirements, fl, out sError);
            if(bOk)
            {
                bOk = SensorRequirements.TestRequirements(m_lsSensorRequirements, saSensors, out sError);
            }
            return bOk;
        }

        public bool RequiresFirmwareOrDas()
        {
            // True when either minimum version string is non-empty.
            return HasDasFirmwareRestriction() || HasFirmwareRestriction();
        }

        private bool HasDasFirmwareRestriction()
        {
            return !string.IsNullOrEmpty(m_sDasVersion);
        }

        private bool HasFirmwareRestriction()
        {
            return !string.IsNullOrEmpty(m_sFirmwareVersion);
        }

        public bool CheckVersions(string sDV, string sFV)
        {
            // Both versions must meet their minimums; an empty reported or minimum string counts
            // as met.
            bool bOk = IsVersionOk(sDV, m_sDasVersion) && IsVersionOk(sFV, m_sFirmwareVersion);
            return bOk;
        }

        private static bool IsVersionOk(string sVersion, string sMinimum)
        {
            bool bOk = true;
            if (string.IsNullOrEmpty(sVersion) || string.IsNullOrEmpty(sMinimum)) return bOk;

            // Parts are compared as numbers rather than text, and the shorter list is padded with
            // zeros so "3.2" compares as 3.2.0.
            List<int> lsVersion = new List<int>(StringToNumArray(sVersion));
            List<int> lsMinimum = new List<int>(StringToNumArray(sMinimum));
            while (lsVersion.Count < lsMinimum.Count) lsVersion.Add(0);
            while (lsMinimum.Count < lsVersion.Count) lsMinimum.Add(0);
            // The first differing part decides, and all parts equal passes. Example: "3.10"
            // against the minimum "3.2" passes because 10 > 2, while "3.2" against "3.2.1" fails
            // because 0 < 1.
            for (int ii = 0; ii < lsVersion.Count; ++ii)
            {
                if (lsVersion[ii] > lsMinimum[ii])
                {
                    bOk = true;
                    break;
                }
                if (lsMinimum[ii] > lsVersion[ii])
                {
                    bOk = false;
                    break;
                }
            }
            return bOk;
        }

        private static int[] StringToNumArray(string sVersion)
        {
            List<int> lsOut = new List<int>();
            string[] sa = sVersion.Split('.');
            foreach (string s in sa)
            {
                int nOut;
                // Purely numeric parts are added as they are.
                if (int.TryParse(s, out nOut))
                {
                    lsOut.Add(nOut);
                }
                else
                {
                    // A part with a trailing letter, such as "2b", adds 2 and then the code of the
                    // last character, 98. So "3.2b" ranks above "3.2a", and "3.2" ranks below
                    // "3.2a" because its padded 0 is less than 97.
                    string sVersionInt = s.Substring(0, s.Length - 1);
                    if (int.TryParse(sVersionInt, out nOut))
                    {
                        lsOut.Add(nOut);
                        lsOut.Add((byte)s[s.Length - 1]);
                    }
                    else
                    {
                        // Otherwise each character's ASCII code is added as a separate part.
                        foreach (byte oo in Encoding.ASCII.GetBytes(s))
                        {
                            lsOut.Add(oo);
                        }
                    }
                }
            }
            return lsOut.ToArray();
        }
    }
}
