/*
 * Queries a unit's modem status through one shared instance. PrepareCommand sends "US:" either
 * alone or with the address and wakeup part. SetParams stores the reply text and builds a new US
 * object from it.
 */
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandUS : GenericMsg
    {
        static CommandUS s_Command;
        /// <summary>
        /// Starts as a US built from empty text and is replaced only when a reply carries Params,
        /// so it holds the last decoded reply.
        /// </summary>
        public US US = new US("");

        #region Command Responses

        private CommandUS()
        {
            m_sName = "US";
        }
        static CommandUS()
        {
            s_Command = new CommandUS();
            Receiver6G.Add(s_Command);
        }

        public static CommandUS getCommand(string sAddress)
        {
            s_Command.m_sAddress = sAddress;

            return s_Command;
        }
        #endregion
        protected override void InitCommandResponses()
        {
            InitNoReply("US");
            InitUS();
        }

        #region CommandInitialisation
        private void InitUS()
        {
            ParamSet ParmSet = new ParamSet(
                @">US:(?<Address>[0-9]+)(?<Params>.+)",
                "Modem Status Response");
            ParmSet.m_lsParams.Add(new ParseCfgParam("Address"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Params"));

            m_lsRegEx.Add(ParmSet);
        }

        #endregion

        protected override string PrepareCommand(bool bDirect)
        {
            string sCommand = "";
            if (bDirect)
                sCommand = "US:";
            else 
                sCommand = string.Format(@"US:{0};W{1}", m_sAddress, s_sWakeupValue);
            return sCommand;
        }

        /// <summary>
        /// This method will be called when a receiving class such Receiver6G receives a message sent by the unit at the other end
        /// </summary>
        protected override bool SetParams(ParamSet ps)
        {
            // Cleared before decoding, so a no-reply result leaves m_sParams empty.
            m_sParams = "";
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
                            US = new US(m_sParams);
                            break;
                        default:
                            break;
                    }
                }

                // Unlike TIME and SWD_GID, this reply handler calls StopTimer before Notify and
                // Completed.
                StopTimer();
                Notify();
                Completed();
            }

            return true;
        }
    }
}
