/*
 * Holds a job's settings and, for each beacon index, the list of other beacons it ranges to. Range
 * lists are kept as zero-based beacon ids. Each index either has an explicit entry set through
 * setRanges or setRangesfromString, or falls back to a window computed by getDefaultRanges.
 * getRangesAsString and setRangesfromString convert between those ids and the address list at the
 * end of a baseline string, using BaseNodeStore. The scalar settings are loaded from an XmlElement
 * and saved by SetConfig under matching names.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using Ixmebex.HubHelper;
using HubComms;

namespace DalneTo
{
    public class JobCfg : XmlHelper
    {
        public const string c_Element = "JobCfg";

        public string m_sName = "MyDefaultJob";
        public string m_sDescription = "A sample Job Description";
        public string m_sFolder = "";
        public int m_nNumBeacons = 1;
        public int m_nCIS = 1;
        public int m_nWKT = 1;
        /// <summary>
        /// This is a double, so it is read with a double default and written with double
        /// formatting.
        /// </summary>
        public double m_nLogPeriod = 30;
        public int m_nHPR = 26;
        public DateTime m_dtLogStart = DateTime.Today;
        public string m_sDefaultAddress = "2010";

        protected Dictionary<int, int[]> m_dicRangesList = new Dictionary<int, int[]>();        // list of ranging targets for each Index.  If NULL then default is used.

        public int[] getRanges(int Index)
        {
            int[] aRes=null;
            if (m_dicRangesList.ContainsKey(Index))
            {
                aRes = m_dicRangesList[Index];  // this must contain zero-based Ids
            }
            else
            {
                aRes = getDefaultRanges(Index);
            }
            // Enumerable.ToArray builds a new array, so callers can change the result without
            // altering a stored entry.
            return aRes.ToArray().ToArray<int>();
        }
        /// <summary>
        /// The first four fields of the old baseline are kept and the fifth is replaced with the
        /// new count. Each zero-based id then becomes id+1 before address conversion. For example,
        /// "a,b,c,d,3,x,y,z" with ranges [1,2] gives "a,b,c,d,2," followed by the addresses of ids
        /// 2 and 3.
        /// </summary>
        public string getRangesAsString(int Index, string sBaseline)
        {
            int[] aRes = getRanges(Index);
            string[] sOldBase = sBaseline.Split(',');
            string sRes = "";
            // With five or fewer fields, nothing is copied, so the result starts with a comma
            // followed by the addresses.
            if (sOldBase.Length > 5)        // old Baseline had remote values - just copy them
            {
                sRes = sOldBase[0] + "," + sOldBase[1] + "," + sOldBase[2] + "," + sOldBase[3] + "," + aRes.Length;
            }
            foreach (int n in aRes)
            {
                sRes = sRes + string.Format(",{0}", BaseNodeStore.ConvertIdToAddress(m_nCIS, n + 1, enumAddressRange.eWBV2));
            }
            return sRes;
        }
        /// <summary>
        /// This is the reverse of getRangesAsString. Fields after the fifth are looked up as
        /// addresses, and unknown addresses are skipped. If nothing resolves, the existing entry
        /// for Index stays unchanged.
        /// </summary>
        public void setRangesfromString(int Index, string sVal)
        {
            string[] sVals = sVal.Split(',');
            if (sVals.Length > 5)
            {
                var list = new List<int>(sVals.Length);
                BaseNode n = null;
                IBaseNodeStore nodestore = BaseNodeStore.getNodeStore();
                foreach (string address in sVals.Skip(5))
                {
                    n = nodestore.findNodeFromAddress(address);
                    if (n != null)
                        list.Add(n.Id-1);       // store zero based ids
                }
                if (list.Count > 0)
                    setRanges(Index, list.ToArray());
            }
        }
        /// <summary>
        /// With up to 14 beacons, every other index is returned. Beyond that, a window of 15 ids
        /// around Index, minus Index itself, is returned. The window has 7 ids before Index unless
        /// it is near the end, where it is shifted so it stops at the last beacon. For example,
        /// with 20 beacons and Index 18, nAfter is 2, nBefore is 13 and nStart is 5, giving 5..19
        /// without 18. With Index 3, nStart is 0, giving 0..14 without 3.
        /// </summary>
        public int[] getDefaultRanges(int Index)
        {
            var list = new List<int>(14);
            int nStart = 0, nMax = m_nNumBeacons;
            if (m_nNumBeacons > 14)
            {
                int nAfter = m_nNumBeacons-Index, nBefore;
                nBefore = (nAfter < 8)?15 - nAfter : 7;

                nStart = Math.Max(Index - nBefore, 0);
                nMax = 15;
            }
            for (int n = 0; n < nMax; n++)
            {
                if (Index != nStart + n)
                    list.Add(nStart + n);
            }
            return list.ToArray();
        }
        public void setRanges(int Index, int[] aRanges)
        {
            m_dicRangesList[Index] = aRanges;
        }
        public JobCfg(string sApplication)
        {
            m_sFolder = FileWriter.GetDataDirectory(sApplication);
        }
        /// <summary>
        /// The folder default is computed from the application first, so a missing "Folder" value
        /// still gives a data directory.
        /// </summary>
        public JobCfg(XmlElement cEl)
        {
            m_sFolder = FileWriter.GetDataDirectory(BaseNodeStore.getApplication);
            m_sName = GetXmlString(cEl, "Name", "MyDefaultJob");
            m_sDescription = GetXmlString(cEl, "Description", "Upgraded Job");
            m_sFolder = GetXmlString(cEl, "Folder", m_sFolder);
            m_nNumBeacons = GetXmlVal(cEl, "NumBeacons", 1);
            m_nCIS = GetXmlVal(cEl, "CIS", 1);
            m_nWKT = GetXmlVal(cEl, "WKT", 1);
            m_nHPR = GetXmlVal(cEl, "HPR", 26);
            m_sDefaultAddress = GetXmlString(cEl, "DefaultAddress", "2010");
            m_nLogPeriod = GetXmlVal(cEl, "LogPeriod", 30.0);
        }
        public override void SetConfig(XmlDocument doc, XmlElement cEl)
        {
            SetXmlString(doc,cEl, "Name", m_sName);
            SetXmlString(doc, cEl, "Description", m_sDescription);
            SetXmlString(doc, cEl, "Folder", m_sFolder);
            SetXmlString(doc, cEl, "NumBeacons", m_nNumBeacons.ToString());
            SetXmlString(doc, cEl, "CIS", m_nCIS.ToString());
            SetXmlString(doc, cEl, "WKT", m_nWKT.ToString());
            SetXmlString(doc, cEl, "HPR", m_nHPR.ToString());
            SetXmlString(doc, cEl, "DefaultAddress", m_sDefaultAddress);
            SetXmlString(doc, cEl, "LogPeriod", m_nLogPeriod.ToString());
        }
    }
}
