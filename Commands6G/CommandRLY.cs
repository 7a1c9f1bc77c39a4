/*
 * Sends any command text, either as it is or wrapped for relaying to an addressed unit, and
 * records the relay reply. getCommand sets the address, m_sDest and the command text on the one
 * registered instance. PrepareCommand sends m_sCmd as it is when bDirect is true and frames it
 * otherwise. SetParams stores the reply's address and text.
 */
using System;
using System.Windows.Forms;
using CommsLib6G;

namespace Commands6G
{
    public class CommandRLY : GenericMsg
    {
        private CommandRLY()
        {
            m_sName = "RLY";
        }
        static CommandRLY()
        {
            s_Command = new CommandRLY();
            CommsLib6G.Receiver6G.Add(s_Command);
        }
        private static CommandRLY s_Command;

        public string m_sDest = "";
        public string m_sCmd = "";

        public static CommandRLY getCommand(string sAddress, string sDest,string sCmd)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sDest = sDest;
            s_Command.m_sCmd = sCmd;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("RLY");
            InitRLY();
        }
        private void InitRLY()
        {
            // The pipe after the address is optional. For example, >RLY:3|FVI:2.1 gives Address
            // "3" and Params "FVI:2.1". Without a pipe, everything after the digits becomes
            // Params.
            ParamSet p = new ParamSet(">RLY:(?<Address>[0-9]+)\\|?(?<Params>.+)", "Relay Response");
            p.m_lsParams.Add(new ParseCfgParam("Address"));
            p.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(p);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = m_sCmd;
            if (!bDirect)
                sCmd = String.Format("RLY:{0};W{1}|{2}", m_sAddress, s_sWakeupValue, m_sCmd);
            return sCmd;
        }

        protected void ResetParams()
        {
            m_sParams = "";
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
                            m_sParams = p.sValue;
                            break;
                    }
                }
                Notify();
                Completed();
            }
            return true;
        }
    }
}
