/*
 * Reads or sets a modem status at an address and keeps the reply both as a raw string and as a
 * parsed MS object. Both getCommand overloads configure the one shared instance: the address-only
 * overload prepares a read, and the three-argument overload can carry parameters to set.
 * PrepareCommand picks the text from bDirect and m_bSet. SetParams fills m_sAddress, m_sParams and
 * a fresh MS built from the Params group, then calls StopTimer, Notify and Completed.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandMS : GenericMsg
    {
        // ============================================================================================
        //  Singleton Objects
        //

        private static CommandMS s_Command;

        /// <summary>
        /// Use this when you need something after the command completes.
        /// </summary>
        public MS MS = new MS("");        // Local
        /// <summary>
        /// When true, the command carries m_sParams; when false, it only reads the status.
        /// </summary>
        public bool m_bSet;
        
        private CommandMS()
            : base()
        {
            m_sName = "MS";
        }

         static CommandMS()
        {
            s_Command = new CommandMS();
            Receiver6G.Add(s_Command);
        }

        public static CommandMS getCommand(String sAddress, String sParams, bool bSet)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            s_Command.m_bSet = bSet;
            return (s_Command);
        }

        public static CommandMS getCommand(String sAddress)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = "";
            s_Command.m_bSet = false;
            return (s_Command);
        }

        // ============================================================================================
        #region Initialisation

        protected override void InitCommandResponses()
        {
            base.InitNoReply("MS");	// Command acknowledge				  
            InitMS();							// Command Response
        }
        #endregion


        // ============================================================================================
        #region Response Initialisation
        private void InitMS()
        {
            // Params captures everything after the address digits, and SetParams hands it whole to
            // the MS constructor.
            ParamSet ps = new ParamSet(
                @">MS:(?<Address>[0-9]+)(?<Params>.+)",
                "Modem Status Response"			// Name
            );
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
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
            String result = "";
            // Direct sends carry no address: "MS:" to read, or "MS:" plus m_sParams to set. For a
            // relayed set, address "7" and params "X1" give MS:7;W, then s_sWakeupValue, then ,X1;
            // the format uses {2} for the wake value so that it comes before the parameters.
            if (bDirect)
            {
                if (m_bSet)
                    result = String.Format("MS:{0}", m_sParams);
                else
                    result = "MS:";
            }
            else
                if (m_bSet)
                    result = String.Format("MS:{0};W{2},{1}", m_sAddress, m_sParams, s_sWakeupValue);
                else
                    result = String.Format("MS:{0};W{1}", m_sAddress, s_sWakeupValue);

            return (result);
        }

        protected override bool SetParams(ParamSet ps)
        {
            bool bRet;

            // Cleared before the check, so when HandleNoDataOrReply returns true, m_sParams is
            // left empty and no longer holds the sent parameters.
            m_sParams = "";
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
                        case "Params":
                            m_sParams = pcp.sValue;
                            // MS is replaced with a new object on every reply, so a caller holding
                            // the old reference keeps the previous status.
                            MS = new MS(m_sParams);
                            break;
                    } // switch
                } // foreach
                StopTimer();
                Notify();								// Call Calling object or event callback
                Completed();
            } //if
            return (true);
        }
        #endregion
        // ============================================================================================
    }
}
