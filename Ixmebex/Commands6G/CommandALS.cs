/*
 * Queries a remote unit's link status by sending ALS with the unit's address and the shared wakeup
 * value, and keeps the address and text of the reply. One shared instance is created and handed to
 * Receiver6G.Add on first use. getCommand readdresses that same instance, so the previous reply
 * text stays in m_sParams until a new reply overwrites it.
 */
using System;

using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandALS : GenericMsg
    {
        private static CommandALS s_Command;

        private CommandALS() { m_sName = "ALS"; }
        static CommandALS()
        {
            s_Command = new CommandALS();
            Receiver6G.Add(s_Command);
        }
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
            // A comma must follow the address digits and Params captures the rest, so a reply
            // holding only an address does not match this set.
            ParamSet ps = new ParamSet(">ALS:(?<Address>[0-9]+),(?<Params>.+)", "Acoustic Link Status Response");

            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);

        }

        protected override string PrepareCommand(bool bDirect)
        {
            // bDirect is ignored and the address and wakeup prefix are always included; for
            // example, address 12 gives ALS:12;W followed by the wakeup value.
            return String.Format("ALS:{0};W{1}", m_sAddress, GenericMsg.s_sWakeupValue);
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

                        case "Params":
                            m_sParams = param.sValue;
                            break;
                    }
                }
                // The timer is stopped before listeners are notified and the command is marked
                // complete.
                StopTimer();
                Notify();
                Completed();
            }
            return true;
        }

    }

}
