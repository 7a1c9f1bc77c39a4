/*
 * Sends CKHW either straight to the connected unit or wrapped in an RLY relay to an addressed
 * unit, and stores whatever follows the reply prefix. The shared instance is built and registered
 * once, and getCommand sets its address. PrepareCommand chooses the framing. SetParams copies the
 * matched text into m_sParams and signals completion.
 */
using System;
using System.Windows.Forms;
using CommsLib6G;

namespace Commands6G
{
    public class CommandCKHW : GenericMsg
    {
        private CommandCKHW()
        {
            m_sName = "CKHW";
        }
        static CommandCKHW()
        {
            s_Command = new CommandCKHW();
            CommsLib6G.Receiver6G.Add(s_Command);
        }
        private static CommandCKHW s_Command;
        public static CommandCKHW getCommand(string sAddress)
        {
            s_Command.m_sAddress = sAddress;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("CKHW");
            InitFVI();
        }
        private void InitFVI()
        {
            // The colon is optional, so both >CKHW:ABC and >CKHWABC give Params "ABC".
            ParamSet p = new ParamSet(">CKHW:?(?<Params>.+)", "CKHW Response");
            p.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(p);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "CKHW";
            if (!bDirect)
                sCmd = String.Format("RLY:{0};W{1}|{2}", m_sAddress, s_sWakeupValue, sCmd);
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
                    switch(p.m_sName)
                    {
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
