/*
 * Requests ARND from a unit and captures the reply text after RN as the key exposed through sKey.
 * The static constructor creates and registers the one shared instance, and getCommand sets its
 * address. PrepareCommand sends either the bare ARND or the addressed wake-up form. SetParams
 * fills m_sKey when a reply matches.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandARND : GenericMsg
    {
        private string m_sKey = "";
        private CommandARND()
        {
            m_sName = "ARND";
        }
        static CommandARND()
        {
            s_Command = new CommandARND();
            CommsLib6G.Receiver6G.Add(s_Command);
        }
        private static CommandARND s_Command;
        public static CommandARND getCommand(string sAddress)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = "";
            return s_Command;
        }
        public string sKey { get { return m_sKey; } }

        protected override void InitCommandResponses()
        {
            InitNoReply("ARND");
            InitARND();
        }
        private void InitARND()
        {
            // The trailing \r must be present, and .+ backtracks so the key excludes it. For
            // example, >ARND:5,RN3F2A\r gives Address "5" and Key "3F2A".
            ParamSet p = new ParamSet(">ARND:(?<Address>[0-9]+),RN(?<Key>.+)\r", "Authentication Initial Response");
            p.m_lsParams.Add(new ParseCfgParam("Address"));
            p.m_lsParams.Add(new ParseCfgParam("Key"));
            m_lsRegEx.Add(p);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "";
            // A direct send carries no address and no wake-up value, only the bare word ARND.
            if (bDirect)
            {
                sCmd = "ARND";
            }
            else
            {
                sCmd = String.Format("ARND:{0};W{1}", m_sAddress, s_sWakeupValue);
            }
            // m_sParams is cleared each time a request is built, because the reply's key is kept
            // in m_sKey instead.
            m_sParams = "";
            return sCmd;
        }
        protected override bool SetParams(ParamSet ps)
        {
            if (!HandleNoDataOrReply(ps))
            {
                foreach (ParseCfgParam p in ps.m_lsParams)
                {
                    switch (p.m_sName)
                    {
                        case "Address":
                            m_sAddress = p.sValue;
                            break;
                        case "Key":
                            m_sKey = p.sValue;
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
