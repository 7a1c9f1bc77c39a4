/*
 * Holds one job's settings: name, description, folder, beacon count, CIS, WKT, HPR, log period,
 * default address and transducer type, plus optional per-index range lists. Values come from field
 * defaults, from a "JobCfg" XML element, or from the Update and Apply methods, and SetConfig
 * writes them back. The log start time is set to today's date and is not read from or written to
 * XML. getRanges returns an explicitly set list for an index when one exists, and otherwise builds
 * one with getDefaultRanges. The range strings convert between zero-based beacon indices and node
 * addresses. TimeProvider returns the current UTC time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ixmebex.Helpers;
using Ixmebex.HubComms;

namespace Ixmebex.DalneTo
{
    public class TimeProvider : ITimeProvider
    {
        public DateTimeOffset UtcNow
        {
            get
            {
                return DateTimeOffset.UtcNow;
            }
        }
    }

    public class JobCfg : IJobConfiguration
    {
        public const string c_Element = "JobCfg";

        public string m_sName = "MyDefaultJob";
        public string m_sDescription = "A sample Job Description";
        public string m_sFolder = "";

        public int m_nNumBeacons = 1;
        public int m_nCIS = 1;
        public int m_nWKT = 1;
        public double m_nLogPeriod = 30;
        public int m_nHPR = 26;
        public DateTime m_dtLogStart = DateTime.Today;

        public string m_sDefaultAddress = "2010";
        public string m_sTransducerType = "MF";   
     
        /// <summary>
        /// Maps a beacon index to the zero-based indices it ranges to. Indices without an entry
        /// fall back to getDefaultRanges.
        /// </summary>
        protected Dictionary<int, int[]> m_dicRangesList = new Dictionary<int, int[]>();

        // Default object for a given application
        public JobCfg(string sApplication)
        {
            m_sFolder = FileWriter.GetDataDirectory(true, sApplication);
        }

        // Load from Job file
        public JobCfg(IXmlLoad xl)
        {
            // The application data folder is computed first so that it becomes the default when
            // the element has no "Folder" key.
            m_sFolder = FileWriter.GetDataDirectory(true, BaseNodeStore.getApplication);
            m_sName = xl.Load("Name", "MyDefaultJob");
            m_sDescription = xl.Load("Description", "Upgraded Job");
            m_sFolder = xl.Load("Folder", m_sFolder);
            m_nNumBeacons = xl.Load("NumBeacons", 1);
            m_nCIS = xl.Load("CIS", 1);
            m_nWKT = xl.Load("WKT", 1);
            m_nHPR = xl.Load("HPR", 26);
            m_sDefaultAddress = xl.Load("DefaultAddress", "2010");
            m_nLogPeriod = xl.Load("LogPeriod", 30.0);
            m_sTransducerType = xl.Load("TransducerType", "MF");
        }

        public int[] getRanges(int Index)
        {
            int[] aRange = null;
            if (m_dicRangesList.ContainsKey(Index))
                aRange = m_dicRangesList[Index];
            else
                aRange = getDefaultRanges(Index);

            // ToArray makes a new array, so a caller editing the result does not change the stored
            // list.
            return aRange.ToArray();
        }

        public string getRangesAsString(int Index, string sBaseline)
        {
            int[] aRange = getRanges(Index);
            string[] aBaseline = sBaseline.Split(',');
            string s = "";
            // The first four baseline fields are copied and the fifth is replaced by the range
            // count, but only when the baseline has more than five fields. For example,
            // "a,b,c,d,e,f" with ranges {0,2} gives "a,b,c,d,2" followed by two addresses. A
            // shorter baseline gives a string that starts with a comma.
            if (5 < aBaseline.Length)
            {
                s = aBaseline[0] + ","
                  + aBaseline[1] + ","
                  + aBaseline[2] + ","
                  + aBaseline[3] + ","
                  + aRange.Length;
            }
            foreach (int iBeacon in aRange)
            {
                // Indices are zero-based, so iBeacon + 1 is passed as the node ID. The "LMF" test
                // and eWBV2 choose the address form.
                s += string.Format(",{0}",
                                    BaseNodeStore.ConvertIdToAddress(m_nCIS, iBeacon + 1, (m_sTransducerType == "LMF"), enumAddressRange.eWBV2));
            }
            return s;
        }

        public void setRangesfromString(int Index, string sVal)
        {
            string[] aThis = sVal.Split(',');
            // Fields after the first five are looked up as node addresses, and unknown addresses
            // are skipped. Found IDs are turned back into zero-based indices. If nothing matches,
            // or the string has five or fewer fields, the stored ranges stay unchanged.
            if (5 < aThis.Length)
            {
                // First 5 are the node, address, x, y, num
                List<int> ls = new List<int>(aThis.Length);
                IBaseNode n = null;
                IBaseNodeStore db = BaseNodeStore.getNodeStore();
                foreach (string s in aThis.Skip(5))
                {
                    n = db.findNodeFromAddress(s);
                    if (null != n)
                    {
                        ls.Add(n.Id - 1);
                    }
                }
                if (ls.Count > 0)
                    setRanges(Index, ls.ToArray());
            }
        }

        /// <summary>
        /// With 14 beacons or fewer, every index except Index is returned. With more, a window of
        /// 15 consecutive indices is used, normally starting 7 below Index and shifted down near
        /// the top, with Index left out. For 20 beacons: Index 3 gives 0..14; Index 10 gives 3..17;
        /// Index 18 gives nEnd 2, so 13, so start 5, window 5..19.
        /// </summary>
        public int[] getDefaultRanges(int Index)
        {
            List<int> l = new List<int>(14);
            int nStart = 0;
            int nCount = m_nNumBeacons;
            if (m_nNumBeacons > 14)
            {
                int nEnd = m_nNumBeacons - Index;
                nEnd = (nEnd < 8) ? (15 - nEnd) : 7;
                nStart = Math.Max(Index - nEnd, 0);
                nCount = 15;
            }
            for (int iCount = 0; iCount < nCount; iCount++)
            {
                if (Index != (nStart + iCount))
                    l.Add(nStart + iCount);
            }
            return l.ToArray();
        }

        public void setRanges(int Index, int[] aRanges)
        {
            // Stores the caller's array as given, replacing any earlier list for this index.
            m_dicRangesList[Index] = aRanges;
        }

        public void UpdateCIS(int newCIS)
        {
            m_nCIS = newCIS;
        }

        public void Apply(string sName, string sDescription, string sFolder)
        {
            m_sName = sName;
            m_sDescription = sDescription;
            m_sFolder = sFolder;
        }

        public void UpdateBeaconCount(int nVal)
        {
            m_nNumBeacons = nVal;
        }

        public void UpdateDefaultAddress(string sAddress)
        {
            m_sDefaultAddress = sAddress;
        }

        public void UpdateWakeup(int nWakeup)
        {
            m_nWKT = nWakeup;
        }
        
        /// <summary>
        /// Writes under a "JobCfg" child with the same keys the loading constructor reads. Integers
        /// are saved as strings and LogPeriod as a double.
        /// </summary>
        public void SetConfig(IXmlSave xs)
        {
            xs = xs.GetChild(c_Element);
            xs.Save("Name", m_sName);
            xs.Save("Description", m_sDescription);
            xs.Save("Folder", m_sFolder);
            xs.Save("NumBeacons", m_nNumBeacons.ToString());
            xs.Save("CIS", m_nCIS.ToString());
            xs.Save("WKT", m_nWKT.ToString());
            xs.Save("HPR", m_nHPR.ToString());
            xs.Save("DefaultAddress", m_sDefaultAddress);
            xs.Save("LogPeriod", m_nLogPeriod);
            xs.Save("TransducerType", m_sTransducerType);
        }

        #region IJobConfiguration Interface

        public double LogPeriod
        {
            get
            {
                return m_nLogPeriod;
            }
            set
            {
                m_nLogPeriod = value;
            }
        }

        public int NumberOfBeacons
        {
            get
            {
                return m_nNumBeacons;
            }
        }

        public int CIS
        {
            get
            {
                return m_nCIS;
            }
        }

        public string TransducerType
        {
            get
            {
                return m_sTransducerType;
            }
        }

        public DateTime LogStartTime
        {
            get
            {
                return m_dtLogStart;
            }
        }

        public string DefaultAddress
        {
            get
            {
                return m_sDefaultAddress;
            }
        }

        public int WKT
        {
            get
            {
                return m_nWKT;
            }
        }

        public int HPR
        {
            get
            {
                return m_nHPR;
            }
        }

        public string Description
        {
            get
            {
                return m_sDescription;
            }
        }

        public string Folder
        {
            get
            {
                return m_sFolder;
            }
        }

        public string Name
        {
            get
            {
                return m_sName;
            }
        }

        #endregion
    }
}
