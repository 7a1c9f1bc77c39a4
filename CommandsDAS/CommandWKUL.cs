/*
 * Builds WKUL command strings on one shared instance and reads the response back into a sensor
 * count and a list of sensor numbers. Callers get the instance from getCommand, which overwrites
 * its address, parameters and set flag, and PrepareCommand turns these into a direct or an
 * MDFT-routed string. Responses that match the pattern added in InitWKUL reach SetParams, which
 * refreshes the two public fields and calls Notify. CheckResponse compares those fields with an
 * expected comma-separated list.
 */
using System;
using System.Collections.Generic;

namespace CommandsDAS
{
    public class CommandWKUL : MDFTResp
    {
        /// <summary>
        /// The one instance that every getCommand call returns, so successive callers share and
        /// overwrite the same address, parameters and results.
        /// </summary>
        private static CommandWKUL s_Command = new CommandWKUL();
        public int m_nNumSensors = 0;
        public List<string> m_lsSensors = new List<string>();

        static CommandWKUL()
        {
            // Registers the instance with Receiver6G the first time the class is used, before any
            // getCommand call can hand it out.
            CommsLib6G.Receiver6G.Add(s_Command);
        }

        private CommandWKUL() : base()
        {
            m_sName = "WKUL";
        }

        public static CommandWKUL getCommand(string sAddress, string sParams, bool bSet)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            s_Command.m_bSet = bSet;
            return s_Command;
        }
        public static CommandWKUL getCommand(string sAddress)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = "";
            s_Command.m_bSet = false;
            return s_Command;
        }
        protected override void InitCommandResponses()
        {
            base.InitCommandResponses();
            InitWKUL();
        }
        private void InitWKUL()
        {
            // For %WKUL,3,1,4,7 the pattern captures NumSensors as 3 and Sensors as 1,4,7; for
            // %WKUL,0 the optional part is absent and only NumSensors matches.
            CommsLib6G.ParamSet ps = new CommsLib6G.ParamSet(@"%WKUL,(?<NumSensors>[0-9]+),?(?<Sensors>[0-9,]+)?", "Wake Up Log Configuration Response");
            // NumSensors goes in before Sensors, and SetParams walks this list in order, so the
            // old sensor list is cleared before the new entries are appended.
            ps.m_lsParams.Add(new CommsLib6G.ParseCfgParam("NumSensors"));
            ps.m_lsParams.Add(new CommsLib6G.ParseCfgParam("Sensors"));
            m_lsRegEx.Add(ps);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "WKUL";

            ResetParams();
            if (bDirect)
            {
                string sPrefix = MDFTResp.s_bUsingDCMD ? "DCMD:" : "#88,";
                if (m_bSet)
                {
                    // m_sParams follows WKUL with no separator, so it must begin with any comma it
                    // needs; the prefix is DCMD: or #88, depending on s_bUsingDCMD.
                    sCmd = string.Format("{0}{1}{2}", sPrefix, sCmd, m_sParams);
                }
                else
                {
                    sCmd = string.Format("{0}{1}", sPrefix, sCmd);
                }
            }
            else
            {
                if (m_bSet)
                {
                    // Routed form: MDFT:<address>;W<wakeup value>,RS3| followed by the command,
                    // with the parameters again appended directly.
                    sCmd = string.Format("MDFT:{0};W{3},RS3|{1}{2}", m_sAddress, sCmd, m_sParams, CommsLib6G.GenericMsg.s_sWakeupValue);
                }
                else
                {
                    sCmd = string.Format("MDFT:{0};W{2},RS3|{1}", m_sAddress, sCmd, CommsLib6G.GenericMsg.s_sWakeupValue);
                }
            }
            return sCmd;
        }

        protected override bool SetParams(CommsLib6G.ParamSet ps)
        {
            bool bRet = false;
            foreach (CommsLib6G.ParseCfgParam cfg in ps.m_lsParams)
            {
                switch (cfg.m_sName)
                {
                    case "NumSensors":
                        m_lsSensors.Clear();
                        m_nNumSensors = Convert.ToInt32(cfg.sValue);
                        break;

                    case "Sensors":
                        // A missing sensor list adds nothing but still marks the set as handled,
                        // so a count of 0 leaves an empty list and Notify still runs.
                        if (!string.IsNullOrEmpty(cfg.sValue))
                        {
                            m_lsSensors.AddRange(cfg.sValue.Split(','));
                        }
                        bRet = true;
                        break;
                }
            }

            if (bRet)
            {
                Notify();
            }
            else
            {
                // Only a set that has no Sensors parameter falls through to the base class.
                bRet = base.SetParams(ps);
            }
            return bRet;
        }

        public bool CheckResponse(string sInput, ref string sError)
        {
            sError = "";
            // The input is a count followed by sensors, e.g. 2,4,7, which passes when m_lsSensors
            // holds exactly 4 and 7 in that order; the first mismatch stops the loop and reports
            // that sensor's 1-based position.
            string[] sSplit = sInput.Split(',');
            bool bPass = true;
            int i, nCnt = 0;
            if (bPass && (int.TryParse(sSplit[0], out nCnt)))
            {
                bPass = nCnt == m_lsSensors.Count;
                if (!bPass)
                {
                    sError = string.Format("The count of sensors should be {0}", nCnt);
                }

                for (i = 0; bPass && i < nCnt; i++)
                {
                    bPass = sSplit[1 + i] == m_lsSensors[i];
                    if (!bPass)
                    {
                        sError = string.Format("Sensor {0} should be {1}", 1 + i, sSplit[1 + i]);
                    }
                }
            }
            else
            {
                sError = "No Sensors defined";
            }

            return bPass;
        }
    }
}
