/*
 * Singleton command that sends "time" and stores the clock value parsed from the reply in m_sTime.
 * The static constructor builds and initialises the one shared instance before getCommand returns
 * it.
 */
namespace Ixmebex.NshApi
{
    public class CmdTime : BaseCmd
    {
        public static CmdTime getCommand()
        {
            return s_Command;
        }
        CmdTime()
        {
            m_sName = "Time";
        }
        static CmdTime()
        {
            s_Command = new CmdTime();
            s_Command.Initialise();
        }
        private static CmdTime s_Command;

        public string m_sTime = "";
        protected override void InitCommandResponses()
        {
            InitVersion();
        }
        void InitVersion()
        {
            // For example, "The current time is 14:05:09" yields Time "14:05:09". The group takes
            // only digits and colons, so it stops at any other character, such as a dot.
            CommsLib6G.ParamSet ps = new Ixmebex.CommsLib6G.ParamSet
                (@"The current time is (?<Time>[0-9:]+)", "Time Response");
            ps.m_lsParams.Add(new Ixmebex.CommsLib6G.ParseCfgParam("Time"));
            m_lsRegEx.Add(ps);
        }
        protected override string PrepareCommand()
        {
            string sFinal = "time";
            m_bTimedout = false;
            return sFinal;
        }
        protected override bool SetParams(CommsLib6G.ParamSet ps)
        {
            bool bRet = false;
            if (bRet == false)
            {

                // The value is copied before Notify runs, and the method returns true for any set.
                foreach (CommsLib6G.ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        case "Time":
                            m_sTime = pcp.sValue;
                            break;
                    }
                }
                Notify();
            }

            return true;
        }
    }
}
