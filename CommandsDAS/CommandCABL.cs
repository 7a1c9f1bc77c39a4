/*
 * Builds the CABL command for either a direct DAS link or an MDFT-wrapped modem request, then
 * parses the %CABL reply into block, WKT, CIS, RXW, range count and range list. One shared
 * instance is created in the static constructor and passed to Receiver6G.Add. Each getCommand call
 * overwrites its address, parameters and set flag, so only one CABL request can be prepared at a
 * time. After a reply is parsed, CheckResponse compares a comma-separated expected configuration
 * against the stored values.
 */
using CommsLib6G;
using System;
using System.Collections.Generic;

namespace CommandsDAS
{
    public class CommandCABL : MDFTResp
    {
        public string m_sBlock;
        public string m_sWkt;
        public string m_sCis;
        public string m_sRxw;
        public Int32 m_nNumRanges;
        /// <summary>
        /// Filled from the Transponders group of the reply. It is cleared when NumRanges is parsed,
        /// so a reply without a range list leaves it empty.
        /// </summary>
        public List<string> m_lsRanges = new List<string>();

        static private CommandCABL s_Command;

        private CommandCABL()
        {
            m_sName = "CABL";
        }

        static CommandCABL()
        {
            //makes a singleton of this class.
            s_Command = new CommandCABL();
            Receiver6G.Add(s_Command);
        }

        /// <summary>
        /// bSet selects a write. m_sParams is appended directly after "CABL" in PrepareCommand, so
        /// any separator must already be part of the string.
        /// </summary>
        static public CommandCABL getCommand(string sAddress, string sParams, Boolean bSet)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            s_Command.m_bSet = bSet;
            return s_Command;
        }
        /// <summary>
        /// This is the read form: it clears the parameters and set flag so PrepareCommand emits a
        /// bare CABL query.
        /// </summary>
        static public CommandCABL getCommand(string sAddress)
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
            // The comma after CABL is optional, Block is one digit, Wkt is 0 to 4, and the range
            // list after the count may be absent.
            ParamSet ps = new ParamSet(@"%CABL[,]?(?<Block>[0-9]),(?<Wkt>[0-4]),(?<Cis>[0-9]+),(?<Rxw>[0-9]+),(?<NumRanges>[0-9]+)(,(?<Transponders>[0-9,]+))?", "Baseline Configuration Response");
            ps.m_lsParams.Add(new ParseCfgParam("Block"));
            ps.m_lsParams.Add(new ParseCfgParam("Wkt"));
            ps.m_lsParams.Add(new ParseCfgParam("Cis"));
            ps.m_lsParams.Add(new ParseCfgParam("Rxw"));
            ps.m_lsParams.Add(new ParseCfgParam("NumRanges"));
            ps.m_lsParams.Add(new ParseCfgParam("Transponders"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(Boolean bDirect)
        {
            String sCmd = "CABL";
            ResetParams();

            if (bDirect)
            {
                // s_bUsingDCMD is shared by all MDFTResp commands and set through setDCMD. With it
                // the prefix is "DCMD:", otherwise "#88,".
                string sDasDcmd = s_bUsingDCMD ? "DCMD:" : "#88,";
                if (m_bSet)
                {
                    sCmd = string.Format("{0}{1}{2}", sDasDcmd, sCmd, m_sParams);
                }
                else
                {
                    sCmd = string.Format("{0}{1}", sDasDcmd, sCmd);
                }
            }
            else
            {
                if (m_bSet)
                {
                    // The address, wake-up value and RS3 go before the '|' and the CABL text after
                    // it. For example, address "12" gives "MDFT:12;W", then the wake-up value,
                    // then ",RS3|CABL" and the parameters.
                    sCmd = string.Format("MDFT:{0};W{3},RS3|{1}{2}", m_sAddress, sCmd, m_sParams, s_sWakeupValue);
                }
                else
                {
                    sCmd = string.Format("MDFT:{0};W{2},RS3|{1}", m_sAddress, sCmd, s_sWakeupValue);
                }
            }

            return sCmd;
        }

        protected override Boolean SetParams(ParamSet ps)
        {
            bool bComplete = false;
            foreach (ParseCfgParam p in ps.m_lsParams)
            {
                switch (p.m_sName)
                {
                    case "Block": m_sBlock = p.sValue; break;
                    case "Wkt": m_sWkt = p.sValue; break;
                    case "Cis": m_sCis = p.sValue; break;
                    case "Rxw": m_sRxw = p.sValue; break;
                    // NumRanges is listed before Transponders in the ParamSet, so the list is
                    // cleared before the new ranges are appended. Swapping that order would drop
                    // the ranges.
                    case "NumRanges":
                        m_lsRanges.Clear();
                        m_nNumRanges = Convert.ToInt32(p.sValue);
                        bComplete = true;
                        break;
                    case "Transponders":
                        if (!string.IsNullOrEmpty(p.sValue))
                        {
                            m_lsRanges.AddRange(p.sValue.Split(','));
                        }
                        break;
                }
            }
            // Only a CABL match sets NumRanges. Header and no-reply matches fall through to
            // MDFTResp.SetParams, which reads their own fields.
            if ( bComplete )
            {
                Notify();
                Completed();
            }
            else
            {
                bComplete = base.SetParams(ps);
            }

            return bComplete;
        }

        /// <summary>
        /// sInput needs at least five fields: block, WKT, CIS and RXW, then a count, then one value
        /// per range, e.g. "1,2,30,40,2,5,7".
        /// </summary>
        public bool CheckResponse(string sInput, ref string sError)
        {
            sError = "";
            string[] sVals = sInput.Split(',');
            bool bVerified = true;
            // Fields are checked in order and the first mismatch ends the chain. The message
            // quotes the value taken from sInput.
            if (sVals[0] != m_sBlock)
            {
                sError = string.Format("CABL block parameter should be {0}", sVals[0]);
                bVerified = false;
            }
            else if (sVals[1] != m_sWkt)
            {
                sError = string.Format("CABL WKT parameter should be {0}", sVals[1]);
                bVerified = false;
            }
            else if (sVals[2] != m_sCis)
            {
                sError = string.Format("CABL CIS parameter should be {0}", sVals[2]);
                bVerified = false;
            }
            else if (sVals[3] != m_sRxw)
            {
                sError = string.Format("CABL RXW parameter should be {0}", sVals[3]);
                bVerified = false;
            }
            int nCount = 0;
            // If the count field is not a number, the range checks are skipped and the result of
            // the first four checks stands.
            if (bVerified && Int32.TryParse(sVals[4], out nCount))
            {
                // For "1,2,30,40,2,5,7" the count 2 must equal both the stored range count and the
                // 2 fields left after the first five. The loop then compares "5" and "7" in order
                // and stops at the first difference.
                bVerified = nCount == m_lsRanges.Count && nCount == sVals.Length - 5;
                if (!bVerified)
                {
                    sError = "The count of ranges does not match";
                }

                for( int i = 0; bVerified && i<nCount; i++ )
                {
                    bVerified = sVals[5+i] == m_lsRanges[i];
                    if( !bVerified)
                    {
                        sError = string.Format("Range {0} does not match", i);
                    }
                }
            }
            return bVerified;
        }
    }
}
