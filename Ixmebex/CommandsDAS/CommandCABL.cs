/*
 * Builds and parses the CABL exchange for one shared command object. The static constructor
 * creates that object and registers it with Receiver6G, and getCommand overwrites its address,
 * parameters and set flag before each use. PrepareCommand builds either a DCMD string or an MDFT
 * string carrying the address and wakeup value. SetParams copies a matched CABL reply into the
 * block, WKT, CIS, RXW and range fields, and CheckResponse later compares an expected
 * comma-separated string against those stored values. The object is shared, so every caller sees
 * the values left by the most recent reply.
 */
using System;
using System.Collections.Generic;
using Ixmebex.CommsLib6G;

namespace Ixmebex.CommandsDAS
{
    public class CommandCABL : MDFTResp
    {
        public string m_sBlock;
        public string m_sWkt;
        public string m_sCis;
        public string m_sRxw;
        public int m_nNumRanges;
        /// <summary>
        /// Holds the range values from the latest reply. It is cleared when NumRanges is read and
        /// then refilled from the Transponders group, so it never mixes lists from two replies.
        /// </summary>
        public List<string> m_lsRanges = new List<string>();
        /// <summary>
        /// The one object returned by both getCommand overloads; its fields persist between calls.
        /// </summary>
        static private CommandCABL s_Command;

        private CommandCABL()
        {
            m_sName = "CABL";
        }

        /// <summary>
        /// Runs once before the type is first used, so the shared object exists and is registered
        /// before getCommand touches it.
        /// </summary>
        static CommandCABL()
        {
            s_Command = new CommandCABL();
            Receiver6G.Add(s_Command);
        }

        public static CommandCABL getCommand(string sAddress, string sParams, bool bSet)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            s_Command.m_bSet = bSet;
            return s_Command;
        }

        /// <summary>
        /// Read form: it empties the parameters and clears the set flag, so PrepareCommand sends
        /// the bare query with no payload.
        /// </summary>
        public static CommandCABL getCommand(string sAddress)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = "";
            s_Command.m_bSet = false;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            base.InitCommandResponses();
            InitCABL();
        }
        private void InitCABL()
        {
            // For example, "%CABL,3,2,10,20,2,5,7" gives Block 3, Wkt 2, Cis 10, Rxw 20, NumRanges
            // 2 and Transponders "5,7". The comma after CABL is optional, Block is a single digit,
            // Wkt is limited to 0-4, and the transponder list may be absent.
            ParamSet ps = new ParamSet(@"%CABL[,]?(?<Block>[0-9]),(?<Wkt>[0-4]),(?<Cis>[0-9]+),(?<Rxw>[0-9]+),(?<NumRanges>[0-9]+)(,(?<Transponders>[0-9,]+))?", "Baseline Configuration Response");
            ps.m_lsParams.Add(new ParseCfgParam("Block"));
            ps.m_lsParams.Add(new ParseCfgParam("Wkt"));
            ps.m_lsParams.Add(new ParseCfgParam("Cis"));
            ps.m_lsParams.Add(new ParseCfgParam("Rxw"));
            ps.m_lsParams.Add(new ParseCfgParam("NumRanges"));
            ps.m_lsParams.Add(new ParseCfgParam("Transponders"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "CABL";
            // Clears the inherited reply state before building the string, so byte counts and data
            // from a previous exchange do not carry over into this one.
            ResetParams();
            if (bDirect)
            {
                if (m_bSet)
                {
                    sCmd = string.Format("DCMD:{0}{1}", sCmd, m_sParams);
                }
                else
                {
                    sCmd = string.Format("DCMD:{0}", sCmd);
                }
            }
            else
            {
                if (m_bSet)
                {
                    // For example, address 12 and parameters "1,0" give
                    // MDFT:12;W<wakeup>,RS3|CABL1,0. The parameters are appended directly after
                    // CABL, so the caller supplies any separator.
                    sCmd = string.Format("MDFT:{0};W{3},RS3|{1}{2}", m_sAddress, sCmd, m_sParams, s_sWakeupValue);
                }
                else
                {
                    sCmd = string.Format("MDFT:{0};W{2},RS3|{1}", m_sAddress, sCmd, s_sWakeupValue);
                }
            }
            return sCmd;
        }

        protected override bool SetParams(ParamSet ps)
        {
            // NumRanges is a parameter of the CABL pattern only. bRet therefore becomes true
            // exactly when that pattern's set is passed in; sets matched by the inherited MDFTResp
            // patterns go to base.SetParams instead.
            bool bRet = false;
            foreach (ParseCfgParam pcp in ps.m_lsParams)
            {
                switch (pcp.m_sName)
                {
                    case "Block":
                        m_sBlock = pcp.sValue;
                        break;
                    case "Wkt":
                        m_sWkt = pcp.sValue;
                        break;
                    case "Cis":
                        m_sCis = pcp.sValue;
                        break;
                    case "Rxw":
                        m_sRxw = pcp.sValue;
                        break;
                    case "NumRanges":
                        // Clearing here depends on InitCABL adding NumRanges before Transponders;
                        // otherwise the new list would be wiped after it had been filled.
                        m_lsRanges.Clear();
                        m_nNumRanges = Convert.ToInt32(pcp.sValue);
                        bRet = true;
                        break;
                    case "Transponders":
                        if (!string.IsNullOrEmpty(pcp.sValue))
                        {
                            m_lsRanges.AddRange(pcp.sValue.Split(','));
                        }
                        break;
                }
            }
            if (bRet)
            {
                Notify();
                Completed();
            }
            else
            {
                bRet = base.SetParams(ps);
            }

            return bRet;
        }
        /// <summary>
        /// Expects the layout block,wkt,cis,rxw,count,range1,range2 and so on, and stops at the
        /// first mismatch, leaving a message in sError. For example, "3,2,10,20,2,5,7" passes only
        /// if the stored fields are 3, 2, 10 and 20 and m_lsRanges is ["5","7"].
        /// </summary>
        public bool CheckResponse(string sInput, ref string sError)
        {
            sError = "";
            string[] components = sInput.Split(',');
            bool bOkay = true;
            if (components[0] != m_sBlock)
            {
                sError = string.Format("CABL block parameter should be {0}", components[0]);
                bOkay = false;
            }
            else if (components[1] != m_sWkt)
            {
                sError = string.Format("CABL WKT parameter should be {0}", components[1]);
                bOkay = false;
            }
            else if (components[2] != m_sCis)
            {
                sError = string.Format("CABL CIS parameter should be {0}", components[2]);
                bOkay = false;
            }
            else if (components[3] != m_sRxw)
            {
                sError = string.Format("CABL RXW parameter should be {0}", components[3]);
                bOkay = false;
            }

            int nCompNumRanges = 0;
            // If the count field is not an integer, the range check is skipped and the result
            // stays as the field comparisons left it.
            if (bOkay && int.TryParse(components[4], out nCompNumRanges))
            {
                // The count must equal both the stored list size and the number of items after the
                // count. With "…,2,5,7" that means two stored ranges and two trailing items.
                bOkay = nCompNumRanges == this.m_lsRanges.Count && nCompNumRanges == components.Length - 5;
                if (!bOkay)
                {
                    sError = "The count of ranges does not match";
                }
                // The loop stops at the first range that differs, so sError reports the zero-based
                // index of that range.
                for (int nPos = 0; bOkay && nPos < nCompNumRanges; nPos++)
                {
                    bOkay = components[5 + nPos] == this.m_lsRanges[nPos];
                    if (!bOkay)
                    {
                        sError = string.Format("Range {0} does not match", nPos);
                    }
                }
            }

            return bOkay;

        }
    }
}
