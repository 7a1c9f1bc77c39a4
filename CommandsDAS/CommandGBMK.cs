/*
 * Requests bookmark counts with GBMK and parses the %GBMK reply into the bookmark id and up to
 * four counts. The one instance is built in the static constructor, passed to Receiver6G.Add, and
 * reconfigured by each getCommand call. Replies that match MDFTResp's header or no-reply patterns
 * are passed on to the base SetParams.
 */
using CommsLib6G;
using System;

namespace CommandsDAS
{
    public class CommandGBMK : MDFTResp
    {
        //Get Bookmark 0,1,2,3,4
        //#88,GBMK
        //%GBMK,4,0,0

        public string m_sBookmark;
        public string m_sBmCount1;
        public string m_sBmCount2;
        public string m_sBmCount3;
        public string m_sBmCount4;

        static private CommandGBMK s_Command;

        private CommandGBMK()
        {
            m_sName = "GBMK";
        }

        static CommandGBMK()
        {
            //makes a singleton of this class.
            s_Command = new CommandGBMK();
            Receiver6G.Add(s_Command);
        }

        static public CommandGBMK getCommand(string sAddress, string sBookmark)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sBookmark = sBookmark;
            // The counts are emptied here so values from an earlier reply are not read as results
            // of this one.
            s_Command.m_sBmCount1 = "";
            s_Command.m_sBmCount2 = "";
            s_Command.m_sBmCount3 = "";
            s_Command.m_sBmCount4 = "";
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            base.InitCommandResponses();
            InitGBMK();
        }

        private void InitGBMK()
        {
            // Bookmark and BmCount1 are required and three more counts are optional. "%GBMK,4,0,0"
            // gives Bookmark "4", BmCount1 "0" and BmCount2 "0".
            ParamSet ps = new ParamSet("%GBMK,(?<Bookmark>[0-4]+),(?<BmCount1>[0-9]+)(,(?<BmCount2>[0-9]+))?(,(?<BmCount3>[0-9]+))?(,(?<BmCount4>[0-9]+))?", "Get Bookmark Response");
            ps.m_lsParams.Add(new ParseCfgParam("Bookmark"));
            ps.m_lsParams.Add(new ParseCfgParam("BmCount1"));
            ps.m_lsParams.Add(new ParseCfgParam("BmCount2"));
            ps.m_lsParams.Add(new ParseCfgParam("BmCount3"));
            ps.m_lsParams.Add(new ParseCfgParam("BmCount4"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(Boolean bDirect)
        {
            String sCmd = "GBMK";

            m_bProcessed = false;

            ResetParams();

            if (bDirect)
            {
                string sDasDcmd = s_bUsingDCMD ? "DCMD:" : "#88,";
                // The bookmark is appended right after GBMK in both the direct and MDFT forms;
                // m_bSet plays no part here.
                sCmd = string.Format("{0}{1}{2}", sDasDcmd, sCmd, m_sBookmark);
            }
            else
            {
                sCmd = string.Format("MDFT:{0};W{3},RS3|{1}{2}", m_sAddress, sCmd, m_sBookmark, s_sWakeupValue);
            }

            return sCmd;
        }

        protected override Boolean SetParams(ParamSet ps)
        {
            bool bComplete = false;
            foreach (ParseCfgParam p in ps.m_lsParams)
            {
                switch (p.m_sName)
                {
                    case "Bookmark": m_sBookmark = p.sValue; break;
                    // BmCount1 is a required group in the pattern, so any GBMK match completes the
                    // command.
                    case "BmCount1": m_sBmCount1 = p.sValue; bComplete = true; break;
                    case "BmCount2": m_sBmCount2 = p.sValue; break;
                    case "BmCount3": m_sBmCount3 = p.sValue; break;
                    case "BmCount4": m_sBmCount4 = p.sValue; break;
                }
            }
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
}
