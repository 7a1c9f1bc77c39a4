/*
 * Sends a caller-named command either directly or addressed with the wakeup prefix. It captures a
 * reply shaped as '>' plus capitals, a colon, an optional address and parameter characters.
 * getCommand reconfigures the static instance registered with Receiver6G. SetParams stops the
 * timer and calls Notify but leaves completion to CommandCompleted.
 */
using System;

using Ixmebex.CommsLib6G;


namespace Ixmebex.Commands6G
{
    public class CommandsAny : GenericMsg
    {
        public string m_sCmd;
        static CommandsAny s_Command;
        private CommandsAny() { m_sName = "CustomMdmCmd"; }

        static CommandsAny()
        {
            s_Command = new CommandsAny();
            Receiver6G.Add(s_Command);
        }

        public static CommandsAny getCommand(string sCmd, string sAddress, string sParams)
        {
            s_Command.m_sCmd = sCmd;
            s_Command.m_sAddress = sAddress;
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
                ">(?<Cmd>[A-Z]+):((?<Address>[0-9]+),)?(?<Params>[0-9A-Z,;\\-_/.]+)",
                "6G Command Response");
            ps.m_lsParams.Add(new ParseCfgParam("Cmd"));
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(bool bDirect)
        {
            string sCommand = "";
            // Direct example: 'ABC' with '1,2' gives 'ABC:1,2'. Addressed example: the same
            // command with address 12 gives 'ABC:12;W' plus the wakeup value plus ',1,2'.
            if (bDirect)
            {
                sCommand = String.Format(
                    "{0}:{1}",
                    m_sCmd,
                    m_sParams);
            }
            else
            {
                // Without params, no comma follows the wakeup value.
                string sAppend = "";
                if(!String.IsNullOrEmpty(m_sParams))
                {
                    sAppend = "," + m_sParams;
                }
                sCommand = String.Format(
                    "{0}:{1};W{2}{3}",
                    m_sCmd,
                    m_sAddress,
                    s_sWakeupValue,
                    sAppend);
            }

            CommsLib.Report(DbgLevel.DEBUG, m_sName, "Prepared");

            return sCommand;
        }
        protected override bool SetParams(ParamSet ps)
        {
            foreach (ParseCfgParam pi in ps.m_lsParams)
            {
                switch (pi.m_sName)
                {
                    case "Cmd": m_sCmd = pi.sValue; break;
                    // The address from the request is kept when the reply carries none, so
                    // m_sAddress still names the target.
                    case "Address": if (!String.IsNullOrEmpty(pi.sValue)) m_sAddress = pi.sValue; break;
                    case "Params": m_sParams = pi.sValue; break;
                }
            }

            StopTimer();
            Notify();
            // Custom commands vary in length, so completion is signalled through CommandCompleted.
            return true;
        }
    }

}
