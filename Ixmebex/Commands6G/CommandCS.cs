/*
 * Reads or writes a unit's configuration status and parses the reply into a CS object exposed as
 * oCS. Each getCommand overload resets the shared instance's address, outgoing parameter text and
 * read/write flag. PrepareCommand builds either a query or a set command from these values and
 * then clears the parameter text. When a matching reply arrives, SetParams stores the address and
 * text and rebuilds oCS from that text. Only the three-argument overload lets the caller choose
 * the flag: the two-argument form always sets and the one-argument form always reads.
 */
using System;

using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandCS : GenericMsg
    {
        /// <summary>
        /// When true, m_sParams is sent as new settings; when false, a bare query is sent.
        /// </summary>
        public bool m_bSet;
        /// <summary>
        /// Starts as a CS built from an empty string and is replaced, not updated, on each matching
        /// reply, so a reference taken earlier from oCS keeps the old values.
        /// </summary>
        private CS m_CS = new CS("");
        public CS oCS { get { return m_CS; } }

        private static CommandCS s_Command;

        private CommandCS() { m_sName = "CS"; }
        static CommandCS()
        {
            s_Command = new CommandCS();
            Receiver6G.Add(s_Command);
        }
        /// <summary>
        /// Creates the shared instance only if it is still null. The static constructor has already
        /// created it, so normally this just returns it.
        /// </summary>
        private static CommandCS Init()
        {
            if (s_Command == null)
            {
                s_Command = new CommandCS();
            }
            return s_Command;
        }
        public static CommandCS getCommand(string sAddress, string sParams, bool bSet)
        {
            Init();
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            s_Command.m_bSet = bSet;
            return s_Command;
        }
        public static CommandCS getCommand(string sAddress, string sParams)
        {
            Init();
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            s_Command.m_bSet = true;
            return s_Command;
        }
        public static CommandCS getCommand(string sAddress)
        {
            Init();
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = "";
            s_Command.m_bSet = false;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("CS");
            InitCS();
        }

        private void InitCS()
        {
            // Params starts right after the address digits, with no required separator, and stops
            // before the trailing carriage return.
            ParamSet ps = new ParamSet(@">CS:(?<Address>[0-9]+)(?<Params>.+)\r", "Configuration Status Response");

            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);

        }
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "";
            // Direct mode drops the address; a read sends CS: with nothing after the colon.
            if (bDirect)
            {
                if (m_bSet)
                {
                    sCmd = String.Format("CS:{0}", m_sParams);
                }
                else
                {
                    sCmd = "CS:";
                }
            }
            else
            {
                if (m_bSet)
                {
                    // The placeholders put the wakeup value before the settings; for example,
                    // address 3 with settings X gives CS:3;W, then the wakeup value, a comma and
                    // X.
                    sCmd = String.Format("CS:{0};W{2},{1}", m_sAddress, m_sParams, GenericMsg.s_sWakeupValue);
                }
                else
                {
                    sCmd = String.Format("CS:{0};W{1}", m_sAddress, GenericMsg.s_sWakeupValue);
                }
            }
            // Cleared once the command text is built, so m_sParams stays empty until a reply fills
            // it.
            m_sParams = "";
            return sCmd;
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
                            m_CS = new CS(m_sParams);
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
