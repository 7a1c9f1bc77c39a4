/*
 * Reads or sets the settings of two serial ports, P0 and P1, on a device, or sends an UNLK
 * request. getCommand sets the address and the eSetPort mode on the one shared instance, and for
 * set modes the caller fills the baud and config fields first. PrepareCommand builds the text from
 * the mode and clears m_bFailed. SetParams copies each captured group into its field, or sets
 * m_bFailed on the >UNLK? reply, and then calls Notify and Completed.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandPORT : GenericMsg
    {
        // ============================================================================================
        //  Singleton Objects
        //

        protected static CommandPORT s_Command;
        /// <summary>
        /// Per-port values are held as strings: baud rate, CF flag, TDM value and RS value, with
        /// the 0 fields for P0 and the 1 fields for P1. PrepareCommand sends only baud and CF.
        /// </summary>
        public String m_sBaud0;
        public String m_sCfg0;
        public String m_sTdm0;
        public String m_sCable0;

        public String m_sBaud1;
        public String m_sCfg1;
        public String m_sTdm1;

        public String m_sCable1;
        /// <summary>
        /// Reset by every PrepareCommand and set only by a reply that matches the UNLK pattern.
        /// </summary>
        public bool m_bFailed;

        public enum eSetPort
        {
            eGetPorts,
            eSetPort0,
            eSetPort1,
            eSetPortBoth,
            eUnlk
        }
        public eSetPort m_eSet;

        protected CommandPORT() : base()
        {
            m_sName = "PORT";
        }
        static CommandPORT()
        {
            s_Command = new CommandPORT();
            Receiver6G.Add(s_Command);
        }
        public static CommandPORT getCommand(String sAddress, eSetPort eSet=eSetPort.eGetPorts)
        {
            // The port fields are not cleared, so a set command sends the baud and CF values last
            // stored, including values copied from an earlier reply.
            s_Command.m_sAddress = sAddress;
            s_Command.m_eSet = eSet;
            return (s_Command);
        }

        // ============================================================================================
        #region Initialisation

        protected override void InitCommandResponses()
        {
            base.InitNoReply("PORT");	// Command acknowledge				  
            InitPORT();		// Command Response
            InitUNLK();       // UNLK sent back as a Direct port read ?
        }
        #endregion


        // ============================================================================================
        #region Response Initialisation
        private void InitPORT()
        {
            // The P1 block and the trailing ;Params are optional, so a reply listing only P0
            // matches. CF takes a single 0 or 1, and TDM needs digits on each side of one other
            // character, as in 1.5.
            ParamSet ps = new ParamSet(
                @">PORT:(?<Address>[0-9]+),P0;BR(?<Baud0>[0-9]+);CF(?<Cfg0>[0-1])(;TDM(?<Tdm0>[0-9]+.[0-9]+))?(;RS(?<Cable0>[0-9]+))?(,P1;BR(?<Baud1>[0-9]+);CF(?<Cfg1>[0-1])(;TDM(?<Tdm1>[0-9]+.[0-9]+))?(;RS(?<Cable1>[0-9]+))?)?(;(?<Params>.+))?",
                "Port Response"						// Name
            );
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Baud0"));
            ps.m_lsParams.Add(new ParseCfgParam("Baud1"));
            ps.m_lsParams.Add(new ParseCfgParam("Cfg0"));
            ps.m_lsParams.Add(new ParseCfgParam("Cfg1"));
            ps.m_lsParams.Add(new ParseCfgParam("Tdm0"));
            ps.m_lsParams.Add(new ParseCfgParam("Tdm1"));
            ps.m_lsParams.Add(new ParseCfgParam("Cable0"));
            ps.m_lsParams.Add(new ParseCfgParam("Cable1"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));

            m_lsRegEx.Add(ps);								// Add to list of accepted responses
        }
 
        private void InitUNLK()
        {
            // The only group is the literal ?, which SetParams turns into m_bFailed = true.
            ParamSet ps = new ParamSet(
                @">UNLK(?<Error>\?)", 			// N.B. this response does not have the mandatory ':' after the 'UNLK' so it has been set to '?'
                "UNLK Response"						// Name
            );
            ps.m_lsParams.Add(new ParseCfgParam("Error"));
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
            String result = "PORT:";
            // eUnlk ignores the address and port fields and sends just UNLK.
            if (m_eSet == eSetPort.eUnlk)
                result = "UNLK";
            else
            {
                // The address and wake prefix are added only for relayed sends with a non-empty
                // address, and a comma follows only when port settings come after it.
                if (!bDirect && !String.IsNullOrEmpty(m_sAddress))
                {
                    result = String.Format("{0}{1};W{2}", result, m_sAddress, s_sWakeupValue);
                    if (m_eSet != eSetPort.eGetPorts)
                        result += ",";
                }
                // eSetPortBoth relayed to "5" with bauds 9600 and 19200 and CF 0 and 1 gives
                // PORT:5;W, then s_sWakeupValue, then ,P0;BR9600;CF0,P1;BR19200;CF1. eGetPorts
                // sent direct gives just PORT:.
                if (m_eSet == eSetPort.eSetPort0 || m_eSet == eSetPort.eSetPortBoth)
                {
                    result += String.Format("P0;BR{0};CF{1}", m_sBaud0, m_sCfg0);
                    if (m_eSet == eSetPort.eSetPortBoth)
                        result += ",";
                }
                if (m_eSet == eSetPort.eSetPort1 || m_eSet == eSetPort.eSetPortBoth)
                    result += String.Format("P1;BR{0};CF{1}", m_sBaud1, m_sCfg1);
            }

            // Cleared here so that m_bFailed reflects only the reply to this send.
            m_bFailed = false;

            return (result);
        }

        protected override bool SetParams(ParamSet ps)
        {
            bool bRet;

            // Values are copied only when HandleNoDataOrReply returns false; true is returned in
            // both cases.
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
                        case "Baud0":
                            m_sBaud0 = pcp.sValue;
                            break;
                        case "Cfg0":
                            m_sCfg0 = pcp.sValue;
                            break;
                        case "Tdm0":
                            m_sTdm0 = pcp.sValue;
                            break;
                        case "Cable0":
                            m_sCable0 = pcp.sValue;
                            break;
                        case "Baud1":
                            m_sBaud1 = pcp.sValue;
                            break;
                        case "Cfg1":
                            m_sCfg1 = pcp.sValue;
                            break;
                        case "Tdm1":
                            m_sTdm1 = pcp.sValue;
                            break;
                        case "Cable1":
                            m_sCable1 = pcp.sValue;
                            break;
                        case "Error":
                            m_bFailed = true;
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
