/*
 * Builds SC commands that store settings, lock or unlock a unit, or change its address, and parses
 * the SC reply into a new SC value. As with the other commands, one static instance registered
 * with Receiver6G is reconfigured by each getCommand call and then returned. Non-direct sends are
 * addressed to m_sOldAddress. For an address change that field holds the unit's current address,
 * while m_sAddress holds the new one. SetParams stores the reply fields and then calls Notify and
 * Completed.
 */
using System;

using Ixmebex.CommsLib6G;
using System.Security.Cryptography;


namespace Ixmebex.Commands6G
{
    public class CommandSC : GenericMsg
    {
        public SC SC = new SC("");

        public string m_sOldAddress;
        public string m_sUID;

        public enum cmdVariants
        {
            eNone, eStore, eLock, eUnlock, eAddress,
            /// <summary>
            /// Aliases share values: ALL_CONFIG is eNone, and vSTORE and parameter1 are both
            /// eStore.
            /// </summary>
            ALL_CONFIG = eNone, vSTORE = eStore, parameter1 = eStore
        }
        public cmdVariants m_eCmd;

        static CommandSC s_Command;
        private CommandSC() { m_sName = "SC"; }

        static CommandSC()
        {
            s_Command = new CommandSC();
            Receiver6G.Add(s_Command);
        }

        /// <summary>
        /// Direct Address change using the CS command
        /// </summary>
        /// <param name="sOldAddress"></param>
        /// <param name="sUid"></param>
        /// <param name="sAddress"></param>
        /// <param name="sParams"></param>
        /// <returns></returns>
        public static CommandSC getCommand(string sOldAddress, string sUid, string sAddress, string sParams)
        {
            s_Command.m_eCmd = cmdVariants.eAddress;
            s_Command.m_sParams = sParams;
            s_Command.m_sAddress = sAddress;
            s_Command.m_sOldAddress = sOldAddress;
            s_Command.m_sUID = sUid;
            return s_Command;
        }

        /// <summary>
        /// Sets the old and new address to the same value and clears Params, so an eNone request
        /// made through this overload sends no parameter text.
        /// </summary>
        public static CommandSC getCommand(string sAddress, string sUid, cmdVariants eCmd)
        {
            if (s_Command == null)
            {
                s_Command = new CommandSC();
                s_Command.Initialise();
                Receiver6G.Add(s_Command);
            }
            s_Command.m_eCmd = eCmd;
            s_Command.m_sAddress = sAddress;
            s_Command.m_sOldAddress = sAddress;
            s_Command.m_sUID = sUid;
            s_Command.m_sParams = "";
            return s_Command;

        }

        protected override void InitCommandResponses()
        {
            InitNoReply("SC");
            InitSC();
        }

        private void InitSC()
        {
            // The pattern needs a trailing carriage return; Params takes everything after the UID
            // up to that return.
            ParamSet ps = new ParamSet(
                ">SC:(?<Address>[0-9]+),U(?<Uid>[0-9A-F]+)(?<Params>.+)\r",
                "Secure command Response");
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Uid"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(bool bDirect)
        {
            string sCommand = "SC:";
            // Non-direct sends wake the unit at its old address. For example, old address 5 gives
            // 'SC:5;W' plus the wakeup value plus ','.
            if (bDirect == false)
            {
                sCommand = sCommand + m_sOldAddress + ",";
                sCommand = String.Format("SC:{0};W{1},",
                    m_sOldAddress, s_sWakeupValue);
            }


            switch (m_eCmd)
            {

                case cmdVariants.eStore:
                    // SC:<OLD_TAddr>;W*,U<TUid>,STR; CS
                    sCommand = String.Format("{0}U{1},STR;CS;MS", sCommand, m_sUID);
                    break;

                case cmdVariants.eLock:
                    // SC:<TUid>,LKD1
                    sCommand = String.Format("{0}U{1},LKD1", sCommand, m_sUID);
                    break;

                case cmdVariants.eUnlock:
                    // SC:<TUid>,LKD0
                    sCommand = String.Format("{0}U{1},LKD0", sCommand, m_sUID);
                    break;
                // Example: a direct send with UID 1A2B, new address 7 and Params 'X' gives
                // 'SC:U1A2B,AD7,X'. An empty Params still leaves a trailing comma.
                case cmdVariants.eAddress:
                    sCommand = String.Format(
                         "{0}U{1},AD{2},{3}", sCommand, m_sUID, m_sAddress, m_sParams);
                    break;

                default:
                    // eNone appends Params after the UID only when there are any; with none the
                    // result is just the prefix, which is 'SC:' when direct.
                    if (!String.IsNullOrEmpty(m_sParams))
                    {
                        sCommand = String.Format("{0}U{1},{2}", sCommand, m_sUID, m_sParams);
                    }
                    //else no Params
                    break;
            }
            // Params is cleared once it is built into the text, so a later send on the shared
            // instance does not repeat it.
            m_sParams = "";
            return sCommand;
        }
        protected override bool SetParams(ParamSet ps)
        {
            if (HandleNoDataOrReply(ps) == false)
            {
                foreach (ParseCfgParam pi in ps.m_lsParams)
                {
                    switch (pi.m_sName)
                    {
                        case "Address":
                            {
                                m_sAddress = pi.sValue;
                            }
                            break;
                        case "Uid": m_sUID = pi.sValue; break;
                        case "Params":
                            {
                                m_sParams = pi.sValue;
                                // SC is rebuilt from each reply's Params text, replacing the value
                                // from the previous reply.
                                SC = new SC(m_sParams);
                            }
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
