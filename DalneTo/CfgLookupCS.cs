using System;
using System.Xml;
using System.Collections.Generic;
using Ixmebex.HubHelper;

namespace DalneTo
{
    /// <summary>
    /// used to specify a range using nominal values for power, amplification and 
    /// bit length, and blanked for this range.
    /// These are lined up, so that higher NPL will selected higher BLK etc
    /// these are used with a list, where its index is the level number
    /// </summary>
    public class CfgLookupCS : XmlHelper
    {
        /// <summary>
        /// Rows are expected in ascending NPL/TPL/LG order, since both findLevel overloads stop at
        /// the first row that exceeds the request.
        /// </summary>
        public const string c_Element = "Lookup";

        public string m_sRange;
        public int m_nNPL;
        public int m_nSPL;
        public int m_nTPL;
        public int m_nLG;
        public int m_nBLK;

        public int m_nRange;    // maximum range
        public int m_nTatStep;  // value to step between consecutive range TATs, 0 is random

        public bool m_bDirectional = true;

        /// <summary>
        /// initialise with default parameters
        /// </summary>
        /// <param name="ls"></param>
        public static void InitDefault(List<CfgLookupCS> ls)
        {
            ls.Clear();
            // A MaxRange of exactly 20 is how findLevel recognises the in-air test row.
            ls.Add(new CfgLookupCS("In Air Testing", 20, 187, 187, 187, 6, 100));
            // The optional last argument is TatStep; rows without it get 0, meaning random.
            ls.Add(new CfgLookupCS("25m", 25, 166, 166, 166, 6, 100, 80));
            ls.Add(new CfgLookupCS("50m", 50, 166, 166, 166, 14, 100, 120));
            ls.Add(new CfgLookupCS("100m", 100, 187, 187, 187, 6, 100, 160));
            ls.Add(new CfgLookupCS("500m", 500, 187, 187, 187, 14, 100));
            ls.Add(new CfgLookupCS("1000", 1000, 187, 187, 187, 20, 100));
            ls.Add(new CfgLookupCS("2000", 2000, 190, 190, 190, 26, 100));
            ls.Add(new CfgLookupCS("3000", 3000, 193, 193, 190, 34, 100));
            ls.Add(new CfgLookupCS("4000", 4000, 196, 196, 190, 40, 500));
            ls.Add(new CfgLookupCS("5000", 5000, 196, 196, 190, 40, 500));
            ls.Add(new CfgLookupCS("6000", 6000, 196, 196, 190, 40, 500));
        }

        /// <summary>
        /// Returns the list index of the last row within npl, tpl and lg. On the default table,
        /// 187/187/14 passes "500m" (index 4) and stops at "1000" (LG 20), giving 4. The test row
        /// counts toward the index but is returned as 0 only on an exact match, so 187/187/6 gives
        /// 0 rather than the "100m" index 3.
        /// </summary>
        public static ushort findLevel(CfgLookupCS[] ls, int npl, int tpl, int lg)
        {
            // assume lowest ushort to indicate manual
            ushort level = 1;
            ushort i = 0; // use 0, as we will ommit the In-Air testing field later
            foreach (CfgLookupCS cnf in ls)
            {
                if (cnf.m_nRange == 20)// ignore the test level
                {
                    if (cnf.m_nNPL == npl && cnf.m_nTPL == tpl && cnf.m_nLG == lg)
                    {
                        level = 0;
                        break;
                    }
                    i++;
                    continue;
                }
                // An equal TPL is decided by LG; a row with lower TPL still qualifies even with a
                // higher LG.
                if (cnf.m_nNPL > npl || cnf.m_nTPL > tpl || (cnf.m_nTPL == tpl && cnf.m_nLG > lg))
                {
                    break;
                }
                level = i;
                i++;
            }
            return level;
        }

        public static ushort findLevel(CfgLookupCS[] ls, int npl)
        {
            // assume lowest ushort to indicate manual
            ushort level = 1;
            // Counts only non-test rows, starting from 1, so with the test row first the result
            // matches the list index. For example, npl 187 on the default table gives 5 ("1000"),
            // because "2000" has NPL 190. An npl below every row returns 1.
            ushort i = 1;
            foreach (CfgLookupCS cnf in ls)
            {
                if (cnf.m_nRange != 20)// ignore the test level
                {
                    if (cnf.m_nNPL > npl)
                    {
                        break;
                    }
                    level = i;
                    i++;
                }
            }
            return level;
        }

        public CfgLookupCS(string sRange, int nRange, int nNPL, int nSPL, int nTPL, int nLG, int nBLK, int nTat = 0)
        {
            m_sRange = sRange;
            m_nRange = nRange;
            m_nNPL = nNPL;
            m_nSPL = nSPL;
            m_nTPL = nTPL;
            m_nLG = nLG;
            m_nBLK = nBLK;
            m_nTatStep = nTat;
            m_bDirectional = true;
        }

        /// <summary>
        /// Absent elements fall back to a "100 - 499" row at NPL 166. A missing DirEnabled means
        /// directional.
        /// </summary>
        public CfgLookupCS(XmlElement xEl)
        {
            m_sRange = GetXmlString(xEl, "Range", "100 - 499");
            m_nRange = GetXmlVal(xEl, "MaxRange", 500);
            m_nNPL = GetXmlVal(xEl, "NPL", 166);
            m_nSPL = GetXmlVal(xEl, "SPL", 166);
            m_nTPL = GetXmlVal(xEl, "TPL", 166);
            m_nLG = GetXmlVal(xEl, "LG", 14);
            m_nBLK = GetXmlVal(xEl, "BLK", 100);
            m_nTatStep = GetXmlVal(xEl, "TatStep", 0);
            m_bDirectional = GetXmlVal(xEl, "DirEnabled", true);
        }

        /// <summary>
        /// save all the Lookup tables 
        /// used to build a mode table for a device
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="cConfigs"></param>
        public static void SaveLookup(XmlDocument doc, XmlElement root, List<CfgLookupCS> ls, string sName)
        {
            // The two XML comments come before the rows; loaders skip them because they only read
            // "Lookup" elements.
            XmlElement cVeMode = doc.CreateElement(sName);
            root.AppendChild(cVeMode);
            XmlComment cCMT0 = doc.CreateComment("TatStep indicates how to set the TAT values for consecutive Transponders. 0 means random");
            cVeMode.AppendChild(cCMT0);
            cCMT0 = doc.CreateComment("DirEnabled indicates whether this range is ok for a directional baselines");
            cVeMode.AppendChild(cCMT0);
            foreach (CfgLookupCS cCS in ls)
            {
                cCS.SetConfig(doc, cVeMode);
            }
        }
        /// <summary>
        /// load a mode table 
        /// used to build a mode table for a device
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="modemCfg"></param>
        public static void LoadLookup(ref List<CfgLookupCS> ls, XmlElement root)
        {
            XmlElement xEl = null;
            // Appends to ls without clearing it, so loading into a filled list keeps the old rows
            // ahead of the new ones.
            foreach (XmlNode xN in root.ChildNodes)
            {
                xEl = xN as XmlElement;
                if (xEl != null)
                {
                    switch (xEl.Name)
                    {
                        case c_Element:
                            ls.Add(new CfgLookupCS(xEl));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// set the binary Config
        /// </summary>
        /// <param name="doc">xml document to save to</param>
        /// <param name="cEl">parent node for it</param>
        public override void SetConfig(XmlDocument doc, XmlElement cEl)
        {
            XmlElement cNew = doc.CreateElement(c_Element);
            cEl.AppendChild(cNew);
            SetXmlString(doc, cNew, "Range", m_sRange);
            SetXmlString(doc, cNew, "MaxRange", m_nRange.ToString());
            SetXmlString(doc, cNew, "NPL", m_nNPL.ToString());
            SetXmlString(doc, cNew, "SPL", m_nSPL.ToString());
            SetXmlString(doc, cNew, "TPL", m_nTPL.ToString());
            SetXmlString(doc, cNew, "LG", m_nLG.ToString());
            SetXmlString(doc, cNew, "BLK", m_nBLK.ToString());
            SetXmlString(doc, cNew, "TatStep", m_nTatStep.ToString());
            // Written as "True" or "False".
            SetXmlString(doc, cNew, "DirEnabled", m_bDirectional.ToString());
        }

        public override string ToString()
        {
            // For example, the default "100m" row gives "NPL187,SPL187,TPL187,LG6,BLK100". Range,
            // TatStep and DirEnabled are not included.
            return string.Format("NPL{0},SPL{1},TPL{2},LG{3},BLK{4}", m_nNPL, m_nSPL, m_nTPL, m_nLG, m_nBLK);
        }

        public bool isHighPower()
        {
            // On the default table, only the 4000, 5000 and 6000 rows reach 196.
            return (m_nNPL >= 196);
        }
    }

}
