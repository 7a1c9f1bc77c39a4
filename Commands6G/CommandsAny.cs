/*
 * Sends an arbitrary command name with parameters, either directly or to an address, and captures
 * any reply of the form ">NAME:[address,]params". The static constructor creates a shared instance
 * and passes it to Receiver6G.Add. SetParams stops the timer and calls Notify but not Completed,
 * so callers end the exchange through CommandCompleted.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandsAny : GenericMsg
    {
        private static CommandsAny s_Command;
        public string m_sCmd;

        private CommandsAny()
            : base()
        {
            base.m_sName = "CustomMdmCmd";
        }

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

        /// <summary>
        /// Static, so code with no reference to the instance can call Completed on the shared
        /// command.
        /// </summary>
        public static void CommandCompleted()
        {
            s_Command.Completed();
        }

        protected override void InitCommandResponses()
        {
            // Only the generic reply pattern is registered; no InitNoReply call is made.
            InitCmd();
        }

        private void InitCmd()
        {
            // The command name is any run of uppercase letters, not only m_sCmd, and the address
            // with its comma is optional.
            ParamSet cmd = new ParamSet(@">(?<Cmd>[A-Z]+):((?<Address>[0-9]+),)?(?<Params>[0-9A-Z,;\-_/.]+)", "Custom Modem Command Response");
            cmd.m_lsParams.Add(new ParseCfgParam("Cmd"));
            cmd.m_lsParams.Add(new ParseCfgParam("Address"));
            cmd.m_lsParams.Add(new ParseCfgParam("Params"));
            this.m_lsRegEx.Add(cmd);
        }

        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "";
            if (bDirect)
            {
                sCmd = String.Format("{0}:{1}", m_sCmd, m_sParams);
            }
            else
            {
                // Example: command "XY", address "3" and params "A1" give "XY:3;W", the wakeup
                // value and ",A1"; empty params drop the comma. Direct mode gives "XY:A1".
                string argParam = (String.IsNullOrEmpty(m_sParams) == true) ? "" : "," + m_sParams;
                sCmd = String.Format("{0}:{1};W{2}{3}", m_sCmd, m_sAddress, GenericMsg.s_sWakeupValue, argParam);
            }
            CommsLib.Report(DbgLevel.DEBUG, m_sName, "Prepared");
            return sCmd;
        }

        protected override bool SetParams(ParamSet ps)
        {
            // HandleNoDataOrReply is not called, so every matched parameter is copied.
            foreach (ParseCfgParam pcp in ps.m_lsParams)
            {
                switch (pcp.m_sName)
                {
                    case "Cmd":
                        m_sCmd = pcp.sValue;
                        break;
                    case "Address":
                        // An omitted address leaves m_sAddress at the value getCommand set.
                        if (!String.IsNullOrEmpty(pcp.sValue))
                            m_sAddress = pcp.sValue;
                        break;
                    case "Params":
                        m_sParams = pcp.sValue;
                        break;
                }
            }
            StopTimer();
            Notify();
            return true;
        }
    }
}
