/*
 * Queries or sets sensor data on an addressed unit with SENS, and offers static helpers that split
 * a sensor string into sensor, value and error triples and name sensor codes. getCommand with only
 * an address prepares a query. The overload with params prepares a set, and m_bSet tells
 * PrepareCommand which of the two to build. SetParams stores the reply, then calls StopTimer,
 * Notify and Completed.
 */
using System;
using System.Collections.Generic;
using Ixmebex.CommsLib6G;
using System.Text.RegularExpressions;

namespace Ixmebex.Commands6G
{
    public class CommandSENS : GenericMsg
    {
        protected bool m_bSet;
        protected static CommandSENS s_Command;
        protected CommandSENS() { m_sName = "SENS"; }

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
            // Params is optional and limited to digits, capitals and the characters ,;-_/.+, so a
            // reply that holds only an address also matches.
            ParamSet ps = new ParamSet(
                ">SENS:(?<Address>[0-9]+)(,(?<Params>[0-9A-Z,;\\-_/.+]+))?",
                 "Sensor Response");
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(bool bDirect)
        {
            string sCommand = "SENS:";
            string sComma = "";
            // Non-direct sends start 'SENS:12;W' plus the wakeup value, and only then is a comma
            // needed, because a direct set puts Params straight after 'SENS:'.
            if (bDirect == false)
            {
                //SENS:<Info>;W<Wakeup>,<params>              where info is the rci
                sCommand += String.Format("{0};W{1}", m_sAddress, s_sWakeupValue);
                sComma = ",";
            }


            // A query sends no params. Params is cleared after either kind of send, so stale text
            // is not sent again.
            if (m_bSet)
            {
                sCommand = sCommand + sComma + m_sParams;
            }
            m_sParams = "";
            return sCommand;
        }

        protected override bool SetParams(ParamSet ps)
        {
            if (HandleNoDataOrReply(ps) == false)
            {
                foreach (ParseCfgParam pi in ps.m_lsParams)
                {
                    switch (pi.m_sName)
                    {
                        case "Address": m_sAddress = pi.sValue; break;
                        case "Params": m_sParams = pi.sValue; break;
                    }
                }

                StopTimer();
                Notify();
                Completed();
            }
            return true;
        }

        public static Tuple<String,String,String>[] ProcessSensors(string sSens)
        {
            List<Tuple<string, string, string>> lsRes = new List<Tuple<string, string, string>>();
            // Each match is letters, a numeric value, ';', and then an error code. The code is
            // taken lazily up to the point where the next letters-plus-number starts, a
            // non-alphanumeric character appears, or the text ends. Example: 'T21.5;0PR1013;OK'
            // yields (T, 21.5, 0) and (PR, 1013, OK). Groups 1 to 3 are the named groups in order.
            Regex regex = new Regex("(?<Sensor>[A-Z]+)(?<Value>[0-9\\-\\+.]+);(?<Error>[A-Z0-9]+?)(?=[A-Z]+[0-9\\-\\+.]|[^A-Z0-9]|$)");
            if (regex.IsMatch(sSens) == true)
            {
                MatchCollection mc = regex.Matches(sSens);
                foreach (Match m in mc)
                {
                    lsRes.Add(new Tuple<string, string, string>(m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value));
                }
            }

            // No match gives an empty array, not null.
            return lsRes.ToArray();
        }

        public static string CvtSensTypeToString(string sSens)
        {
            string sRes = "Unknown";
            // Matching is exact and case-sensitive; any other code gives 'Unknown'.
            switch (sSens)
            {
                case "T":
                    sRes = "Temperature";
                    break;
                case "PR":
                    sRes = "Pressure";
                    break;
                case "INC":
                    sRes = "Inclinometer";
                    break;
                case "SV":
                    sRes = "Sound Velocity";
                    break;
                case "HRP":
                    sRes = "Gyro";
                    break;
                case "ADOP":
                    sRes = "Special";
                    break;
            }

            return sRes;
        }
    }
}
