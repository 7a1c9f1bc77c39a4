/*
 * Requests FS from a unit and decodes the reply into an FS object, along with its address and UID.
 * getCommand sets the address on the single registered instance. PrepareCommand builds the request
 * and then clears the address, UID, parameters and FS result. These fields stay empty until a
 * reply arrives and SetParams refills them. Because the address does not survive PrepareCommand,
 * getCommand must be called before every send.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandFS : GenericMsg
    {
        /// <summary>
        ///  UID
        /// </summary>
        public string m_sUID = null;
        public FS FS = null;
        private CommandFS()
        {
            m_sName = "FS";
        }
        static CommandFS()
        {
            s_Command = new CommandFS();
            CommsLib6G.Receiver6G.Add(s_Command);
        }
        private static CommandFS s_Command;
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
            // The UID is the run of uppercase hex characters right after U. For example,
            // >FS:7,U1A2Bxyz gives Address "7", Uid "1A2B" and Params "xyz". Hex characters that
            // directly follow the UID are absorbed into it.
            ParamSet p = new ParamSet(">FS:(?<Address>[0-9]+),U(?<Uid>[0-9A-F]+)(?<Params>.+)", "Fixed Status Response");
            p.m_lsParams.Add(new ParseCfgParam("Address"));
            p.m_lsParams.Add(new ParseCfgParam("Uid"));
            p.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(p);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "FS";
            // An empty address falls back to the bare FS request, even when bDirect is false.
            if (!bDirect && !String.IsNullOrEmpty(m_sAddress))
            {
                sCmd = String.Format("{0}:{1};W{2}", sCmd, m_sAddress, s_sWakeupValue);
            }
            this.resetParams();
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
            bool bRetVal = HandleNoDataOrReply(ps);
            if (!bRetVal)
            {
                foreach (ParseCfgParam p in ps.m_lsParams)
                {
                    switch (p.m_sName)
                    {
                        case "Address":
                            m_sAddress = p.sValue;
                            break;
                        case "Uid":
                            m_sUID = p.sValue;
                            break;
                        case "Params":
                            m_sParams = p.sValue;
                            // A new FS is created for each reply and filled by DecodeString,
                            // replacing any earlier one.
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
