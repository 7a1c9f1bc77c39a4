/*
 * Singleton command that sends "port" and records the serial and TCP settings parsed from the
 * reply. The static constructor creates the one instance and calls Initialise on it before
 * getCommand can return it. As a result, callers share one object whose public string fields hold
 * the latest parsed reply. InitCommandResponses registers the reply pattern, and SetParams copies
 * the matched values into the fields and then calls Notify.
 */
using System;

namespace Ixmebex.NshApi
{
    public class CmdPort : BaseCmd
    {
        public static CmdPort getCommand()
        {
            return s_Command;
        }
        /// <summary>
        /// The constructor is private, so the static instance is the only one.
        /// </summary>
        CmdPort()
        {
            m_sName = "Port";
        }
        static CmdPort()
        {
            s_Command = new CmdPort();
            s_Command.Initialise();
        }
        private static CmdPort s_Command;

        public string m_sType = "";
        public string m_sPort = "";
        public string m_sBaud = "";
        public string m_sData = "";
        public string m_sParity = "";
        public string m_sStop = "";
        public string m_sDataPort = "";
        public string m_sCtrlPort = "";
        protected override void InitCommandResponses()
        {
            InitPort();
        }
        void InitPort()
        {
            // For example, "serial port 1 rs232 9600,8,n,1 tcp server data 4001 control 4002"
            // gives Port "1", Type "rs232", Baud "9600", Data "8", Parity "n", Stop "1", DataPort
            // "4001" and CtrlPort "4002". An uppercase parity letter, or a missing space between
            // sections, does not match.
            CommsLib6G.ParamSet ps = new Ixmebex.CommsLib6G.ParamSet
                (@"serial port (?<Port>[0-9AB]+)[ ]+(?<Type>[a-z0-9]+)[ ]+(?<Baud>[0-9]+),(?<Data>[78]),(?<Parity>[noe]),(?<Stop>[12])[ ]+tcp server data (?<DataPort>[0-9]+)[ ]+control (?<CtrlPort>[0-9]+)", "Port Response");
            // Each name must also equal a case label in SetParams; a name with no case is ignored
            // there.
            ps.m_lsParams.Add(new Ixmebex.CommsLib6G.ParseCfgParam("Port"));
            ps.m_lsParams.Add(new Ixmebex.CommsLib6G.ParseCfgParam("Type"));
            ps.m_lsParams.Add(new Ixmebex.CommsLib6G.ParseCfgParam("Baud"));
            ps.m_lsParams.Add(new Ixmebex.CommsLib6G.ParseCfgParam("Data"));
            ps.m_lsParams.Add(new Ixmebex.CommsLib6G.ParseCfgParam("Parity"));
            ps.m_lsParams.Add(new Ixmebex.CommsLib6G.ParseCfgParam("Stop"));
            ps.m_lsParams.Add(new Ixmebex.CommsLib6G.ParseCfgParam("DataPort"));
            ps.m_lsParams.Add(new Ixmebex.CommsLib6G.ParseCfgParam("CtrlPort"));
            m_lsRegEx.Add(ps);
        }
        protected override string PrepareCommand()
        {
            string sFinal = "port";
            // Each send clears the timeout flag left by an earlier attempt.
            m_bTimedout = false;

            return sFinal;
        }
        protected override bool SetParams(CommsLib6G.ParamSet ps)
        {
            bool bRet = false;
            if (bRet == false)
            {
                // Names with no matching case are skipped, and fields absent from the set keep
                // their earlier values.
                foreach (CommsLib6G.ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        case "Port":
                            m_sPort = pcp.sValue;
                            break;
                        case "Type":
                            m_sType = pcp.sValue;
                            break;
                        case "Baud":
                            m_sBaud = pcp.sValue;
                            break;
                        case "Data":
                            m_sData = pcp.sValue;
                            break;
                        case "Parity":
                            m_sParity = pcp.sValue;
                            break;
                        case "Stop":
                            m_sStop = pcp.sValue;
                            break;
                        case "DataPort":
                            m_sDataPort = pcp.sValue;
                            break;
                        case "CtrlPort":
                            m_sCtrlPort = pcp.sValue;
                            break;
                    }
                }
                // Notify is called only after every field in the set has been copied, and the
                // method returns true for any parameter set.
                Notify();
            }

            return true;
        }
    }
}
