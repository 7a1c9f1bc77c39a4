/*
 * Sends a memory clear (MCLR) and records three flags from the %MCLR reply: accepted, erased and
 * page 0 initialised. The instance is created on the first getCommand and passed to
 * Receiver6G.Add. SetParams runs the MDFTResp handling first, so any match updates the header
 * fields and byte counts. CheckResponse afterwards reports whether all three flags were set.
 */
using CommsLib6G;
using System;

namespace CommandsDAS
{
    public class CommandMCLR : MDFTResp
    {
        public string m_sAccepted;
        public string m_sErased;
        public string m_sPage0Init;

        static private CommandMCLR s_Command;

        private CommandMCLR()
        {
            m_sName = "MCLR";
        }

        static public CommandMCLR getCommand(string sAddress)
        {
            if (s_Command == null)
            {
                s_Command = new CommandMCLR();
                Receiver6G.Add(s_Command);
            }

            s_Command.m_sAddress = sAddress;
            // Nulling the results means CheckResponse returns false until a new reply is parsed.
            s_Command.m_sAccepted = null;
            s_Command.m_sErased = null;
            s_Command.m_sPage0Init = null;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            base.InitCommandResponses();
            InitMCLR();
        }

        private void InitMCLR()
        {
            // Each flag is a single 0 or 1 digit, and all three must be present for a match.
            ParamSet ps = new ParamSet(@"%MCLR,(?<Accepted>[0-1]),(?<Erased>[0-1]),(?<Init>[0-1])", "Memory Clear Response");
            ps.m_lsParams.Add(new ParseCfgParam("Accepted"));
            ps.m_lsParams.Add(new ParseCfgParam("Erased"));
            ps.m_lsParams.Add(new ParseCfgParam("Init"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(Boolean bDirect)
        {
            String sCmd = "MCLR";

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
            // The base result is ignored. This call only updates the shared header state, and
            // completion is decided below.
            base.SetParams(ps);

            if (!HandleNoDataOrReply(ps))
            {
                foreach (ParseCfgParam p in ps.m_lsParams)
                {
                    switch (p.m_sName)
                    {
                        case "Accepted":
                            m_sAccepted = p.sValue;
                            bComplete = true;
                            break;
                        case "Erased":
                            m_sErased = p.sValue;
                            break;
                        case "Init":
                            m_sPage0Init = p.sValue;
                            break;
                    }
                }

                // Only a message carrying the MCLR fields is notified and completed. A framing
                // header without them leaves bComplete false and the command keeps waiting.
                if (bComplete)
                {
                    Notify();
                    Completed();
                }
            }

            return bComplete;
        }
        public Boolean CheckResponse()
        {
            // Returns true only when all three flags are "1". "%MCLR,1,1,0" gives false, and so
            // does a call made before any reply.
            Boolean bVerified = m_sAccepted == "1" && m_sErased == "1" && m_sPage0Init == "1";
            return bVerified;
        }
    }
}
