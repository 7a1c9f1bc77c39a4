/*
 * Builds an MI request for one address from a set of optional measurement settings and keeps the
 * raw reply text. getCommand resets every setting to its default and sets the address on the
 * single shared instance, so callers set the public fields after getCommand and before the send.
 * PrepareCommand turns those fields into a comma-separated list. SetParams copies the Address and
 * Params groups of the reply into m_sAddress and m_sParams, then calls StopTimer and Notify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommsLib6G;

namespace Commands6G
{
    public class CommandMI : GenericMsg
    {
        // ============================================================================================
        //  Singleton Objects
        //
        private static CommandMI s_Command;

        /// <summary>
        /// Use this when you need something after the command completes.
        /// </summary>
        public String m_sSensors;       // SSSSSSSS
        public int m_nDiag;             //N
        public int m_nInt;              // NNN
        public int m_nAvg;              //  NN
        public String m_sWkt;           // NNNN
        public String m_sTXW;           //NNN
        public String m_sRXW;           //NNN
        /// <summary>
        /// Each string becomes its own II item in the command, in list order.
        /// </summary>
        public List<String> m_lsII = new List<String>();
        
        private CommandMI() : base()
        {
            m_sName = "MI";
        }

        static CommandMI()
        {
            s_Command = new CommandMI();
            Receiver6G.Add(s_Command);
        }

        public static CommandMI getCommand(String sAddress)
        {
            // Resetting first keeps settings from an earlier measurement out of this one, because
            // the instance is shared.
            s_Command.ResetParameters();
            s_Command.m_sAddress = sAddress;
            return (s_Command);
        }

        // ============================================================================================
        #region Initialisation

        protected override void InitCommandResponses()
        {
            base.InitNoReply("MI");                           // Command Acknowlegment
            InitMI();							// Command Response
        }

        #endregion // Initialisation
        // ============================================================================================
        #region Response Initialisation

        private void InitMI()
        {
            // Params takes everything after the address digits as one unparsed string, which
            // SetParams stores whole in m_sParams.
            ParamSet ps = new ParamSet(
                @">MI:(?<Address>[0-9]+)(?<Params>.+)",
                "Measure Individual Range"			// Name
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
            // With the defaults from ResetParameters and address "12", the text is MI:12;W, then
            // s_sWakeupValue, then ,INT1,DIAG0,AVG1. INT is left out only when m_nInt is zero or
            // negative, while DIAG and AVG are always sent.
            String result = String.Format("MI:{0};W{1}", m_sAddress, s_sWakeupValue);
            if (!String.IsNullOrEmpty(m_sSensors))
                result += String.Format(",{0}", m_sSensors);
            if (!String.IsNullOrEmpty(m_sWkt))
                result += String.Format(",WKT{0}", m_sWkt);

            if (m_nInt > 0)
                result += String.Format(",INT{0}", m_nInt);

            result += String.Format(",DIAG{0},AVG{1}", m_nDiag, m_nAvg);
            if (!String.IsNullOrEmpty(m_sTXW))
                result += String.Format(",TXW{0}", m_sTXW);
            if (!String.IsNullOrEmpty(m_sRXW))
                result += String.Format(",RXW{0}", m_sRXW);
            if (m_lsII.Count() > 0)
            {
                // For example, an m_lsII holding "A" and "B" appends ,IIA,IIB.
                foreach (String s in m_lsII)
                    result += String.Format(",II{0}", s);
            }
            return (result);
        }

        public void ResetParameters()
        {
            m_sSensors = "";
            m_nDiag = 0;
            // m_nInt and m_nAvg default to 1, not 0, so INT1 and AVG1 are sent unless a caller
            // changes them.
            m_nInt = 1;
            m_nAvg = 1;
            m_sWkt = "";
            m_sTXW = "";
            m_sRXW = "";
            m_lsII.Clear();
            m_sParams = "";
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
                        case "Params":
                            m_sParams = pcp.sValue;
                            break;
                    } // switch
                } // foreach
                StopTimer();
                Notify();								// Call Calling object or event callback

            } //if
            return (true);
        }
        #endregion
        // ============================================================================================
    }
}
