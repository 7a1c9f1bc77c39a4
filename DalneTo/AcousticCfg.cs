using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Ixmebex.HubHelper;

namespace DalneTo
{
     /// <summary>
    /// partial list of commands used by the application.
    /// the node and application need to support the command
    /// </summary>
    public class AcousticCfg : XmlHelper
    {
        public const string c_Element   = "AcousticCfg";
        /// <summary>
        /// Command state (CS) and modem state (MS) are comma-separated items, each an upper-case
        /// name followed by a value.
        /// </summary>
        public string m_sCS             = "TXW100,AT9,EC0,RSP0,PPR0";
        public string m_sMS             = "MV1,DD256,MD512,UD512,TS0,P0,MR1,SM1,THR0,ICT32,FQ0,MST0,B512";
        public string m_sFS             = "";


        public AcousticCfg() : base()
        {
        }

        // constructor
        public AcousticCfg(XmlElement cEl)
        {
            m_sFS = GetXmlString(cEl, "FS", "");
            m_sCS = GetXmlString(cEl, "CS", "TXW100,AT9,EC0,RSP0,PPR0");
            m_sMS = GetXmlString(cEl, "MS", "MV1,DD256,MD512,UD512,TS3,P0,MR1,SM1,THR0,ICT32,FQ0,MST0,B512");
        }
        public AcousticCfg(AcousticCfg cfg, CfgLookupCS cLookup, double dSoundSpeed)
        {
            // Two-way travel time in ms plus 640. For example, range 100 at 1460 gives
            // 200/1460*1000 + 640 = 776.99, which truncates to 776.
            int nTXW = (int)((((cLookup.m_nRange * 2) / dSoundSpeed) * 1000.0) + 640.0);
            // Rounds up to the next multiple of 400 and always adds a step: 776 gives 800, and
            // exactly 800 gives 1200.
            nTXW = ((nTXW / 400) + 1) * 400;

            // Lookup-derived items come first, and the trailing comma joins them to the copied
            // command state.
            m_sCS = string.Format("BLK{0},RXW{1},NPL{2},TPL{3},SPL{4},LG{5},",
                cLookup.m_nBLK, nTXW, cLookup.m_nNPL, cLookup.m_nTPL, cLookup.m_nSPL, cLookup.m_nLG) + cfg.m_sCS;
            m_sFS = cfg.m_sFS;
            m_sMS = cfg.m_sMS;
        }



        public override void SetConfig(XmlDocument doc, XmlElement cEl)
        {
            XmlElement cNew = doc.CreateElement(c_Element);
            cEl.AppendChild(cNew);
            SetXmlString(doc, cNew, "FS", m_sFS);
            SetXmlString(doc, cNew, "CS", m_sCS);
            SetXmlString(doc, cNew, "MS", m_sMS);
        }

        /// <summary>
        /// update the Node's Cmd and Modem State Params.
        /// this is because some will have been modified by the dialogs, 
        /// they must be modifed to avoid being overwritten back after command
        /// </summary>
        /// <param name="sCS">Command state</param>
        /// <param name="sMS">Modem State</param>
        public virtual void UpdateParams(string sCS, string sMS)
        {
            // update the new state
            foreach (string sParam in sCS.Split(','))
            {
                UpdateCommand(ref m_sCS, sParam);
            }
            foreach (string sParam in sMS.Split(','))
            {
                UpdateCommand(ref m_sMS, sParam);
            }
        }
        /// <summary>
        /// update the command string sCmd, by overwriting with new param sParam
        /// </summary>
        /// <param name="sCmd"></param>
        /// <param name="sParam"></param>
        public static void UpdateCommand(ref string sCmd, string sParam)
        {
            Regex regHxPhrase = new Regex("(?<Name>[A-Z]+)(?<Val>[0-9A-F]+)");   
            string sName = "";
            // split the saved command
            string[] sFull = sCmd.Split(',');
            List<string> lsNew = new List<string>();
            int i;
            bool bInsert = true;

            // find if the passed param is in the current 
            if( regHxPhrase.IsMatch(sParam) )
            {
                // One param string may hold several name/value pairs without commas; each pair is
                // merged on its own.
                foreach (Match m in regHxPhrase.Matches(sParam))
                {
                    // find the current param
                    sName = m.Groups["Name"].Value;

                    i = 0;
                    bInsert = true;
                    // stop if bInsert becomes false or we can find the Name
                    while( bInsert && i < sFull.Count() )
                    {
                        // This is a prefix match: the first existing item that begins with the
                        // name is overwritten.
                        if( sFull[i].StartsWith(sName) )
                        {
                            // overwrite the existing param value seperately
                            sFull[i] = m.Value;
                            bInsert = false;
                            break;
                        }                            
                        
                        i++;
                    }
                    // if not found, then create it
                    if (bInsert)
                    {
                        // Unknown names go in front of the existing items. For example,
                        // "TXW100,AT9" with "EC1" becomes "EC1,TXW100,AT9", and with "AT5" it
                        // becomes "TXW100,AT5".
                        lsNew.Add(m.Value);
                    }
                }
            }
            // old constants stay at the end
            lsNew.AddRange(sFull);
            // build the new string
            sCmd = lsNew[0];
            // Split always yields at least one item, so lsNew is never empty. An empty sCmd leaves
            // a trailing empty item, e.g. "" with "EC1" gives "EC1,".
            lsNew.RemoveAt(0);
            foreach (string sP in lsNew)
            {
                sCmd += string.Format(",{0}",sP);
            }          
        }

        // remove the diagnostic from param request
        public static string stripDiag(string sParams)
        {
            string sStrip = sParams;
            // Cuts at the last '[', e.g. "A1,B2[x]" becomes "A1,B2". Without a '[' the input is
            // returned unchanged.
            int end = sParams.LastIndexOf('[');
            if (end > -1)
            {
                sStrip = sParams.Substring(0, end);
            }
            return sStrip;
        }
        // remove the range param from param request
        public static string stripRange(string sParams)
        {
            string sStrip = sParams;
            string sRangeParam = "";
            // Only the first item that is 'R' followed by a digit counts.
            string[] items = sParams.Split(",;[]./".ToArray());
            foreach (string item in items)
            {
                if (item.Length > 1 && item[0] == 'R' && Char.IsDigit(item[1]))
                {
                    sRangeParam = item;
                    break;
                }
            }
            if (!string.IsNullOrEmpty(sRangeParam))
            {
                int start = sStrip.IndexOf(sRangeParam);
                if (start > 0)
                {
                    // start - 1 also drops the separator before the range item, and everything
                    // after it goes: "P1,R500,X2" gives "P1". A range item at the very start
                    // leaves the string unchanged.
                    sStrip = sStrip.Substring(0, start - 1);
                }
            }
            return sStrip;
        }
        // remove the buffer from param request
        public static string stripBuffer(string sParams)
        {
            string sStrip = sParams;
            string sBufferParam = "";
            string[] items = sParams.Split(",;[]".ToArray());
            foreach (string item in items)
            {
                if (item.Length > 1 && item[0] == 'B' && Char.IsDigit(item[1]))
                {
                    // The leading comma means a B item at the start of the string is never
                    // removed. Every ",Bnnn" occurrence elsewhere is removed, e.g. "MV1,B512,X1"
                    // gives "MV1,X1".
                    sBufferParam = ","+item;
                    break;
                }
            }
            if (!string.IsNullOrEmpty(sBufferParam))
            {
                int start = sStrip.IndexOf(sBufferParam);
                if (start > 0)
                {
                    sStrip = sStrip.Replace(sBufferParam, "");
                }
            }
            return sStrip;
        }

    }
}
