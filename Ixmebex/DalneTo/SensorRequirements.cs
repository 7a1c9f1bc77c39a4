/*
 * Defines the sensor requirements a unit must meet. Each one names a sensor prefix, whether it is
 * mandatory or one of a group, and the message reported when it is unmet. The static SetConfigList
 * and LoadConfig write and read a list of them under a Sensors element, keeping comment lines in a
 * separate list. TestRequirements checks the list against the sensor strings a unit reports. The
 * class serves as its own string comparer so that this check is a prefix match.
 */
using System;
using System.Collections.Generic;
using Ixmebex.Helpers;
using System.Linq;
using Ixmebex.DecodeData;

namespace Ixmebex.DalneTo
{
    public enum SensorRequirementOptions
    {
        MustHave = 0,
        OneOf = 1
    }

    [Flags]
    public enum eSensors
    {
        None = 0,
        Temperature = 0x1,
        Pressure = 0x2,
        SoundSpeed = 0x4,
        Inclinometer = 0x8,
        Accelerometer = 0x10,
        Analogue = 0x20,
        Hrp = 0x40,
        Hrpss = 0x80,
        Baseline = 0x100,
        Pressure2 = 0x200,
        Aquadopp1 = 0x400,
        Aquadopp2 = 0x800,
        SVTemp = 0x1000,
        HiResTemperature = 0X2000
    }

    public class SensorRequirements : IEqualityComparer<String>
    {
        public const string c_Element = "Sensors";
        protected const string c_Inner = "Restriction";

        private string m_sSensor = "";
        private string m_sError = "";
        private SensorRequirementOptions m_eOption;

        public SensorRequirements(Tuple<string,SensorRequirementOptions> tpl, string sError)
        {
            m_sError = sError;
            m_sSensor = tpl.Item1;
            m_eOption = tpl.Item2;
        }

        public SensorRequirements(IXmlLoad xl)
        {
            // Option defaults to MustHave when absent, and ConvertToSensorOption maps any text
            // other than exactly "OneOf" to MustHave too.
            string sOpt = xl.Load("Option", SensorRequirementOptions.MustHave.ToString());
            m_sError = xl.Load("Report", "Required Sensor is missing");
            m_sSensor = xl.Load("Sensor", "");
            m_eOption = ConvertToSensorOption(sOpt);
        }

        public static void SetConfigList(IXmlSave xs, List<SensorRequirements> lsRequirements, List<string> lsComments)
        {
            xs = xs.GetChild(c_Element);
            // The default comments are added to the caller's list itself, so they persist and are
            // reused on the next save.
            if (lsComments.Count == 0)
            {
                lsComments.Add("Each line represents a sensor that is checked for.");
                lsComments.Add("If it is marked with MustHave, then a unit needs to support it");
                lsComments.Add("For the sensors marked OneOf, at least one of them should be present.");
            }
            xs.SetComments(lsComments.ToArray());
            foreach(SensorRequirements sr in lsRequirements)
            {
                sr.SetConfig(xs);
            }
        }

        public static void LoadConfig(IXmlLoad xl, List<SensorRequirements> lsRequirements, List<string> lsComments)
        {
            IXmlLoad xs;
            if (xl.TryGetChild(c_Element, out xs))
            {
                // The lists are cleared only when a Sensors element exists; otherwise the earlier
                // requirements and comments stay.
                lsRequirements.Clear();
                lsComments.Clear();
                lsComments.AddRange(xs.GetComments());

                foreach (IXmlLoad xr in xs.GetArray(c_Inner))
                {
                    lsRequirements.Add(new SensorRequirements(xr));
                }
            }
        }

        public static bool TestRequirements(List<SensorRequirements> lsRequirements, string[] saSensors, out string sError)
        {
            bool bOk = true;
            bool bFoundOne = false;
            bool bOneOfUnmet = false;
            sError = "";
            foreach(SensorRequirements sr in lsRequirements)
            {
                // Contains with this comparer calls Equals with each reported string as x and the
                // requirement's sensor as y, so a reported "PR2" satisfies a requirement for "PR".
                if(!saSensors.Contains(sr.m_sSensor,sr))
                {
                    // A missing MustHave ends the check at once with its own message, replacing
                    // any pending OneOf message.
                    if(sr.m_eOption == SensorRequirementOptions.MustHave)
                    {
                        bOk = false;
                        sError = sr.m_sError;
                        break;
                    }
                    else // OneOf
                    {
                        if(!bFoundOne) // report first error, most vital
                        {
                            sError = sr.m_sError;
                            bOneOfUnmet = true;
                        }
                    }
                }
                else
                {
                    // A met OneOf clears any pending OneOf failure, and later unmet OneOf entries
                    // no longer record an error. Example: OneOf "SV" then OneOf "T" with sensors
                    // {"T1"}: SV sets the error, T clears it, and the result is true.
                    if(sr.m_eOption == SensorRequirementOptions.OneOf)
                    {
                        bFoundOne = true;
                        bOneOfUnmet = false;
                        sError = "";
                    }
                }
            }
            // If no OneOf was met by the end, the stored OneOf message is returned with false. An
            // empty requirement list returns true with an empty message.
            if(bOneOfUnmet)
            {
                bOk = false;
            }
            return bOk;
        }

        protected static SensorRequirementOptions ConvertToSensorOption(string sOpt)
        {
            SensorRequirementOptions so = SensorRequirementOptions.MustHave;
            if(sOpt == SensorRequirementOptions.OneOf.ToString())
            {
                so = SensorRequirementOptions.OneOf;
            }
            return so;
        }

        public void SetConfig(IXmlSave xs)
        {
            xs = xs.GetChild(c_Inner);
            xs.Save("Sensor", m_sSensor);
            xs.Save("Option", m_eOption.ToString());
            xs.Save("Report", m_sError);
        }

        bool IEqualityComparer<string>.Equals(string x, string y)
        {
            return x.StartsWith(y);
        }

        /// <summary>
        /// Returns the comparer's own hash whatever the string; Contains compares through Equals
        /// only.
        /// </summary>
        int IEqualityComparer<string>.GetHashCode(string obj)
        {
            return base.GetHashCode();
        }
    }
}
