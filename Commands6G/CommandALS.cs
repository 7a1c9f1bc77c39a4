/*
 * Queries a remote unit for ALS and keeps the raw reply text. The shared registered instance gets
 * its address from getCommand. PrepareCommand always builds the addressed wake-up form, whatever
 * bDirect is. SetParams stores the reply's address and the remaining text in m_sParams without
 * decoding it further.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandALS : GenericMsg
    {
        private CommandALS()
        {
            m_sName = "ALS";
        }
        static CommandALS()
        {
            s_Command = new CommandALS();
            CommsLib6G.Receiver6G.Add(s_Command);
        }
        private static CommandALS s_Command;
        public static CommandALS getCommand(string sAddress)
        {
            s_Command.m_sAddress = sAddress;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("ALS");
            InitALS();
        }
        private void InitALS()
        {
            // The comma after the digits is required and is not captured. For example, >ALS:4,OK
            // gives Address "4" and Params "OK".
            ParamSet p = new ParamSet(">ALS:(?<Address>[0-9]+),(?<Params>.+)", "Acoustic Link Status Response");
            p.m_lsParams.Add(new ParseCfgParam("Address"));
            p.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(p);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = String.Format("ALS:{0};W{1}", m_sAddress, s_sWakeupValue);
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
