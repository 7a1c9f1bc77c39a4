/*
 * Sends an SWD command for a UID, with optional command text, and records the reply word in
 * m_sParams. getCommand reconfigures the one static instance registered with Receiver6G.
 * PrepareCommand clears the previous result before each send, and SetParams calls Notify and
 * Completed once a reply word is stored.
 */
using System;
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandSWD : GenericMsg
    {
        private static CommandSWD s_Command;
        protected string m_sError = "";
        protected string m_sUid = "";
        protected string m_sCmd = "";


        private CommandSWD() { m_sName = "Set iWand Data"; m_sDescription = "Set iWand Data"; }

        static CommandSWD()
        {
            s_Command = new CommandSWD();
            Receiver6G.Add(s_Command);
        }

        public static CommandSWD getCommand(string sUid, string sCmd)
        {
            s_Command.m_sUid = sUid;
            s_Command.m_sCmd = sCmd;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply(m_sName);
            InitSWD();
        }

        private void InitSWD()
        {

            // Only Reply is registered as a parameter, so the UID in the reply must match the
            // pattern but is not stored.
            ParamSet ps = new ParamSet(
                ">SWD:SID(?<Uid>[0-9A-F]+),(?<Reply>(NOTFND|ERASED|OK|ERR))",
                "Set iWand Data Response");
            ps.m_lsParams.Add(new ParseCfgParam("Reply"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(bool bDirect)
        {
            // bDirect is ignored. Example: UID 1A2B and command 'X' give 'SWD:SID1A2B,X', and an
            // empty command gives 'SWD:SID1A2B'.
            string sCommand = String.Format("SWD:SID{0}", m_sUid);
            

            if (!String.IsNullOrEmpty(m_sCmd))
            {
                sCommand += String.Format(",{0}", m_sCmd);
            }
            // Clears the previous reply before the send, so m_sParams holds only this exchange's
            // result: NOTFND, ERASED, OK or ERR.
            resetParams();
            return sCommand;
        }

        public void resetParams()
        {
            m_sParams = ""; m_sError = "";
        }
        protected override bool SetParams(ParamSet ps)
        {
            // When HandleNoDataOrReply returns true, this method stores no Reply and calls neither
            // Notify nor Completed.
            bool bNACK = HandleNoDataOrReply(ps);
            if (!bNACK)
            {
                foreach (ParseCfgParam pi in ps.m_lsParams)
                {
                    switch (pi.m_sName)
                    {
                        case "Reply":
                            {
                                m_sParams = pi.sValue;
                                break;
                            }
                    }
                }
                Notify();
                Completed();
            }

            return true;
        }
    }
}
