/*
 * Runs a step-by-step connection test against an attached unit: each step builds a command,
 * attaches a response handler, sends it with m_nTimeout, and that handler starts the next step.
 * Test first negotiates the port (PORT at up to four baud or mode states), then reads FS, and
 * OnFsComplete checks the transducer type and authenticates transceivers with a dongle (ARND then
 * AKEY). From there iWands go SID, WAND query, wand time, CS, MS, DB, DIAG; other transceivers go
 * through an address change via SC or through VS, then CS, MS, DB, DIAG; transponders either
 * switch DAS off and run FVI/SVP or STAT, or run DB then DIAG. Most steps store the step being
 * sent, or the one after it, in the shared s_NextAction and reset the retry count. A run ends by
 * setting m_bCompleted and calling FireComplete; SendGetWandTime and setWand start shorter chains
 * of their own.
 */
using Ixmebex.AssetConversion;
using Ixmebex.CommandsDAS;
using Ixmebex.DalneTo;
using Ixmebex.NshApi;
using System;
using Ixmebex.Commands6G;
using Ixmebex.CommsLib6G;
using Ixmebex.DataVisualisation;
using System.Linq;
using System.Runtime.InteropServices;
using Ixmebex.HubHelper;

namespace Ixmebex.MessageHandler
{
    public class TestConnection : CommonHandling, ITestConnection
    {
        #region Construction

        /// <summary>
        /// m_sName is the fallback name OnErrorHandling uses when no command is pending.
        /// </summary>
        public TestConnection()
        {
            m_sName = "Test Connection";
        }

        protected override void Abort()
        {
        }

        /// <summary>
        /// Sends a test command to the Transceiver/Transponder (RND, STAT, FS, PORT)
        /// </summary>
        public virtual void Test()
        {
            // The flags cleared below are worked out again from the FS response, so values from an
            // earlier run would otherwise change isTransponder, isIWand and
            // isAuthenticationFailed.
            Run();
            s_Command.setDirect(true);
            m_nTimeout = s_ns.getTimeout();
            m_nRetry = 0;

            // Grants one NSH-specific second pass: OnErrorHandling uses it up when a PORT command
            // times out on an NSH stream.
            m_nNshRetry = 1;
            m_sUid = ""; // Used as reset for NSH

            s_ns.ResetTransceiver();

            m_bIsTransceiver = false;
            m_bIsIWand = false;
            m_bAuthenticated = false;

            // The port state machine always starts in normal mode at 9600; PrepareNextState
            // advances it after each PORT is sent.
            m_eState = TestStateMachine.ePort9600;

            // sendPORT is recorded as the current step with m_nRetry at 2, so each new run of
            // sendPORT picks up whatever state PrepareNextState has moved m_eState to.
            s_NextAction = new Action(this.sendPORT);
            m_nRetry = 2;
            this.sendPORT();
        }
        /// <summary>
        /// The cast throws InvalidCastException if s_Command does not implement ICommsWrap.
        /// </summary>
        public void sendBreak()
        {
            ((ICommsWrap)s_Command).sendBreak();
        }

        /// <summary>
        /// Sends a WSD|GID command to retrieve the Wand Time (without flags).
        /// This method is for use as a separate action
        /// </summary>
        public void SendGetWandTime()
        {
            // s_NextAction is cleared on purpose: ProcessWandTime takes a null s_NextAction to
            // mean a standalone request and ends the run instead of going on to getCS.
            Run();
            s_Command.setDirect(true);
            m_nTimeout = s_ns.getTimeout();
            m_sError = "";
            m_nRetry = 0;
            s_NextAction = null;

            this.getWandTime();
        }

        #endregion
        #region Public methods

        public bool isTransponder
        {
            get
            {
                // Only the negation of m_bIsTransceiver, so it reads true before FS has been
                // processed and after Test resets the flags.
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

        public bool isAuthenticationFailed
        {
            get
            {
                // True only when FS reports miscCommunications and neither AKEY path set
                // m_bAuthenticated, which covers a transceiver that continued without a dongle.
                return m_FS.FL.HasFlag(EFunctionFlags.miscCommunications) && !m_bAuthenticated;
            }
        }

        #endregion

		#region WAND

		public bool isTimeValid
		{
			get { return m_bWandTime; }
		}

        public string sWandTime
        {
            get { return m_sWandTime; }
        }

        public string sWandGpsTime
        {
            get { return m_sWandGpsTime; }
        }

		/// <summary>
		/// Assignment replaces any delegate registered earlier. OnWandComplete calls it after a
		/// wand time read and after a wand configuration is stored.
		/// </summary>
		public void setWandComplete( Action act )
		{
			m_actWandComplete = act;
		}
		/// <summary>
		/// Removal uses delegate subtraction, so removing an action that was never added leaves the
		/// delegate unchanged.
		/// </summary>
		public void unsetWandComplete( Action act )
		{
			if (m_actWandComplete != null)
				m_actWandComplete -= act;
		}
		protected virtual void OnWandComplete()
		{
			if (m_actWandComplete != null)
				m_actWandComplete.Invoke();
		}

		public WandFlags fWandFlags { get { return m_eWand; } }
        protected string m_sWandTime = "";
        protected string m_sWandGpsTime = "";

        public WandColourScheme eWandColour { get { return m_eColour; } }

        /// <summary>
        /// Starts a separate chain: WAND set with these values, then ProcessWandSet caches what the
        /// unit echoes back and stores the configuration with SC, and ProcessStore finishes the
        /// run.
        /// </summary>
        public void setWand(WandFlags fw, WandColourScheme wcs)
        {
            m_fw = fw;
            m_wcs = wcs;
            resetRetry();
            s_NextAction = new Action(this.sendWand);
            this.sendWand();
        }
        private void sendWand()
        {
            CommandWAND cmd = null;
            // m_fw and m_wcs are kept in fields so a repeated sendWand sends the same values.
            cmd = CommandWAND.getCommand(m_sAddress, CommandWAND.CommandOptions.SetWand, m_fw, m_wcs);
            ShowProgress("configuring Wand", cmd);

            cmd.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessWandSet));
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }

        protected virtual bool ProcessWandSet(GenericMsg gm)
        {
            bool bProcessed = false;

            CommandWAND wand = gm as CommandWAND;
            if (wand != null)
            {
                // The colour and flags come from the unit's reply, not from the requested m_fw and
                // m_wcs.
                m_eColour = wand.eColour;
                m_eWand = wand.fWand;
                bProcessed = true;

                resetRetry();
                s_NextAction = new Action(this.Store);
                this.Store();
            }
            return bProcessed;
        }

        private void Store()
        {
            // The parameter1 variant of SC is what stores the configuration just set.
            CommandSC cmd = CommandSC.getCommand(m_sAddress, m_sUid, CommandSC.cmdVariants.parameter1);
            cmd.Subscribe(this);
            cmd.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessStore));
            ShowProgress("Storing the configuration", cmd);
            sendCommand(cmd, m_nTimeout);
        }
        private bool ProcessStore(GenericMsg gm)
        {
            bool bProcessed = false;
            CommandSC cmd = gm as CommandSC;
            if (cmd != null)
            {
                // Store ends the wand chain: the callback runs before FireComplete, so subscribers
                // see the completion after the wand action has run.
                m_sSC = cmd.m_sParams;
                bProcessed = true;
                OnWandComplete();

                m_bCompleted = true;
                FireComplete();
                ProgressDone("Wand Configuration");
            }
            return bProcessed;
        }
        #endregion
        #region PORT
        #region Private: TestConnection
        /// <summary>
        /// Two normal-mode attempts, at 9600 and then 38400, are followed by two CommandsOnly
        /// attempts at 9600.
        /// </summary>
        private enum TestStateMachine
        {
            ePort9600,
            ePort38400,
            eUnlk9600,
            eUnlkRetry,
        };

        /// <summary>
        /// Defaults match InitPortParams; ProcessPORT fills these from the unit's PORT reply.
        /// </summary>
        public int m_nPortCfg0;
        public int m_nPortCfg1 = 1;

        public string m_sBaud0 = "9600";
        public string m_sBaud1 = "9600";

        /// <summary>
        /// Counts the extra NSH passes OnErrorHandling may still grant; Test sets it back to 1.
        /// </summary>
        private int m_nNshRetry = 1;
        private TestStateMachine m_eState;
        #endregion

        protected bool m_bIsTransceiver;
        protected bool m_bIsIWand;
        protected bool m_bAuthenticated;
        protected bool m_bIsUSB;

        #region Wand
        protected WandFlags m_eWand;
        protected WandColourScheme m_eColour;

        protected bool m_bWandTime;
		private Action m_actWandComplete;

        private WandFlags m_fw;
        private WandColourScheme m_wcs;

        #endregion

        /// <summary>
        /// The baud text depends only on the state: every state uses 9600 except ePort38400.
        /// </summary>
        private void sendPORT()
        {
            string sChange = "";
            switch (m_eState)
            {
                case TestStateMachine.ePort9600:
                    sChange = "9600";
                    break;
                case TestStateMachine.ePort38400:
                    sChange = "38400";
                    break;
                case TestStateMachine.eUnlk9600:
                    sChange = "9600";
                    break;
                case TestStateMachine.eUnlkRetry:
                    sChange = "9600";
                    break;
            }
            UpdateBaudRate update = new UpdateBaudRate(s_Command);
            // The host side baud is changed only for serial or NSH links, and the PORT command
            // goes out in the callback. Other links skip PORT entirely and go straight to FS.
            if (update.isSerial() || update.isNsh())
            {
                update.UpdateBaud(sChange, SendPortAfterBaudUpdate);
            }
            else
            {
                s_NextAction = new Action(this.getFS);
                resetRetry();
                this.getFS();
            }
        }

        private void SendPortAfterBaudUpdate(bool bSuccess)
        {
            // On a failed baud change the run is marked complete without sending PORT and without
            // calling FireComplete.
            if (!bSuccess)
            {
                CommsLib.Report(DbgLevel.SHOW, "Test Port", "Port configuration failed");
                ProgressDone("Failed to Configure Port");
                m_bCompleted = true;
            }
            else
            {
                CommandPORT cmd = null;
                // Normal mode is used in both ePort states and CommandsOnly in both unlock states.
                CommandPORT.eSetPort eNum = CommandPORT.eSetPort.Normal;
                switch (m_eState)
                {
                    case TestStateMachine.ePort9600:
                        eNum = CommandPORT.eSetPort.Normal;
                        break;
                    case TestStateMachine.ePort38400:
                        eNum = CommandPORT.eSetPort.Normal;
                        break;
                    case TestStateMachine.eUnlk9600:
                        eNum = CommandPORT.eSetPort.CommandsOnly;
                        break;
                    case TestStateMachine.eUnlkRetry:
                        eNum = CommandPORT.eSetPort.CommandsOnly;
                        break;
                }
                cmd = CommandPORT.getCommand("", eNum);

                CommsLib.Report(DbgLevel.REPORT, "Test Port", string.Format("Retry set to {0}", m_nRetry));
                ShowProgress((m_eState == TestStateMachine.ePort9600) ? "Testing the port" : "Retrying the Port", cmd);

                // Reconnects a closed link first. If the link still isn't connected, it sets
                // bSendWakeup instead of sending the wakeup now.
                if (s_Command.getConnection().getStatus() == ConnectionStatus.CLOSED)
                    s_Command.Connect();

                if (s_Command.getConnection().getStatus() == ConnectionStatus.CONNECTED)
                    s_Command.sendWakeup();
                else
                    bSendWakeup = true;

                cmd.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessPORT));
                sendCommand(cmd, m_nTimeout);

                // The state moves on right after sending. For example, a first send at ePort9600
                // leaves m_eState at ePort38400 with m_nRetry 1, so the next run of sendPORT tries
                // 38400.
                this.PrepareNextState();
            }
        }

        /// <summary>
        /// Each state moves one step forward with one retry, except eUnlkRetry: it stays put and
        /// sets m_nRetry to 0.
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

        private bool ProcessPORT(GenericMsg gm)
        {
            bool bProcessed = false;
            CommandPORT port = gm as CommandPORT;

            // The defaults are restored before the reply is checked, so a failed PORT reply leaves
            // the port fields at 9600/9600 with configs 0 and 1.
            InitPortParams();

            if (port != null)
            {
                bProcessed = true;
                if (port.m_bFailed)
                {
                    CommsLib.Report(DbgLevel.REPORT, "Test Port", "Port command failed");
                    ProgressDone(null);
                }
                else
                {
                    this.m_sBaud0 = port.m_sBaud0;
                    this.m_sBaud1 = port.m_sBaud1;
                    // Cfg0 maps "0" to 0 and any other text to 1; Cfg1 maps "1" to 0 and any other
                    // text to 1.
                    this.m_nPortCfg0 = (port.m_sCfg0 == "0") ? 0 : 1;
                    this.m_nPortCfg1 = (port.m_sCfg1 == "1") ? 0 : 1;

                    UpdateBaudRate update = new UpdateBaudRate(s_Command);
                    // The host switches to the unit's reported baud 0 before FS is requested, in
                    // OnUpdateBaudAfterProcessPort.
                    update.UpdateBaud(m_sBaud0, OnUpdateBaudAfterProcessPort);
                }
            }
            return bProcessed;
        }

        /// <summary>
        /// Takes over only a timed-out PORT on an NSH stream while m_nNshRetry is above zero. It
        /// uses up that retry, jumps to eUnlk9600 with one retry and skips the base error handling;
        /// every other error goes to the base class.
        /// </summary>
        protected override void OnErrorHandling(Exception Error)
        {

            // With no pending command, m_sName is used, and that never equals "PORT", so the NSH
            // branch cannot apply.
            string sName = (s_NextCmd == null) ? m_sName : s_NextCmd.sName;
            bool bFireFinish = true;

            if (sName == "PORT" && s_NextCmd != null && s_NextCmd.m_bTimedout)
            {
                if (s_Command.getConnection().NshStream && m_nNshRetry > 0)
                {
                    m_nNshRetry--;
                    m_eState = TestStateMachine.eUnlk9600;
                    m_nRetry = 1; //One More retry for this stage only
                    s_NextCmd.m_bTimedout = true;
                    bFireFinish = false;
                }
            }
            if (bFireFinish)
                base.OnErrorHandling(Error);
        }

        /// <summary>
        /// Reached after the unit's PORT reply. On success FS becomes the current step; on failure
        /// the run ends as in SendPortAfterBaudUpdate.
        /// </summary>
        private void OnUpdateBaudAfterProcessPort(bool bSuccess)
        {
            if (bSuccess)
            {
                s_NextAction = new Action(this.getFS);
                resetRetry();
                this.getFS();
            }
            else
            {
                CommsLib.Report(DbgLevel.SHOW, "Test Port", "Port configuration failed");
                ProgressDone("Failed to Configure Port");
                m_bCompleted = true;
            }
        }
        private void InitPortParams()
        {
            m_sBaud0 = "9600";
            m_sBaud1 = "9600";
            m_nPortCfg0 = 0;
            m_nPortCfg1 = 1;
        }
        #endregion

        #region Protected: Methodology

        /// <summary>
        /// Handle to the native object, shared by all instances. It stays zero after a failed
        /// creation, so the next TestDongle tries to create it again.
        /// </summary>
        private static IntPtr s_pDDS = IntPtr.Zero;
        protected override void OnFsComplete()
        {
            bool bRetrySuccess = true;
            // A wrong transducer type ends the run at once, with m_sError already set by the
            // check.
            if (!DoesTransducerTypeMatchJob())
            {
                m_bCompleted = true;
                FireComplete();
                return;
            }

            if (m_bIsIWand)
            {
                PortAccumulator.FindPorts();
            }
            
            // Treated as a transceiver if the FS flags suggest one or the TDR parameter named an
            // iWand.
            m_bIsTransceiver = Ixmebex.AssetConversion._6GAssetConversion.maybeTransceiver(m_FS.FL) || m_bIsIWand;
            // Only transceivers without miscNoAuthRequired need a dongle. Without one the run
            // fails with "No Dongle!".
            if (m_bIsTransceiver && !m_FS.FL.HasFlag(EFunctionFlags.miscNoAuthRequired))
            {
                m_bAuthenticated = false;
                TestDongle();
                if (s_ns.bDongleEnabled)
                {
                    resetRetry();
                    s_NextAction = new Action(this.getKey);
                    this.getKey();
                }
                else
                {
                    CommsLib.Report(DbgLevel.SHOW, "Authentication", "Dongle not found - unable to authenticate.");
                    m_sError = "No Dongle!";
                    m_bCompleted = true;
                    FireComplete();
                }
                // Continuation then comes from ProcessAuth2 or the run has already ended, so
                // ContinueFromFS must not run here.
                bRetrySuccess = false;
            }
            else if (m_bIsTransceiver && m_FS.FL.HasFlag(EFunctionFlags.miscCommunications))
            {
                m_bAuthenticated = false;
                TestDongle();
                if (s_ns.bDongleEnabled)
                {
                    resetRetry();
                    s_NextAction = new Action(this.getKey);
                    this.getKey();
                    bRetrySuccess = false;
                }
                else
                {
                    CommsLib.Report(DbgLevel.SHOW, "Authentication", "Dongle not found - unable to authenticate.");
                }
            }
            if (bRetrySuccess)
                ContinueFromFS();
        }

        /// <summary>
        /// Sets m_bIsIWand as a side effect. It reads the TDR value from m_sParams, splits it on
        /// ';' and needs an exact match with the job's type. For example, "IWAND;ABC" with job type
        /// "ABC" matches and marks the unit as an iWand.
        /// </summary>
        protected bool DoesTransducerTypeMatchJob()
        {
            bool bRetVal = true;
            string sTransducerTypes = CommonHandling.getParam(m_sParams, ',', "TDR");
            // This is a substring test on the whole TDR value, unlike the exact per-item match
            // below.
            m_bIsIWand = sTransducerTypes.Contains("IWAND");
            string[] sTransducerTypeSplit = sTransducerTypes.Split(';');
            string sJobTransducerType = s_ns.getJob().TransducerType;
            bool bIsCorrectTransducerType = sTransducerTypeSplit.Contains(sJobTransducerType);
            if (!bIsCorrectTransducerType)
            {
                CommsLib.Report(DbgLevel.SHOW, "Functionality", string.Format("Unit has the wrong Transducer type for the job. Expecting {0}", sJobTransducerType));
                m_sError = string.Format("Not {0}!", sJobTransducerType);
                bRetVal = false;
            }
            return bRetVal;
        }

        protected virtual void ContinueFromFS()
        {
            // iWands skip the address and VS steps and go through SID first, which decides USB
            // versus port 0.
            if (isIWand)
            {
                s_ns.setConnectedDevice(enumConnectionType.iWand);
                resetRetry();
                this.getSID();
            }
            else if (m_bIsTransceiver)
            {
                s_ns.setConnectedDevice(enumConnectionType.transceiver);
                s_ns.setTransceiverAuth(m_FS, m_bAuthenticated);
                string sTcvrAddr = s_ns.FindHeaderParam("TcvrAddress");
                // An address set in the header that differs from the current one is written with
                // SC first. ProcessSC then goes straight to getCS or getWand, so VS is not run on
                // that path.
                if (!string.IsNullOrEmpty(sTcvrAddr) && m_sAddress != sTcvrAddr)
                {
                    resetRetry();
                    setAddress(sTcvrAddr);
                }
                else
                {
                    resetRetry();
                    s_NextAction = new Action(this.getVS);
                    this.getVS();
                }
            }
            else
            {
                string sLogMsg;
                // Transponders must meet the job's function and sensor needs. On failure the log
                // message becomes m_sError and the run ends.
                if (!s_ns.TestRequirements(m_FS.FL, m_FS.saSensors, out sLogMsg))
                {
                    CommsLib.Report(DbgLevel.SHOW, "Functionality", sLogMsg);
                    m_sError = sLogMsg;
                    FireComplete();
                    return;
                }
                if (m_FS.FL.HasFlag(EFunctionFlags.AMT))
                {
                    CommsLib.Report(DbgLevel.REPORT, "Identify Device", "Unit identified as an AMT.");
                    s_ns.setConnectedDevice(enumConnectionType.modem);
                    resetRetry();
                    // SVP jobs check firmware with FVI when versions need checking and otherwise
                    // ask straight for SVP status; other jobs read the logging status. ProcessMS
                    // makes the same choice.
                    if (s_ns.getJobType() == "SVP")
                    {
                        if (s_ns.NeedsToCheckVersions())
                        {
                            setDasOff(sendFVI);
                        }
                        else
                        {
                            setDasOff(sendSVP);
                        }
                    }
                    else
                    {
                        setDasOff(getSTAT);
                    }
                }
                else
                {
                    s_ns.setConnectedDevice(enumConnectionType.modem);
                    resetRetry();
                    s_NextAction = new Action(this.setDB);
                    this.setDB();
                }
            }
        }
        #endregion

        #region Methodology Extras

        /// <summary>
        /// Holds the value from the ARND reply, which getAuth sends back in AKEY.
        /// </summary>
        private string m_sKey = "";
        private void getKey()
        {
            CommandARND cmd = CommandARND.getCommand(m_sAddress);
            ShowProgress("Authenticating Unit", cmd);

            cmd.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessAuth));
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }
        /// <summary>
        /// Goes straight on to AKEY without changing s_NextAction, which is still getKey.
        /// </summary>
        private bool ProcessAuth(GenericMsg gm)
        {
            bool bProcessed = false;
            CommandARND arnd = gm as CommandARND;
            if (arnd != null)
            {
                bProcessed = true;
                m_sKey = arnd.sKey;
                this.getAuth();
            }
            return bProcessed;
        }
        private void getAuth()
        {
            CommandAKEY cmd = CommandAKEY.getCommand(m_sAddress, m_sKey);
            ShowProgress("Authenticating Unit", cmd);

            cmd.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessAuth2));
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }
        private bool ProcessAuth2(GenericMsg gm)
        {
            bool bProcessed = false;
            CommandAKEY akey = gm as CommandAKEY;
            if (akey != null)
            {
                bProcessed = true;
                // Only a successful AKEY continues; a reply that is not authenticated is marked
                // processed and nothing further is started here.
                if (akey.isAuthenticated)
                {
                    m_bAuthenticated = true;
                    this.ContinueFromFS();
                }
            }
            return bProcessed;
        }

        /// <summary>
        /// Creates the native object once, then asks the dongle monitor. ResetDongle(false) runs
        /// first, so the dongle counts as absent if CallisMonitor throws; callers then read
        /// s_ns.bDongleEnabled.
        /// </summary>
        protected void TestDongle()
        {
            if (s_pDDS == IntPtr.Zero)
            {
                try
                {
                    s_pDDS = CreateDDSClass();
                }
                catch (Exception e)
                {
                    string sMsg = e.ToString();
                    // Keeps the text before the first colon. For "System.DllNotFoundException:
                    // Unable to load..." only the exception type name is reported.
                    int nIndex = sMsg.IndexOf(':');
                    if (nIndex > 0)
                        sMsg = sMsg.Substring(0, nIndex);

                    Report(DbgLevel.SHOW, string.Format("Unable to access Security DLL - {0}", sMsg));
                }
            }

            if (s_pDDS != IntPtr.Zero)
            {
                s_ns.ResetDongle(false);
                try
                {
                    s_ns.ResetDongle(CallisMonitor());
                }
                catch (Exception e)
                {
                    Report(DbgLevel.SHOW, string.Format("Unable to access Dongle - {0}", e.ToString()));
                }
            }
        }

        /// <summary>
        /// A missing library or entry point surfaces as an exception at the first call, which
        /// TestDongle catches; the bool return is marshalled as a 4-byte Win32 BOOL by default.
        /// </summary>
        [DllImport("DDS", CharSet = CharSet.Ansi, SetLastError = false, ExactSpelling = false)]
        static extern IntPtr CreateDDSClass();

        [DllImport("DDS", CharSet = CharSet.Ansi, SetLastError = false, ExactSpelling = false)]
        static extern bool CallisMonitor();
        #endregion

        #region SID Commands

        private void setAddress(string sTcvrAddr)
        {
            // Sent to the current address, with the new address and the "STR" option.
            CommandSC sc = CommandSC.getCommand(m_sAddress, m_sUid, sTcvrAddr, "STR");

            sc.Subscribe(this);
            sc.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessSC));
            ShowProgress("Setting the Address", sc);
            sendCommand(sc, m_nTimeout);
        }
        private bool ProcessSC(GenericMsg gm)
        {
            bool bProcessed = false;
            CommandSC sc = gm as CommandSC;
            if (sc != null)
            {
                bProcessed = true;
                string sTcvrAddr = s_ns.FindHeaderParam("TcvrAddress");
                // Counts as success when no header address is set or when the reply's address
                // equals it; otherwise the error names both addresses.
                bool bSuccess = string.IsNullOrEmpty(sTcvrAddr) || sTcvrAddr == sc.m_sAddress;
                if (bSuccess)
                {
                    if (isIWand)
                    {
                        resetRetry();
                        this.getWand();
                    }
                    else
                    {
                        resetRetry();
                        s_NextAction = new Action(this.getCS);
                        this.getCS();
                    }
                }
                else
                {
                    m_sError = string.Format("Failed to set address from {0} to {1}", sc.m_sAddress, sTcvrAddr);
                    CommsLib.Report(DbgLevel.SHOW, sc.sName, m_sError);
                    FireComplete();
                }
            }
            return bProcessed;
        }

        private void getWand()
        {
            CommandWAND cmd = null;

            // The zero flag and colour values only fill the signature, since this is a query.
            cmd = CommandWAND.getCommand(m_sAddress, CommandWAND.CommandOptions.QueryWand, 0, 0);
            ShowProgress("Retrieve Wand Settings", cmd);

            cmd.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessWand));
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }

        protected virtual bool ProcessWand(GenericMsg gm)
        {
            bool bProcessed = false;

            CommandWAND wand = gm as CommandWAND;
            if (wand != null)
            {
                m_eColour = wand.eColour;
                m_eWand = wand.fWand;
                bProcessed = true;

                resetRetry();
                s_NextAction = new Action(this.getWandTime);
                this.getWandTime();
            }
            return bProcessed;
        }

        private void getWandTime()
        {
            CommandSWD_GID wand = null;

            // Addressed by m_sUid, not m_sAddress.
            wand = CommandSWD_GID.getCommand(m_sUid, CommandSWD_GID.swdActions.GetTimeValid);
            ShowProgress("Retrieve Wand Time", wand);

            wand.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessWandTime));
            wand.Subscribe(this);
            sendCommand(wand, m_nTimeout);
        }

        protected virtual bool ProcessWandTime(GenericMsg gm)
        {
            bool bProcessed = false;

            CommandSWD_GID wand = gm as CommandSWD_GID;
            if (wand != null)
            {
                m_bWandTime = wand.isTimeValid;
                m_sWandTime = wand.sWandTime;
                m_sWandGpsTime = wand.sGpsElapsed;
                bProcessed = true;

                OnWandComplete();
                ProgressDone("Wand Time retrieved");

                // A null s_NextAction marks the standalone SendGetWandTime call, which ends here;
                // in the test chain getWand had set it, so configuration continues with getCS.
                if (s_NextAction != null)
                {
                    resetRetry();
                    s_NextAction = new Action(this.getCS);
                    this.getCS();
                }
                else
                {
                    m_bCompleted = true;
                    FireComplete();
                }
            }
            return bProcessed;
        }

        /// <summary>
        /// Used only for iWands. ProcessSID records whether the stream is USB, which later selects
        /// P1 instead of P0 in getMS and setDB.
        /// </summary>
        protected virtual void getSID()
        {
            CommandSID cmd = CommandSID.getCommand();
            ShowProgress("Requesting Stream ID from iWand", cmd);
            cmd.setSpecificHandler(ProcessSID);
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }

        private bool ProcessSID(GenericMsg gm)
        {
            bool bProcessed = false;
            CommandSID sid = gm as CommandSID;
            if (sid != null)
            {
                bProcessed = true;
                m_bIsUSB = sid.isUSB;
                this.getWand();
            }
            return bProcessed;
        }
        #endregion

        #region E/Configure Commands
        protected virtual void getCS()
        {
            CommandCS cmd = null;
            // Transceivers have the configured CS written to them; transponders are only asked for
            // their current CS.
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
            cmd.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessCS));
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }
        protected virtual bool ProcessCS(GenericMsg gm)
        {
            bool bProcessed = false;
            CommandCS cs = gm as CommandCS;
            if (cs != null)
            {
                bProcessed = true;
                ProgressDone("Configuration response");
                // m_sParams is overwritten here, so any later reader sees the cleaned CS text
                // instead of the earlier FS parameters.
                m_sParams = stripDiag(cs.m_sParams);
                m_sParams = stripRange(m_sParams);
                this.m_sCS = m_sParams.Trim(new char[] { '\r' });
                resetRetry();
                s_NextAction = new Action(this.getMS);
                this.getMS();
            }
            return bProcessed;
        }
        protected virtual void getMS()
        {
            CommandMS cmd = null;
            if (m_bIsTransceiver)
            {
                string sMScfg = s_ns.TransceiverCfg().m_sMS;
                // Replace changes every ",P0", so a configured "...,P0" is sent as "...,P1" for a
                // USB iWand.
                if (m_bIsIWand && m_bIsUSB)
                    sMScfg = sMScfg.Replace(",P0", ",P1");
                cmd = CommandMS.getCommand(m_sAddress, sMScfg, true);
                ShowProgress("Sending Modem Settings", cmd);
            }
            else
            {
                cmd = CommandMS.getCommand(m_sAddress);
                ShowProgress("Retrieve Modem Settings", cmd);
            }
            cmd.Subscribe(this);
            cmd.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessMS));
            sendCommand(cmd, m_nTimeout);
        }
        protected virtual bool ProcessMS(GenericMsg gm)
        {
            bool bResponse = false;
            CommandMS ms = gm as CommandMS;
            if (ms != null)
            {
                bResponse = true;
                ProgressDone("Modem Response");
                m_sParams = stripDiag(ms.m_sParams);
                m_sParams = stripRange(m_sParams);
                this.m_sMS = m_sParams.Trim(new char[] { '\r' });

                // Only AMT transponders take the DAS path; every other unit, transceivers
                // included, goes on to DB and then DIAG.
                if (isTransponder && m_FS.FL.HasFlag(EFunctionFlags.AMT))
                {
                    resetRetry();
                    if (s_ns.getJobType() == "SVP")
                    {
                        if (s_ns.NeedsToCheckVersions())
                        {
                            setDasOff(sendFVI);
                        }
                        else
                        {
                            setDasOff(sendSVP);
                        }
                    }
                    else
                    {
                        setDasOff(getSTAT);
                    }
                }
                else
                {
                    resetRetry();
                    s_NextAction = new Action(this.setDB);
                    this.setDB();
                }
            }
            return bResponse;
        }

        protected virtual void setDB()
        {
            // The resulting config is "MOD1,P1" for a USB iWand and "MOD1,P0" for everything else.
            string sCfg = "MOD1";
            if (m_bIsIWand && m_bIsUSB)
            {
                sCfg += ",P1";
            }
            else
            {
                sCfg += ",P0";
            }
            CommandDB cmd = CommandDB.getCommand(m_sAddress, sCfg);
            cmd.setSpecificHandler(new GenericMsg.ProcessMessageHandler(this.ProcessDB));
            ShowProgress("Switch on Debug", cmd);
            sendCommand(cmd, m_nTimeout);
        }


        /// <summary>
        /// Fixed diagnostics list; ProcessDiag ends the run once the DIAG reply arrives.
        /// </summary>
        protected virtual void setDiag()
        {
            string sCfg = "SNR,DBV,XC,FEC,TEL";
            CommandDIAG cmd = CommandDIAG.getCommand(m_sAddress, sCfg);
            cmd.setSpecificHandler(new GenericMsg.ProcessMessageHandler(this.ProcessDiag));
            ShowProgress("Switch on Diagnostics", cmd);
            sendCommand(cmd, m_nTimeout);
        }

        protected virtual bool ProcessDB(GenericMsg gm)
        {
            bool bProcessed = false;
            CommandDB db = gm as CommandDB;
            if (db != null)
            {
                resetRetry();
                s_NextAction = new Action(this.setDiag);
                this.setDiag();
                bProcessed = true;
            }
            return bProcessed;
        }
        protected virtual bool ProcessDiag(GenericMsg gm)
        {
            bool bProcessed = false;
            CommandDIAG diag = gm as CommandDIAG;
            if (diag != null)
            {
                m_bCompleted = true;
                FireComplete();
                bProcessed = true;
            }
            return bProcessed;
        }
        #endregion
        #region E/DAS Commands
        /// <summary>
        /// Direct mode is kept only for transponders. ProcessSTAT handles the reply, and the run
        /// then ends in OnStatComplete.
        /// </summary>
        protected void getSTAT()
        {
            resetLogParams();
            s_Command.setDirect(isTransponder);
            CommandSLOG log = CommandSLOG.getCommand(m_sAddress);
            log.setSpecificHandler(ProcessSTAT);
            sendCommand(log, m_nTimeout);
            ShowProgress("Get Logging Status", log);
        }

        protected override void OnStatComplete()
        {
            m_bCompleted = true;
            FireComplete();
        }
        /// <summary>
        /// After VS, transceivers go on to CS and MS.
        /// </summary>
        protected override void OnVsComplete()
        {
            resetRetry();
            s_NextAction = new Action(this.getCS);
            this.getCS();
        }

        private void sendFVI()
        {
            // Records itself so a repeat resends FVI.
            s_NextAction = new Action(this.sendFVI);
            CommandFVI fvi = CommandFVI.getCommand(m_sAddress);
            fvi.setSpecificHandler(ProcessFVI);
            fvi.Subscribe(this);

            ShowProgress("Request DAS Firmware version", fvi);
            
            sendCommand(fvi, m_nTimeout);
        }

        private bool ProcessFVI(GenericMsg gm)
        {
            bool bProcessed = false;
            CommandFVI fvi = gm as CommandFVI;

            if (fvi != null)
            {
                // Reads the DV and "HOST;V" values from the reply; if CheckVersions rejects them,
                // the run ends with "Firmware needs updating".
                string sResp = fvi.m_sParams.TrimEnd(new char[] { '\r' });
                string sFVI = CommonHandling.getParam(sResp, ',', "DV");

                string sHOST = CommonHandling.getParam(sResp, ',', "HOST;V");
                if (s_ns.CheckVersions(sFVI, sHOST))
                {
                    s_NextAction = new Action(this.sendSVP);
                    this.sendSVP();
                    bProcessed = true;
                }
                else
                {
                    CommsLib.Report(DbgLevel.SHOW, "DAS/FV Version", string.Format("Firmware version {0},{1} not compatible with SVP.", sHOST, sFVI));
                    m_sError = "Firmware needs updating";
                    m_bCompleted = true;
                    FireComplete();
                }
            }
            return bProcessed;
        }

        private void sendSVP()
        {
            s_NextAction = new Action(this.sendSVP);
            CommandSVPC svp = CommandSVPC.getCommand(m_sAddress, SvpcCommands.SVPCSTA, false);
            svp.setSpecificHandler(ProcessSVP);
            svp.Subscribe(this);
            ShowProgress("Request SVP Status", svp);
            sendCommand(svp, m_nTimeout);
        }

        private bool ProcessSVP(GenericMsg gm)
        {
            CommandSVPC svp = gm as CommandSVPC;
            bool bResponse = false;

            if (svp != null)
            {
                // On NO_REPLY or NO_DATA the message counts as processed only once m_nRetry
                // reaches 0. FireComplete still runs for every CommandSVPC, whatever its content.
                if (svp.m_sData.Contains("NO_REPLY") || svp.m_sData.Contains("NO_DATA"))
                {
                    this.m_sError = "Failed to get Response";
                    if (m_nRetry == 0)
                        bResponse = true;
                }
                else
                {
                    ISvpcResponse recv_pkt = svp as ISvpcResponse;
                    if (recv_pkt != null)
                    {
                        bResponse = true;
                        m_bCompleted = true;

                        // 1 to 127 means logging is on and 0 means it is off. Any value with bit 7
                        // set, such as 130, records a sensor error and leaves m_bLoggingOff
                        // unchanged.
                        int state = recv_pkt.btState;

                        if ((state > 0) && (state < 128))
                        {
                            this.m_bLoggingOff = false;
                        }
                        else if (state == 0)
                        {
                            this.m_bLoggingOff = true;
                        }
                        else if ((state & 128) == 128)
                        {
                            m_sError = "SVP Logging failed - Sensor Error";
                        }

                        this.m_sMemSize = recv_pkt.nSize.ToString();
                        this.m_sMemUsed = string.Format("{0}%", recv_pkt.nPercentUsed);
                        this.m_sPage = recv_pkt.nPageNum.ToString();

                        m_sFlags = recv_pkt.sState;

                        DateTime dt;
                        // A time that parses is shown as day/month/two-digit year plus 24-hour
                        // time; otherwise the raw text is kept as it came.
                        if (!string.IsNullOrEmpty(recv_pkt.sCurrentTime) && MDFTResp.ConvertStringToDT(recv_pkt.sCurrentTime, out dt))
                        {
                            m_dtCurrentTime = dt;
                            m_sCurrentTime = m_dtCurrentTime.ToString("dd/MM/yy HH:mm:ss");
                        }
                        else
                        { m_sCurrentTime = recv_pkt.sCurrentTime; }

                        m_bCompleted = true;
                    }
                }
                m_bCompleted = true;
                FireComplete();
            }

            return bResponse;
        }

        #endregion
    }
}
