/*
 * Requests a unit's fixed status and decodes the reply into an FS object. getCommand sets the
 * address on the shared instance, which was passed to Receiver6G.Add on first use. PrepareCommand
 * builds the request and then calls resetParams, which clears the address, UID, text and FS object
 * so that only reply data fills them. SetParams copies the address and hexadecimal UID from a
 * matching reply and decodes the remaining text into a new FS.
 */
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandFS : GenericMsg
    {
        /// <summary>
        /// Uppercase hexadecimal digits from the U field of the last reply, or empty after a send.
        /// </summary>
        public string m_sUID;
        /// <summary>
        /// Null from each send until a matching reply arrives, so readers must check for null.
        /// </summary>
        public FS FS;
        private static CommandFS s_Command;
        
        private CommandFS() { m_sName = "FS"; }
        static CommandFS()
        {
            s_Command = new CommandFS();
            Receiver6G.Add(s_Command);
        }
        public static CommandFS getCommand(string sAddress)
        {
            s_Command.m_sAddress = sAddress;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("FS");
            InitFS();
        }

        private void InitFS()
        {
            // The UID group matches as many characters from 0-9 and A-F as it can, so Params
            // starts at the first character outside that set.
            ParamSet ps = new ParamSet(">FS:(?<Address>[0-9]+),U(?<Uid>[0-9A-F]+)(?<Params>.+)", "Fixed Status Response");

            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Uid"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);

        }
        /// <summary>
        /// The address and wakeup value are added only for remote sends with a non-empty address;
        /// otherwise the bare FS is sent, so an empty address in remote mode still gives FS.
        /// </summary>
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "FS";
            if (!bDirect && !string.IsNullOrEmpty(m_sAddress))
            {
                sCmd = string.Format("{0}:{1};W{2}", sCmd, m_sAddress, GenericMsg.s_sWakeupValue);
            }
            // Runs after the address has been used, so the address stays blank until the reply
            // supplies one.
            resetParams();
            return sCmd;
        }

        public void resetParams()
        {
            m_sAddress = "";
            m_sUID = "";
            m_sParams = "";
            FS = null;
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

                        case "Uid":
                            m_sUID = param.sValue;
                            break;

                        case "Params":
                            m_sParams = param.sValue;
                            FS = new FS("");
                            FS.DecodeString(m_sParams);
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
