/*
 * Sends wand data, wand response, set-data and wand time requests from one shared instance and
 * decodes their replies. getCommand stores a Uid and an action on that instance. PrepareCommand
 * turns the action into request text and clears the previous reply. SetParams fills the command
 * list, time, GPS and busy fields from each matched reply, then calls Notify and Completed. The
 * static constructor creates the instance and passes it to Receiver6G.Add, so all callers share
 * its fields.
 */
using System;
using Ixmebex.CommsLib6G;
using System.Collections.Generic;
using System.Linq;

namespace Ixmebex.Commands6G
{
    public class CommandSWD_GID : GenericMsg
    {
        public enum swdActions
        {
            getData,
            getResp,
            getSet,
            getTime,
            /// <summary>
            /// The aliases share the values of getData, getSet and getTime, so they take the same
            /// branches.
            /// </summary>
            getCurrent = getData, getSets = getSet, GetTimeValid = getTime
        }

        protected swdActions m_Operation;
        protected List<string> m_lsCmds = new List<string>();
        protected string m_sError = "";
        protected string m_sUid = "";
        /// <summary>
        /// m_sTime, m_sGps and m_bTimeState are set only from time replies, and resetParams does
        /// not clear them, so they keep the last time reply's values.
        /// </summary>
        protected string m_sTime = "";
        protected string m_sGps = "";
        protected bool m_bTimeState;
        public bool bProcessing;

        static CommandSWD_GID s_Command;

        public string[] getCommands()
        {
            return m_lsCmds.ToArray();
        }

        public bool isTimeValid { get { return m_bTimeState; } }

        public string sWandTime { get { return m_sTime; } }

        public string sGpsElapsed { get { return m_sGps; } }

        #region Command Responses

        private CommandSWD_GID()
        {
            m_sName = "Get iWand Set data";
            m_sDescription = m_sName;
        }

        static CommandSWD_GID()
        {
            s_Command = new CommandSWD_GID();
            Receiver6G.Add(s_Command);
        }

        /// <summary>
        /// Overwrites the Uid and action on the shared instance, replacing the values from any
        /// earlier call.
        /// </summary>
        public static CommandSWD_GID getCommand(string sUid, swdActions act)
        {
            s_Command.m_sUid = sUid;
            s_Command.m_Operation = act;
            return s_Command;
        }

        #endregion
        protected override void InitCommandResponses()
        {
            InitNoReply(m_sName);
            InitGID();
            InitGRD();
            InitSID();
            InitGWT();
            InitGWT_TD();
            InitProcessing();
        }

        #region CommandInitialisation
        private void InitSID()
        {
            // The Uid is uppercase hex digits followed by at least one comma, and everything after
            // the first '<' lands in Cmd. For example, ">SWD:GID1A,<X<Y" gives Uid "1A" and Cmd
            // "X<Y", which SetParams splits into "X" and "Y".
            ParamSet ParmSet = new ParamSet(
                @">SWD:GID(?<Uid>[0-9A-F]+)(,)+(<(?<Cmd>.+))*",
                "Get Set iWand Data Response");

            ParmSet.m_lsParams.Add(new ParseCfgParam("Uid"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Cmd"));

            m_lsRegEx.Add(ParmSet);
        }

        private void InitGID()
        {
            ParamSet ParmSet = new ParamSet(
                @">GWD:GID(?<Uid>[0-9A-F]+)(,)+(>(?<Cmd>.+))*",
                "Get Wand Data");

            ParmSet.m_lsParams.Add(new ParseCfgParam("Uid"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Cmd"));

            m_lsRegEx.Add(ParmSet);
        }

        private void InitProcessing()
        {
            ParamSet ParmSet = new ParamSet(
                @">GWD:(?<Processing>PROCESSING)",
                "iWand Busy Response");

            ParmSet.m_lsParams.Add(new ParseCfgParam("Processing"));

            m_lsRegEx.Add(ParmSet);
        }

        private void InitGRD()
        {
            ParamSet ParmSet = new ParamSet(
                @">GWD:GRD(?<Uid>[0-9A-F]+)(,)+(>(?<Cmd>.+))*",
                "Get Wand unit Responses");

            ParmSet.m_lsParams.Add(new ParseCfgParam("Uid"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Cmd"));

            m_lsRegEx.Add(ParmSet);
        }

        private void InitGWT()
        {
            // State also matches a value starting with "TD", which SetParams treats as a valid
            // time.
            ParamSet ParmSet = new ParamSet(
                @">GWT:(?<State>[A-Z0-9.;/]+),(?<GpsSet>[A-Z0-9]+)",
                "Get Wand Time Responses");
            ParmSet.m_lsParams.Add(new ParseCfgParam("State"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("GpsSet"));

            m_lsRegEx.Add(ParmSet);
        }

       private void InitGWT_TD()
        {
            ParamSet ParmSet = new ParamSet(
                @">GWT:TD(?<Time>[0-9./;]+),(?<GpsSet>[A-Z0-9]+)",
                "Get Wand Time Responses");

            ParmSet.m_lsParams.Add(new ParseCfgParam("Time"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("GpsSet"));

            m_lsRegEx.Add(ParmSet);
        }
        #endregion

        protected override string PrepareCommand(bool bDirect)
        {
            string sCommand = "";
            // Example: Uid "1A" with getResp sends "GWD:GRD1A", while getTime ignores the Uid and
            // sends "GWT".
            switch (m_Operation)
            {
                case swdActions.getData: sCommand = string.Format("GWD:GID{0}", m_sUid); break;
                case swdActions.getResp: sCommand = string.Format("GWD:GRD{0}", m_sUid); break;
                case swdActions.getSet: sCommand = string.Format("SWD:GID{0}", m_sUid); break;
                case swdActions.getTime: sCommand = string.Format("GWT"); break;
            }
            // Runs after the text is built, so each send starts with no commands, no error and
            // bProcessing false.
            resetParams();
            return sCommand;
        }

        public void resetParams()
        {
            m_sParams = "";
            m_sError = "";
            m_lsCmds.Clear();
            bProcessing = false;

        }

        /// <summary>
        /// This method will be called when a receiving class such Receiver6G receives a message sent by the unit at the other end
        /// </summary>
        protected override bool SetParams(ParamSet ps)
        {
            // Replies are decoded only when HandleNoDataOrReply returns false; the method returns
            // true either way.
            bool bRes = HandleNoDataOrReply(ps);
            // The separator follows the current action, not the pattern that matched: it is '<'
            // for getSet, as in the SWD reply, and '>' otherwise.
            char chStart = '>';
            if (m_Operation == swdActions.getSet)
                chStart = '<';

            if (!bRes)
            {
                foreach (ParseCfgParam pr in ps.m_lsParams)
                {
                    switch (pr.m_sName)
                    {
                        case "Cmd":
                            if(String.IsNullOrEmpty(pr.sValue))
                                continue;
                            // Carriage returns are trimmed from both ends before splitting, and
                            // Cmd text without the separator adds a single entry.
                            m_lsCmds.AddRange(pr.sValue.Trim('\r').Split(chStart));
                            break;

                        case "State":
                            // A State without the "TD" prefix marks the time as not valid and
                            // skips the time update.
                            if (pr.sValue == null || pr.sValue.StartsWith("TD") == false)
                            {
                                m_bTimeState = false;
                                continue;
                            }

                            // Drops the "TD" prefix so that m_sTime holds only the clock text.
                            m_sTime = pr.sValue.Substring(2);
                            m_bTimeState = true;
                            break;

                        case "GpsSet":
                            m_sGps = pr.sValue;
                            break;

                        case "Processing":
                            // bProcessing stays true until the next PrepareCommand calls
                            // resetParams.
                            m_sParams = pr.sValue;
                            bProcessing = true;
                            break;
                    }
                }

                Notify();
                Completed();
            }

            return true;
        }
    }
}
