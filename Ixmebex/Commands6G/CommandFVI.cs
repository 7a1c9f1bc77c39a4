/*
 * Requests FVI output from a unit, sending the bare name when connected directly and wrapping it
 * in an RLY command for a remote address. A single instance is created and passed to
 * Receiver6G.Add on first use, and getCommand sets only its address. SetParams keeps the whole
 * reply text, then notifies and completes without calling StopTimer.
 */
using System;

using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandFVI : GenericMsg
    {
        private static CommandFVI s_Command;

        private CommandFVI() { m_sName = "FVI"; }
        static CommandFVI()
        {
            s_Command = new CommandFVI();
            Receiver6G.Add(s_Command);
        }
        public static CommandFVI getCommand(string sAddress)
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
            // The colon is optional, so Params is all the text after FVI, with or without a colon.
            ParamSet ps = new ParamSet(@">FVI:?(?<Params>.+)", "FVI Response");

            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);

        }
        protected override string PrepareCommand(bool bDirect)
        {
            // FVI does not support wakeup parameter - needs to be sent remotely
            string sCmd = "FVI";
            if (!bDirect)
            {
                // For example, address 4 gives RLY:4;W, then the wakeup value, a pipe and FVI.
                sCmd = String.Format("RLY:{0};W{1}|{2}", m_sAddress, GenericMsg.s_sWakeupValue, sCmd);
            }
            return sCmd;
        }

        /// <summary>
        /// Clears only the reply text; the address is left as last set.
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
                        // The reply pattern has no address group, so the address stays as
                        // getCommand set it.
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
