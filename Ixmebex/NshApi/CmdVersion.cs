/*
 * Singleton command that sends "version" and stores the firmware number parsed from the reply in
 * m_sVersion. The static constructor creates and initialises the only instance before getCommand
 * hands it out.
 */
using System;

namespace Ixmebex.NshApi
{
    public class CmdVersion : BaseCmd
    {
        public static CmdVersion getCommand()
        {
            return s_Command;
        }
        CmdVersion()
        {
            m_sName = "Version";
        }
        static CmdVersion()
        {
            s_Command = new CmdVersion();
            s_Command.Initialise();
        }
        private static CmdVersion s_Command;

        public string m_sVersion = "";

        protected override void InitCommandResponses()
        {
            InitVersion();
        }

        void InitVersion()
        {
            // The pattern includes the prompt, so it matches only when "NSH>" directly precedes
            // "Firmware". For "NSH>Firmware : 2.1.7", Version becomes "2.1.7".
            CommsLib6G.ParamSet ps = new CommsLib6G.ParamSet
                (@"NSH>Firmware : (?<Version>[0-9.]+)", "Version Response");
            ps.m_lsParams.Add(new Ixmebex.CommsLib6G.ParseCfgParam("Version"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand()
        {
            string sFinal = "version";
            m_bTimedout = false;
            return sFinal;
        }

        protected override bool SetParams(CommsLib6G.ParamSet ps)
        {
            bool bRet = false;
            if (bRet == false)
            {

                // Any name other than "Version" is ignored, so the field keeps its old value until
                // a matching reply arrives; Notify follows the copy.
                foreach (CommsLib6G.ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        case "Version":
                            m_sVersion = pcp.sValue;
                            break;
                    }
                }
                Notify();
            }

            return true;
        }

    }
}
