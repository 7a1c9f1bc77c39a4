/*
 * Requests a status string with "US" and keeps the parsed result. The static constructor creates a
 * shared instance and passes it to Receiver6G.Add, and getCommand sets only the address. SetParams
 * stores the reply's trailing text in m_sParams and builds a new US from it.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandUS: GenericMsg
    {
        private static CommandUS s_Command;
        /// <summary>
        /// Starts as a US built from an empty string and is replaced only when a reply supplies
        /// Params.
        /// </summary>
        public US US = new US("");

        private CommandUS():base()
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
                
        protected override void InitCommandResponses()
        {
			InitNoReply("US");
            InitUS();
        }
		
        private void InitUS()
        {
            // Params is required and takes the rest of the line after the address digits.
            ParamSet bps = new ParamSet(">US:(?<Address>[0-9]+)(?<Params>.+)", "Modem Status Response");
            bps.m_lsParams.Add(new ParseCfgParam("Address"));
            bps.m_lsParams.Add(new ParseCfgParam("Params"));
            this.m_lsRegEx.Add(bps);
        }
        
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "";
            if (bDirect)
            {
                sCmd = "US:";  // Status from non awakened Modem
            }
            else
            {
				// Example: address "9" gives "US:9;W" followed by the wakeup value; no parameters
				// are appended.
				sCmd = String.Format("US:{0};W{1}", m_sAddress, GenericMsg.s_sWakeupValue );
            }
            return sCmd;
        }

        protected override bool SetParams(ParamSet ps)
        {
			// Cleared before the no-data check, so a no-reply result leaves m_sParams empty while
			// US keeps its previous object.
			m_sParams = "";
            bool bError = HandleNoDataOrReply(ps);
            if (!bError)
            {
                foreach (ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        case "Address":
                            m_sAddress = pcp.sValue;
                            break;
                        case "Params":
                            m_sParams = pcp.sValue;
                            US = new US( m_sParams );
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
