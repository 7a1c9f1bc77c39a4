/*
 * Asks a unit to locate pages for a retrieval time and records the first and last page it reports.
 * The static constructor creates and registers the shared object. getCommand sets the address and
 * time, forces set mode and blanks the previous page values. PrepareCommand appends the time to
 * FPAG in both direct and MDFT forms. SetParams completes the command for an FPAG match and hands
 * any other matched pattern to MDFTResp.
 */
using Ixmebex.CommsLib6G;

namespace Ixmebex.CommandsDAS
{
    public class CommandFPAG : MDFTResp
    {
        public string m_sFirstPage;
        public string m_sLastPage;
        public string m_sRetrievalTime;
        static private CommandFPAG s_Command;

        private CommandFPAG()
        {
            m_sName = "FPAG";
        }

        static CommandFPAG()
        {
            s_Command = new CommandFPAG();
            Receiver6G.Add(s_Command);
        }

        public static CommandFPAG getCommand(string sAddress, string sTime)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sRetrievalTime = sTime;
            // Set mode is always chosen here, so the bare query branch in PrepareCommand runs only
            // if the public m_bSet is changed after this call.
            s_Command.m_bSet = true;
            s_Command.m_sFirstPage = "";
            s_Command.m_sLastPage = "";
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            base.InitCommandResponses();
            InitFPAG();
        }

        private void InitFPAG()
        {
            // The Last group is optional and may contain commas, so everything after the first
            // page can be captured as a single string.
            ParamSet ps = new ParamSet(@"%FPAG,(?<First>[0-9]+)(?:,(?<Last>[0-9,]+))?", "Find Page Response");
            // For example, "%FPAG,12,40,41" yields First "12" and Last "40,41".
            ps.m_lsParams.Add(new ParseCfgParam("First"));
            ps.m_lsParams.Add(new ParseCfgParam("Last"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "FPAG";
            ResetParams();
            if (bDirect)
            {
                // Unlike CABL, the direct form always carries the retrieval time, whatever the set
                // flag holds.
                sCmd = string.Format("DCMD:{0}{1}", sCmd, m_sRetrievalTime);
            }
            else if (m_bSet)
            {
                sCmd = string.Format("MDFT:{0};W{3},RS3|{1}{2}", m_sAddress, sCmd, m_sRetrievalTime, s_sWakeupValue);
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
            foreach (ParseCfgParam pcp in ps.m_lsParams)
            {
                switch (pcp.m_sName)
                {
                    case "First":
                        m_sFirstPage = pcp.sValue;
                        break;
                    // Last is a parameter of the FPAG set only, so bRet is set whenever that set
                    // is passed in, even if its optional group was empty. Sets matched by the
                    // inherited patterns fall through to base.SetParams.
                    case "Last":
                        m_sLastPage = pcp.sValue;
                        bRet = true;
                        break;
                }
            }
            // Completed is called after Notify, as in CABL and GBMK.
            if (bRet)
            {
                Notify();
                Completed();
            }
            else
            {
                bRet = base.SetParams(ps);
            }
            return bRet;
        }
    }
}
