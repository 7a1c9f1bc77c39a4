/*
 * Reads or writes a unit's CS configuration string and turns the reply into a CS object, available
 * through oCS. One shared instance is registered with Receiver6G. Each getCommand overload sets
 * the address, the parameter text and m_bSet. In PrepareCommand, m_bSet decides whether the
 * request carries parameters (a set) or none (a query). SetParams stores the matched reply and
 * rebuilds m_CS from it, so oCS shows the latest reply only after one has arrived.
 */
using System;
using System.Windows.Forms;
using CommsLib6G;

namespace Commands6G
{
    public class CommandCS : GenericMsg
    {
        private CS m_CS = new CS("");
        public CS oCS { get { return m_CS; } }

        private CommandCS()
        {
            m_sName = "CS";
        }
        static CommandCS()
        {
            s_Command = new CommandCS();
            CommsLib6G.Receiver6G.Add(s_Command);
        }
        private static CommandCS s_Command;
        /// <summary>
        /// Makes sure an instance exists before the getCommand overloads write to it.
        /// </summary>
        private static CommandCS Init()
        {
            if (s_Command == null) s_Command = new CommandCS();
            return s_Command;
        }
        public static CommandCS getCommand(string sAddress, string sParams, bool bSet)
        {
            Init();
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            s_Command.m_bSet = bSet;
            return s_Command;
        }
        public static CommandCS getCommand(string sAddress, string sParams)
        {
            Init();
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            // The two-argument form always means a set request.
            s_Command.m_bSet = true;
            return s_Command;
        }
        /// <summary>
        /// Get Command wit no parameter... retrieving
        /// </summary>
        /// <param name="sAddress"></param>
        /// <returns></returns>
        public static CommandCS getCommand(string sAddress)
        {
            Init();
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = "";
            s_Command.m_bSet = false;
            return s_Command;
        }

        /// <summary>
        /// Set by the getCommand overloads. When true, the request sends m_sParams; when false, it
        /// sends only the query.
        /// </summary>
        public bool m_bSet = false;



        // typically there will be one of these for each message handled. More than one response can be handles.

        protected override void InitCommandResponses()
        {
            InitNoReply("CS");
            InitCS();
        }
        private void InitCS()
        {
            ParamSet p = new ParamSet(">CS:(?<Address>[0-9]+)(?<Params>.+)\r", "Configuration Status Response");
            p.m_lsParams.Add(new ParseCfgParam("Address"));
            p.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(p);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "";
            if (bDirect)
            {
                if (m_bSet)
                {
                    sCmd = String.Format("CS:{0}", m_sParams);
                }
                else
                {
                    sCmd = String.Format("CS:");
                }
            }
            else
            {
                if (m_bSet == true)
                {
                    // Placeholder {2} is the wake-up value, so the output is the address, then the
                    // wake-up value, then the parameters. For example: CS:2;W, the wake-up value,
                    // a comma, then the parameter text.
                    sCmd = String.Format("CS:{0};W{2},{1}", m_sAddress, m_sParams, s_sWakeupValue);
                }
                else
                {
                    sCmd = String.Format("CS:{0};W{1}", m_sAddress, s_sWakeupValue);
                }
            }
            // Cleared after use. A second PrepareCommand without a new getCommand therefore sends
            // an empty parameter list.
            m_sParams = "";
            return sCmd;
        }
        protected override bool SetParams(ParamSet ps)
        {
            bool bRetVal = HandleNoDataOrReply(ps);
            if (!bRetVal)
            {
                foreach (ParseCfgParam p in ps.m_lsParams)
                {
                    switch (p.m_sName)
                    {
                        case "Address":
                            m_sAddress = p.sValue;
                            break;
                        case "Params":
                            m_sParams = p.sValue;
                            // Replaced on every matching reply, so CS objects that callers
                            // obtained earlier are not updated.
                            m_CS = new CS(m_sParams);
                            break;
                    }
                }
                StopTimer();
                Notify();
                Completed();
            }
            return true;
        }
    }
}
