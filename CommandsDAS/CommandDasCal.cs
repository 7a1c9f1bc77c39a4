/*
 * Sends a plain "dascal:" mode request, ignoring the direct flag and any address, and completes on
 * the first ">DASCAL:" echo, storing the reported mode. The single instance is created on the
 * first getCommand, initialised and passed to Receiver6G.Add.
 */
using CommsLib6G;
using System;

namespace CommandsDAS
{
    public class CommandDasCal : GenericMsg
    {
        public string m_sMode = "";
        static private CommandDasCal s_Command;

        private CommandDasCal()
        {
            m_sName = "DASCAL";
        }

        static public CommandDasCal getCommand(string sMode)
        {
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
            // The mode is any run of the letters O, N and F, so "ON" and "OFF" both match.
            ParamSet ps = new ParamSet(@">DASCAL:(?<DasMode>[ONF]+)", "Switch to DAS");
            ps.m_lsParams.Add(new ParseCfgParam("DasMode"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(Boolean bDirect)
        {
            // The lower-case prefix is followed by m_sMode exactly as the caller gave it, e.g.
            // "dascal:ON".
            String sCmd = "dascal:" + m_sMode;
            return sCmd;
        }

        protected override Boolean SetParams(ParamSet ps)
        {
            foreach (ParseCfgParam p in ps.m_lsParams)
            {
                switch (p.m_sName)
                {
                    case "DasMode":
                        m_sMode = p.sValue;
                        break;
                }
            }
            Notify();
            Completed();
            return true;
        }
    }
}
