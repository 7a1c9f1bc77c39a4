/*
 * Sends FVI either directly or as an RLY relay to an addressed unit, and stores the reply text.
 * The shared registered instance takes its address from getCommand. PrepareCommand picks direct or
 * relay framing. SetParams copies the matched Params into m_sParams before signalling completion.
 */
using System;
using System.Windows.Forms;
using CommsLib6G;

namespace Commands6G
{
    public class CommandFVI : GenericMsg
    {
        private CommandFVI()
        {
            m_sName = "FVI";
        }
        static CommandFVI()
        {
            s_Command = new CommandFVI();
            CommsLib6G.Receiver6G.Add(s_Command);
        }
        private static CommandFVI s_Command;
        public static CommandFVI getCommand( string sAddress)
        {
            s_Command.m_sAddress = sAddress;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("FVI");
            InitFVI();
        }
        private void InitFVI()
        {
            // The colon after FVI is optional, and everything after it becomes Params. For
            // example, >FVI:2.1 gives "2.1".
            ParamSet p = new ParamSet(">FVI:?(?<Params>.+)", "FVI Response");
            p.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(p);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "FVI";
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
                    switch (p.m_sName)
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
