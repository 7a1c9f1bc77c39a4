/*
 * Requests a random value from a unit during authentication and exposes it through sKey. The
 * shared instance is registered with Receiver6G when the class is first used. getCommand sets the
 * address and clears the reply text, and PrepareCommand builds the request. SetParams then stores
 * the address and the text after RN from a matching reply.
 */
using System;

using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandARND : GenericMsg
    {
        /// <summary>
        /// Neither getCommand nor PrepareCommand clears this field, so it holds the last received
        /// value until a new matching reply replaces it.
        /// </summary>
        private string m_sKey = "";
        private static CommandARND s_Command;
        public string sKey
        {
            get { return m_sKey; }
        }

        private CommandARND() { m_sName = "ARND"; }
        static CommandARND()
        {
            s_Command = new CommandARND();
            Receiver6G.Add(s_Command);
        }
        public static CommandARND getCommand(string sAddress)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = "";
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("ARND");
            InitARND();
        }

        private void InitARND()
        {
            // The reply must end with a carriage return. The Key group captures everything between
            // RN and that return.
            ParamSet ps = new ParamSet(">ARND:(?<Address>[0-9]+),RN(?<Key>.+)\r", "Authentication Initial Response");

            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Key"));
            m_lsRegEx.Add(ps);

        }
        /// <summary>
        /// Direct mode sends the bare command name with no address, while remote mode adds the
        /// address and the wakeup value.
        /// </summary>
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "";
            if (bDirect)
            {
                sCmd = "ARND";
            }
            else
            {
                sCmd = String.Format("ARND:{0};W{1}", m_sAddress, GenericMsg.s_sWakeupValue);
            }
            m_sParams = "";
            return sCmd;
        }
        protected override bool SetParams(ParamSet ps)
        {
            if (!HandleNoDataOrReply(ps))
            {
                foreach (ParseCfgParam param in ps.m_lsParams)
                {
                    switch (param.m_sName)
                    {
                        case "Address":
                            m_sAddress = param.sValue;
                            break;

                        case "Key":
                            m_sKey = param.sValue;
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
