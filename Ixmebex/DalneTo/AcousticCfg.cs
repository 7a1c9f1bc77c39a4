using System.Text.RegularExpressions;
using System.Globalization;
using Ixmebex.Helpers;
using System.Linq;
using System.Collections.Generic;
using System;

namespace Ixmebex.DalneTo
{

    /// <summary>
    /// Temporary verson of Acoustic Command Block
    /// </summary>
    public class AcousticCfg
    {
        public const string c_Element = "AcousticCfg";

        ///<summary>Command Structure</summary>
        public String m_sCS = "TXW100,AT9,EC0,RSP0,PPR0";
        public String m_sMS = "MV1,DD256,MD512,UD512,TS0,P0,MR1,SM1,THR0,ICT32,FQ0,MST0,B512";
        public String m_sFS = "";

        /// <summary>
        /// Default constructor
        /// </summary>
        public AcousticCfg() { }

        /// <summary>
        /// Load the configutation from xml
        /// </summary>
        /// <param name="xl"></param>
        public AcousticCfg(IXmlLoad xl)
        {
            m_sFS = xl.Load("FS", "");
            m_sCS = xl.Load("CS", "TXW100,AT9,EC0,RSP0,PPR0");
            // This TS default differs from the field initializer above (TS3 against TS0), so a
            // loaded config without MS gets a different timing value than a new instance.
            m_sMS = xl.Load("MS", "MV1,DD256,MD512,UD512,TS3,P0,MR1,SM1,THR0,ICT32,FQ0,MST0,B512");
        }

        /// <summary>
        /// Fill the Acoustics Struct based on the cs for ",  ms for ", based on the choice 
        /// of range made by the Job Type And Omni Baseline
        /// </summary>
        /// <param name="cfg"></param>
        /// <param name="cLookup"></param>
        /// <param name="dSoundSpeed"></param>
        public AcousticCfg(AcousticCfg cfg, CfgLookupCS cLookup, double dSoundSpeed)
        {
            //Get the max range and calculate the RXW
            int nRange = (int)(((double)cLookup.m_nRange * 2.0 / dSoundSpeed) * 1000.0 + 640.0);
            // Rounds up to the next multiple of 400, and always adds a full step even when already
            // aligned. For example 2000 m at 1500 m/s gives 2666+640=3306, so 3600, while 3200
            // becomes 3600 as well.
            nRange = (((nRange / 400) + 1) * 400);
            // The lookup fields go first and the source CS is appended after them. So a name that
            // appears in both keeps two entries, with the lookup value earlier in the string.
            m_sCS = string.Format("BLK{0},RXW{1},NPL{2},TPL{3},SPL{4},LG{5},{6}",
                cLookup.m_nBLK.ToString(), nRange.ToString(), cLookup.m_nNPL.ToString(),
                cLookup.m_nTPL.ToString(), cLookup.m_nSPL.ToString(), cLookup.m_nLG.ToString(), cfg.m_sCS);
            m_sFS = cfg.m_sFS;
            m_sMS = cfg.m_sMS;
        }

        /// <summary>
        /// Stores as a XML file
        /// </summary>
        /// <param name="xs"></param>
        public void SetConfig(IXmlSave xs)
        {
            xs = xs.GetChild(c_Element);
            xs.Save("FS", m_sFS);
            xs.Save("CS", m_sCS);
            xs.Save("MS", m_sMS);
        }

        /// <summary>
        /// Update the parameters.
        /// This is the hard coded deviation from the ACU
        /// </summary>
        /// <param name="sCS"></param>
        /// <param name="sMS"></param>
        public virtual void UpdateParams(string sCS, string sMS)
        {
            //Replace needed params in CS
            foreach (var sCmd in sCS.Split(','))
            {
                // Only the listed names are copied across. Any other field in the incoming string
                // is ignored, and a listed name missing from the target is prepended.
                UpdateCommand(ref m_sCS, sCmd, "NPL,TPL,LG,BLK,RXW,TAT");
            }
            //Replace needed params in MS
            foreach (var sCmd in sMS.Split(','))
            {
                UpdateCommand(ref m_sMS, sCmd, "MD,TS");
            }

        }

        public virtual bool SupportsPV111()
        {
            bool bSupportPV111 = false;
            string[] sFSelements = m_sFS.Split(',');
            foreach (string sCommand in sFSelements)
            {
                // Only the first PV element is looked at. If it does not parse, the result stays
                // false even if a later PV exists.
                if (sCommand.StartsWith("PV"))
                {
                    string sPVval = sCommand.Substring(2);
                    double PV;
                    if (double.TryParse(sPVval, NumberStyles.Float, CultureInfo.InvariantCulture, out PV))
                        bSupportPV111 = (PV >= 1.11);
                    break;
                }
            }
            return bSupportPV111;
        }

        /// <summary>
        /// Each NAMEhex token in sParam replaces the first old element whose text starts with NAME,
        /// else it is put in front. Matching is by prefix, so "TS" also hits a "TSx..." element
        /// earlier in the list. A null sValidFields accepts every name.
        /// </summary>
        public static void UpdateCommand(ref string sCmd, string sParam, string sValidFields = null)
        {
            // Values are hex digits only. A negative or decimal-point value is split into several
            // matches or only partly taken.
            Regex rRecomposed = new Regex("(?<Name>[A-Z]+)(?<Val>[0-9A-F]+)");
            string sCmdName = "";

            string[] saOldElements = sCmd.Split(',');
            string[] saValidField = string.IsNullOrEmpty(sValidFields) ? null : sValidFields.Split(',');
            List<string> lOutput = new List<string>();


            if (rRecomposed.IsMatch(sParam))
            {
                foreach (Match mSplit in rRecomposed.Matches(sParam))
                {
                    sCmdName = mSplit.Groups["Name"].Value;
                    if (saValidField == null || saValidField.Contains(sCmdName))
                    {
                        int I = 0;
                        bool bAdd = true;
                        // The loop stops at the first hit, so duplicated names in sCmd only have
                        // their first copy updated.
                        for (; bAdd && I < saOldElements.Count(); I++)
                        {
                            if (saOldElements[I].StartsWith(sCmdName))
                            {
                                saOldElements[I] = mSplit.Value;
                                bAdd = false;
                                break;
                            }
                        }

                        if (bAdd)
                            lOutput.Add(mSplit.Value);

                    }
                }
            }
            // New elements come first, then the old ones in their original order, and the string
            // is rebuilt comma-separated. An empty sCmd leaves an empty leading element that is
            // kept.
            lOutput.AddRange(saOldElements);

            sCmd = lOutput[0];
            lOutput.RemoveAt(0);

            foreach (string sOut in lOutput)
            {
                sCmd += string.Format(",{0}", sOut);
            }
        }

        public static string stripDiag(string sParams)
        {
            //  this strips diagnostics off (loc immediately) 
            // assumes it's at the end
            string sStripped = sParams;
            // Everything from the last '[' on is dropped. With no '[' the input comes back
            // unchanged.
            int nStart = sParams.LastIndexOf('[');

            if (nStart > -1)
            {
                // found
                sStripped = sParams.Substring(0, nStart);
            }
            return sStripped;
        }

        public static string stripRange(string sParams)
        {
            //  this strips range off 

            string sStripped = sParams;
            string sRangeCmd = "";
            string[] sAllCmds = sParams.Split(",;[]./".ToArray());
            foreach (string sCmd in sAllCmds)
            {
                // A range command is 'R' followed by a digit, which keeps commands like RXW or RSP
                // from matching.
                if ((sCmd.Length > 1) && (sCmd[0] == 'R') && Char.IsDigit(sCmd[1]))
                {
                    sRangeCmd = sCmd;
                    break;
                }
            }
            if (!string.IsNullOrEmpty(sRangeCmd))
            {
                int nStart = sStripped.IndexOf(sRangeCmd);
                // Everything from the separator before the range command onward is cut, so any
                // later commands go too. A match at position 0 is left untouched, since no
                // separator precedes it.
                if (nStart > 0)
                {
                    // found, previous char is separator
                    sStripped = sStripped.Substring(0, nStart - 1);   // strip off previous char also
                }

            }
            return sStripped;
        }

        public static string stripBuffer(string sParams)
        {
            //  this strips the buffer command off 

            string sStripped = sParams;
            string sBufferCmd = "";
            // Unlike stripRange, '.' and '/' are not separators here.
            string[] sAllCmds = sParams.Split(",;[]".ToArray());
            foreach (string sCmd in sAllCmds)
            {
                if ((sCmd.Length > 1) && (sCmd[0] == 'B') && Char.IsDigit(sCmd[1]))
                {
                    // The leading comma means a B command at the very start of the string is never
                    // removed. Replace removes every occurrence, not just the first.
                    sBufferCmd = "," + sCmd;
                    break;
                }
            }
            if (!string.IsNullOrEmpty(sBufferCmd))
            {
                int nStart = sStripped.IndexOf(sBufferCmd);
                if (nStart > 0)
                {
                    // found, previous char is separator
                    sStripped = sStripped.Replace(sBufferCmd, "");
                }

            }
            return sStripped;
        }
    }
}
