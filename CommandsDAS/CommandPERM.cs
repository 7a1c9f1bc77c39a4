/*
 * Sends PERM to a DAS unit, directly or inside an MDFT request, and completes when a "%PERM" reply
 * is seen. The instance is created on the first getCommand and passed to Receiver6G.Add. The reply
 * carries no values; the captured word only signals that it arrived.
 */
using CommsLib6G;
using System;

namespace CommandsDAS
{
    public class CommandPERM : MDFTResp
    {
        static private CommandPERM s_Command;

        private CommandPERM()
        {
            m_sName = "PERM";
        }

        static public CommandPERM getCommand(string sAddress)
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
            ParamSet ps = new ParamSet(@"%(?<P>PERM)", "PERM Response");
            ps.m_lsParams.Add(new ParseCfgParam("P"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(Boolean bDirect)
        {
            String sCmd = "PERM";

            ResetParams();

            if (bDirect)
            {
                string sDasDcmd = s_bUsingDCMD ? "DCMD:" : "#88,";
                sCmd = string.Format("{0}{1}", sDasDcmd, sCmd);
            }
            else
            {
                sCmd = string.Format("MDFT:{0};W{2},RS3|{1}", m_sAddress, sCmd, s_sWakeupValue);
            }
            return sCmd;
        }

        protected override Boolean SetParams(ParamSet ps)
        {
            bool bComplete = false;
            // The MDFTResp header handling runs for every match, but its result is not used. Only
            // a PERM match completes here.
            base.SetParams(ps);

            if (!HandleNoDataOrReply(ps))
            {
                foreach (ParseCfgParam p in ps.m_lsParams)
                {
                    switch (p.m_sName)
                    {
                        case "P":
                            // P exists only in the PERM pattern's parameter list, so reaching this
                            // case marks a PERM reply.
                            bComplete = true;
                            break;
                    }
                }
                if (bComplete)
                {
                    Notify();
                    Completed();
                }
            }

            return bComplete;
        }
    }
}
