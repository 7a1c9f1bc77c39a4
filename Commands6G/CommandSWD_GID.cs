/*
 * Runs several related queries through one shared instance: GWD fetches data or responses, SWD:GID
 * fetches set data, and GWT reads the time. getCommand selects a swdActions value and UID,
 * PrepareCommand builds the matching text and clears earlier results, and SetParams fills the
 * command list, time, GPS and processing state from whichever registered reply pattern matched.
 * The separator used to split returned commands depends on the action, so m_Operation must still
 * hold the action that was sent when the reply is parsed. The static constructor creates the
 * instance and passes it to Receiver6G.Add.
 */
using System;
using System.Collections.Generic;
using CommsLib6G;

namespace Commands6G
{
    public class CommandSWD_GID : GenericMsg
    {
        /// <summary>
        /// getTime ignores the UID and sends just "GWT".
        /// </summary>
        public enum swdActions { getData, getResp, getSet, getTime };
        
        private static CommandSWD_GID s_Command;
        protected swdActions m_Operation;
        protected string m_sError = "";
        protected string m_sUid = "";
        protected string m_sTime = "";
        protected string m_sGps = "";
        /// <summary>
        /// Backs isTimeValid; true only after a State value starting with TD.
        /// </summary>
        protected bool m_bTimeState;

        /// <summary>
        /// Collects split command strings from every Cmd group of a reply; cleared only by
        /// resetParams.
        /// </summary>
        protected List<string> m_lsCmds = new List<string>();
        /// <summary>
        /// Set by a PROCESSING reply and cleared by resetParams.
        /// </summary>
        public bool bProcessing;

        /// <summary>
        /// ToArray returns a new array, so callers cannot change the stored list through it.
        /// </summary>
        public string[] getCommands()
        {
            return m_lsCmds.ToArray();
        }

        public bool isTimeValid
        {
            get { return m_bTimeState; }
        }

        public string sWandTime
        {
            get { return m_sTime; }
        }

        public string sGpsElapsed
        {
            get { return m_sGps; }
        }

        private CommandSWD_GID()
            : base()
        {
            m_sName = "Get iWand Set data";
            m_sDescription = m_sName;
        }

        static CommandSWD_GID()
        {
            s_Command = new CommandSWD_GID();
            Receiver6G.Add(s_Command);
        }

        public static CommandSWD_GID getCommand(string sUid, swdActions act)
        {
            s_Command.m_sUid = sUid;
            s_Command.m_Operation = act;
            return s_Command;
        }
                
        protected override void InitCommandResponses()
        {
            base.InitNoReply(m_sName);
            InitGID();
            InitGRD();
            InitSID();
            InitGWT();
            InitGWT_TD();
            InitProcessing();
        }

        private void InitSID()
        {
            // Set-data replies separate commands with '<', which is the separator SetParams picks
            // for getSet.
            ParamSet ps1 = new ParamSet(@">SWD:GID(?<Uid>[0-9A-F]+)(,)+(<(?<Cmd>.+))*", "Get Set iWand Data Response");
            ps1.m_lsParams.Add(new ParseCfgParam("Uid"));
            ps1.m_lsParams.Add(new ParseCfgParam("Cmd"));
            m_lsRegEx.Add(ps1);
        }

        private void InitGID()
        {
            // Example: ">GWD:GIDA1,>C1>C2" captures Cmd "C1>C2", which SetParams splits into "C1"
            // and "C2".
            ParamSet ps2 = new ParamSet(@">GWD:GID(?<Uid>[0-9A-F]+)(,)+(>(?<Cmd>.+))*", "Get Wand Data");
            ps2.m_lsParams.Add(new ParseCfgParam("Uid"));
            ps2.m_lsParams.Add(new ParseCfgParam("Cmd"));
            m_lsRegEx.Add(ps2);
        }

        private void InitProcessing()
        {
            ParamSet ps = new ParamSet(">GWD:(?<Processing>PROCESSING)", "iWand Busy Response");
            ps.m_lsParams.Add(new ParseCfgParam("Processing"));
            m_lsRegEx.Add(ps);
        }

        private void InitGRD()
        {
            ParamSet ps3 = new ParamSet(@">GWD:GRD(?<Uid>[0-9A-F]+)(,)+(>(?<Cmd>.+))*", "Get Wand unit Responses");
            ps3.m_lsParams.Add(new ParseCfgParam("Uid"));
            ps3.m_lsParams.Add(new ParseCfgParam("Cmd"));
            m_lsRegEx.Add(ps3);
        }

        private void InitGWT()
        {
            // State also accepts TD-prefixed text, which is why SetParams checks State for a
            // leading TD and strips it.
            ParamSet ps5 = new ParamSet(">GWT:(?<State>[A-Z0-9.;/]+),(?<GpsSet>[A-Z0-9]+)", "Get Wand Time Responses");
            ps5.m_lsParams.Add(new ParseCfgParam("State"));
            ps5.m_lsParams.Add(new ParseCfgParam("GpsSet"));
            m_lsRegEx.Add(ps5);
        }

        private void InitGWT_TD()
        {
            ParamSet ps6 = new ParamSet(">GWT:TD(?<Time>[0-9./;]+),(?<GpsSet>[A-Z0-9]+)", "Get Wand Time Responses");
            ps6.m_lsParams.Add(new ParseCfgParam("Time"));
            ps6.m_lsParams.Add(new ParseCfgParam("GpsSet"));
            m_lsRegEx.Add(ps6);
        }

        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "";
            switch (m_Operation)
            {
                case swdActions.getData:
                    sCmd = String.Format("GWD:GID{0}", m_sUid);
                    break;
                case swdActions.getResp:
                    sCmd = String.Format("GWD:GRD{0}", m_sUid);
                    break;
                case swdActions.getSet:
                    sCmd = String.Format("SWD:GID{0}", m_sUid);
                    break;
                case swdActions.getTime:
                    sCmd = "GWT";
                    break;
            }
            // resetParams does not touch m_sTime, m_sGps or m_bTimeState, so these keep their last
            // values until a later reply changes them.
            resetParams();
            return sCmd;
        }

        public void resetParams()
        {
            m_sParams = "";
            m_sError = "";
            m_lsCmds.Clear();
            bProcessing = false;
        }
        
        protected override bool SetParams(ParamSet ps)
        {
            bool bErr = HandleNoDataOrReply(ps);
            // Example: for getSet, Cmd "A<B\r" has its carriage returns trimmed and yields "A" and
            // "B"; every other action splits on '>'.
            char seperator = '>';
            if (m_Operation == swdActions.getSet)
            {
                seperator = '<';
            }
            
            if (!bErr)
            {
                foreach (ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        case "Cmd":
                            if (String.IsNullOrEmpty(pcp.sValue) == true)
                            {
                                // An empty Cmd adds nothing; continue moves the foreach on to the
                                // next parameter.
                                continue;
                            }
                            string[] saCmds = pcp.sValue.Trim('\r').Split(seperator);
                            m_lsCmds.AddRange(saCmds);
                            break;
                        case "State":
                            // Only a State starting with TD carries a time; any other state clears
                            // the stored time and validity.
                            if (String.IsNullOrEmpty(pcp.sValue) == true || !pcp.sValue.StartsWith("TD"))
                            {
                                m_sTime = "";
                                m_bTimeState = false;
                                continue;
                            }
                            // Example: State "TD1.2;3" stores "1.2;3".
                            m_sTime = pcp.sValue.Substring(2);
                            // m_bTimeState stays true until a later state arrives without a time.
                            m_bTimeState = true;
                            break;
                        case "GpsSet":
                            m_sGps = pcp.sValue;
                            break;
                        case "Processing":
                            m_sParams = pcp.sValue;
                            // Callers read bProcessing to tell this reply apart from a data reply.
                            bProcessing = true;
                            break;
                    }
                }
                // Reached for every reply HandleNoDataOrReply does not flag, including PROCESSING.
                Notify();
                Completed();
            }
            return true;
        }
    }
}
