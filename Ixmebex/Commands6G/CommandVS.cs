/*
 * Reads or writes a unit's volatile status through one shared instance. The two getCommand
 * overloads set the address and either the text to write or an empty read. PrepareCommand builds
 * the VS request and then clears the stored text and the decoded status. SetParams decodes a reply
 * into a new VS object before calling Notify and Completed.
 */
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandVS : GenericMsg
    {
        static CommandVS s_Command;
        protected VS m_VS;
        public VS VS { get { return m_VS; } }

        public bool m_bSet;

        #region Command Responses

        private CommandVS()
        {
            m_sName = "VS";
        }
        static CommandVS()
        {
            s_Command = new CommandVS();
            Receiver6G.Add(s_Command);
        }

        public static CommandVS getCommand(string sAddress, string sParams, bool bSet)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            s_Command.m_bSet = bSet;
            return s_Command;
        }

        /// <summary>
        /// Resets the parameters and the set flag, so a query does not resend text left by an
        /// earlier set call.
        /// </summary>
        public static CommandVS getCommand(string sAddress)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = "";
            s_Command.m_bSet = false;
            return s_Command;
        }
        #endregion
        protected override void InitCommandResponses()
        {
            InitNoReply("VS");
            InitVS();
        }

        #region CommandInitialisation
        private void InitVS()
        {
            ParamSet ParmSet = new ParamSet(
                @">VS:(?<Address>[0-9]+)(?<Params>.+)",
                "Volatile Status Response");
            ParmSet.m_lsParams.Add(new ParseCfgParam("Address"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Params"));

            m_lsRegEx.Add(ParmSet);
        }

        #endregion

        protected override string PrepareCommand(bool bDirect)
        {
            string sCommand = "";
            if (bDirect)
            {
                if (m_bSet)
                    sCommand = string.Format("VS:{0}",  m_sParams);
                else
                    sCommand = "VS:";
            }
            else if (m_bSet)
                sCommand = string.Format(@"VS:{0};W{2},{1}",  m_sAddress, m_sParams, s_sWakeupValue);
            else
                sCommand = string.Format(@"VS:{0};W{1}",  m_sAddress, s_sWakeupValue);

            // Cleared only after the text is formatted; until a reply with Params arrives, VS
            // returns null.
            m_sParams = "";
            m_VS = null;
            return sCommand;
        }

        /// <summary>
        /// This method will be called when a receiving class such Receiver6G receives a message sent by the unit at the other end
        /// </summary>
        protected override bool SetParams(ParamSet ps)
        {
            bool bRes = HandleNoDataOrReply(ps);
            if (!bRes)
            {
                foreach (ParseCfgParam pr in ps.m_lsParams)
                {
                    switch (pr.m_sName)
                    {
                        case "Address":
                            m_sAddress = pr.sValue;
                            break;

                        case "Params":
                            m_sParams = pr.sValue;
                            // Each reply gets a fresh VS built from empty text, and the raw Params
                            // text is then passed to its DecodeString.
                            m_VS = new VS("");
                            m_VS.DecodeString(m_sParams);
                            break;
                        default:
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
