/*
 * Reads and writes one device's acoustic settings as three groups, CS, MS and PORT, keeping the
 * last values read in oldValues and the user's edits in newValues. A read starts when GetCfg sends
 * FS. Replies arrive through OnNext, and each handler sends the next request, so the chain runs
 * FS, CS, MS, PORT. Each parse copies the read values into both sets and raises its Show event.
 * SetCfg compares the two sets and sends the first changed group it can; the remaining changed
 * groups are flagged in m_bSendMS and m_bSendPort and sent later by ProcessCS and ProcessMS as
 * replies arrive.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class ucAcousticModel : ucAcousticOperations, IObserver<GenericMsg>
    {

        /// <summary>
        /// Link used for every send. It stays null until setCommand is called, and GetCfg and
        /// SetCfg return false while it is null.
        /// </summary>
        private IComms6G m_Command;
        private bool m_bSendMS = false; // flags: TCS,TMS,TPort i.e. true= set on exit newvalues
        /// <summary>
        /// Set by getCS so the coming CS reply continues the read to MS. Cleared once it has been
        /// acted on.
        /// </summary>
        private bool m_bGetMS = false;
        /// <summary>
        /// Set by SetCfg when a PORT write has to wait for an earlier reply. Whichever of ProcessMS
        /// or ProcessCS runs first consumes it.
        /// </summary>
        private bool m_bSendPort = false;
        /// <summary>
        /// Set by getMS so the MS reply continues the read with getPort.
        /// </summary>
        private bool m_bGetPort = false;
        /// <summary>
        /// The last parameter text built for each group, which SetCfg hands back. These fields are
        /// kept between calls, so a group that is not rebuilt returns its earlier text.
        /// </summary>
        private string sCS;
        private string sMS;
        private string sPort;
        /// <summary>
        /// Address every command is sent to. It is set from FS and CS replies or through the
        /// Address property.
        /// </summary>
        private string sAddress;
        private string sUID;
        private string sPV = "";
        private string sVersion = "";
        private string sFirmware;
        /// <summary>
        /// Raw parameter text of the last CS, MS and PORT replies, exposed as CurrentCS, CurrentMS
        /// and CurrentPort.
        /// </summary>
        private string sCurrentCS = "";
        private string sCurrentMS = "";
        private string sCurrentPort = "";
        /// <summary>
        /// Passed to every sendCmd call; it can be changed through the Timeout property.
        /// </summary>
        private int nTimeout = 1;
        /// <summary>
        /// Values last read from the device. Each parse writes both this set and newValues, so
        /// right after a read they match and the Compare methods report no change.
        /// </summary>
        private ucAcousticValues oldValues = new ucAcousticValues();
        /// <summary>
        /// Values the user edits, exposed as uiValues. Any field that differs from oldValues is
        /// what SetCfg writes.
        /// </summary>
        private ucAcousticValues newValues = new ucAcousticValues();
        private ucAcousticInitInterface init;

        public ucAcousticModel(ucAcousticInitInterface Iinit)
        {
            init = Iinit;
        }

        /// <summary>
        /// True when any of the seven MS fields differs, the same fields setMS formats. The
        /// !bSendMS guards stop testing after the first difference.
        /// </summary>
        private bool CompareMS()
        {
            bool bSendMS = false;
            if (!bSendMS && oldValues.Uplink != newValues.Uplink) { bSendMS = true; }
            if (!bSendMS && oldValues.ModemDelay != newValues.ModemDelay) { bSendMS = true; }
            if (!bSendMS && oldValues.DataDelay != newValues.DataDelay) { bSendMS = true; }
            if (!bSendMS && oldValues.TelemSchem_Index != newValues.TelemSchem_Index) { bSendMS = true; }
            if (!bSendMS && oldValues.ModemPackets != newValues.ModemPackets) { bSendMS = true; }
            if (!bSendMS && oldValues.Port != newValues.Port) { bSendMS = true; }
            if (!bSendMS && oldValues.MasterRetries != newValues.MasterRetries) { bSendMS = true; }

            return bSendMS;
        }

        /// <summary>
        /// True when any of the six CS fields differs. These are the same fields that setCS writes.
        /// </summary>
        private bool CompareCS()
        {
            bool bSendCS = false;
            if (!bSendCS && oldValues.NavPower_Index != newValues.NavPower_Index) { bSendCS = true; }
            if (
                oldValues.TelemPower_Index != newValues.TelemPower_Index ||
                oldValues.RxGain != newValues.RxGain ||
                oldValues.Rxw != newValues.Rxw ||
                oldValues.BlockDelay != newValues.BlockDelay ||
                oldValues.Tat != newValues.Tat)
                bSendCS = true; 
            return bSendCS;
        }

        /// <summary>
        /// Builds a comma-separated list of only the changed CS fields, in the fixed order NPL,
        /// TPL, SPL, LG, RXW, BLK, TAT. For example, changing RxGain from 26 to 34 and Tat from 200
        /// to 240 gives "LG34,TAT240". The text is always returned in sParams. The command goes out
        /// only when bSend is true, something changed and GenericMsg.isBusy() returns null. Returns
        /// the result of sendCmd, or false when nothing was sent.
        /// </summary>
        private bool setCS(bool bSend, out String sParams)
        {
            bool bSendCS = false;
            sParams = "";
            // Empty before the first entry and a comma after it, so the list never starts with a
            // comma.
            String delim = "";
            if (oldValues.NavPower_Index != newValues.NavPower_Index)
            {   
                // NPL carries the list entry found at the index, not the index itself.
                sParams += String.Format("NPL{0}", init.power.NavPower[newValues.NavPower_Index]);
                delim = ",";
            }
            if (oldValues.TelemPower_Index != newValues.TelemPower_Index)
            {
                // A telemetry power change writes two entries for the same index: TPL from getTPL
                // and SPL from the TelemPower list.
                sParams += String.Format("{0}TPL{1}", delim, init.power.getTPL(newValues.TelemPower_Index));
                delim = ",";
                sParams += String.Format("{0}SPL{1}", delim, init.power.TelemPower[newValues.TelemPower_Index]);
                delim = ",";
            }
            if (oldValues.RxGain != newValues.RxGain) 
            {  
                sParams += String.Format("{0}LG{1}", delim, newValues.RxGain);
                delim = ",";
            }
            if (oldValues.Rxw != newValues.Rxw) 
            {  
                sParams += String.Format("{0}RXW{1}", delim, newValues.Rxw);
                delim = ",";
            }
            if (oldValues.BlockDelay != newValues.BlockDelay) 
            {  
                sParams += String.Format("{0}BLK{1}", delim, newValues.BlockDelay);
                delim = ",";
            }
            if (oldValues.Tat != newValues.Tat) 
            {  
                sParams += String.Format("{0}TAT{1}", delim, newValues.Tat);
                delim = ",";
            }
            if (!String.IsNullOrEmpty(sParams))
            {
                if (bSend)
                {
                    if (GenericMsg.isBusy() == null)
                    {
                        CommandCS cs = CommandCS.getCommand(sAddress, sParams, true);
                        cs.Subscribe(this);
                        cs.clearSpecificHandler();
                        // Subscribing first means the reply returns through OnNext to ProcessCS,
                        // which then sends any deferred MS or PORT write.
                        bSendCS = m_Command.sendCmd(cs, nTimeout);
                    }
                }
            }
            return bSendCS;
        }

        /// <summary>
        /// Same pattern as setCS for the MS group, in the order UD, MD, DD, SM, P, MR, TS. TS sends
        /// the scheme index as a number: moving TelemSchem_Index from 3 to 5 adds "TS5".
        /// </summary>
        private bool setMS(bool bSend, out String sParams)
        {
            bool bSendMS = false;
            sParams = "";
            String delim = "";
            if (oldValues.Uplink != newValues.Uplink)
            {
                sParams += String.Format("{0}UD{1}", delim, newValues.Uplink);
                delim = ",";
            }
            if (oldValues.ModemDelay != newValues.ModemDelay)
            {
                sParams += String.Format("{0}MD{1}", delim, newValues.ModemDelay);
                delim = ",";
            }
            if (oldValues.DataDelay != newValues.DataDelay)
            {
                sParams += String.Format("{0}DD{1}", delim, newValues.DataDelay);
                delim = ",";
            }
            if (oldValues.ModemPackets != newValues.ModemPackets)
            {
                sParams += String.Format("{0}SM{1}", delim, newValues.ModemPackets);
                delim = ",";
            }
            if (oldValues.Port != newValues.Port)
            {
                sParams += String.Format("{0}P{1}", delim, newValues.Port);
                delim = ",";
            }
            if (oldValues.MasterRetries != newValues.MasterRetries)
            {
                sParams += String.Format("{0}MR{1}", delim, newValues.MasterRetries);
                delim = ",";
            }
            if (oldValues.TelemSchem_Index != newValues.TelemSchem_Index)
            {
                sParams += String.Format("{0}TS{1}", delim, newValues.TelemSchem_Index.ToString());
                delim = ",";
            }
            if (!String.IsNullOrEmpty(sParams))
            {
                if (bSend)
                {
                    if (null == GenericMsg.isBusy())
                    {
                        CommandMS ms = CommandMS.getCommand(sAddress, sParams, true);
                        ms.Subscribe(this);
                        ms.clearSpecificHandler();
                        // The MS reply reaches ProcessMS, which sends a deferred PORT write if one
                        // is flagged.
                        bSendMS = m_Command.sendCmd(ms, nTimeout);
                    }
                }
            }
            return bSendMS;
        }

        
        /// <summary>
        /// Returns false and does nothing when the message is not a CommandFS. Otherwise it parses
        /// the reply and then requests CS, which starts the rest of the read chain.
        /// </summary>
        private bool ProcessFS(GenericMsg gm)
        {
            bool bIsFS = false;
            CommandFS fs = gm as CommandFS;
            if (fs != null)
            {
                bIsFS = true;
                ((ucAcousticOperations)this).ProcessFS(fs.m_sUID, fs.m_sAddress, fs.m_sParams);
                getCS();
            }
            return bIsFS;
        }

        /// <summary>
        /// Dispatches each reply by its name; names other than these four are ignored. The as-casts
        /// give null when the message type does not match its name.
        /// </summary>
        public void OnNext(GenericMsg gm)
        {
            switch (gm.sName)
            {
                case "FS":
                    ProcessFS(gm);
                    break;
                case "CS":
                    ProcessCS(gm as CommandCS);
                    break;
                case "MS":
                    ProcessMS(gm as CommandMS);
                    break;
                case "PORT":
                    ProcessPort(gm as CommandPORT);
                    break;
            }
        }

        /// <summary>
        /// First step of a full read; the reply comes back through OnNext as "FS".
        /// </summary>
        private void getFS()
        {
            CommandFS cmd = CommandFS.getCommand(sAddress);
            cmd.setSpecificHandler(ProcessFS);
            cmd.Subscribe(this);
            cmd.clearSpecificHandler();
            m_Command.sendCmd(cmd, nTimeout);
        }

        /// <summary>
        /// Reads CS with an empty parameter list, unlike setCS. m_bGetMS is set so the coming CS
        /// reply continues the chain to MS instead of sending a deferred write.
        /// </summary>
        private void getCS()
        {
            CommandCS cs = CommandCS.getCommand(sAddress, "", false);
            cs.Subscribe(this);
            cs.clearSpecificHandler();
            m_Command.sendCmd(cs, nTimeout);
            m_bGetMS = true;
        }

        private void ProcessCS(CommandCS cmd)
        {
            // Taking the address from the reply makes the follow-up MS or PORT request go to the
            // device that answered.
            sAddress = cmd.m_sAddress;
            if (cmd != null)
            {
                ((ucAcousticOperations)this).ProcessCS(cmd.m_sParams);
                // A pending read takes priority over a held-back write. Only one of these
                // follows each CS reply.
                if (m_bGetMS)
                {
                    m_bGetMS = false;
                    getMS();
                }
                else if (m_bSendMS)
                {
                    m_bSendMS = false;
                    String sParams;
                    setMS(true, out sParams);
                }
                else if (m_bSendPort)
                {
                    m_bSendPort = false;
                    String sParams;
                    setPort(true, out sParams);
                }
            }
        }

        /// <summary>
        /// Returns the position of an exact match in init.TelemScheme, or 0 when nothing matches.
        /// With the default list, "900 bps" gives 3, while an unknown text also gives 0, the first
        /// scheme.
        /// </summary>
        private int ConvertStringToTelemIndex(String sVal)
        {
            int nVal = 0;
            for (int i = 0; i < init.TelemScheme.Length; i++)
            {
                if (sVal == init.TelemScheme[i])
                {
                    nVal = i;
                    break;
                }
            }
            return nVal;
        }

        /// <summary>
        /// Parses the MS reply, then does at most one follow-up: it either continues a read with
        /// getPort or sends a PORT write that SetCfg deferred behind MS.
        /// </summary>
        private void ProcessMS(CommandMS cmd)
        {
            ((ucAcousticOperations)this).ProcessMS(cmd.m_sParams);
            if (m_bGetPort)
            {
                m_bGetPort = false;
                getPort();
            }
            else if (m_bSendPort)
            {
                m_bSendPort = false;
                String sParams;
                setPort(true, out sParams);
            }
        }

        /// <summary>
        /// Resets the port values to their defaults, then overwrites them from the reply. The
        /// values read are copied into newValues as well.
        /// </summary>
        private void ProcessPort(CommandPORT cmd)
        {
            InitPortParams();
            if (cmd != null)
            {
                oldValues.Baud0 = cmd.m_sBaud0;
                oldValues.Baud1 = cmd.m_sBaud1;
                // Any config text other than "0" counts as index 1, so "1" and an unexpected value
                // both give 1.
                oldValues.PortCfg0_Index = cmd.m_sCfg0 == "0" ? 0 : 1;
                oldValues.PortCfg1_Index = cmd.m_sCfg1 == "0" ? 0 : 1;
                newValues.Baud0 = oldValues.Baud0;
                newValues.Baud1 = oldValues.Baud1;
                newValues.PortCfg0_Index = oldValues.PortCfg0_Index;
                newValues.PortCfg1_Index = oldValues.PortCfg1_Index;
                FireShowPort();
            }
        }

        /// <summary>
        /// Fallback port values used before a reply is parsed; they match the field defaults in
        /// ucAcousticValues. Only oldValues is reset here.
        /// </summary>
        private void InitPortParams()
        {
            oldValues.Baud0 = "9600";
            oldValues.Baud1 = "9600";
            oldValues.PortCfg0_Index = 0;
            oldValues.PortCfg1_Index = 1;
        }

        /// <summary>
        /// Sets m_bGetPort so the MS reply continues the read with getPort.
        /// </summary>
        private void getMS()
        {
            CommandMS ms = CommandMS.getCommand(sAddress, "", false);
            ms.clearSpecificHandler();
            ms.Subscribe(this);
            m_Command.sendCmd(ms, nTimeout);
            m_bGetPort = true;
        }

        /// <summary>
        /// Last request of the read chain. Its reply ends at ProcessPort, which sends nothing
        /// further.
        /// </summary>
        private void getPort()
        {
            CommandPORT port = CommandPORT.getCommand(sAddress, CommandPORT.eSetPort.eGetPorts);
            port.clearSpecificHandler();
            port.Subscribe(this);
            m_Command.sendCmd(port, nTimeout);
        }

        /// <summary>
        /// Port 0 is always compared. Port 1 is compared only when oldValues.Baud1 is neither null
        /// nor empty.
        /// </summary>
        private bool ComparePort()
        {
            bool bSendPort = (oldValues.Baud0 != newValues.Baud0 || oldValues.PortCfg0_Index != newValues.PortCfg0_Index);
            if (!string.IsNullOrEmpty(oldValues.Baud1))
            {
                bSendPort |= (oldValues.Baud1 != newValues.Baud1 || oldValues.PortCfg1_Index != newValues.PortCfg1_Index);
            }

            return bSendPort;
        }

        /// <summary>
        /// Starts from a PORT command in get mode and switches it to set port 0, port 1 or both as
        /// changes are found. If neither port changed, the mode stays get, nothing is sent and
        /// sParams stays empty. For example, a change only to PortCfg1_Index gives eSetPort1, and
        /// changes to both ports give eSetPortBoth. When bSend is false or the link is busy,
        /// sParams receives the command text instead of the command being sent.
        /// </summary>
        private bool setPort(bool bSend, out String sParams)
        {
            bool bSendPort = false;
            sParams = "";

            CommandPORT port = CommandPORT.getCommand(sAddress, CommandPORT.eSetPort.eGetPorts);

            if (oldValues.Baud0 != newValues.Baud0 || oldValues.PortCfg0_Index != newValues.PortCfg0_Index)
            {
                port.m_sBaud0 = newValues.Baud0;
                // The index is sent as text, "0" or "1", matching the two port configuration
                // entries.
                port.m_sCfg0 = newValues.PortCfg0_Index.ToString();
                port.m_eSet = CommandPORT.eSetPort.eSetPort0;
            }

            // Port 1 is considered only when newValues.Baud1 has text.
            if (!string.IsNullOrEmpty(newValues.Baud1))
            {
                if (oldValues.Baud1 != newValues.Baud1 || oldValues.PortCfg1_Index != newValues.PortCfg1_Index)
                {
                    port.m_sBaud1 = newValues.Baud1;
                    port.m_sCfg1 = newValues.PortCfg1_Index.ToString();
                    // If port 0 is already flagged the mode becomes both; otherwise it becomes
                    // port 1 only.
                    port.m_eSet = port.m_eSet == CommandPORT.eSetPort.eSetPort0 ? CommandPORT.eSetPort.eSetPortBoth : CommandPORT.eSetPort.eSetPort1;
                }
            }

            if (port.m_eSet != CommandPORT.eSetPort.eGetPorts)
            {
                if (bSend && null == GenericMsg.isBusy())
                {
                    port.Subscribe(this);
                    port.clearSpecificHandler();
                    bSendPort = m_Command.sendCmd(port, nTimeout);
                }
                else
                {
                    sParams = port.getCommand(false, null);
                }
            }

            return bSendPort;
        }

        #region Interface Ops
        void ucAcousticOperations.setCommand(IComms6G cmd) { m_Command = cmd; }

        /// <summary>
        /// Forwarded to init.power; the model keeps no power data of its own.
        /// </summary>
        int[] ucAcousticOperations.PowerLevels { set { init.power.PowerLevels = value; } }
        void ucAcousticOperations.setPowerLevels() { init.power.setPowerLevels(); }

        /// <summary>
        /// The result says whether the read was started, not whether it succeeded. The values
        /// arrive later, and the Show events fire as each reply is parsed.
        /// </summary>
        bool ucAcousticOperations.GetCfg()
        {
            bool bGetCFG = m_Command != null;
            if (bGetCFG)
            {
                getFS();
            }
            return bGetCFG;
        }

        /// <summary>
        /// With bSend true, each group is written only if it changed, and once one group is
        /// actually sent, the later changed groups wait on flags. With bSend false nothing is sent:
        /// the !bSend tests make every group build its text. Because the set methods then return
        /// false, bSent stays false and no flags are set, so CS, MS and Port give a preview. The
        /// result only says whether m_Command was set.
        /// </summary>
        bool ucAcousticOperations.SetCfg(bool bSend, out string CS, out string MS, out string Port)
        {
            bool bSetCfg = (null != m_Command);
            bool bSent = false;
            if (bSetCfg)
            {
                if (CompareCS() || !bSend)
                {
                    bSent = setCS(bSend, out sCS);
                }
            }
            if (bSetCfg)
            {
                if (CompareMS() || !bSend)
                {
                    if (bSent)
                    {
                        m_bSendMS = true;
                    }
                    else
                    {
                        bSent = setMS(bSend, out sMS);
                    }
                }
            }
            if (bSetCfg)
            {
                if (ComparePort() || !bSend)
                {
                    if (bSent)
                    {
                        // PORT is sent from ProcessMS when an MS reply is still to come, and
                        // otherwise from ProcessCS once the CS reply arrives.
                        m_bSendPort = true;
                    }
                    else
                    {
                        bSent = setPort(bSend, out sPort);
                    }
                }
            }
            // These return the stored fields, so a group skipped in this call hands back the text
            // from an earlier call.
            CS = sCS;
            MS = sMS;
            Port = sPort;
            return bSetCfg;
        }

        /// <summary>
        /// Splits the FS parameters on commas and picks out the firmware (FV), the protocol version
        /// (PV) and the TDR token, which is passed whole to the power range. Firmware and protocol
        /// version are cleared first, so a reply without them leaves them empty.
        /// </summary>
        void ucAcousticOperations.ProcessFS(string sUid, string Addr, string sParams)
        {
            sUID = sUid;
            sAddress = Addr;
            sFirmware = "";
            sPV = "";
            String[] sParamArray = sParams.Split(',');
            foreach (String str in sParamArray)
            {
                if (str.StartsWith("FV"))
                {
                    sFirmware = str.Substring(2);
                }
                else if (str.StartsWith("TDR"))
                {
                    init.power.PopulatePower(str);
                }
                else if (str.StartsWith("PV"))
                {
                    sPV = str.Substring(2);
                }
            }
            FireShowFS();
        }

        /// <summary>
        /// Each recognised token sets both oldValues and newValues, so fields absent from the reply
        /// keep their previous values. The exception is BlockDelay in oldValues, which is emptied
        /// first.
        /// </summary>
        void ucAcousticOperations.ProcessCS(string sParams)
        {
            sCurrentCS = sParams;
            String[] sParamArray = sParams.Split(',');
            oldValues.BlockDelay = "";
            // SPL wins over TPL. Once SPL has been seen, later TPL tokens are skipped, and a TPL
            // that came before SPL is overwritten by it. For both "TPL5,SPL7" and "SPL7,TPL5" the
            // index comes from 7.
            Boolean bIgnoreTPL = true;
            foreach (String str in sParamArray)
            {
                if (str.StartsWith("TAT"))
                {
                    oldValues.Tat = str.Substring(3);
                    newValues.Tat = oldValues.Tat;
                }
                else if (str.StartsWith("BLK"))
                {
                    oldValues.BlockDelay = str.Substring(3);
                    newValues.BlockDelay = oldValues.BlockDelay;
                }
                else if (str.StartsWith("NPL"))
                {
                    oldValues.NavPower_Index = init.power.convertNPLtoIndex(str.Substring(3));
                    newValues.NavPower_Index = oldValues.NavPower_Index;
                }
                else if (str.StartsWith("SPL")) // we prefer to use the SPL, but if not recognised then use TPL.
                {
                    oldValues.TelemPower_Index = init.power.convertTPLtoIndex(str.Substring(3));
                    newValues.TelemPower_Index = oldValues.TelemPower_Index;
                    bIgnoreTPL = false;
                }
                else if (str.StartsWith("TPL"))
                {
                    if (bIgnoreTPL)
                    {
                        oldValues.TelemPower_Index = init.power.convertTPLtoIndex(str.Substring(3));
                        newValues.TelemPower_Index = oldValues.TelemPower_Index;
                    }
                }
                else if (str.StartsWith("LG"))
                {
                    oldValues.RxGain = str.Substring(2);
                    newValues.RxGain = oldValues.RxGain;
                }
                else if (str.StartsWith("RXW"))
                {
                    oldValues.Rxw = str.Substring(3);
                    newValues.Rxw = oldValues.Rxw;
                }
            }
            FireShowCS();
        }

        /// <summary>
        /// Same parsing scheme as the CS reply, applied to the MS group, with MV read as the
        /// version. Prefixes are tested in order and the first match wins, so any token starting
        /// with P that reaches that test goes to Port.
        /// </summary>
        void ucAcousticOperations.ProcessMS(string sParams)
        {
            sCurrentMS = sParams;
            String[] sParamArray = sParams.Split(',');
            sVersion = "";
            foreach (String str in sParamArray)
            {
                if (str.StartsWith("MV"))
                {
                    sVersion = str.Substring(2);
                }
                else if (str.StartsWith("UD"))
                {
                    oldValues.Uplink = str.Substring(2);
                    newValues.Uplink = oldValues.Uplink;
                }
                else if (str.StartsWith("MD"))
                {
                    oldValues.ModemDelay = str.Substring(2);
                    newValues.ModemDelay = oldValues.ModemDelay;
                }
                else if (str.StartsWith("DD"))
                {
                    oldValues.DataDelay = str.Substring(2);
                    newValues.DataDelay = oldValues.DataDelay;
                }
                else if (str.StartsWith("SM"))
                {
                    oldValues.ModemPackets = str.Substring(2);
                    newValues.ModemPackets = oldValues.ModemPackets;
                }
                else if (str.StartsWith("P"))
                {
                    oldValues.Port = str.Substring(1);
                    newValues.Port = oldValues.Port;
                }
                else if (str.StartsWith("MR"))
                {
                    oldValues.MasterRetries = str.Substring(2);
                    newValues.MasterRetries = oldValues.MasterRetries;
                }
                else if (str.StartsWith("TS"))
                {
                    int nTelSchemIndex;
                    // A TS value that is not a whole number is ignored, and the previous index is
                    // kept.
                    if (int.TryParse(str.Substring(2), out nTelSchemIndex))
                    {
                        oldValues.TelemSchem_Index = nTelSchemIndex;
                        newValues.TelemSchem_Index = oldValues.TelemSchem_Index;
                    }
                }
            }
            FireShowMS();
        }

        /// <summary>
        /// Parses the text with PORT and updates a port only when getPort returns a config for it.
        /// FireShowPort runs even when sParams is empty and nothing changed.
        /// </summary>
        void ucAcousticOperations.ProcessPort(string sParams)
        {
            if (!string.IsNullOrEmpty(sParams))
            {
                sCurrentPort = sParams;
                PORT port = new PORT(sParams);
                PortCfg Cfg = port.getPort(0);
                if (Cfg != null)
                {
                    oldValues.Baud0 = port.getPort(0).sBaud;
                    oldValues.PortCfg0_Index = port.getPort(0).sCfg == "0" ? 0 : 1;
                    newValues.Baud0 = oldValues.Baud0;
                    newValues.PortCfg0_Index = oldValues.PortCfg0_Index;
                }
                Cfg = port.getPort(1);
                if (Cfg != null)
                {
                    oldValues.Baud1 = port.getPort(1).sBaud;
                    oldValues.PortCfg1_Index = port.getPort(1).sCfg == "0" ? 0 : 1;
                    newValues.Baud1 = oldValues.Baud1;
                    newValues.PortCfg1_Index = oldValues.PortCfg1_Index;
                }
            }
            FireShowPort();
        }

        /// <summary>
        /// True when SetCfg with bSend true would have something to send. The checks stop at the
        /// first group that differs.
        /// </summary>
        Boolean ucAcousticOperations.isDifferent
        {
            get
            {
                return (CompareCS() || CompareMS() || ComparePort());
            }
        }

        /// <summary>
        /// Both properties return the live objects, so a UI writing into uiValues changes what the
        /// Compare methods see.
        /// </summary>
        ucAcousticValues ucAcousticOperations.Values { get { return oldValues; } }

        ucAcousticValues ucAcousticOperations.uiValues { get { return newValues; } }

        string ucAcousticOperations.Address
        {
            get { return sAddress; }
            set { sAddress = value; }
        }

        string ucAcousticOperations.UID
        {
            get { return sUID; }
            set { sUID = value; }
        }

        int ucAcousticOperations.Timeout
        {
            get { return nTimeout; }
            set { nTimeout = value; }
        }

        string ucAcousticOperations.CurrentCS
        {
            get { return sCurrentCS; }
        }

        string ucAcousticOperations.CurrentMS
        {
            get { return sCurrentMS; }
        }

        string ucAcousticOperations.CurrentPort
        {
            get { return sCurrentPort; }
        }

        string ucAcousticOperations.Firmware { get { return sFirmware; } }
        string ucAcousticOperations.ProtocolVersion { get { return sPV; } }
        string ucAcousticOperations.Version { get { return sVersion; } }

        #endregion

        #region GetLimited
        /// <summary>
        /// Uses the last telemetry power index read from the device, not the edited one.
        /// </summary>
        string ucAcousticOperations.GetLimitedTPL()
        {
            return init.power.getTPL(oldValues.TelemPower_Index).ToString();
        }

        #endregion

        #region Show updates
        /// <summary>
        /// Each Fire method calls every subscriber for one reply type. Removing an action that was
        /// never added leaves the list unchanged.
        /// </summary>
        private Action actShowFS;
        void ucAcousticOperations.SubscribeToShowFS(Action act) { actShowFS += act; }
        void ucAcousticOperations.UnsubscribeToShowFS(Action act) { if (actShowFS != null) { actShowFS -= act; } }
        private void FireShowFS() { if (actShowFS != null) { actShowFS(); } }

        private Action actShowCS = null;
        void ucAcousticOperations.SubscribeToShowCS(Action act) { actShowCS += act; }
        void ucAcousticOperations.UnsubscribeToShowCS(Action act) { if (actShowCS != null) { actShowCS -= act; } }
        private void FireShowCS() { if (actShowCS != null) { actShowCS(); } }

        private Action actShowMS = null;
        void ucAcousticOperations.SubscribeToShowMS(Action act) { actShowMS += act; }
        void ucAcousticOperations.UnsubscribeToShowMS(Action act) { if (actShowMS != null) { actShowMS -= act; } }
        private void FireShowMS() { if (actShowMS != null) { actShowMS(); } }

        private Action actShowPort = null;
        void ucAcousticOperations.SubscribeToShowPort(Action act) { actShowPort += act; }
        void ucAcousticOperations.UnsubscribeToShowPort(Action act) { if (actShowPort != null) { actShowPort -= act; } }
        private void FireShowPort() { if (actShowPort != null) { actShowPort(); } }

        #endregion
        #region IObserver<GenericMsg>
        /// <summary>
        /// Other side has sent all messages.
        /// </summary>
        public void OnCompleted()
        {
        }

        /// <summary>
        /// Something has gone wrong on the other side of this observation.
        /// </summary>
        /// <param name="error"></param>
        public void OnError(Exception error)
        {
            // nothing to be done. 
        }
        #endregion

    }
}
