/*
 * Probes the device on the current link and identifies it through a chain of command and reply
 * steps, where each reply handler starts the next request. Test() sends PORT at 9600, then 38400,
 * then twice at 9600 with unlock, setting the local serial or hub baud rate before each try. A
 * PORT reply, or a link whose baud cannot be set, leads to an FS request, whose results arrive in
 * OnFsComplete. That step may authenticate through a dongle with ARND and AKEY before
 * ContinueFromFS branches by device type: IWands go through WAND and wand time; transceivers go
 * through address setting or VS, then CS and MS; transponders go to STAT, or to DB and DIAG.
 * s_NextAction always names the step being run.
 */
using System;
using System.Linq;
using CommsLib6G;
using Ixmebex.HubHelper;
using Commands6G;
using DalneTo;
using HubComms;
using Ixmebex.NshApi;
using System.Runtime.InteropServices;

namespace MessageHandler
{
    public class TestConnection : CommonHandling
    {
        /// <summary>
        /// Set from the PORT reply: 0 when the reply's cfg0 is "0", otherwise 1. InitPortParams
        /// resets it to 0.
        /// </summary>
        public int m_nPortCfg0;

        protected bool m_bIsTransceiver;
        protected bool m_bIsIWand;
        protected bool m_bAuthenticated;

        /// <summary>
        /// Filled from the WAND reply on both get and set, so it holds what the device reports and
        /// not what was requested. It is exposed through fWandFlags and eWandColour.
        /// </summary>
        protected WandFlags m_eWand;
        protected WandColourScheme m_eColour;
        /// <summary>
        /// Copied from the SWD_GID reply's validity flag and exposed as isTimeValid.
        /// </summary>
        protected bool m_bWandTime;

        /// <summary>
        /// Holds a single callback that runs after the wand time is read and after a wand
        /// configuration is stored. setWandComplete replaces any earlier delegate instead of adding
        /// to it.
        /// </summary>
        private Action m_actWandComplete;
        public TestConnection()
        {
            m_sName = "Test Connection";
        }

        protected override void Abort()
        {
        }

        public bool isTimeValid
        {
            get
            {
                return m_bWandTime;
            }
        }

        public string sWandTime
        {
            get
            {
                return m_sWandTime;
            }
        }

        public string sWandGpsTime
        {
            get
            {
                return m_sWandGpsTime;
            }
        }

        public void setWandComplete(Action act)
        {
            m_actWandComplete = act;
        }

        /// <summary>
        /// Removes act from the stored delegate. The field becomes null if act was the only target,
        /// and it is left unchanged if act was never added.
        /// </summary>
        public void unsetWandComplete(Action act)
        {
            if (m_actWandComplete != null)
            {
                m_actWandComplete -= act;
            }
        }

        protected virtual void OnWandComplete()
        {
            if (m_actWandComplete != null)
            {
                m_actWandComplete();
            }
        }

        public WandFlags fWandFlags
        {
            get
            {
                return m_eWand;
            }
        }

        public WandColourScheme eWandColour
        {
            get
            {
                return m_eColour;
            }
        }

        /// <summary>
        /// Default port settings. They are overwritten from a successful PORT reply and put back to
        /// these values by InitPortParams at the start of every PORT reply.
        /// </summary>
        public string m_sBaud0 = "9600";
        public string m_sBaud1 = "9600";
        public int m_nPortCfg1 = 1;

        protected string m_sWandTime = "";
        protected string m_sWandGpsTime = "";

        /// <summary>
        /// Order of the PORT attempts. Each state chooses a baud rate and whether PORT also unlocks
        /// the port, and PrepareNextState walks through the states in declaration order.
        /// </summary>
        private enum TestStateMachine
        {
            ePort9600,
            ePort38400,
            eUnlk9600,
            eUnlkRetry,
        }

        private TestStateMachine m_eState;

        /// <summary>
        /// Clears the per-run identity, UID and authentication state so that each test starts by
        /// assuming a transponder. Only the FS results decide the device type later.
        /// </summary>
        public virtual void Test()
        {
            Run();
            s_Command.setDirect(true);
            m_nTimeout = s_ns.getTimeout();
            m_nRetry = 0;
            m_sUid = "";
            s_ns.ResetTransceiver();
            m_bIsTransceiver = false;  // assume ths is a transponder.
            m_bIsIWand = false;
            m_bAuthenticated = false;
            m_eState = TestStateMachine.ePort9600;
            s_NextAction = sendPORT;
            // Two is the count for the first PORT attempt. PrepareNextState lowers it to 1 after
            // each send, and to 0 once the last state is reached.
            m_nRetry = 2;
            sendPORT();
        }

        public void sendBreak()
        {
            s_Command.sendBreak();
        }

        /// <summary>
        /// Reads only the wand time. With s_NextAction null, ProcessWandTime finishes the operation
        /// instead of going on to CS.
        /// </summary>
        public void SendGetWandTime()
        {
            Run();
            s_Command.setDirect(true);
            m_nTimeout = s_ns.getTimeout();
            m_sError = "";
            m_nRetry = 0;
            s_NextAction = null;
            getWandTime();
        }

        public bool isTransponder
        {
            get
            {
                return !m_bIsTransceiver;
            }
        }

        public bool isTransceiver
        {
            get
            {
                return m_bIsTransceiver;
            }
        }

        public bool isIWand
        {
            get
            {
                return m_bIsIWand;
            }
        }

        /// <summary>
        /// True only when the FS function flags include efSecurityCapable and no AKEY reply has
        /// confirmed authentication.
        /// </summary>
        public bool isAuthenticationFailed
        {
            get
            {
                return m_FS.FL.HasFlag(EFunctionFlags.efSecurityCapable) && !m_bAuthenticated;
            }
        }

        /// <summary>
        /// Keeps the requested wand values between setWand and sendWand, so sendWand can be called
        /// again through s_NextAction without arguments.
        /// </summary>
        WandFlags m_fw;
        WandColourScheme m_wcs;

        /// <summary>
        /// Starts the wand configuration chain: WAND set, then ProcessWandSet, then Store with SC
        /// store, then ProcessStore completes.
        /// </summary>
        public void setWand(WandFlags fw, WandColourScheme wcs)
        {
            m_fw = fw;
            m_wcs = wcs;
            resetRetry();
            s_NextAction = sendWand;
            sendWand();
        }

        void sendWand()
        {
            CommandWAND cmd = null;
            cmd = CommandWAND.getCommand(m_sAddress, CommandWAND.CommandOptions.eSet, m_fw, m_wcs);
            ShowProgress("configuring Wand", cmd);

            cmd.setSpecificHandler(ProcessWandSet);
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }

        protected virtual bool ProcessWandSet(GenericMsg gm)
        {
            bool bVal = false;
            CommandWAND cmd = gm as CommandWAND;
            if (cmd != null)
            {
                m_eColour = cmd.eColour;
                m_eWand = cmd.fWand;
                bVal = true;
                resetRetry();
                s_NextAction = Store;
                Store();
            }
            return bVal;
        }

        /// <summary>
        /// Returns true for any serial configuration, even when the baud already matches and
        /// nothing changes. On a network link it returns true only when the hub controller is
        /// connected, knows the socket's port, and has been sent the baud command. Any other case
        /// returns false. Example: a serial link at 9600 asked for "38400" disconnects, sets 38400,
        /// sets the dfNshPort flag and reapplies the config.
        /// </summary>
        private bool UpdateBaudRate(string sBaud)
        {
            bool bVal = false;

            IPortConfig pc = s_Command.getConfig();
            if (pc is ISerialConfig)
            {
                bVal = true;
                ISerialConfig ptc = pc as ISerialConfig;
                if (ptc.GetBaudRate() != sBaud)
                {
                    // Disconnects before the baud change. sendPORT connects again when the
                    // connection then reports eAwaiting.
                    s_Command.Disconnect();
                    CommsLib.Report(DbgLevel.DBG_WARN, s_Command.getConfig().getSummary(), string.Format("Baud rate set to {0}", sBaud));
                    ptc.SetBaudRate(sBaud);
                    ptc.UpdateFlag(LogFlags.dfNshPort, true);
                    s_Command.UpdateConfig(ptc);
                }
            }
            else if (pc.IsType(StreamFormat.eNet))
            {
                Controller ctrl = Controller.getController();
                INetClient nc = pc as INetClient;
                if (nc != null && ctrl != null && ctrl.isConnected)
                {
                    // For a hub-connected socket, the port is looked up by socket id and the
                    // controller is sent a text command such as "port 3 baud 9600".
                    NshPort port = ctrl.findPort(nc.GetSocketId());
                    if (port != null)
                    {
                        ctrl.Write(string.Format("port {0} baud {1}", port.sPort, sBaud));
                        CommsLib.Report(DbgLevel.DBG_WARN, s_Command.getConfig().getSummary(), string.Format("Baud rate set to {0}", sBaud));
                        bVal = true;
                    }
                }
            }

            return bVal;
        }

        private void sendPORT()
        {
            string strBaud = "";
            CommandPORT cmd = null;
            CommandPORT.eSetPort eP = CommandPORT.eSetPort.eCfgNoUnlock;
            // ePort9600 and ePort38400 only configure the port; both unlock states use 9600 and
            // also unlock.
            switch (m_eState)
            {
                case TestStateMachine.ePort9600:
                    strBaud = "9600";
                    eP = CommandPORT.eSetPort.eCfgNoUnlock;
                    break;
                case TestStateMachine.ePort38400:
                    strBaud = "38400";
                    eP = CommandPORT.eSetPort.eCfgNoUnlock;
                    break;
                case TestStateMachine.eUnlk9600:
                    strBaud = "9600";
                    eP = CommandPORT.eSetPort.eCfgAndUnlock;
                    break;
                case TestStateMachine.eUnlkRetry:
                    strBaud = "9600";
                    eP = CommandPORT.eSetPort.eCfgAndUnlock;
                    break;
            }

            // When the link's baud cannot be set, PORT probing is skipped and FS is requested
            // directly.
            if (UpdateBaudRate(strBaud))
            {
                cmd = CommandPORT.getCommand("", eP);
                CommsLib.Report(DbgLevel.DBG_WARN, "Test Port", string.Format("Retry set to {0}", m_nRetry));
                ShowProgress(m_eState == TestStateMachine.ePort9600 ? "Testing the port" : "Retrying the Port", cmd);
                // A link waiting to connect is connected first. If it is then connected, the
                // wake-up goes out at once; otherwise only bSendWakeup is set.
                if (s_Command.getConnection().getStatus() == ConnectionStatus.eAwaiting)
                {
                    s_Command.Connect();
                }

                if (s_Command.getConnection().getStatus() == ConnectionStatus.eConnected)
                {
                    s_Command.sendWakeup();
                }
                else
                {
                    bSendWakeup = true;
                }
                cmd.setSpecificHandler(ProcessPORT);
                sendCommand(cmd, m_nTimeout);

                // The state advances right after sending, so a later call of sendPORT through
                // s_NextAction uses the next baud and unlock setting.
                PrepareNextState();
            }
            else
            { 
                s_NextAction = getFS;
                resetRetry();
                getFS();
            }
        }

        /// <summary>
        /// Trace: ePort9600 goes to ePort38400, then eUnlk9600, then eUnlkRetry, and m_nRetry is 1
        /// after each of those steps. From eUnlkRetry the state stays the same and m_nRetry drops
        /// to 0, so the final attempt is not advanced again.
        /// </summary>
        private void PrepareNextState()
        {
            m_nRetry = 1;
            switch (m_eState)
            {
                case TestStateMachine.ePort9600:
                    m_eState = TestStateMachine.ePort38400;
                    break;
                case TestStateMachine.ePort38400:
                    m_eState = TestStateMachine.eUnlk9600;
                    break;
                case TestStateMachine.eUnlk9600:
                    m_eState = TestStateMachine.eUnlkRetry;
                    break;
                case TestStateMachine.eUnlkRetry:
                    m_nRetry = 0;
                    break;
            }
        }

        /// <summary>
        /// InitPortParams runs before the reply is checked, so a failed PORT reply leaves the
        /// default baud and config values. On failure this handler only closes the progress display
        /// and returns true; it does not start another step.
        /// </summary>
        private bool ProcessPORT(GenericMsg gm)
        {
            bool bVal = false;
            CommandPORT cmd = gm as CommandPORT;
            InitPortParams();
            if (cmd != null)
            {
                bVal = true;
                if (cmd.m_bFailed)
                {
                    CommsLib.Report(DbgLevel.DBG_WARN, "Test Port", "Port command failed");
                    ProgressDone(null);
                }
                else
                {
                    m_sBaud0 = cmd.m_sBaud0;
                    m_sBaud1 = cmd.m_sBaud1;
                    // Maps the reply fields: cfg0 "0" gives 0 and anything else gives 1; cfg1 "1"
                    // gives 0 and anything else gives 1.
                    m_nPortCfg0 = cmd.m_sCfg0 == "0" ? 0 : 1;
                    m_nPortCfg1 = cmd.m_sCfg1 == "1" ? 0 : 1;
                    // Switches the local link to the baud rate the device reports for port 0
                    // before FS is sent.
                    UpdateBaudRate(m_sBaud0);
                    s_NextAction = getFS;
                    resetRetry();
                    getFS();
                }
            }
            return bVal;
        }

        private void InitPortParams()
        {
            m_sBaud0 = "9600";
            m_sBaud1 = "9600";
            m_nPortCfg0 = 0;
            m_nPortCfg1 = 1;
        }

        /// <summary>
        /// A TDR parameter containing IWAND marks an IWand, and an IWand is always treated as a
        /// transceiver as well. A transceiver without efDCMD must authenticate; with no dongle it
        /// ends at once with the error "No Dongle!". A transceiver with efSecurityCapable
        /// authenticates if a dongle is present and otherwise continues unauthenticated. All other
        /// devices continue directly.
        /// </summary>
        protected override void OnFsComplete()
        {
            bool bDataProcessed = true;
            string sTDR = getParam(m_sParams, ',', "TDR");
            m_bIsIWand = sTDR.Contains("IWAND");
            m_bIsTransceiver = m_FS.FL.maybeTransceiver() || m_bIsIWand; 
            if (m_bIsTransceiver && !m_FS.FL.HasFlag(EFunctionFlags.efDCMD))
            {
                m_bAuthenticated = false;
                TestDongle();
                if (s_ns.bDongleEnabled)
                {
                    resetRetry();
                    s_NextAction = getKey;
                    getKey();
                }
                else
                {
                    CommsLib.Report(DbgLevel.DBG_ERROR, "Authentication", "Dongle not found - unable to authenticate.");
                    m_sError = "No Dongle!";
                    m_bCompleted = true;
                    FireComplete();
                }
                // Cleared in both dongle outcomes, so ContinueFromFS is not called here. Success
                // continues from ProcessAuth2, and failure has already completed.
                bDataProcessed = false;
            }
            else if (m_bIsTransceiver && m_FS.FL.HasFlag(EFunctionFlags.efSecurityCapable))
            {
                m_bAuthenticated = false;
                TestDongle();
                if (s_ns.bDongleEnabled)
                {
                    resetRetry();
                    s_NextAction = getKey;
                    getKey();
                    bDataProcessed = false;
                }
                else
                {
                    CommsLib.Report(DbgLevel.DBG_ERROR, "Authentication", "Dongle not found - unable to authenticate.");
                }
            }
            if (bDataProcessed)
            {
                ContinueFromFS();
            }
        }

        /// <summary>
        /// The IWand test comes first because an IWand also has m_bIsTransceiver set. Next is
        /// transceiver, then an MDFT-capable unit reported as an AMT, and last a plain transponder.
        /// </summary>
        protected virtual void ContinueFromFS()
        {
            if (isIWand)
            {
                s_ns.setConnectedDevice(enumConnectionType.eIwand);
                resetRetry();
                getWand();
            }
            else if (m_bIsTransceiver)
            {
                s_ns.setConnectedDevice(enumConnectionType.eTransceiver);
                s_ns.setTransceiverAuth(m_FS, m_bAuthenticated);
                string sAddr = s_ns.FindHeaderParam("TcvrAddress");
                // An empty TcvrAddress header, or one equal to the current address, goes straight
                // to VS. A different address is written first with SC.
                if (!string.IsNullOrEmpty(sAddr) && m_sAddress != sAddr)
                {
                    resetRetry();
                    setAddress(sAddr);
                }
                else
                {
                    resetRetry();
                    s_NextAction = getVS;
                    getVS();
                }
            }
            else if (m_FS.FL.HasFlag(EFunctionFlags.efMDFTCapable))
            {
                CommsLib.Report(DbgLevel.DBG_WARN, "Identify Device", "Unit identified as an AMT.");
                s_ns.setConnectedDevice(enumConnectionType.eTransponder);
                // An AMT turns on DCMD handling for MDFT replies, then turns DAS off before the
                // logging status is read.
                CommandsDAS.MDFTResp.setDCMD(true);
                resetRetry();
                setDasOff(getSTAT);
            }
            else
            {
                s_ns.setConnectedDevice(enumConnectionType.eTransponder);
                resetRetry();
                s_NextAction = setDB;
                setDB();
            }
        }

        /// <summary>
        /// ARND fetches a key from the unit, ProcessAuth keeps it in m_sKey, and getAuth sends it
        /// back with AKEY.
        /// </summary>
        private void getKey()
        {
            CommandARND cmd = CommandARND.getCommand(m_sAddress);
            ShowProgress("Authenticating Unit", cmd);
            cmd.setSpecificHandler(ProcessAuth);
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }

        private string m_sKey = "";

        private bool ProcessAuth(GenericMsg gm)
        {
            bool bVal = false;
            CommandARND cmd = gm as CommandARND;
            if (cmd != null)
            {
                bVal = true;
                m_sKey = cmd.sKey;
                // getAuth is called directly, so s_NextAction is left pointing at getKey.
                getAuth();
            }
            return bVal;
        }

        private void getAuth()
        {
            CommandAKEY cmd = CommandAKEY.getCommand(m_sAddress, m_sKey);
            ShowProgress("Authenticating Unit", cmd);
            cmd.setSpecificHandler(ProcessAuth2);
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }

        private bool ProcessAuth2(GenericMsg gm)
        {
            bool bVal = false;
            CommandAKEY cmd = gm as CommandAKEY;
            if (cmd != null)
            {
                bVal = true;
                // Only an authenticated reply continues. The flag set here is later passed to
                // setTransceiverAuth in ContinueFromFS.
                if (cmd.isAuthenticated)
                {
                    m_bAuthenticated = true;
                    ContinueFromFS();
                }
            }
            return bVal;
        }

        /// <summary>
        /// Entry points in the native DDS library. s_pDDS is static, so the class is created once
        /// and shared by every instance.
        /// </summary>
        [DllImport("DDS", EntryPoint = "CreateDDSClass", CharSet = CharSet.Ansi)]
        private static extern IntPtr CreateDDSClass();

        private static IntPtr s_pDDS = IntPtr.Zero;

        [DllImport("DDS", EntryPoint = "CallisMonitor", CharSet = CharSet.Ansi)]
        private static extern bool CallisMonitor();

        /// <summary>
        /// If creation throws, the error is logged and s_pDDS stays zero, so the next call tries
        /// again. ResetDongle(false) is called before the query, so if CallisMonitor throws, the
        /// last value passed is false.
        /// </summary>
        protected void TestDongle()
        {
            if (s_pDDS == IntPtr.Zero)
            {
                try
                {
                    s_pDDS = CreateDDSClass();
                }
                catch (Exception ex_createDds)
                {
                    Report(DbgLevel.DBG_ERROR, String.Format("Unable to access Security DLL - {0}", ex_createDds.ToString()));
                }
            }
            if (s_pDDS != IntPtr.Zero)
            {
                s_ns.ResetDongle(false);
                try
                {
                    s_ns.ResetDongle(CallisMonitor());
                }
                catch (Exception ex_callIsMonitor)
                {
                    Report(DbgLevel.DBG_ERROR, String.Format("Unable to access Dongle - {0}", ex_callIsMonitor.ToString()));
                }
            }
        }

        private void Store()
        {
            // SC store variant, addressed with the UID read earlier. Its reply ends the wand
            // configuration.
            CommandSC cmd = CommandSC.getCommand(m_sAddress, m_sUid, CommandSC.cmdVariants.eStore);
            cmd.Subscribe(this);
            cmd.setSpecificHandler(ProcessStore);
            ShowProgress("Storing the configuration", cmd); 
            sendCommand(cmd, m_nTimeout);
        }

        private bool ProcessStore(GenericMsg gm)
        {
            bool bVal = false;
            CommandSC cmd = gm as CommandSC;
            if (cmd != null)
            {
                m_sSC = cmd.m_sParams;
                bVal = true;
                // The wand callback runs before the operation is marked completed and completion
                // is fired.
                OnWandComplete();
                m_bCompleted = true;
                FireComplete();
                ProgressDone("Wand Configuration");
            }

            return bVal;
        }

        private void setAddress(string sTcvrAddr)
        {
            // "STR" is sent alongside the new transceiver address in the SC command.
            string sAddr = "STR";
            CommandSC cmd = CommandSC.getCommand(m_sAddress, m_sUid, sTcvrAddr, sAddr);
            cmd.Subscribe(this);
            cmd.setSpecificHandler(ProcessSC);
            ShowProgress("Setting the Address", cmd );
            sendCommand(cmd, m_nTimeout);
        }

        private bool ProcessSC(GenericMsg gm)
        {
            bool bVal = false;
            CommandSC pkt = gm as CommandSC;
            if (pkt != null)
            {
                bVal = true;
                string sTA = s_ns.FindHeaderParam("TcvrAddress");
                // Example: a header address of "12" and a reply address of "12" continue to the
                // next step. A reply address of "05" sets the error "Failed to set address from 05
                // to 12" and fires completion with m_bCompleted left unset.
                bool bAddressOkay = string.IsNullOrEmpty(sTA) || sTA == pkt.m_sAddress;
                if (bAddressOkay)
                {
                    if (isIWand)
                    {
                        resetRetry();
                        getWand();
                    }
                    else
                    {
                        resetRetry();
                        s_NextAction = getCS;
                        getCS();
                    }
                }
                else
                {
                    m_sError = string.Format("Failed to set address from {0} to {1}", pkt.m_sAddress, sTA);
                    CommsLib.Report(DbgLevel.DBG_ERROR, pkt.sName, m_sError);
                    FireComplete();
                }
            }
            return bVal;
        }

        private void getWand()
        {
            CommandWAND cmd = null;
            // Get variant, so the flag and colour arguments are passed as zero.
            cmd = CommandWAND.getCommand(m_sAddress, CommandWAND.CommandOptions.eGet, 0, 0);
            ShowProgress("Retrieve Wand Settings", cmd);

            cmd.setSpecificHandler(ProcessWand);
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }

        protected virtual bool ProcessWand(GenericMsg gm)
        {
            bool bVal = false;
            CommandWAND cmd = gm as CommandWAND;
            if (cmd != null)
            {
                m_eColour = cmd.eColour;
                m_eWand = cmd.fWand;
                bVal = true;
                resetRetry();
                s_NextAction = getWandTime;
                getWandTime();
            }
            return bVal;
        }

        private void getWandTime()
        {
            CommandSWD_GID cmd = null;
            // SWD_GID is addressed by the unit's UID, not by m_sAddress.
            cmd = CommandSWD_GID.getCommand(m_sUid, CommandSWD_GID.swdActions.eGetTime);
            ShowProgress("Retrieve Wand Time", cmd);

            cmd.setSpecificHandler(ProcessWandTime);
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }

        protected virtual bool ProcessWandTime(GenericMsg gm)
        {
            bool bVal = false;
            CommandSWD_GID cmd = gm as CommandSWD_GID;
            if (cmd != null)
            {
                m_bWandTime = cmd.isTimeValid;
                m_sWandTime = cmd.sWandTime;
                m_sWandGpsTime = cmd.sGpsElapsed;
                bVal = true;
                OnWandComplete();
                ProgressDone("Wand Time retrieved");
                // A non-null s_NextAction means this is part of the full test, which goes on to
                // CS. It is null only when the request came from SendGetWandTime.
                if (s_NextAction != null)
                {
                    resetRetry(); 
                    s_NextAction = getCS;
                    getCS();
                }
                else
                {
                    m_bCompleted = true;
                    FireComplete();
                }
            }
            return bVal;
        }

        /// <summary>
        /// For a transceiver, the stored configuration string from TransceiverCfg is sent to the
        /// unit; for other devices, the current settings are only read.
        /// </summary>
        protected virtual void getCS()
        {
            CommandCS cmd = null;
            if (m_bIsTransceiver)
            {
                cmd = CommandCS.getCommand(m_sAddress, s_ns.TransceiverCfg().m_sCS, true);
                ShowProgress("Sending Configuration Settings", cmd);
            }
            else
            {
                cmd = CommandCS.getCommand(m_sAddress);
                ShowProgress("Retrieving Configuration Settings", cmd);
            }

            cmd.setSpecificHandler(ProcessCS);
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }

        protected virtual bool ProcessCS(GenericMsg gm)
        {
            bool bVal = false;
            CommandCS cmd = gm as CommandCS;
            if (cmd != null)
            {
                bVal = true;
                ProgressDone("Configuration response");
                // m_sParams is reused as scratch: diagnostic and range parts are removed and
                // carriage returns trimmed before the result is kept in m_sCS.
                m_sParams = stripDiag(cmd.m_sParams);
                m_sParams = stripRange(m_sParams);
                m_sCS = m_sParams.Trim('\r');
                resetRetry();
                s_NextAction = getMS;
                getMS();
            }

            return bVal;
        }

        protected virtual void getMS()
        {
            CommandMS cmd = null;
            if (m_bIsTransceiver)
            {
                cmd = CommandMS.getCommand(m_sAddress, s_ns.TransceiverCfg().m_sMS, true);
                ShowProgress("Sending Modem Settings", cmd);
            }
            else
            {
                cmd = CommandMS.getCommand(m_sAddress);
                ShowProgress("Retrieve Modem Settings", cmd);
            }
            cmd.Subscribe(this);
            cmd.setSpecificHandler(ProcessMS);
            sendCommand(cmd, m_nTimeout);
        }

        protected virtual bool ProcessMS(GenericMsg gm)
        {
            bool bVal = false;
            CommandMS cmd = gm as CommandMS;
            if (cmd != null)
            {
                bVal = true;
                ProgressDone("Modem Response");
                m_sParams = stripDiag(cmd.m_sParams);
                m_sParams = stripRange(m_sParams);
                m_sMS = m_sParams.Trim('\r');

                // An MDFT-capable transponder goes to the DAS-off and STAT path; every other
                // device goes to the DB, DIAG chain.
                if (isTransponder && m_FS.FL.HasFlag(EFunctionFlags.efMDFTCapable))
                {
                    CommandsDAS.MDFTResp.setDCMD(true);
                    resetRetry();
                    setDasOff(getSTAT);
                }
                else
                {
                    resetRetry();
                    s_NextAction = setDB;
                    setDB();
                }
            }
            return bVal;
        }

        protected virtual void setDB()
        {
            // DB is sent with "MOD1". Its handler starts setDiag, and ProcessDiag completes the
            // test.
            string sMod1 = "MOD1";
            CommandDB cmd = CommandDB.getCommand(m_sAddress, sMod1);
            cmd.setSpecificHandler(ProcessDB);
            ShowProgress("Switch on Debug", cmd); 
            sendCommand(cmd, m_nTimeout);
        }

        protected virtual void setDiag()
        {
            // The diagnostic categories are requested as one comma-separated list in a single DIAG
            // command.
            string sDiag = "SNR,DBV,XC,FEC,TEL";

            CommandDIAG cmd = CommandDIAG.getCommand(m_sAddress, sDiag);
            cmd.setSpecificHandler(ProcessDiag);
            ShowProgress("Switch on Diagnostics", cmd);
            sendCommand(cmd, m_nTimeout);
        }

        protected virtual bool ProcessDB(GenericMsg gm)
        {
            bool bVal = false;
            CommandDB cmd = gm as CommandDB;
            if (cmd != null)
            {
                resetRetry();
                s_NextAction = setDiag;
                setDiag();
                bVal = true;
            }

            return bVal;
        }

        protected virtual bool ProcessDiag(GenericMsg gm)
        {
            bool bVal = false;
            CommandDIAG cmd = gm as CommandDIAG;
            if (cmd != null)
            {
                m_bCompleted = true;
                FireComplete();
                bVal = true;
            }
            return bVal;
        }

        protected void getSTAT()
        {
            resetLogParams();
            // Direct mode is used only for transponders when the logging status is read.
            s_Command.setDirect(isTransponder);
            CommandsDAS.CommandSLOG cmd = CommandsDAS.CommandSLOG.getCommand(m_sAddress);
            cmd.setSpecificHandler(ProcessSTAT);

            sendCommand(cmd, m_nTimeout);
            ShowProgress("Get Logging Status", cmd);
        }

        /// <summary>
        /// A completed STAT read always ends the test successfully.
        /// </summary>
        protected override void OnStatComplete()
        {
            m_bCompleted = true;
            FireComplete();
        }

        /// <summary>
        /// After VS, a transceiver whose address did not need changing continues with CS and then
        /// MS.
        /// </summary>
        protected override void OnVsComplete()
        {
            resetRetry();
            s_NextAction = getCS;
            getCS();
        }
    }
}
