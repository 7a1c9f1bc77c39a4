/*
 * Sends an SI interrogate to an addressed unit, carrying a wakeup time, a CI value, optional extra
 * params and a list of nodes, and parses DIAG, INT and AVG values from the reply. getCommand
 * reconfigures the one static instance registered with Receiver6G. SetParams stores the reply
 * fields and calls Notify, but it does not call Completed.
 */
using System;
using Ixmebex.CommsLib6G;


namespace Ixmebex.Commands6G
{
    public class CommandSI : GenericMsg
    {


        public string m_sDiag = "";
        public string m_sInt = "";
        public string m_sAvg = "";
        public string m_sWkt;
        public string m_sCi;
        /// <summary>
        /// Must be non-null when PrepareCommand runs; each entry becomes an IR field, and an empty
        /// array adds none.
        /// </summary>
        public string[] m_saNodes;

        private static readonly CommandSI s_Command;

        private CommandSI() { m_sName = "SI"; }
        static CommandSI()
        {
            s_Command = new CommandSI();
            Receiver6G.Add(s_Command);
        }

        public static CommandSI getCommand(string sAddress, string sWkt, string sCi, string sParams, string[] saNodes)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sWkt = sWkt;
            s_Command.m_sCi = sCi;
            s_Command.m_sParams = sParams;
            s_Command.m_saNodes = saNodes;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("SI");
            InitSI();
        }

        private void InitSI()
        {
            // Every section after the address is optional, so a bare '>SI:12' followed by a
            // carriage return matches with only Address captured. The line must end with that
            // carriage return.
            ParamSet ps = new ParamSet(
                ">SI:(?<Address>[0-9]+)(;DIAG(?<Diag>[0-9]+))?(,INT(?<Int>[0-9]+))?(,AVG(?<Avg>[0-9]+))?(,(?<Params>.+))?\r",
                "Common Interrogate Response");
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Diag"));
            ps.m_lsParams.Add(new ParseCfgParam("Avg"));
            ps.m_lsParams.Add(new ParseCfgParam("Int"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);

        }

        protected override string PrepareCommand(bool bDirect)
        {
            string sCommand = "SI:";
            if (bDirect == false)
            {
                sCommand = String.Format("SI:{0};W{1},", m_sAddress, s_sWakeupValue);
            }
            // INT1 is always sent. Example: a direct send with WKT 5, CI 2, no params and nodes
            // {3, 4} gives 'SI:INT1,WKT5,CI2,IR3,IR4'.
            sCommand += String.Format("INT1,WKT{0},CI{1}", m_sWkt, m_sCi);
            if (!String.IsNullOrEmpty(m_sParams))
            {
                // Unlike SC and SENS, this class does not clear Params after building, so the text
                // stays on the shared instance until the next getCommand or reply.
                sCommand += String.Format(",{0}", m_sParams);
            }
            
            foreach (string sNode in m_saNodes)
            {
                sCommand += String.Format(",IR{0}", sNode);
            }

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
                        case "Diag": m_sDiag = pi.sValue; break;
                        case "Int": m_sInt = pi.sValue; break;
                        case "Avg": m_sAvg = pi.sValue; break;
                        case "Params": m_sParams = pi.sValue; break;
                    }
                }
                Notify();
            }
            return true;
        }
    }
}
