/*
 * Checks that each capability code in the required list, the kind that
 * SensorCfg.SensorsRequiringDeviceSupport builds, is matched by the strings a unit reports. The
 * check stops at the first missing code, and an empty required list passes.
 */
using System;

namespace Ixmebex.DalneTo
{
    public class SensorChecking
    {
        readonly string[] m_saSensorsToCheckFor;
        readonly string[] m_saSensorsFromFS;

        public SensorChecking(string[] RequiredSensors, string[] ProvidedSensors)
        {
            m_saSensorsToCheckFor = RequiredSensors;
            m_saSensorsFromFS = ProvidedSensors;
        }

        public bool DoWeSupportTheRequiredSensors()
        {
            bool r = true;
            foreach(string s in m_saSensorsToCheckFor)
            {
                bool bFound = false;
                // PR2 needs two reported strings starting with "PR". {"PR1","PR2"} passes, while a
                // lone "PR2" counts once and fails.
                if (s == "PR2")
                {
                    bFound = LookFor("PR", 2);
                }
                else
                {
                    bFound = LookFor(s, 1);
                }

                if (!bFound)
                {
                    r = false;
                    break;
                }
            }
            return r;
        }

        bool LookFor(string sPrefix, int Count)
        {
            bool r = false;
            int nFound = 0;
            foreach (string s in m_saSensorsFromFS)
            {
                // Prefix match, so code "T" is met by any reported string that begins with T.
                if(s.StartsWith(sPrefix))
                {
                    ++nFound;
                }
                if(nFound >= Count)
                {
                    r = true;
                    break;
                }
            }
            return r;
        }
    }
}
