/*
 * Sends an MR range request to an address and parses the reply into string fields for the range
 * and five optional values. The single instance made by the static constructor goes to
 * Receiver6G.Add and is reused by getCommand, which only sets the address, so earlier results stay
 * in the fields until a reply overwrites them. Three reply patterns are registered: a full one
 * with optional TF, JX, JY, RT and QJ parts, a range-only one, and one with a status word in place
 * of a range. SetParams copies whichever groups the matched pattern lists, then calls StopTimer,
 * Notify and Completed.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandMR : GenericMsg
    {
        // ============================================================================================
        //  Singleton Objects
        //

        private static CommandMR s_Command;

        /// <summary>
        /// Use this when you need something after the command completes.
        /// </summary>
        public String m_sRange;
        public String m_sTf;
        public String m_sJx;
        public String m_sJy;
        public String m_sRt;
        public String m_sQj;
        
        private CommandMR()
            : base()
        {
            m_sName = "MR";
        }

        static CommandMR()
        {
            s_Command = new CommandMR();
            Receiver6G.Add(s_Command);
        }

        public static CommandMR getCommand(String sAddress)
        {
            // No fields are cleared here, so a range-only reply leaves m_sTf, m_sJx, m_sJy, m_sRt
            // and m_sQj at their values from an earlier reply.
            s_Command.m_sAddress = sAddress;
            return (s_Command);
        }

        // ============================================================================================
        #region Initialisation

        protected override void InitCommandResponses()
        {
            base.InitNoReply("MR");
            InitMR();
            InitMR2();
            InitMR3();// Command Response
        }
        #endregion
        #region Response Initialisation

        private void InitMR()
        {
            // [0-9OKFAILED] is a character class, so Range accepts any mix of digits and the
            // letters O, K, F, A, I, L, E and D, not only the words OK and FAILED. JX, JY and QJ
            // accept digits, e, dot and minus, as in 1.5e-3.
            ParamSet ps = new ParamSet(
                @">MR:(?<Address>[0-9]+);R(?<Range>[0-9OKFAILED]+)(;TF(?<TF>[0-9]+))?(;JX(?<JX>[0-9e\.\-]+))?(;JY(?<JY>[0-9e\.\-]+))?(;RT(?<RT>[0-9]+))?(;QJ(?<QJ>[0-9e\.\-]+))?",
                "Range Response"						// Name
            );
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Range"));
            ps.m_lsParams.Add(new ParseCfgParam("TF"));
            ps.m_lsParams.Add(new ParseCfgParam("JX"));
            ps.m_lsParams.Add(new ParseCfgParam("JY"));
            ps.m_lsParams.Add(new ParseCfgParam("RT"));
            ps.m_lsParams.Add(new ParseCfgParam("QJ"));
            m_lsRegEx.Add(ps);								// Add to list of accepted responses
        }

        private void InitMR2()
        {
            // Every reply this pattern matches also fits InitMR's pattern, whose optional parts
            // can all be absent.
            ParamSet ps = new ParamSet(
                @">MR:(?<Address>[0-9]+);R(?<Range>[0-9]+)",
                "Just Range Response"
            );
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Range"));
            m_lsRegEx.Add(ps);
        }

        private void InitMR3()
        {
            // Catches replies that have a status word straight after the address, such as
            // >MR:12;OK, with no R before it.
            ParamSet ps = new ParamSet(
                @">MR:(?<Address>[0-9]+);(?<Ok>[OKFAILED]+)",
                "Just Range Response"
            );
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Ok"));
            m_lsRegEx.Add(ps);
        }
        #endregion

        // ============================================================================================
        #region Formulate Messages
        /// <summary>
        /// Creates Command for TX.
        /// </summary>
        protected override String PrepareCommand(Boolean bDirect)
        {
            String result;
            // Address "12" gives MR:12;W followed by s_sWakeupValue; bDirect is not read, so
            // direct and relayed sends use the same text.
            result = String.Format("MR:{0};W{1}",m_sAddress,s_sWakeupValue);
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
                        case "Range":
                        // A status word from InitMR3 lands in m_sRange, so callers tell a numeric
                        // range from OK or FAILED by its content.
                        case "Ok":
                            m_sRange = pcp.sValue;
                            break;
                        case "TF":
                            m_sTf = pcp.sValue;
                            break;
                        case "JX":
                            m_sJx = pcp.sValue;
                            break;
                        case "JY":
                            m_sJy = pcp.sValue;
                            break;
                        case "RT":
                            m_sRt = pcp.sValue;
                            break;
                        case "QJ":
                            m_sQj = pcp.sValue;
                            break;
                    } // switch
                } // foreach
                StopTimer();
                Notify();								// Call Calling object or event callback
                Completed();							// Call Flagged for removal - sequential listing
            } //if
            return (true);
        }

        #endregion
        // ============================================================================================
    }
}
