/*
 * Builds an OPT advanced-options request for a device identified by address and UID, in one of
 * four forms chosen by cmdVariants. Both getCommand overloads reconfigure the one shared instance.
 * The first sets a free-form parameter string with separate old and new addresses; the second
 * picks a variant and uses one address for both. PrepareCommand sends to m_sOldAddress and appends
 * U, the UID and the variant's keyword, and SetParams stores the reply's Address, Uid and Params
 * groups before calling Notify and Completed.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandOPT : GenericMsg
    {
        // ============================================================================================
        //  Singleton Objects
        //

        private static CommandOPT s_Command;
        /// <summary>
        /// The address placed in a relayed command; PrepareCommand does not read m_sAddress.
        /// </summary>
        public String m_sOldAddress;
        public String m_sUID;
        public enum cmdVariants
        {
            eOther = 0,
            eExtPowerOn,
            eExtPowerOff,
            eLCIS
        };
        /// <summary>
        /// Selects the keyword that PrepareCommand appends; eOther sends m_sParams as given.
        /// </summary>
        public cmdVariants m_eCmd;
        private CommandOPT()
            : base()
        {
            m_sName = "OPT";
        }

        static CommandOPT()
        {
            s_Command = new CommandOPT();
            Receiver6G.Add(s_Command);

        }

        public static CommandOPT getCommand(String sOldAddress, String sUid, String sAddress, String sParams)
        {
            // eOther makes sParams the whole option text after the UID.
            s_Command.m_eCmd = cmdVariants.eOther;
            s_Command.m_sParams = sParams;
            s_Command.m_sAddress = sAddress;
            s_Command.m_sOldAddress = sOldAddress;
            s_Command.m_sUID = sUid;
            return (s_Command);
        }

        public static CommandOPT getCommand(String sAddress, String sUid, cmdVariants eCmd,String sParams = "")
        {
            // Builds, initialises and registers a fresh instance if s_Command is null, so this
            // overload always returns an object.
            if (s_Command == null)
            {
                s_Command = new CommandOPT();
                s_Command.Initialise();
                Receiver6G.Add(s_Command);
            }
            s_Command.m_eCmd = eCmd;
            s_Command.m_sAddress = sAddress;
            // Old and new address are the same here, so the command goes to sAddress.
            s_Command.m_sOldAddress = sAddress;
            s_Command.m_sUID = sUid;
            s_Command.m_sParams = sParams;
            return (s_Command);
        }

        // ============================================================================================
        #region Initialisation

        protected override void InitCommandResponses()
        {
            base.InitNoReply("OPT");	// Command acknowledge				  
            InitSC();		// Command Response
        }
        #endregion


        // ============================================================================================
        #region Response Initialisation
        private void InitSC()
        {
            // The pattern requires a carriage return at the end, and Params takes everything
            // between the comma after the UID and that \r.
            ParamSet ps = new ParamSet(
                @">OPT:(?<Address>[0-9]+),U(?<Uid>[0-9A-F]+),(?<Params>.+)\r",
                "Advanced Options Response"						// Name
            );
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Uid"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));

            m_lsRegEx.Add(ps);								// Add to list of accepted responses
        }


        #endregion

        // ============================================================================================
        #region Formulate Messages
        /// <summary>
        /// Creates Command for TX.
        /// </summary>
        protected override String PrepareCommand(Boolean bDirect)
        {
            String result = "OPT:";
            if (!bDirect)
            {
                result = result + m_sOldAddress + ",";
                result = String.Format("OPT:{0};W{1},", m_sOldAddress, s_sWakeupValue);
             }
            // Relayed to old address "4" with UID "1A2B" and eExtPowerOff, the text is OPT:4;W,
            // then s_sWakeupValue, then ,U1A2B,EXTP_OFF; sent direct, it is OPT:U1A2B,EXTP_OFF.
            switch (m_eCmd)
            {
                case cmdVariants.eExtPowerOff:
                    result = String.Format("{0}U{1},EXTP_OFF", result, m_sUID);
                    break;
                case cmdVariants.eExtPowerOn:
                    result = String.Format("{0}U{1},EXTP_REG", result, m_sUID);
                    break;
                case cmdVariants.eLCIS:
                    // eLCIS joins m_sParams straight onto LCIS with no separator, so params "1"
                    // give LCIS1.
                    result = String.Format("{0}U{1},LCIS{2}", result, m_sUID,m_sParams);
                    break;
                default:
                    result = String.Format("{0}U{1},{2}", result, m_sUID, m_sParams);
                    break;
            }
            return (result);
        }

        protected override bool SetParams(ParamSet ps)
        {
            bool bRet;

            // Reply values are copied only when HandleNoDataOrReply returns false. The reply's
            // Address overwrites m_sAddress, while m_sOldAddress stays as sent.
            bRet = HandleNoDataOrReply(ps);
            if (!bRet)
            {
                // For multi-response responses, parameters are not necessarily in order
                // The following syntax (Very similar to a Hash Map) allows pot-luck parameters
                foreach (ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        case "Address":
                            m_sAddress = pcp.sValue;
                            break;
                        case "Uid":
                            m_sUID = pcp.sValue;
                            break;
                        case "Params":
                            m_sParams = pcp.sValue;
                            break;
                    } // switch
                } // foreach
                Notify();								// Call Calling object or event callback
                Completed();							// Call Flagged for removal - sequential listing
            } //if
            return (true);
        }
        #endregion
        // ============================================================================================
    }
}
