/*
 * Sends DB followed by caller-supplied text and keeps the reply text. getCommand sets the address
 * and parameters on the single registered instance. PrepareCommand uses only the parameters and
 * does not look at bDirect, so every request is "DB:" plus m_sParams. SetParams stores the matched
 * reply in m_sParams, overwriting the request text.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandDB : GenericMsg
    {
        private CommandDB()
        {
            m_sName = "DB";
        }
        static CommandDB()
        {
            s_Command = new CommandDB();
            CommsLib6G.Receiver6G.Add(s_Command);
        }
        private static CommandDB s_Command;

        public static CommandDB getCommand(string sAddress, string sParams)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("DB");
            InitDb();
        }

        private void InitDb()
        {
            // Only the text between >DB: and the trailing \r is captured. This reply has no
            // address group.
            ParamSet p = new ParamSet(">DB:(?<Params>.+)\r", "Debug Response");
            p.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(p);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = String.Format("DB:{0}", m_sParams);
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
                        case "Params":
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
