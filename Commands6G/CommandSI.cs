/*
 * Builds an "SI" command for one address. The command always holds INT1 with the WKT and CI
 * values, followed by optional extra parameters and one IR entry per node address. The reply is
 * parsed into its address, its optional DIAG, INT and AVG numbers and its remaining parameters.
 * The static constructor creates one readonly shared instance and passes it to Receiver6G.Add,
 * getCommand overwrites its fields, and SetParams calls Notify but not Completed.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandSI : GenericMsg
    {
        private static readonly CommandSI s_Command;

        private CommandSI()
            : base()
        {
            m_sName = "SI";
        }

        static CommandSI()
        {
            s_Command = new CommandSI();
            Receiver6G.Add(s_Command);
        }

        public string m_sWkt;
        public string m_sCi;
        /// <summary>
        /// Diag, Int and Avg start empty and are set only by SetParams from a matched reply.
        /// </summary>
        public string m_sDiag = "";
        public string m_sInt = "";
        public string m_sAvg = "";
        /// <summary>
        /// Must be non-null when PrepareCommand runs, since it is iterated there; an empty array
        /// adds no IR entries.
        /// </summary>
        public string[] m_saNodes;
        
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
            // The optional parts must appear in the order DIAG, INT, AVG, and the line must end in
            // a carriage return; whatever follows them becomes Params.
            ParamSet nr = new ParamSet(">SI:(?<Address>[0-9]+)(;DIAG(?<Diag>[0-9]+))?(,INT(?<Int>[0-9]+))?(,AVG(?<Avg>[0-9]+))?(,(?<Params>.+))?\r", "Common Interrogate Response");
            nr.m_lsParams.Add(new ParseCfgParam("Address"));
            nr.m_lsParams.Add(new ParseCfgParam("Diag"));
            nr.m_lsParams.Add(new ParseCfgParam("Avg"));
            nr.m_lsParams.Add(new ParseCfgParam("Int"));
            nr.m_lsParams.Add(new ParseCfgParam("Params"));
            this.m_lsRegEx.Add(nr);
        }

        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "SI:";
            if (!bDirect)
            {
                sCmd = String.Format("SI:{0};W{1},", m_sAddress, GenericMsg.s_sWakeupValue);
            }
            // Example: WKT "5", CI "10", params "X1" and nodes {"3","4"} in direct mode give
            // "SI:INT1,WKT5,CI10,X1,IR3,IR4".
            sCmd += String.Format("INT1,WKT{0},CI{1}", m_sWkt, m_sCi);
            if (!String.IsNullOrEmpty(m_sParams))
            {
                sCmd += String.Format(",{0}", m_sParams);
            }

            foreach (string sNodeAddr in m_saNodes)
            {
                sCmd += String.Format(",IR{0}", sNodeAddr);
            }

            // m_sParams is not cleared here, so preparing again sends the same parameters.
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
                        case "Diag":
                            m_sDiag = pcp.sValue;
                            break;
                        case "Int":
                            m_sInt = pcp.sValue;
                            break;
                        case "Avg":
                            m_sAvg = pcp.sValue;
                            break;
                        case "Params":
                            m_sParams = pcp.sValue;
                            break;
                    }
                }
                Notify();
            }
            return true;
        }
    }
}
