/*
 * Sends a DB command with caller-supplied text and keeps the text of the reply. getCommand
 * overwrites the address and parameter text on the shared instance, which is registered with
 * Receiver6G on first use. PrepareCommand uses only the parameter text, so direct and remote sends
 * produce the same string, and the reply pattern carries no address.
 */
using System;

using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandDB : GenericMsg
    {
        private static CommandDB s_Command;

        private CommandDB() { m_sName = "DB"; }
        static CommandDB()
        {
            s_Command = new CommandDB();
            Receiver6G.Add(s_Command);
        }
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
            // Everything between DB: and the trailing carriage return becomes Params, and at least
            // one character is required there.
            ParamSet ps = new ParamSet(">DB:(?<Params>.+)\r", "Debug Response");

            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);

        }
        
        protected override string PrepareCommand(bool bDirect)
        {
            // bDirect makes no difference; for example, parameter text ON gives DB:ON.
            return String.Format("DB:{0}", m_sParams);
        }
        protected override bool SetParams(ParamSet ps)
        {
            bool error = HandleNoDataOrReply(ps);
            if (!error)
            {
                foreach (ParseCfgParam param in ps.m_lsParams)
                {
                    switch (param.m_sName)
                    {
                        case "Params":
                            // m_sParams holds the outgoing text and, after a reply, the reply
                            // text, so each new send needs a fresh getCommand.
                            m_sParams = param.sValue;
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
