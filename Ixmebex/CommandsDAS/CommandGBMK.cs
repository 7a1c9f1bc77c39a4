/*
 * Requests bookmark counts from a unit and stores up to four counts from the reply. The static
 * constructor creates and registers the single shared object. getCommand sets the address and
 * bookmark and blanks the old counts. PrepareCommand appends the bookmark to GBMK in direct or
 * MDFT form. SetParams fills the fields and signals completion when the GBMK pattern matched, and
 * passes any other matched pattern to MDFTResp.
 */
using Ixmebex.CommsLib6G;

namespace Ixmebex.CommandsDAS
{
    public class CommandGBMK : MDFTResp
    {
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
            s_Command = new CommandGBMK();
            Receiver6G.Add(s_Command);
        }

        public static CommandGBMK getCommand(string sAddress, string sBookmark)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sBookmark = sBookmark;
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
            // For example, "%GBMK,2,100,200" gives Bookmark 2, BmCount1 100 and BmCount2 200,
            // while BmCount3 and BmCount4 come from optional groups that matched nothing. Bookmark
            // digits are limited to 0-4 but may repeat.
            ParamSet ps = new ParamSet(@"%GBMK,(?<Bookmark>[0-4]+),(?<BmCount1>[0-9]+)(,(?<BmCount2>[0-9]+))?(,(?<BmCount3>[0-9]+))?(,(?<BmCount4>[0-9]+))?", "Get Bookmark Response");
            ps.m_lsParams.Add(new ParseCfgParam("Bookmark"));
            ps.m_lsParams.Add(new ParseCfgParam("BmCount1"));
            ps.m_lsParams.Add(new ParseCfgParam("BmCount2"));
            ps.m_lsParams.Add(new ParseCfgParam("BmCount3"));
            ps.m_lsParams.Add(new ParseCfgParam("BmCount4"));
            m_lsRegEx.Add(ps);
        }

        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "GBMK";
            m_bProcessed = false;
            ResetParams();
            if (bDirect)
            {
                sCmd = string.Format("DCMD:{0}{1}", sCmd, m_sBookmark);
            }
            else
            {
                // There is no separate read form, so the bookmark is always sent. For example,
                // address 7 and bookmark 1 give MDFT:7;W<wakeup>,RS3|GBMK1.
                sCmd = string.Format("MDFT:{0};W{3},RS3|{1}{2}", m_sAddress, sCmd, m_sBookmark, s_sWakeupValue);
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
                    case "Bookmark":
                        // The bookmark echoed by the unit overwrites the one requested in
                        // getCommand.
                        m_sBookmark = pcp.sValue;
                        break;
                    case "BmCount1":
                        m_sBmCount1 = pcp.sValue;
                        // BmCount1 exists only in the GBMK set, so reaching this case marks the
                        // reply as a GBMK reply. Sets from the inherited patterns never set bRet
                        // and go to base.SetParams.
                        bRet = true;
                        break;
                    case "BmCount2":
                        m_sBmCount2 = pcp.sValue;
                        break;
                    case "BmCount3":
                        m_sBmCount3 = pcp.sValue;
                        break;
                    case "BmCount4":
                        m_sBmCount4 = pcp.sValue;
                        break;
                }
            }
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
