/*
 * Reads or sets values at an address with "VS" and decodes the reply. The static constructor
 * creates a shared instance and passes it to Receiver6G.Add. One getCommand overload supplies
 * parameters and a set flag; the other clears them for a plain query. PrepareCommand clears m_VS,
 * so the VS property is null from each send until a reply with Params decodes a new one.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandVS : GenericMsg
    {
        private static CommandVS s_Command;

        public bool m_bSet;
        /// <summary>
        /// Null before the first reply and after every PrepareCommand; read through the VS
        /// property.
        /// </summary>
        protected VS m_VS;

        public VS VS
        {
            get {return m_VS; }
        }
        
        private CommandVS()
            : base()
        {
            base.m_sName = "VS";
        }

        static CommandVS()
        {
            s_Command = new CommandVS();
            Receiver6G.Add(s_Command);
        }

        /// <summary>
        /// When bSet is false the params are stored but not sent, and PrepareCommand then clears
        /// them.
        /// </summary>
        public static CommandVS getCommand(string sAddress, string sParams, bool bSet)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            s_Command.m_bSet = bSet;
            return s_Command;
        }

        public static CommandVS getCommand(string sAddress)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = "";
            s_Command.m_bSet = false;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
			InitNoReply("VS");
			InitVS();
        }
		
        private void InitVS()
        {
            ParamSet vs = new ParamSet(">VS:(?<Address>[0-9]+)(?<Params>.+)", "Volatile Status Response");
            vs.m_lsParams.Add(new ParseCfgParam("Address"));
            vs.m_lsParams.Add(new ParseCfgParam("Params"));
            this.m_lsRegEx.Add(vs);
        }
        
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "";

            if (bDirect)
            {
                if (m_bSet) 
                {
                    sCmd = String.Format("VS:{0}", m_sParams);
                }
                else
                {
                    sCmd = "VS:";  // Status from non awakened Modem
                }
            }
            else
            {
                if (m_bSet)
                {
                    // The indices put the wakeup value before the params: address "5" with params
                    // "P" gives "VS:5;W", the wakeup value and ",P".
                    sCmd = String.Format("VS:{0};W{2},{1}", m_sAddress, m_sParams, GenericMsg.s_sWakeupValue);
                }
                else
                {
                    sCmd = String.Format("VS:{0};W{1}", m_sAddress, GenericMsg.s_sWakeupValue);
                }
            }
            m_sParams = "";
            m_VS = null;
            return sCmd;
        }

        protected override bool SetParams(ParamSet ps)
        {
            if (!HandleNoDataOrReply(ps))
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
                            // A fresh VS is built from an empty string and then receives the reply
                            // text through DecodeString.
                            m_VS = new VS("");
                            m_VS.DecodeString(m_sParams);
                            break;
                    }
                }
                // Reached only when HandleNoDataOrReply returns false.
                StopTimer();
                Notify();
                Completed();
            }
            return true;
        }
    }
}
