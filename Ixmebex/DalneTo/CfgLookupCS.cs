/*
 * Holds one row of a range lookup table and the code to build, search and persist such tables.
 * InitDefault fills a list with built-in rows sorted by MaxRange and NPL. LoadLookup and
 * SaveLookup move rows to and from XML as one Lookup child each. The two findLevel overloads scan
 * a table in order, so they rely on that sorting. A row with MaxRange 20 is the test position, and
 * both scans handle it specially.
 */
using System;
using System.Collections.Generic;

using Ixmebex.Helpers;

namespace Ixmebex.DalneTo
{
    public class CfgLookupCS
    {
        public const string c_Element = "Lookup";

        public string m_sRange;
        public int m_nNPL;
        public int m_nSPL;
        public int m_nTPL;
        public int m_nLG;
        public int m_nBLK;
        /// <summary>
        /// The value 20 marks the test-position row for both findLevel scans.
        /// </summary>
        public int m_nRange;
        public int m_nTatStep;      // when non-zero the step by which they need to be spaced
        /// <summary>
        /// Only the XML constructor can leave this false; the other constructor always sets it
        /// true.
        /// </summary>
        public bool m_bDirectional = true;       // The range is OK for directional baselines

        public CfgLookupCS(string sRange, int nRange, int nNPL, int nSPL, int nTPL, int nLG, int nBLK, int nTat = 0)
        {
            this.m_sRange = sRange;
            this.m_nRange = nRange;
            this.m_nNPL = nNPL;
            this.m_nSPL = nSPL;
            this.m_nTPL = nTPL;
            this.m_nLG = nLG;
            this.m_nBLK = nBLK;
            m_nTatStep = nTat;
            m_bDirectional = true;
        }

        /// <summary>
        /// Each missing key falls back to its default, so an empty Lookup element gives the 100 -
        /// 499 row with MaxRange 500.
        /// </summary>
        public CfgLookupCS(IXmlLoad xl)
        {
            m_sRange = xl.Load("Range", "100 - 499");
            m_nRange = xl.Load("MaxRange", 500);
            m_nNPL = xl.Load("NPL", 166);
            m_nSPL = xl.Load("SPL", 166);
            m_nTPL = xl.Load("TPL", 166);
            m_nLG = xl.Load("LG", 14);
            m_nBLK = xl.Load("BLK", 100);
            m_nTatStep = xl.Load("TatStep", 0);
            m_bDirectional = xl.Load("DirEnabled", true);
        }

        public static void InitDefault(List<CfgLookupCS> ls)
        {
            // Clears first, then adds 11 rows: the test position first, then the rest in ascending
            // MaxRange and NPL order, which the findLevel scans depend on.
            ls.Clear();

            ls.Add(new CfgLookupCS("In Air Testing", 20,
               187,
               187,
               187,
               6,
               100));

            ls.Add(new CfgLookupCS("25m", 25, 
               166,
               166,
               166,
               6,
               100, 80));

            ls.Add(new CfgLookupCS("50m", 50, 
               166,
               166,
               166,
               14,
               100, 120));

            ls.Add(new CfgLookupCS("100m", 100,
               187,
               187,
               187,
               6,
               100, 160));

            ls.Add(new CfgLookupCS("500m", 500,
               187,
               187,
               187,
               14,
               100));

            ls.Add(new CfgLookupCS("1000", 1000,
               187,
               187,
               187,
               20,
               100));

            ls.Add(new CfgLookupCS("2000", 2000, 
               190,
               190,
               190,
               26,
               100));

            ls.Add(new CfgLookupCS("3000", 3000, 
               193,
               193,
               190,
               34,
               100));

            ls.Add(new CfgLookupCS("4000", 4000,
               196,
               196,
               190,
               40,
               500));

            ls.Add(new CfgLookupCS("5000", 5000,
               196,
               196,
               190,
               40,
               500));

            ls.Add(new CfgLookupCS("6000", 6000,
               196,
               196,
               190,
               40,
               500));
        }

        /// <summary>
        /// Returns the array index of the last accepted row before the first row whose NPL exceeds
        /// npl, whose TPL exceeds tpl, or whose TPL equals tpl with LG above lg. The test row is
        /// index 0 and wins only on an exact match. Example with the default list: 166, 166, 14
        /// skips row 0, accepts rows 1 and 2, stops at row 3 (NPL 187) and returns 2. With nothing
        /// accepted, or with an empty array, it returns 1.
        /// </summary>
        public static ushort findLevel(CfgLookupCS[] ls, int npl, int tpl, int lg)
        {
            ushort rslt = 1;
            ushort lvl = 0;

            foreach (CfgLookupCS obj in ls)
            {
                // Handle the 'Test Position' specially
                if (obj.m_nRange == 20)
                {
                    if ((obj.m_nNPL == npl) && (obj.m_nTPL == tpl) && (obj.m_nLG == lg))
                    {
                        rslt = 0;
                        break;
                    }
                    lvl++;  // skip this one
                    continue;
                }

                if ((obj.m_nNPL > npl) || (obj.m_nTPL > tpl) || ((obj.m_nTPL == tpl) && (obj.m_nLG > lg)))
                    break;
                rslt = lvl;
                lvl++;
            }
            return rslt;
        }

        /// <summary>
        /// Skips the test row without counting it and numbers the rest from 1, so with the default
        /// list a level equals the list index. Example: npl 187 accepts rows through 1000, stops at
        /// 2000 (NPL 190) and returns 5; any npl under 166 returns 1.
        /// </summary>
        public static ushort findLevel(CfgLookupCS[] ls, int npl)
        {
            ushort rslt = 1;
            ushort lvl = 1;

            foreach (CfgLookupCS obj in ls)
            {
                if (obj.m_nRange == 20)
                    continue;

                if (obj.m_nNPL > npl)
                    break;
                rslt = lvl;
                lvl++;
            }
            return rslt;
        }

        public static void SaveLookup(IXmlSave xs, List<CfgLookupCS> ls, string sName)
        {
            xs = xs.GetChild(sName);

            List<string> comments = new List<string>();
            comments.Add("TatStep indicates how to set the TAT values for consecutive Transponders. 0 means random");
            comments.Add("DirEnabled indicates whether this range is ok for a directional baselines");
            xs.SetComments(comments.ToArray());

            foreach (CfgLookupCS o in ls)
                o.SetConfig(xs);
        }

        /// <summary>
        /// Appends without clearing, so callers that want only the loaded rows must clear ls first.
        /// </summary>
        public static void LoadLookup(ref List<CfgLookupCS> ls, IXmlLoad xl)
        {
            foreach (IXmlLoad child in xl.GetArray(c_Element))
                ls.Add(new CfgLookupCS(child));
        }

        public void SetConfig(IXmlSave xs)
        {
            xs = xs.GetChild(c_Element);

            xs.Save("Range", m_sRange);
            xs.Save("MaxRange", m_nRange);
            xs.Save("NPL", m_nNPL);
            xs.Save("SPL", m_nSPL);
            xs.Save("TPL", m_nTPL);
            xs.Save("LG", m_nLG);
            xs.Save("BLK", m_nBLK);
            xs.Save("TatStep", m_nTatStep);
            xs.Save("DirEnabled", m_bDirectional);
        }

        public override string ToString()
        {
            return String.Format("NPL{0},SPL{1},TPL{2},LG{3},BLK{4}", m_nNPL, m_nSPL, m_nTPL, m_nLG, m_nBLK);
        }

        /// <summary>
        /// In the default list only the 4000, 5000 and 6000 rows qualify.
        /// </summary>
        public bool isHighPower()
        {
            return m_nNPL >= 196;
        }

        public bool isTelemetryHighPower()
        {
            return m_nRange >= 2000;
        }
    }
}
