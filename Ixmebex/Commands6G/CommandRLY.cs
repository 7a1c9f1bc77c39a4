/*
 * Sends an arbitrary command string to a remote unit by wrapping it in RLY, or sends it unwrapped
 * in direct mode, and stores the address and text of the reply. getCommand sets the address, inner
 * command and optional relay parameters on the shared instance, which went to Receiver6G.Add on
 * first use. After a reply, m_sParams holds reply text rather than relay parameters, so getCommand
 * must be called again before resending.
 */
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandRLY : GenericMsg
    {
        /// <summary>
        /// The inner command text, sent as is in direct mode and after the pipe in remote mode.
        /// </summary>
        public string m_sCmd = "";
        private static CommandRLY s_Command;

        private CommandRLY() { m_sName = "RLY"; }
        static CommandRLY()
        {
            s_Command = new CommandRLY();
            Receiver6G.Add(s_Command);
        }
        /// <summary>
        /// sParams defaults to empty, which leaves out the comma and parameter part of the remote
        /// form.
        /// </summary>
        public static CommandRLY getCommand(string sAddress, string sCmd, string sParams = "")
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sCmd = sCmd;
            s_Command.m_sParams = sParams;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("RLY");
            InitRLY();
        }

        private void InitRLY()
        {
            // The pipe after the address is optional, so a reply with digits followed directly by
            // text also matches. The address group is greedy, so Params starts at the first
            // character that is not a digit.
            ParamSet ps = new ParamSet(@">RLY:(?<Address>[0-9]+)\|?(?<Params>.+)", "Relay Response");

            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);

        }
        /// <summary>
        /// Relay parameters, when present, follow the wakeup value after a comma. For example,
        /// address 9, parameters P and command X give RLY:9;W, the wakeup value, then ,P|X; with no
        /// parameters the comma is dropped.
        /// </summary>
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = m_sCmd;
            if (!bDirect)
            {
                string sParam = "";
                if (!string.IsNullOrEmpty(m_sParams))
                {
                    sParam = "," + m_sParams;
                }
                sCmd = string.Format("RLY:{0};W{1}{2}|{3}", m_sAddress, GenericMsg.s_sWakeupValue, sParam, m_sCmd);
            }
            return sCmd;
        }

        /// <summary>
        /// Clears only the stored text and leaves the inner command and address unchanged.
        /// </summary>
        protected void ResetParams()
        {
            m_sParams = "";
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
                        case "Address":
                            m_sAddress = param.sValue;
                            break;

                        case "Params":
                            m_sParams = param.sValue;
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
