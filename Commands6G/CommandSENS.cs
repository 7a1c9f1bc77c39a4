/*
 * Builds "SENS" commands that query or set values at an address, and parses replies carrying the
 * address and an optional parameter list. The static constructor creates a shared instance and
 * passes it to Receiver6G.Add. The two getCommand overloads overwrite its address, params and set
 * flag, PrepareCommand consumes them, and SetParams copies matched reply groups back onto the same
 * instance. ProcessSensors and CvtSensTypeToString are static helpers: one splits a parameter
 * string into sensor, value and error triples, the other maps a sensor code to a display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CommsLib6G;

namespace Commands6G
{
    public class CommandSENS : GenericMsg
    {
        protected static CommandSENS s_Command;

        /// <summary>
        /// True only after the two-argument getCommand; PrepareCommand appends m_sParams only then.
        /// </summary>
        protected bool m_bSet;
        
        protected CommandSENS()
            : base()
        {
            base.m_sName = "SENS";
        }
        
        static CommandSENS()
        {
            s_Command = new CommandSENS();
            Receiver6G.Add(s_Command);
        }

        public static CommandSENS getCommand(string sAddress)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_bSet = false;
            return s_Command;
        }
        
        public static CommandSENS getCommand(string sAddress, string sParams)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            s_Command.m_bSet = true;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
			InitNoReply("SENS");
			InitSENS();
        }
		
        private void InitSENS()
        {
            // The comma and Params group are optional, so a bare ">SENS:12" also matches.
            ParamSet paramSet = new ParamSet(@">SENS:(?<Address>[0-9]+)(,(?<Params>[0-9A-Z,;\-_/.+]+))?", "Sensor Response");
            paramSet.m_lsParams.Add(new ParseCfgParam("Address"));
            paramSet.m_lsParams.Add(new ParseCfgParam("Params"));
            this.m_lsRegEx.Add(paramSet);
        }
        
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "SENS:";
			string sComma = "";
            if (!bDirect)
            {
                // Example: address "7", set, params "T1" give "SENS:7;W", the wakeup value and
                // ",T1"; direct mode gives "SENS:T1" with no comma.
                sCmd += String.Format("{0};W{1}", m_sAddress, GenericMsg.s_sWakeupValue);
				sComma = ",";
            }
            if (m_bSet)
            {
                sCmd += sComma + m_sParams;
            }
            m_sParams = "";
            return sCmd;
        }

        protected override bool SetParams(ParamSet ps)
        {
            if (!HandleNoDataOrReply(ps))
            {
                foreach (ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        case "Address":
                            m_sAddress = pcp.sValue;
                            break;
						case "Params":
                            m_sParams = pcp.sValue;
                            break;
                    }
                }
				// StopTimer, Notify and Completed run only when HandleNoDataOrReply returns false.
				StopTimer();
				Notify();
				Completed();
            }
            return true;
        }

        public static Tuple<string,string,string>[] ProcessSensors(string sSens)
        {
            List<Tuple<string, string, string>> lsRet = new List<Tuple<string, string, string>>();
            // Each match is letters, a number, a semicolon, then the shortest alphanumeric error
            // code followed by the next sensor's letters and number, a non-alphanumeric character
            // or the end. Example: "T21.5;0PR101;E2" yields ("T","21.5","0") and
            // ("PR","101","E2").
            Regex re = new Regex(@"(?<Sensor>[A-Z]+)(?<Value>[0-9\-\+.]+);(?<Error>[A-Z0-9]+?)(?=[A-Z]+[0-9\-\+.]|[^A-Z0-9]|$)");
            // When nothing matches, an empty array is returned.
            if (re.IsMatch(sSens) == true)
            {
                MatchCollection mc = re.Matches(sSens);
                foreach (Match match in mc)
                {
                    // The pattern has no unnamed capturing groups, so groups 1, 2 and 3 are
                    // Sensor, Value and Error in that order.
                    lsRet.Add(new Tuple<string,string,string>(match.Groups[1].Value, match.Groups[2].Value, match.Groups[3].Value));
                }
            }

            return lsRet.ToArray();
        }

        public static string CvtSensTypeToString(string sSens)
        {
            // Any code not listed below, including null, gives "Unknown".
            string sRet = "Unknown";
            switch (sSens)
            {
                case "T":
                    sRet = "Temperature";
                    break;
                case "PR":
                    sRet = "Pressure";
                    break;
                case "INC":
                    sRet = "Inclinometer";
                    break;
                case "SV":
                    sRet = "Sound Velocity";
                    break;
                case "HRP":
                    sRet = "Gyro";
                    break;
                case "ADOP":
                    sRet = "Special";
                    break;
            }

            return sRet;
        }
    }
}
