/*
 * Sends DIAG with caller-supplied text and keeps the reply's address and text. The shared
 * registered instance receives the address and parameters from getCommand. PrepareCommand builds
 * "DIAG:" plus m_sParams whatever bDirect is, and the address is not sent. SetParams overwrites
 * m_sAddress and m_sParams from the reply.
 */
using System;
using System.Windows.Forms;
using CommsLib6G;

namespace Commands6G
{
    public class CommandDIAG : GenericMsg
    {
        private CommandDIAG()
        {
            m_sName = "DIAG";
        }
        static CommandDIAG()
        {
            s_Command = new CommandDIAG();
            CommsLib6G.Receiver6G.Add(s_Command);
        }
        private static CommandDIAG s_Command;
        public static CommandDIAG getCommand(string sAddress, string sParams)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("DIAG");
            InitDiag();
        }
        private void InitDiag()
        {
            // The reply must carry digits, a comma and a trailing \r. For example, >DIAG:3,T1\r
            // gives Address "3" and Params "T1".
            ParamSet p = new ParamSet(">DIAG:(?<Address>[0-9]+),(?<Params>.+)\r", "Diagnostic Response");
            p.m_lsParams.Add(new ParseCfgParam("Address"));
            p.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(p);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = String.Format("DIAG:{0}", m_sParams);
            return sCmd;
        }
        protected override bool SetParams(ParamSet ps)
        {
            bool bRetVal = HandleNoDataOrReply(ps);
            if (!bRetVal)
            {
                foreach (ParseCfgParam p in ps.m_lsParams)
                {
                    switch (p.m_sName)
                    {
                        case "Address":
                            m_sAddress = p.sValue;
                            break;
                        case "Params":
                            // The request text held in m_sParams is replaced here by the reply
                            // text.
                            m_sParams = p.sValue;
                            break;
                    }
                }
                StopTimer();
                Notify();
                Completed();
            }
            return true;
        }
    }
}
