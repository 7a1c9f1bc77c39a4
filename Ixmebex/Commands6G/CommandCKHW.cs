/*
 * Requests CKHW output from a unit, either directly or, for a remote unit, wrapped inside an RLY
 * command. The shared instance is created and handed to Receiver6G.Add on first use, and
 * getCommand sets only its address. SetParams stores the whole reply text and then notifies and
 * completes; like FS, FVI and RLY here, it does not call StopTimer first.
 */
using System;

using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandCKHW : GenericMsg
    {
        private static CommandCKHW s_Command;

        private CommandCKHW() { m_sName = "CKHW"; }
        static CommandCKHW()
        {
            s_Command = new CommandCKHW();
            Receiver6G.Add(s_Command);
        }
        public static CommandCKHW getCommand(string sAddress)
        {
            s_Command.m_sAddress = sAddress;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("CKHW");
            InitCKHW();
        }

        private void InitCKHW()
        {
            // The colon after CKHW is optional, so Params takes all text after the name whether or
            // not a colon follows.
            ParamSet ps = new ParamSet(@">CKHW:?(?<Params>.+)", "CKHW Response");

            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);

        }
        protected override string PrepareCommand(bool bDirect)
        {
            // CKHW does not support wakeup parameter - needs to be sent remotely
            string sCmd = "CKHW";
            if (!bDirect)
            {
                // The remote form nests the bare command after a pipe; for example, address 7
                // gives RLY:7;W, then the wakeup value, then |CKHW.
                sCmd = String.Format("RLY:{0};W{1}|{2}", m_sAddress, GenericMsg.s_sWakeupValue, sCmd);
            }
            return sCmd;
        }

        /// <summary>
        /// Clears only the stored reply text and leaves the address as last set.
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
                        case "Params":
                            // The reply pattern has no address group, so the address stays as
                            // getCommand set it.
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
