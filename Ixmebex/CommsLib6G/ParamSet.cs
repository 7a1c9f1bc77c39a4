/*
 * Pairs a compiled regex with the named groups to take from each match. ParseCmds copies group
 * text into the ParseCfgParam entries, and the owning message then reads them in SetParams or
 * through FindParam.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Ixmebex.CommsLib6G
{
    public class ParamSet
    {
        public Regex m_RegEx;
        public List<ParseCfgParam> m_lsParams;
        public bool m_bFire = true;
        protected string m_sDescription = "";

        public ParamSet(string sReg,string Desc)
        {
            // Singleline lets '.' cross newlines, so a trailing Diag group takes the rest of the
            // text, including later lines.
            m_RegEx = new Regex(sReg, RegexOptions.Multiline  | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
            m_lsParams = new List<ParseCfgParam>();
            m_sDescription = Desc;
        }


        /// <summary>
        /// Returns true if at least one listed group captured non-empty text. The other entries are
        /// set to null so values from an earlier match do not linger. For example, "&gt;RD:FAILED"
        /// with the FAILED set gives Address null and Failed "FAILED".
        /// </summary>
        public bool ParseCmds(Match m)
        {
            Group g;
            bool bFound = false;

            foreach (ParseCfgParam cfg in m_lsParams)
            {
                g = m.Groups[cfg.m_sName];

                if (g != null && !string.IsNullOrEmpty(g.Value))
                {
                    cfg.sValue = g.Value;
                    bFound = true;
                }
                else
                {
                    cfg.sValue = null;
                }
            }

            return bFound;
        }

        /// <summary>
        /// Returns the first entry with that name: an empty string if there is none, or null if the
        /// entry exists but did not capture.
        /// </summary>
        public string FindParam(string s)
        {
            string sRet = "";

            foreach (ParseCfgParam cfg in m_lsParams)
            {
                if (cfg.m_sName == s)
                {
                    sRet = cfg.sValue;
                    break;
                }
            }

            return sRet;
        }


        public override string ToString()
        {
            return m_sDescription;
        }
    }
}
