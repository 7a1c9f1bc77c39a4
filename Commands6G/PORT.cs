/*
 * Decodes a port-settings reply for two serial ports into per-port string records on top of
 * IType4Command's regex matching. InitPORT builds the pattern and the list of captured names.
 * DecodeString then calls the overridden SetParams, which rebuilds both PortCfg entries from the
 * captured groups. Any trailing text after the port blocks is kept in m_sParams.
 */
namespace Commands6G
{
    using System.Collections.Generic;
    using CommsLib6G;

    /// <summary>
    /// Raw captured text for one port; fields stay as received, with no numeric conversion.
    /// </summary>
    public class PortCfg
    {
        public int nIndex;
        public string sBaud;
        public string sCfg;
        public string sTdm;
        public string sCable;

        public PortCfg(int Index)
        {
            nIndex = Index;
        }
    }

    public class PORT : IType4Command
    {
        private List<PortCfg> m_lsPort = new List<PortCfg>();

        /// <summary>
        /// Returns null for an index at or beyond the count; the list is empty until a successful
        /// decode fills it.
        /// </summary>
        public PortCfg getPort(int nIndex)
        {
            PortCfg pc = null;
            if (m_lsPort.Count > nIndex)
            {
                pc = m_lsPort[nIndex];
            }
            return pc;
        }

        public PORT()
            : base("PORT")
        {
            InitPORT();
        }

        /// <summary>
        /// InitPORT must run first because DecodeString reads m_pCmd; the assignment to m_sParams
        /// is then replaced by DecodeString's own copy.
        /// </summary>
        public PORT(string sParams)
            : base("PORT")
        {
            InitPORT();
            m_sParams = sParams;
            DecodeString(sParams);
        }

        private void InitPORT()
        {
            // Port 0 needs baud and a 0/1 config with optional TDM and RS fields; the whole P1
            // block is optional. For example, "P0;BR9600;CF1,P1;BR4800;CF0;rest" fills both ports
            // and Params "rest".
            m_pCmd = new ParamSet("P0;BR(?<Baud0>[0-9]+);CF(?<Cfg0>[0-1])(;TDM(?<Tdm0>[0-9]+.[0-9]+))?(;RS(?<Cable0>[0-9]+))?" +
                                 "(,P1;BR(?<Baud1>[0-9]+);CF(?<Cfg1>[0-1])(;TDM(?<Tdm1>[0-9]+.[0-9]+))?(;RS(?<Cable1>[0-9]+))?)?" +
                                 "(;(?<Params>.+))?",
                                 "Port Response");

            m_pCmd.m_lsParams.Add(new ParseCfgParam("Baud0"));
            m_pCmd.m_lsParams.Add(new ParseCfgParam("Baud1"));
            m_pCmd.m_lsParams.Add(new ParseCfgParam("Cfg0"));
            m_pCmd.m_lsParams.Add(new ParseCfgParam("Cfg1"));
            m_pCmd.m_lsParams.Add(new ParseCfgParam("Tdm0"));
            m_pCmd.m_lsParams.Add(new ParseCfgParam("Tdm1"));
            m_pCmd.m_lsParams.Add(new ParseCfgParam("Cable0"));
            m_pCmd.m_lsParams.Add(new ParseCfgParam("Cable1"));
            m_pCmd.m_lsParams.Add(new ParseCfgParam("Params"));
        }

        protected override bool SetParams()
        {
            // Both records are recreated on every decode, so values from an earlier reply never
            // carry over, and index 1 exists even when no P1 block was present.
            m_lsPort.Clear();
            m_lsPort.Add(new PortCfg(0));
            m_lsPort.Add(new PortCfg(1));
            foreach (ParseCfgParam pcp in m_pCmd.m_lsParams)
            {
                switch (pcp.m_sName)
                {
                    case "Baud0":
                        m_lsPort[0].sBaud = pcp.sValue;
                        break;

                    case "Cfg0":
                        m_lsPort[0].sCfg = pcp.sValue;
                        break;

                    case "Tdm0":
                        m_lsPort[0].sTdm = pcp.sValue;
                        break;

                    case "Cable0":
                        m_lsPort[0].sCable = pcp.sValue;
                        break;

                    case "Baud1":
                        m_lsPort[1].sBaud = pcp.sValue;
                        break;

                    case "Cfg1":
                        m_lsPort[1].sCfg = pcp.sValue;
                        break;

                    case "Tdm1":
                        m_lsPort[1].sTdm = pcp.sValue;
                        break;

                    case "Cable1":
                        m_lsPort[1].sCable = pcp.sValue;
                        break;

                    case "Params":
                        m_sParams = pcp.sValue;
                        break;
                }
            }
            // Always reports success once the regex matched, unlike the base version, which
            // returns a setVal result.
            return true;
        }
    }
}
