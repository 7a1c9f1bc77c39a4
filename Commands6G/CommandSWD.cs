/*
 * Sends an "SWD:SID" command with a UID and an optional command string, then records the reply
 * word. The static constructor creates one shared instance and passes it to Receiver6G.Add, and
 * getCommand overwrites its UID and command text. The reply pattern accepts only NOTFND, ERASED or
 * OK after the UID.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandSWD : GenericMsg
    {
        private static CommandSWD s_Command;
        /// <summary>
        /// Cleared by resetParams; nothing shown here sets it.
        /// </summary>
        protected string m_sError = "";
        protected string m_sUid = "";
        protected string m_sCmd = "";
        
        private CommandSWD() : base()
        {
            // The same text is the name and description, and InitCommandResponses passes it to
            // InitNoReply.
            m_sName = "Set iWand Data";     
            m_sDescription = "Set iWand Data";
        }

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
            base.InitNoReply(m_sName);
            InitSWD();
        }

        private void InitSWD()
        {
            // Only Reply is registered as a parameter, so the UID the pattern captures is not
            // copied back.
            ParamSet ps4 = new ParamSet(">SWD:SID(?<Uid>[0-9A-F]+),(?<Reply>(NOTFND|ERASED|OK))", "Set iWand Data Response");
            ps4.m_lsParams.Add(new ParseCfgParam("Reply"));
            m_lsRegEx.Add(ps4);
        }

        protected override string PrepareCommand(bool bDirect)
        {
            // Example: UID "1A2B" and command "X" give "SWD:SID1A2B,X"; bDirect does not change
            // the text.
            string sCmd = String.Format("SWD:SID{0}", m_sUid);
            if (!String.IsNullOrEmpty(m_sCmd))
            {
                sCmd += String.Format(",{0}", m_sCmd);
            }
            // Reply state is cleared at build time, so m_sParams holds only the reply to this
            // send.
            resetParams();
            return sCmd;
        }

        public void resetParams()
        {
            m_sParams = "";
            m_sError = "";
        }
        
        protected override bool SetParams(ParamSet ps)
        {
            bool bErr = HandleNoDataOrReply(ps);
            
            if (!bErr)
            {
                foreach (ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        case "Reply":
                            m_sParams = pcp.sValue;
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
