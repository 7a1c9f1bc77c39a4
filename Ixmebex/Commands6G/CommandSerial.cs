/*
 * Sends any caller-supplied command text as 'Cmd:Params' and captures a reply shaped as '>' plus
 * capitals, an optional colon and parameter characters. Unlike most commands here, SetParams calls
 * StopTimer and Notify but not Completed. Callers end the exchange through CommandCompleted, which
 * completes the shared static instance.
 */
using System;

using Ixmebex.CommsLib6G;


namespace Ixmebex.Commands6G
{
    public class CommandSerial : GenericMsg
    {
        public string m_sCmd = "";
        static CommandSerial s_Command;

        static CommandSerial()
        {
            s_Command = new CommandSerial();
            Receiver6G.Add(s_Command);
        }

        public CommandSerial() { m_sName = "GenericSerial"; }

        public static CommandSerial getCommand(string sCmd, string sParams)
        {
            s_Command.m_sCmd = sCmd;    
            s_Command.m_sParams = sParams; 
            return s_Command;
        }

        public static void CommandCompleted()
        {
            s_Command.Completed();
        }

        protected override void InitCommandResponses()
        {
            InitCmd();
        }

        private void InitCmd()
        {
            ParamSet ps = new ParamSet(
                ">(?<Cmd>[A-Z]+):?(?<Params>[0-9A-Z,;\\-_/.]+)",
                "6G Command Response");
            ps.m_lsParams.Add(new ParseCfgParam("Cmd"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(bool bDirect)
        {
            string sCommand = "";

            // bDirect is ignored, and no address or wakeup value is added. Example: 'ABC' with
            // '1,2' gives 'ABC:1,2'; an empty Params gives 'ABC:'.
            sCommand = String.Format(
                    "{0}:{1}",
                    m_sCmd,
                    m_sParams);
            
            CommsLib.Report(DbgLevel.DEBUG, m_sName, "Prepared");

            return sCommand;
        }
        protected override bool SetParams(ParamSet ps)
        {
            // No HandleNoDataOrReply check runs here, so any matching line overwrites Cmd and
            // Params.
            foreach (ParseCfgParam pi in ps.m_lsParams)
            {
                switch (pi.m_sName)
                {
                    case "Cmd": m_sCmd = pi.sValue; break;
                    case "Params": m_sParams = pi.sValue; break;
                }
            }

            StopTimer();
            Notify();
            return true;
        }
    }
}
