/*
 * Sends a dascal mode switch and reads the mode back from a >DASCAL reply. getCommand creates,
 * initialises and registers one shared object on its first call, then stores the requested mode,
 * which PrepareCommand appends to "dascal:".
 */
using Ixmebex.CommsLib6G;

namespace Ixmebex.CommandsDAS
{
    public class CommandDasCal : GenericMsg
    {
        static private CommandDasCal s_Command;
        public string m_sMode = "";

        private CommandDasCal()
        {
            m_sName = "DASCAL";
        }

        /// <summary>
        /// Fetch the Command for handling
        /// </summary>
        /// <param name="sMode">Should start with on/ONF/off</param>
        /// <returns>The most appropriate values</returns>

        public static CommandDasCal getCommand(string sMode)
        {
            // Only the first call pays for Initialise and registration; later calls just replace
            // the mode.
            if (s_Command == null)
            {
                s_Command = new CommandDasCal();
                s_Command.Initialise();
                Receiver6G.Add(s_Command);
            }
            s_Command.m_sMode = sMode;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitDasCal();
        }

        private void InitDasCal()
        {
            // The mode capture accepts only the letters O, N and F; for example, ">DASCAL:ONF"
            // gives ONF.
            var ps = new ParamSet(@">DASCAL:(?<DasMode>[ONF]+)", "Switch to DAS");
            ps.m_lsParams.Add(new ParseCfgParam("DasMode"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(bool bDirect)
        {
            // The direct flag is ignored, so the same text is sent on either path.
            string sCmd = "dascal:" + m_sMode;
            return sCmd;
        }

        protected override bool SetParams(ParamSet ps)
        {
            foreach (ParseCfgParam pcp in ps.m_lsParams)
            {
                switch (pcp.m_sName)
                {
                    case "DasMode":
                        this.m_sMode = pcp.sValue;
                        break;
                }
            }
            // Any matched reply completes the command; unlike the MDFTResp commands, there is no
            // fallback to a base handler.
            Notify();
            Completed();
            return true;
        }
    }
}
