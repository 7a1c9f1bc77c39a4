/*
 * Turns a modem port response into two per-port records. PORT builds a regex-backed ParamSet with
 * named groups for the baud, configuration, TDM and cable settings of ports 0 and 1, plus any
 * trailing text. SetParams copies each captured value into a fresh pair of PortCfg objects.
 * getPort then hands those objects out by index, so callers read port settings only after a
 * response has been decoded.
 */
using Ixmebex.CommsLib6G;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixmebex.Commands6G
{
    /// <summary>
    /// Contains the RS232/KP1000 port settings
    /// </summary>
    public class PortCfg
    {
        /// <summary>
        /// Port Number
        /// </summary>
        public int nIndex;

        /// <summary>
        /// Port Baud
        /// </summary>
        public string sBaud;

        /// <summary>
        /// Port Configuration
        /// </summary>
        public string sCfg;

        /// <summary>
        /// Port TDM Setting
        /// </summary>
        public string sTdm;

        /// <summary>
        /// Enables cable check and control
        /// </summary>
        public string sCable;

        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="Index">Port Index</param>
        public PortCfg(int Index)
        {
            nIndex = Index;
        }
    }

    /// <summary>
    /// Port Settings for the Modem.
    /// </summary>
    public class PORT : IType4Command
    {
        /// <summary>
        /// Returns the PortCfg based on the index provided.
        /// </summary>
        /// <param name="nIndex">0 or 1 for port</param>
        /// <returns>Null if it doesn't exist, otherwise a populated object.</returns>
        public PortCfg getPort(int nIndex)
        {
            PortCfg poCfg = null;

            // Until SetParams runs the list is empty, so every index returns null; after it runs,
            // indexes 0 and 1 resolve.
            if (m_lsPort.Count() > nIndex)
            {
                poCfg = m_lsPort[nIndex];
            }

            return poCfg;
        }

        /// <summary>
        /// Index 0 holds port 0 and index 1 holds port 1, because SetParams adds them in that
        /// order.
        /// </summary>
        private List<PortCfg> m_lsPort = new List<PortCfg>();
        public PORT()
            : base("PORT")
        {
            InitPORT();
        }

        public PORT(string sParams)
            : base("PORT")
        {
            InitPORT();

            // Keeps the whole response first; SetParams replaces it with just the trailing
            // "Params" text when that group is present.
            m_sParams = sParams;
            DecodeString(sParams);
        }

        private void InitPORT()
        {
            // Port 0's BR and CF fields are required, while the port 1 block after a comma, each
            // TDM and RS field, and a trailing ";..." remainder are optional. For example,
            // "P0;BR9600;CF1,P1;BR19200;CF0" gives Baud0=9600, Cfg0=1, Baud1=19200 and Cfg1=0.
            m_pCmd = new ParamSet(@"P0;BR(?<Baud0>[0-9]+);CF(?<Cfg0>[0-1])(;TDM(?<Tdm0>[0-9]+.[0-9]+))?(;RS(?<Cable0>[0-9]+))?(,P1;BR(?<Baud1>[0-9]+);CF(?<Cfg1>[0-1])(;TDM(?<Tdm1>[0-9]+.[0-9]+))?(;RS(?<Cable1>[0-9]+))?)?(;(?<Params>.+))?", "Port Response");
            // Each name here must match a regex group name and a case in SetParams, or that value
            // is never copied into a PortCfg.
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

        /// <summary>
        /// Function to ensure valid settings
        /// </summary>
        /// <returns>True</returns>
        protected override bool SetParams()
        {
            // The list is rebuilt on every decode, so a later response never keeps values from an
            // earlier one.
            m_lsPort.Clear();
            m_lsPort.Add(new PortCfg(0));
            m_lsPort.Add(new PortCfg(1));

            foreach (ParseCfgParam cfg in m_pCmd.m_lsParams)
            {
                switch (cfg.m_sName)
                {
                    case "Baud0":
                        m_lsPort[0].sBaud = cfg.sValue;
                        break;
                    case "Cfg0":
                        m_lsPort[0].sCfg = cfg.sValue;
                        break;
                    case "Tdm0":
                        m_lsPort[0].sTdm = cfg.sValue;
                        break;
                    case "Cable0":
                        m_lsPort[0].sCable = cfg.sValue;
                        break;
                    case "Baud1":
                        m_lsPort[1].sBaud = cfg.sValue;
                        break;
                    case "Cfg1":
                        m_lsPort[1].sCfg = cfg.sValue;
                        break;
                    case "Tdm1":
                        m_lsPort[1].sTdm = cfg.sValue;
                        break;
                    case "Cable1":
                        m_lsPort[1].sCable = cfg.sValue;
                        break;
                    case "Params":
                        m_sParams = cfg.sValue;
                        break;
                }
            }

            // No value is range-checked here, so this always reports success.
            return true;
        }
    }
}
