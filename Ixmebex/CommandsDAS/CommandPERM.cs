/*
 * Sends PERM to a unit and treats a %PERM echo as success. getCommand creates and registers the
 * shared object on first use and sets its address, and PrepareCommand builds the direct or MDFT
 * form. SetParams runs the MDFTResp handling first and completes the command only on a PERM match.
 */
using Ixmebex.CommsLib6G;

namespace Ixmebex.CommandsDAS
{
    public class CommandPERM : MDFTResp
    {
        static private CommandPERM s_Command;

        private CommandPERM()
        {
            m_sName = "PERM";
        }

        public static CommandPERM getCommand(string sAddress)
        {
            if (s_Command == null)
            {
                s_Command = new CommandPERM();
                Receiver6G.Add(s_Command);
            }
            s_Command.m_sAddress = sAddress;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            base.InitCommandResponses();
            InitPERM();
        }
        private void InitPERM()
        {
            // The pattern captures only the word itself and is not anchored, so any text
            // containing %PERM matches.
            ParamSet ps = new ParamSet(@"%(?<P>PERM)", "PERM Response");
            ps.m_lsParams.Add(new ParseCfgParam("P"));
            m_lsRegEx.Add(ps);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "PERM";
            ResetParams();
            if (bDirect)
            {
                sCmd = string.Format("DCMD:{0}", sCmd);
            }
            else
            {
                sCmd = string.Format("MDFT:{0};W{2},RS3|{1}", m_sAddress, sCmd, s_sWakeupValue);
            }
            return sCmd;
        }
        protected override bool SetParams(ParamSet ps)
        {
            bool bRet = false;
            // The base result is discarded; the call is made for its effect on inherited state
            // such as m_bNoReply and the byte counts.
            base.SetParams(ps);
            if (!HandleNoDataOrReply(ps))
            {
                foreach (ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        // The captured value is not stored; seeing the P parameter, which only the
                        // PERM set has, is what marks success.
                        case "P":
                            bRet = true;
                            break;
                    }
                }
                // Unlike MCLR, matches of the inherited MDFT and DCMD headers do not notify here;
                // only the base call reacts to them.
                if (bRet)
                {
                    Notify();
                    Completed();
                }
            }
            return bRet;
        }
    }
}
