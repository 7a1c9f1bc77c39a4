/*
 * Sends a memory clear to a unit and records three 0/1 flags from the reply: accepted, erased and
 * page 0 initialised. getCommand creates and registers the shared object on first use and sets the
 * flags to null, so CheckResponse stays false until a full reply arrives. SetParams always runs
 * the MDFTResp handling first. Then, unless the reply is a no-data or no-reply case, it copies the
 * flags and signals completion.
 */
using System;
using Ixmebex.CommsLib6G;

namespace Ixmebex.CommandsDAS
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

        public static CommandMCLR getCommand(string sAddress)
        {
            if (s_Command == null)
            {
                s_Command = new CommandMCLR();
                Receiver6G.Add(s_Command);
            }
            s_Command.m_sAddress = sAddress;
            // Null rather than empty keeps CheckResponse false if no MCLR reply is parsed after
            // this call.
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
            // For example, "%MCLR,1,1,0" gives Accepted 1, Erased 1 and Init 0, which
            // CheckResponse rejects.
            ParamSet ps = new ParamSet(@"%MCLR,(?<Accepted>[0-1]),(?<Erased>[0-1]),(?<Init>[0-1])", "Memory Clear Response");
            ps.m_lsParams.Add(new ParseCfgParam("Accepted"));
            ps.m_lsParams.Add(new ParseCfgParam("Erased"));
            ps.m_lsParams.Add(new ParseCfgParam("Init"));
            m_lsRegEx.Add(ps);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "MCLR";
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
            // such as m_bNoReply and the expected byte count.
            base.SetParams(ps);
            if(!HandleNoDataOrReply(ps))
            {
                foreach (ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        case "Accepted":
                            m_sAccepted = pcp.sValue;
                            bRet = true;
                            break;
                        case "Erased":
                            m_sErased = pcp.sValue;
                            break;
                        case "Init":
                            m_sPage0Init = pcp.sValue;
                            break;
                    }
                }
                // Notify and Completed run for every matched set not treated as no data or no
                // reply, including the inherited MDFT and DCMD headers. bRet is true only when the
                // Accepted parameter, which only the MCLR set has, was seen.
                Notify();
                Completed();
            }
            return bRet;

        }
        /// <summary>
        /// True only when all three flags hold the string "1".
        /// </summary>
        public bool CheckResponse()
        {
            return (m_sAccepted == "1" && m_sErased == "1" && m_sPage0Init == "1");
        }
    }
}
