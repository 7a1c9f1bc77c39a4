using System;
using Ixmebex.CommsLib6G;
using Ixmebex.HubComms;

namespace Ixmebex.CommandsDAS
{
    /// <summary>
    /// Used do test system, as it simply returns the comamnd present in the m_sCmd as an acknowledged response
    /// </summary>
    public class CommandTest : GenericMsg
    {
        /// <summary>
        /// Command to be sent, which will be returned unchanged
        /// </summary>
        public string m_sCmd;

        /// <summary>
        /// Response from unit for display and verification
        /// </summary>
        public string m_sResp;
        
        /// <summary>
        /// Created lazily on the first getCommand call and registered once, unlike the commands
        /// that use a static constructor.
        /// </summary>
        private static CommandTest s_Command;

        private CommandTest() : base()
        {
            m_sName = "DASTEST";
        }

        /// <summary>
        /// Single command object used to perform Test command
        /// </summary>
        /// <param name="sCmd">which string to send</param>
        /// <returns>Testing Command object</returns>
        public static CommandTest getCommand(string sCmd)
        {
            if (null == s_Command)
            {
                s_Command = new CommandTest();

                Receiver6G.Add(s_Command);
            }
            s_Command.m_sCmd = sCmd;

            return s_Command;
        }

        /// <summary>
        /// Initialise responses to be recognised
        /// </summary>
        protected override void InitCommandResponses()
        {
            InitResp();
        }


        private void InitResp()
        {
            // Any reply that begins with "%" and uses upper-case letters, digits, commas or dots
            // matches, so the reply text is taken as given.
            ParamSet ps = new ParamSet("%(?<Resp>[0-9A-Z,\\.]+)",
                                       "Test DAS Response");
            ps.m_lsParams.Add(new ParseCfgParam("Resp"));
            m_lsRegEx.Add(ps);
        }

        /// <summary>
        /// Prepare the Test Command, using the supplied string
        /// </summary>
        /// <param name="bDirect">Is this a direct message to be sent as if from the external receiver</param>
        /// <returns>String already wrapped up, if not direct</returns>
        protected override string PrepareCommand(bool bDirect)
        {
            // Always sent as a direct command; bDirect is not used, so the text is never wrapped
            // for the modem.
            string sMsg = string.Format("DCMD:{0}", m_sCmd);

            return sMsg;
        }

        /// <summary>
        /// Override to extract useful parameters from non-configuration responses in derived Command Objects
        /// </summary>
        /// <param name="ps">Much configured ParamSet with Parse information for checking and extracting parameters</param>
        /// <returns>True if all the parameters are now Set</returns>
        protected override bool SetParams(ParamSet ps)
        {
            foreach (ParseCfgParam p in ps.m_lsParams)
            {
                switch (p.m_sName)
                {
                    case "Resp":
                        m_sResp = p.sValue;
                        break;
                }
            }

            Notify();
            Completed();

            // Every recognised reply completes the command.
            return true;
        }

    }

}
