using Ixmebex.CommsLib6G;
using Ixmebex.HubComms;

namespace Ixmebex.CommandsDAS
{
    /// <summary>
    /// Sends a single character, with no address or wrapping, and treats either a BOOT or DIRECT
    /// reply as the answer.
    /// </summary>
    public class CommandSwitchMode : GenericMsg
    {
        public string m_sMode;
        public bool   m_bSwitch;
        public bool   m_bSendAgain;
        
        private static CommandSwitchMode s_Command;

        private CommandSwitchMode() : base()
        {
            m_sName = "DASMODE";
        }

        /// <summary>
        /// The static constructor registers the single instance with Receiver6G before any
        /// getCommand call can reach it.
        /// </summary>
        static CommandSwitchMode()
        {
            s_Command = new CommandSwitchMode();

            Receiver6G.Add(s_Command);
        }

        /// <summary>
        /// Get the single command object used to switch the DAS mode
        /// </summary>
        /// <param name="bSet">Whether to send the switch request</param>
        /// <param name="sMode">Mode to record</param>
        /// <returns></returns>
        public static CommandSwitchMode getCommand(bool bSet, string sMode)
        {
            s_Command.m_sMode = sMode;
            s_Command.m_bSwitch = bSet;

            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitBoot();
            InitDirect();
        }


        private void InitBoot()
        {
            // The BOOT reply is only recognised when it follows "02"; DIRECT matches anywhere.
            ParamSet ps = new ParamSet("02(?<Mode>BOOT)",
                           "Switch DAS Mode");
            ps.m_lsParams.Add(new ParseCfgParam("Mode"));
            m_lsRegEx.Add(ps);
        }

        private void InitDirect()
        {
            ParamSet ps = new ParamSet("(?<Mode>DIRECT)",
                           "Switch DAS Mode");
            ps.m_lsParams.Add(new ParseCfgParam("Mode"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(bool bDirect)
        {
            // "Q" asks for the mode switch; a space is sent when no switch is wanted.
            string sMsg = m_bSwitch ? "Q" : " "; //bootMode

            return sMsg;
        }

        protected override bool SetParams(ParamSet ps)
        {
            bool bDone = false;

            foreach (ParseCfgParam p in ps.m_lsParams)
            {
                switch (p.m_sName)
                {
                    case "Mode":
                        m_sMode = p.sValue;
                        break;
                }
            }

            // Notify the p iece of software using this message of response
            // It will then have to decide what has to follow - send another message
            m_bSendAgain = false;
            // m_bSendAgain is cleared before Notify so a listener can set it during the callback
            // to keep this command open for a further reply.
            Notify();

            if (!m_bSendAgain)
            {
                Completed();
                bDone = true;
            }

            return bDone;
        }

     }

}
