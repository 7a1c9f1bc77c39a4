/*
 * Reads or sets a unit's real time clock through one shared instance. getCommand stores the
 * address, time text and set flag, and PrepareCommand builds the TIME request from them. SetParams
 * copies the address and any returned time before calling Notify and Completed.
 */
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandTIME : GenericMsg
    {
        static CommandTIME s_Command;

        public string m_sTime;
        public bool m_bSet;

        #region Command Responses

        private CommandTIME()
        {
            m_sName = "TIME";
        }

        static CommandTIME()
        {
            s_Command = new CommandTIME();
            Receiver6G.Add(s_Command);
        }

        /// <summary>
        /// Overwrites the shared instance's fields; the time text is sent only when bSet is true.
        /// </summary>
        public static CommandTIME getCommand(string sAddress, string sTime, bool bSet)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sTime = sTime;
            s_Command.m_bSet = bSet;
            return s_Command;
        }

        #endregion
        protected override void InitCommandResponses()
        {
            InitNoReply("TIME");
            InitTime();
            InitNoTime();
        }

        #region CommandInitialisation
        private void InitTime()
        {
            // The address is decimal digits, and the time after "TD" is digits mixed with '.', '/'
            // and ';'.
            ParamSet ParmSet = new ParamSet(
                @">TIME:(?<Address>[0-9]+),TD(?<Time>[0-9./;]+)",
                "Real Time Clock Response");
            ParmSet.m_lsParams.Add(new ParseCfgParam("Address"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Time"));

            m_lsRegEx.Add(ParmSet);
        }

        private void InitNoTime()
        {
            ParamSet ParmSet = new ParamSet(
                @">TIME:(?<Address>[0-9]+)",
                "No Real time clock Response");
            ParmSet.m_lsParams.Add(new ParseCfgParam("Address"));

            m_lsRegEx.Add(ParmSet);
        }
        #endregion

        protected override string PrepareCommand(bool bDirect)
        {
            // The address and wakeup part is left out for direct sends, and the comma appears only
            // when both that part and a time follow. For example, address "12", time "5" and bSet
            // true give "TIME:12;W" plus the wakeup value plus ",TD5", while a direct read gives
            // just "TIME:".
            return string.Format(
                @"TIME:{0}{1}{2}{3}"
                , bDirect ? "" : string.Format("{0};W{1}", m_sAddress, s_sWakeupValue),
                !bDirect && m_bSet ? "," : "",
                m_bSet ? "TD" : "",
                m_bSet ? m_sTime : "");
        }

        /// <summary>
        /// This method will be called when a receiving class such Receiver6G receives a message sent by the unit at the other end
        /// </summary>
        protected override bool SetParams(ParamSet ps)
        {
            // Cleared first, so a reply that matches only the address pattern leaves m_sTime
            // empty.
            m_sTime = "";
            bool bRes = HandleNoDataOrReply(ps);
            if (!bRes)
            {
                foreach (ParseCfgParam pr in ps.m_lsParams)
                {
                    switch (pr.m_sName)
                    {
                        case "Address":
                            m_sAddress = pr.sValue;
                            break;

                        case "Time":
                            m_sTime = pr.sValue;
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
