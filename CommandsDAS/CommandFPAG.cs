using CommsLib6G;
using System;

namespace CommandsDAS
{
	#region FPAG - Find Page
	//Find Page
	//FPAG Command Passed to the system via $ or #88 following the relevant command data
    //FORM - format: {##}<Q>[u][dst][m][W] <cmd type> <cmd> <str data> <rtc date/time> <rtc key>
    //FORM - modes: <cmd type>=<Q><command data>

    //$LDA4FPAG,<rtc key>,<rtc date time>
    //%FPAG,<first page>[,<page occurance 2>[,<page occurance 3>[...]]]

    //#88,FPAG,<dac –dd-hhmmss>

    //$FPAG,<rtc date time>

    // Search the DAS for a page containing appropriate time data. If successful, configure the relevant time source for that page. 
    public class CommandFPAG : MDFTResp
    {
        /// <summary>
        /// Both page fields are strings. Last can hold a comma-separated list of further
        /// occurrences, because its pattern allows commas.
        /// </summary>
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

        /// <summary>
        /// The page results are cleared so that a previous search's pages are not read as this
        /// one's result.
        /// </summary>
        static public CommandFPAG getCommand(string sAddress, string sTime)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sRetrievalTime = sTime;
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
            ParamSet ps = new ParamSet("%FPAG,(?<First>[0-9]+)(?:,(?<Last>[0-9,]+))?", "Find Page Response");
            ps.m_lsParams.Add(new ParseCfgParam("First"));
            ps.m_lsParams.Add(new ParseCfgParam("Last"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(Boolean bDirect)
        {
            String sCmd = "FPAG";

            ResetParams();

            // On a direct link, the time is always sent, even when m_bSet is false.
            if (bDirect)
            {
                string sDas = s_bUsingDCMD ? "DCMD:" : "#88,";
                sCmd = string.Format("{0}{1}{2}", sDas, sCmd, m_sRetrievalTime);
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
            bool bComplete = false;
            foreach (ParseCfgParam p in ps.m_lsParams)
            {
                switch (p.m_sName)
                {
                    case "First":
                        m_sFirstPage = p.sValue;
                        bComplete = true;
                        break;
                    case "Last":
                        m_sLastPage = p.sValue;
                        // The First field is required by the pattern, so any FPAG match completes.
                        bComplete = true;
                        break;
                }
            }

            // Completed is called after Notify, as in CABL and GBMK.
            if (bComplete)
            {
                Notify();
                Completed();
            }
            else
            {
                bComplete = base.SetParams(ps);
            }

            return bComplete;
        }
    }
    #endregion

}
