/*
 * Configures a transponder by sending a chain of modem and data-logger commands that ends with
 * autonomous logging started and the configuration stored. It also offers shorter sequences that
 * only start logging, check the battery, or check or reset the modem buffer. Before a step runs,
 * s_NextAction is set to it; the step builds a command, attaches a response handler and sends it,
 * and the handler checks the reply and calls the next step, so the sequence advances through
 * callbacks. The full chain is identity (FS), an optional address change, CS, MS, optional time,
 * the numbered custom modem commands, stop logging, optional logger time, sensor configuration,
 * wakeup logging, optional baselines, start logging and store; a node without sensors skips to SVP
 * start or straight to store. When a run ends with an error, FireComplete keeps the pending step
 * so the next Run resumes there.
 */
using System;
using System.Linq;

using Ixmebex.DalneTo;
using Ixmebex.CommsLib6G;
using Ixmebex.Commands6G;
using Ixmebex.CommandsDAS;
using Ixmebex.AssetConversion;

namespace Ixmebex.MessageHandler
{
    /// <summary>
    /// Holds per-run state between asynchronous callbacks; sendCommand, resetRetry, getFS, getVS,
    /// s_ns and s_Command come from the inherited CommonHandling.
    /// </summary>
    public class SetConfig : CommonHandling
    {
        /// <summary>
        /// Set by Run; when true, the modem time is set after MS (setTime) and the logger time is
        /// set after STLG (setDasTime).
        /// </summary>
        public bool m_bSetTime;

        public int m_nLogPeriod = 180;          // Log Period in seconds
        public string m_sLogPeriod = "-1-1-1-1030000";
        /// <summary>
        /// While this is true, or while no failed step is saved, Run starts from the identity
        /// request. The first Run clears it, so later runs resume a saved step unless this is set
        /// to true again or ResetOperation clears the saved step.
        /// </summary>
        public bool m_bRestart = true;
        // saved buffer status

        private int m_nBufferSize;
        /// <summary>
        /// The last buffer size and percent used parsed from an MS reply; both keep their previous
        /// values when a later reply cannot be parsed.
        /// </summary>
        private decimal m_nPercentUsed;
        /// <summary>
        /// Step that was pending when a run ended with an error; FireComplete sets or clears it,
        /// and Run invokes it to resume.
        /// </summary>
        private Action m_actConfigProgress;
        private Action<int, decimal> m_actBuffer;
        private Action m_actLoggingStarted;
        /// <summary>
        /// Address before reconfiguration; it is used only in the failed-address message.
        /// </summary>
        private string m_sOldAddress = "";
        /// <summary>
        /// Time string echoed back by an accepted TIME reply.
        /// </summary>
        private string m_sTime = "";
        /// <summary>
        /// N in the optional MdmN custom commands; setMS sets it to zero and each accepted reply
        /// increases it by one.
        /// </summary>
        private int m_CustomIndex;

        /// <summary>
        /// Chosen by CheckBuffer: true sends MS with RS1 to reset the buffer, false sends a plain
        /// MS query.
        /// </summary>
        private bool m_bReset;

        public string sReportBuffer
        {
            get
            {
                // Example: a 512 Kb buffer at 37.5 percent gives "37.5% used of 512 Kb".
                return string.Format("{0}% used of {1} Kb", m_nPercentUsed, m_nBufferSize);
            }
        }
        public void SubscribeToBuffer(Action<int, decimal> act)
        {
            m_actBuffer += act;
        }
        public void UnsubscribeToBuffer(Action<int, decimal> act)
        {
            m_actBuffer -= act;
        }
        protected void FireBuffer(int nSize, decimal nUsed)
        {
            // Invoking a null delegate would throw, so the event is skipped when nobody has
            // subscribed.
            if (null != m_actBuffer)
            {
                m_actBuffer(nSize, nUsed);
            }
        }
        public void SubscribeToLoggingStarted(Action act)
        {
            m_actLoggingStarted += act;
        }
        public void UnsubscribeToLoggingStarted(Action act)
        {
            if (null != m_actLoggingStarted)
            {
                m_actLoggingStarted -= act;
            }
        }
        protected void FireLoggingStarted()
        {
            if (null != m_actLoggingStarted)
            {
                m_actLoggingStarted();
            }
        }
        /// <summary>
        /// Only the old address is taken here; the address used for commands is read from the node
        /// in Run.
        /// </summary>
        public SetConfig(string sAddress)
        {
            m_sName = "Set Configuration";
            m_sOldAddress = sAddress;
            m_sError = "";
        }
        protected override void Abort()
        {
 
        }
        public void updateOldAddress(string sAddress)
        {
            m_sOldAddress = sAddress;
        }
        /// <summary>
        /// Entry point for full configuration. A null node is reported and nothing is sent.
        /// Otherwise it records the node, its address and the timeout, then starts fresh or resumes
        /// a saved step.
        /// </summary>
        public void Run(IBaseNode bn,bool bSetTime)
        {
            if (null != bn)
            {
                Run();
                m_bn = bn;
                m_sAddress = m_bn.getAddress();
                // A serial connection makes commands direct, which also forces the address step in
                // OnFsComplete.
                s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.Serial);
                m_nTimeout = s_ns.getTimeout();
                m_bSetTime = bSetTime;
                resetRetry();
                // Example: if a run failed in setCS, FireComplete saved setCS. Once m_bRestart is
                // false, the next Run calls setCS directly and skips identity and addressing.
                if (m_bRestart || (null == m_actConfigProgress))
                {
                    m_bRestart = false; 
                    StartTheSetting();
                }
                else
                {
                    s_NextAction = m_actConfigProgress;
                    s_NextAction();
                }
            }
            else
            {   Report(DbgLevel.DBG_ERROR,"No transponder selected");
            }
        }
        /// <summary>
        /// Starts logging without reconfiguring. SVP jobs go through sendSVP; other jobs go through
        /// setStartLoggingOnly, which OnStatComplete recognises as the pending step and finishes
        /// with ProgressDone and the logging-started event.
        /// </summary>
        public void StartLogging(IBaseNode bn)
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.Serial);
            m_nTimeout = s_ns.getTimeout();
            if (s_ns.getJobType() == "SVP")
            {
                s_NextAction = sendSVP;
            }
            else
            {
                s_NextAction = setStartLoggingOnly;
            }
            s_NextAction();
        }
        /// <summary>
        /// With no saved step, the next Run begins again from the identity request.
        /// </summary>
        public void ResetOperation()
        {
            m_actConfigProgress = null;
        }
        private void StartTheSetting()
        {
            s_NextAction = this.getFS;
            getFS();
        }
        /// <summary>
        /// A non-empty error keeps the pending step for resumption; a clean finish drops it. The
        /// base completion runs in both cases.
        /// </summary>
        protected override  void FireComplete()
        {
            if (!string.IsNullOrEmpty(m_sError))
            {
                m_actConfigProgress = s_NextAction;
            }
            else
            {
                m_actConfigProgress = null;
            }
            base.FireComplete();
        }
        /// <summary>
        /// Runs after identity. It stops early when the node needs autonomous logging but the unit
        /// lacks the DASDataStorage flag, or when the unit's sensor list does not satisfy the node.
        /// Otherwise it stores the UID and the raw FS reply on the node, which sendSVP later reads.
        /// </summary>
        protected override void OnFsComplete()
        {
            if (m_bn.isLoggingRequired() && !oFS.FL.HasFlag(EFunctionFlags.DASDataStorage))
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, @"Identify Device", @"Unit not enabled for Autonomous Logging.");
                FireComplete();
            }
            else if (!m_bn.CheckSensors(oFS.saSensors))
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, @"Identify Device", @"Unit doesn't support the required sensors.");
                FireComplete();
            }
            else
            {
                m_bn.setUID(m_sUid);
                m_bn.FSresponse = m_sFS;
                resetRetry();
                // SC is sent when the address in use differs from the node's address or when the
                // link is direct; otherwise the chain goes straight to CS.
                if ( (m_sAddress != m_bn.getAddress()) ||s_Command.isDirect())
                {
                    setAddress();
                }
                else
                {
                    setCS();
                }
            }
        }
        protected override void OnVsComplete()
        {
            base.OnVsComplete();
            this.ProgressDone(null);
        }
        /// <summary>
        /// Sends SC from the current address to the node's target address, together with the job's
        /// wake and HPR settings.
        /// </summary>
        private void setAddress()
        {
            s_NextAction = setAddress;

            IJobConfiguration jobCfg = s_ns.getJob();
            // Example: WKT 5 and HPR 2 give "WKT5,HPR2".
            string sParams = string.Format("WKT{0},HPR{1}", jobCfg.WKT, jobCfg.HPR);

            var cmdSC = CommandSC.getCommand(m_sAddress, m_bn.getUID(), m_bn.getAddress(), sParams);
            cmdSC.Subscribe(this);
            cmdSC.setSpecificHandler(ProcessSC);

            ShowProgress("Setting the Address", cmdSC);
            sendCommand(cmdSC, m_nTimeout);
        }
        /// <summary>
        /// Accepts an SC reply only when the address it reports equals the node's target address;
        /// any other address ends the run with an error. A message that is not an SC gives false
        /// and changes nothing.
        /// </summary>
        private bool ProcessSC(GenericMsg gm)
        {
            bool bReturn = false;

            CommandSC resp = gm as CommandSC;

            if (null != resp)
            {
                bReturn = true;
                bool bIsOk = (m_bn.getAddress() == resp.m_sAddress);

                if (bIsOk)
                {
                    resetRetry();
                    setCS();
                }
                else
                {
                    m_sError = string.Format("Failed to set address from {0} to {1}", m_sOldAddress, m_bn.getAddress());
                    CommsLib.Report(DbgLevel.DBG_ERROR,s_Command.getConfig().getSummary(), m_sError);
                    FireComplete();
                }
            }
 
            return bReturn;
        }
        /// <summary>
        /// Sends the node's CS parameters from the job to the current address m_sAddress.
        /// </summary>
        private void setCS()
        {
            s_NextAction = setCS;

            m_sParams = s_ns.getParam(m_bn, "CS");

            var cmdCS = CommandCS.getCommand(m_sAddress, m_sParams, true);
            cmdCS.setSpecificHandler(ProcessCS);
            ShowProgress("Sending Configuration Settings", cmdCS);
            cmdCS.Subscribe(this);

            sendCommand(cmdCS, m_nTimeout);
        }
        /// <summary>
        /// Any CS reply moves on to MS; its content is not checked here.
        /// </summary>
        protected bool ProcessCS(GenericMsg gm)
        {
            bool bReturn = false;

            CommandCS resp = gm as CommandCS;

            if (null != resp)
            {
                bReturn = true;
                resetRetry();
                setMS();
            }

            return bReturn;
        }
        private void setTime()
        {
            s_NextAction = setTime;

            // UTC time in invariant culture with dots between hour, minute and second, so 14:05:09
            // becomes "14.05.09" followed by a semicolon and the day, month and two-digit year.
            string sDateTime = System.DateTime.UtcNow.ToString(@"HH.mm.ss;dd/MM/yy", System.Globalization.CultureInfo.InvariantCulture);
            var cmdTime = CommandTIME.getCommand(m_bn.getAddress(), sDateTime, true);
            cmdTime.Subscribe(this);
            cmdTime.setSpecificHandler(ProcessTime);
            ShowProgress("Setting the Time", cmdTime);
            sendCommand(cmdTime, m_nTimeout);
        }
        /// <summary>
        /// On an accepted time reply, the echoed time is kept and the custom modem commands follow.
        /// </summary>
        private bool ProcessTime(GenericMsg gm)
        {
            bool bReturn = false;

            CommandTIME resp = gm as CommandTIME;

            if (null != resp)
            {
                bReturn = true;
                // An empty echoed time is treated as a unit without a real-time clock, and the run
                // ends with an error.
                if (resp.m_sTime != @"")
                {
                    m_sTime = resp.m_sTime;
                    resetRetry();
                    s_NextAction = sendCustomMdm;
                    sendCustomMdm();
                }
                else
                {
                    m_sError = "Set Time failed - No RTC Support!";
                    CommsLib.Report(DbgLevel.DBG_ERROR, m_sAddress, m_sError);
                    FireComplete();
                }
            }

            return bReturn;
        }
        // MS Command Stuff

        private void setMS()
        {
            // Sends the node's MS parameters to the node's address.
            s_NextAction = this.setMS;

            m_sParams = s_ns.getParam(m_bn, "MS");

            var cmdMS = CommandMS.getCommand(m_bn.getAddress(), m_sParams, true);
            cmdMS.Subscribe(this);
            ShowProgress("Apply Modem Settings", cmdMS);
            cmdMS.setSpecificHandler(ProcessMS);
            sendCommand(cmdMS, m_nTimeout);
            // Zeroing the index here makes the custom command loop that follows MS start at Mdm0.
            m_CustomIndex = 0;
        }

        /// <summary>
        /// Handles MS replies for both the configuration chain and the buffer check. It logs the
        /// telemetry scheme, stores it on the node's test when it is an integer, and reports the
        /// buffer.
        /// </summary>
        protected bool ProcessMS(GenericMsg gm)
        {
            bool bReturn = false;

            CommandMS resp = gm as CommandMS;

            if (null != resp)
            {
                bReturn = true;
                // Get Telemetry Scheme
                string sTS = getParam(resp.m_sParams, ',', @"TS");
                // The buffer is reported only when the reply also carries a TS value.
                if (!string.IsNullOrEmpty(sTS))
                {
                    CommsLib.Report(DbgLevel.DBG_INFO, m_sAddress, string.Format("Telemetry Scheme {0}", sTS));
                    int nTS = 0;
                    if (int.TryParse(sTS, out nTS))
                    {
                        m_bn.getTest().nTS = nTS;
                    }

                    ReportBuffer(resp);
                }
                // CheckBuffer leaves s_NextAction at sendMsBufferCheck, so a buffer check or reset
                // ends here. In the configuration chain the pending step is setMS, so the chain
                // moves on to the time or custom commands.
                if (s_NextAction != this.sendMsBufferCheck)
                {
                    resetRetry();
                    if (m_bSetTime)
                    {
                        s_NextAction = setTime;
                        setTime();
                    }
                    else
                    {
                        s_NextAction = sendCustomMdm;
                        sendCustomMdm();
                    }
                }
                else
                {
                    ProgressDone(null);
                }
            }
            return bReturn;
        }
        /// <summary>
        /// Parses the B value as size/percent. For example, "512/37.5" gives 512 and 37.5. A value
        /// without a slash or with an unparsable part keeps the previous figures.
        /// </summary>
        private void ReportBuffer(CommandMS cmd)
        {
            string sBuf = getParam(cmd.m_sParams, ',', @"B");
            if (!string.IsNullOrEmpty(sBuf))
            {
                // convert buffer size and % used
                int nSize;
                decimal nPcnt = 0;
                string[] parts = sBuf.Split('/');
                if ((parts.Length > 1) && int.TryParse(parts[0], out nSize) && decimal.TryParse(parts[1], out nPcnt))
                {
                    m_nBufferSize = nSize;
                    m_nPercentUsed = nPcnt;
                }

                // Subscribers are notified whenever a B value is present, even when it failed to
                // parse, and they then receive the previous figures.
                FireBuffer(m_nBufferSize, m_nPercentUsed);
            }
        }
        /// <summary>
        /// Battery check: requests VS, and OnVsComplete ends it with ProgressDone.
        /// </summary>
        public void CheckBattery(IBaseNode bn)
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.Serial);
            resetRetry();
            s_NextAction = getVS;
            getVS();
        }
        /// <summary>
        /// Buffer check or reset: sends one MS, and ProcessMS ends the operation because the
        /// pending step is sendMsBufferCheck.
        /// </summary>
        public void CheckBuffer(IBaseNode bn,bool bReset)
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.Serial);
            resetRetry();
            m_bReset = bReset;
            s_NextAction = sendMsBufferCheck;
            sendMsBufferCheck();
        }
        private void sendMsBufferCheck()
        {
            var cmdMS = m_bReset ? CommandMS.getCommand(m_sAddress, @"RS1", true) : CommandMS.getCommand(m_sAddress);
            cmdMS.setSpecificHandler(ProcessMS);
            ShowProgress(string.Format("{0} modem buffer", m_bReset? @"Reset":@"Check"), cmdMS);
            cmdMS.Subscribe(this);
            sendCommand(cmdMS, m_nTimeout);
        }
        /// <summary>
        /// Replaces every %UID% with the unit's UID. For example, "ID=%UID%" with UID A1 gives
        /// "ID=A1".
        /// </summary>
        private string PreProcessParams(string sParams)
        {
            string sResult = sParams;
            if (sParams.Contains(@"%UID%"))
            {
                sResult = sParams.Replace(@"%UID%", m_sUid);
            }
            return sResult;
        }
        /// <summary>
        /// Looks up the node parameters MdmN (command name), MdmNP (parameters) and later MdmNPexp
        /// (expected reply). The loop stops at the first N without a name, so with Mdm0 and Mdm2
        /// defined but no Mdm1, Mdm2 is never sent.
        /// </summary>
        private void sendCustomMdm()
        {
            // command is optional, hence search for it until found enough commands
            string sCommand = string.Format(@"Mdm{0}", m_CustomIndex);
            string sCmd = s_ns.getParam(m_bn, sCommand);
            if (!string.IsNullOrEmpty(sCmd))
            {
                // get parameters to match command response of sCmd
                string sParams = s_ns.getParam(m_bn, sCommand + @"P");
                sParams = PreProcessParams(sParams);
                var cmdAny = Commands6G.CommandsAny.getCommand(sCmd, m_sAddress, sParams);
                cmdAny.setSpecificHandler(ProcessCustomMdm);
                cmdAny.Subscribe(this);
                ShowProgress(string.Format("Sending Custom Modem Command {0}", m_CustomIndex), cmdAny);
                sendCommand(cmdAny, m_nTimeout);
            }
            else
            {
                // With no more custom commands, the chain continues with stop logging.
                Commands6G.CommandsAny.CommandCompleted();
                resetRetry();
                s_NextAction = sendSTLG;
                sendSTLG();
            }
        }
        /// <summary>
        /// Accepts the reply when no MdmNPexp is configured or when CompareParameters matches it
        /// against the reply parameters. It then sends the next index; a mismatch stores the
        /// comparison message as the error and ends the run.
        /// </summary>
        private bool ProcessCustomMdm(GenericMsg gm)
        {
            bool bReturn = false;
            Commands6G.CommandsAny resp = gm as Commands6G.CommandsAny;
            if (null != resp)
            {
                bReturn = true;
                string sCommandReply = string.Format(@"Mdm{0}Pexp", m_CustomIndex);

                string sReplyExpected = s_ns.getParam(m_bn, sCommandReply);
                string sError = "";
                if ( string.IsNullOrEmpty(sReplyExpected) || 
                     BaseNodeStore.CompareParameters(sReplyExpected, resp.m_sParams, ref sError, ""))
                {
                    CommsLib.Report(DbgLevel.DBG_DEBUG, m_sAddress, string.Format("{0} command received",resp.m_sCmd));
                    m_CustomIndex++;
                    resp.setComplete(false);            // more to follow?
                    s_NextAction = sendCustomMdm;
                    sendCustomMdm();
                }
                else
                {
                    m_sError = sError;
                    CommsLib.Report(DbgLevel.DBG_ERROR, m_sAddress, sError);
                    FireComplete();
                }
            }
            return bReturn;
        }

        // DAS Commands

        private void sendSTLG()
        {
            s_NextAction = this.sendSTLG;
            var cmd = CommandSTLG.getCommand(m_sAddress);
            cmd.setSpecificHandler(ProcessSTLG);
            cmd.Subscribe(this);
            ShowProgress("Stopping Logging", cmd);
            sendCommand(cmd, m_nTimeout);
        }
        /// <summary>
        /// Stop-logging reply. A missing reply, no data or a logger failure ends the run. Otherwise
        /// the memory size, usage, page, flags and wakeup settings are copied for display, and the
        /// chain goes to logger time or sensor configuration.
        /// </summary>
        protected bool ProcessSTLG(GenericMsg gm)
        {
            CommandSTLG resp = gm as CommandSTLG;
            bool bReturn = false;
            if (null != resp)
            {
                bool ok = true;
                bReturn = true;

                if (resp.m_bNoData || resp.m_bNoReply || CheckForDasFail(resp))
                {
                    ok = false;
                    m_sError = "Failed to get Response";
                    Report(DbgLevel.DBG_ERROR, m_sError);
                }
                else
                {
                    bReturn = true;

                    m_bCompleted = true;
                    m_sMemSize = resp.m_sMemSize;
                    m_sMemUsed = resp.m_sMemUsed;
                    m_sPage = resp.m_sPage;
                    m_sFlags = resp.m_sFlags;
                    m_sWkul = resp.m_sWkul;
                }
                if (!ok)
                {
                    FireComplete();
                }
                else
                {
                    resetRetry();
                    // The same m_bSetTime flag that controlled the modem time now decides whether
                    // the logger clock is set.
                    if (m_bSetTime)
                    {
                        s_NextAction = this.setDasTime;
                        setDasTime();
                    }
                    else
                    {
                        s_NextAction = setSensorCfg;
                        setSensorCfg();
                    }
                }
            }
            return bReturn;
        }
        /// <summary>
        /// Uses the modem timeout added to the normal timeout, giving this command longer to answer
        /// than the others.
        /// </summary>
        private void setDasTime()
        {
            var cmdTime = CommandSTDT.getCommand(m_bn.getAddress(), true);
            cmdTime.Subscribe(this);
            ShowProgress("Set Time on DAS", cmdTime);
            cmdTime.setSpecificHandler(ProcessDasTime);
            ShowProgress("Setting DAS Time", cmdTime);
            sendCommand(cmdTime, m_nTimeout + m_nMdmTimeout);
        }
        /// <summary>
        /// Logger time reply. After the status checks, CheckResponse decides success and its
        /// message becomes the error; success goes on to sensor configuration.
        /// </summary>
        private bool ProcessDasTime(GenericMsg gm)
        {
            bool bReturn = false;

            CommandSTDT resp = gm as CommandSTDT;

            if (null != resp)
            {
                string sResult = "";
                bool ok = true;
                bReturn = true;
                if (resp.m_bNoData || resp.m_bNoReply || CheckForDasFail(resp))
                {
                    ok = false;
                    m_sError = "Failed to get Response";
                    Report(DbgLevel.DBG_ERROR, m_sError);
                }
                else
                {
                    // maximum time offset, if in header
                    string sOffset = s_ns.FindHeaderParam(@"MaxTimeOffset");
                    int nMax;
                    // A MaxTimeOffset header value overrides the reply's allowed clock offset only
                    // when it parses as an integer; otherwise the reply's own limit is used.
                    if(int.TryParse(sOffset, out nMax))
                    {
                        resp.m_nMaxOffset = nMax;
                    }

                    ok = resp.CheckResponse(ref sResult);

                    if (!ok)
                    {
                        m_sError = sResult;
                    }
                }
                if (!ok)
                {
                    FireComplete();
                }
                else
                {
                    resetRetry();
                    s_NextAction = this.setSensorCfg;
                    setSensorCfg();
                }
            }

            return bReturn;
        }
        /// <summary>
        /// Nodes with sensors get SCNF, then WKUL, optional baselines, start logging and store.
        /// Nodes without sensors skip those steps and go to sendSVP for SVP jobs or straight to
        /// store for other jobs.
        /// </summary>
        private void setSensorCfg()
        {
            if (m_bn.hasSensors())
            {
                m_sParams = m_bn.getSensorCfg();

                var cmdSNFG = CommandSCNF.getCommand(m_sAddress, m_sParams, true);
                cmdSNFG.Subscribe(this);
                cmdSNFG.setSpecificHandler(ProcessSNFG);
                ShowProgress("Setting Sensor Configuration", cmdSNFG);
                sendCommand(cmdSNFG, m_nTimeout);
            }
            else
            {
                if (s_ns.getJobType() == "SVP")
                {
                    s_NextAction = sendSVP;
                    sendSVP();
                }
                else
                {
                    s_NextAction = SendStoreCfg;
                    SendStoreCfg();
                }
            }
        }
        /// <summary>
        /// Sensor configuration reply, read through IResponseSNFG. checkResponse compares it with
        /// the parameters that were sent, and its message always replaces m_sError; success
        /// continues with wakeup logging.
        /// </summary>
        protected bool ProcessSNFG(GenericMsg gm)
        {
            bool bReturn = false;

            IResponseSNFG resp = gm as IResponseSNFG;

            if (null != resp)
            {
                bool ok = true;
                bReturn = true;
                resp.getResponse();
                if (gm.m_bNoData || gm.m_bNoReply || CheckForDasFail(gm as MDFTResp))
                {
                    ok = false;
                    m_sError = "Failed to get Response";
                    Report(DbgLevel.DBG_ERROR, m_sError);
                }
                else
                {
                    string sError = "";
                    ok = resp.checkResponse(m_sParams, ref sError);
                    m_sError = sError;
                }
                if (!ok)
                {
                    FireComplete();
                }
                else
                {
                    resetRetry();
                    s_NextAction = this.setSensorWkul;
                    setSensorWkul();
                }
            }

            return bReturn;
        }
        /// <summary>
        /// Sends the node's sensor wakeup-logging parameters; ProcessWKUL compares the reply
        /// against these same parameters.
        /// </summary>
        private void setSensorWkul()
        {
            m_sParams = m_bn.getSensorWkul();

            var cmdWKUL = CommandWKUL.getCommand(m_sAddress, m_sParams, true);
            cmdWKUL.Subscribe(this);
            cmdWKUL.setSpecificHandler(ProcessWKUL);
            ShowProgress("Setting Sensor Wakeup Logging", cmdWKUL);
            sendCommand(cmdWKUL, m_nTimeout);
        }
        /// <summary>
        /// Wakeup-logging reply. A failed check is logged and ends the run. Success goes to
        /// baselines when AreBaselinesRequired is true, and otherwise directly to start logging.
        /// </summary>
        private bool ProcessWKUL(GenericMsg gm)
        {
            bool bReturn = false;

            CommandWKUL resp = gm as CommandWKUL;

            if (null != resp)
            {
                bool ok = true;
                bReturn = true;
                if (resp.m_bNoData || resp.m_bNoReply || CheckForDasFail(resp))
                {
                    ok = false;
                    m_sError = "Failed to get Response";
                    Report(DbgLevel.DBG_ERROR, m_sError);
                }
                else
                {
                    string sError = "";
                    ok = resp.CheckResponse(m_sParams, ref sError);
                    m_sError = sError;
                }
                if (!ok)
                {
                    CommsLib.Report(DbgLevel.DBG_ERROR, m_sAddress, m_sError);
                    FireComplete();
                }
                else
                {
                    // next - baseline at last?
                    if (AreBaselinesRequired())
                    {
                        resetRetry();
                        s_NextAction = this.setCABL;
                        setCABL();
                    }
                    else
                    {
                        resetRetry();
                        s_NextAction = this.setStartLogging;
                        setStartLogging();
                    }
                }
            }

            return bReturn;
        }
        /// <summary>
        /// True only when the environment enables baselines and the node has a non-empty Baseline
        /// parameter. It also leaves that parameter in m_sParams.
        /// </summary>
        private bool AreBaselinesRequired()
        {
            bool bReturn = s_ns.getEnvironment().AreBaselinesEnabled;
            if (bReturn)
            {
                m_sParams = m_bn.FindParam(@"Baseline");   
                bReturn = !string.IsNullOrEmpty(m_sParams);
            }
            return bReturn;
        }
        /// <summary>
        /// Reads the Baseline parameter again, so the command does not depend on what
        /// AreBaselinesRequired left in m_sParams.
        /// </summary>
        private void setCABL()
        {
            m_sParams = m_bn.FindParam(@"Baseline");

            var cmdCABL = CommandCABL.getCommand(m_sAddress, m_sParams, true);
            cmdCABL.Subscribe(this);
            cmdCABL.setSpecificHandler(ProcessCABL);
            ShowProgress("Setting Baselines", cmdCABL);
            sendCommand(cmdCABL, m_nTimeout);
        }
        /// <summary>
        /// Baseline reply, checked against the sent parameters; success moves on to start logging.
        /// </summary>
        private bool ProcessCABL(GenericMsg gm)
        {
            bool bReturn = false;

            CommandCABL resp = gm as CommandCABL;
            bool ok = true;

            if (null != resp)
            {
                bReturn = true;
                if (resp.m_bNoData || resp.m_bNoReply || CheckForDasFail(resp))
                {
                    ok = false;
                    m_sError = "Failed to get Response";
                    Report(DbgLevel.DBG_ERROR, m_sError);
                }
                else
                {
                    string sError = "";
                    ok = resp.CheckResponse(m_sParams, ref sError);
                    m_sError = sError;
                }
                if (!ok)
                {
                    CommsLib.Report(DbgLevel.DBG_ERROR, m_sAddress, m_sError);
                    FireComplete();
                }
                else
                {
                    resetRetry();
                    s_NextAction = this.setStartLogging;
                    setStartLogging();
                }
            }

            return bReturn;
        }
        /// <summary>
        /// Sends SLOG with the node's start date and time and logging parameters. The reply goes to
        /// the inherited ProcessSTAT handler.
        /// </summary>
        private void setStartLogging()
        {
            m_sParams = m_bn.getSlogParams();

            string sTime;
            string sDate = m_bn.getStartTime(out sTime);

            var cmdSLOG = CommandSLOG.getCommand(m_sAddress, sDate, sTime, m_sParams);
            cmdSLOG.setSpecificHandler(ProcessSTAT);
            cmdSLOG.Subscribe(this);
            ShowProgress("Start Logging", cmdSLOG);
            sendCommand(cmdSLOG, m_nTimeout);
        }
        /// <summary>
        /// Wrapper with its own identity, so OnStatComplete can tell a logging-only run from the
        /// configuration chain.
        /// </summary>
        private void setStartLoggingOnly()
        {
 
            setStartLogging();
        }
        /// <summary>
        /// Reacts to the status reply after SLOG and chooses the next step by comparing
        /// s_NextAction with known steps. The comparison works because method-group delegates on
        /// the same instance and method are equal.
        /// </summary>
        protected override void OnStatComplete()
        {
            bool bOk = true;
            // On error, the configuration chain finishes with FireComplete, and any other path
            // notifies the logging-started subscribers.
            Action act = (s_NextAction == setStartLogging) ? new Action(FireComplete) : FireLoggingStarted;
            if (m_bMemoryError)
            {
                bOk = false;
                m_sError = "Memory Card Failure!";
            }
            if ((!bOk) || (!string.IsNullOrEmpty(m_sError)))
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, m_sAddress, m_sError);
                act();
            }
            else
            {
                resetRetry();
                // Configuration chain: logging is running, so the configuration is stored next.
                if (s_NextAction == setStartLogging)
                {
                    s_NextAction = SendStoreCfg;
                    SendStoreCfg();
                }
                else if (s_NextAction == setStartLoggingOnly)
                {
                    this.m_bCompleted = true;
                    ProgressDone(m_sError);
                    FireLoggingStarted();
                }
                else
                {
                    // Any other pending step starts again from the identity request.
                    s_NextAction = getFS;
                    getFS();
                }
            }
        }
        /// <summary>
        /// Sends the store variant of SC with the node's UID to make the configuration persistent.
        /// </summary>
        private void SendStoreCfg()
        {
 
            var cmdStore = CommandSC.getCommand(m_sAddress, m_bn.getUID(), CommandSC.cmdVariants.vSTORE);
            cmdStore.setSpecificHandler(ProcessStore);
            ShowProgress("Storing the configuration", cmdStore);
            cmdStore.Subscribe(this);
            sendCommand(cmdStore, m_nTimeout);
        }
        private bool ProcessStore(GenericMsg gm)
        {
            bool bReturn = false;

            CommandSC resp = gm as CommandSC;

            if (null != resp)
            {
                // Storing counts as complete only when the reply parameters mention both MS and
                // CS. For example, "MS,CS" succeeds and "CS" alone fails. FireComplete runs in
                // both cases.
                m_bCompleted = (resp.m_sParams.Contains(@"MS") && resp.m_sParams.Contains(@"CS"));
                if (!m_bCompleted)
                {
                    m_sError = "Failed to Store configuration.";
                    CommsLib.Report(DbgLevel.DBG_ERROR, m_sAddress, m_sError);
                }
                FireComplete();

                bReturn = true;
            }

            return bReturn;
        }
        // SVP Commands
        private void sendSVP()
        {
            // The inclinometer is requested only when the stored FS reply contains INC and the
            // global SensorCfg switch is on.
            string sFS = m_bn.FSresponse;
            bool bUseInc = sFS.Contains("INC") && SensorCfg.s_bUseInclinometer;
            var cmdSVP = CommandSVPC.getCommand(m_sAddress, SvpcCommands.GoInit, bUseInc);
            cmdSVP.setSpecificHandler(ProcessSVP);
            cmdSVP.Subscribe(this);
            ShowProgress("Request SVP Start Logging", cmdSVP);
            sendCommand(cmdSVP, m_nTimeout);
        }
        /// <summary>
        /// SVP start reply. State values 1 to 127 mean logging is on and notify subscribers. A
        /// state with bit 128 set records a sensor error, and state 0 marks logging off without a
        /// message. Memory figures and the unit's time are copied for display.
        /// </summary>
        private bool ProcessSVP(GenericMsg gm)
        {
            CommandSVPC resp = gm as CommandSVPC;
            bool bReturn = false;

            if (null != resp)
            {
                if (resp.m_bNoData || resp.m_bNoReply || CheckForDasFail(resp))
                {
                    m_sError = "Failed to get Response";
                    bReturn = true;
                    Report(DbgLevel.DBG_ERROR, m_sError);
                }
                else
                {
                    ISvpcResponse sr = (ISvpcResponse)resp;
                    if (null != sr)
                    {
                        bReturn = true;
                        
                        m_bCompleted = true;
                        // Examples: state 5 is logging on, state 130 is a sensor error, and state
                        // 0 is off.
                        if ((sr.btState > 0) && (sr.btState < 128))
                        {
                            // logging commenced
                            m_bLoggingOff = false;
                        }
                        else if ((sr.btState & 128) == 128)
                        {
                            // logging failed
                            m_sError = "SVP Logging failed - Sensor Error";
                            m_bLoggingOff = true;
                        }
                        else
                        {
                            // logging failed
                            m_bLoggingOff = true;
                        }

                        m_sMemSize = sr.nSize.ToString();
                        // Example: 42 percent used is shown as "42%".
                        m_sMemUsed = string.Format(@"{0}%", sr.nPercentUsed);
                        m_sPage = sr.nPageNum.ToString();
                        m_sFlags = sr.sState;

                        DateTime dt;
                        // update time, too
                        if (!string.IsNullOrEmpty(sr.sCurrentTime) && MDFTResp.ConvertStringToDT(sr.sCurrentTime, out dt))
                        {
                            m_dtCurrentTime = dt;
                            // A parsable unit time is normalised to day/month/year with a 24-hour
                            // time; otherwise the raw text is kept.
                            m_sCurrentTime = m_dtCurrentTime.ToString("dd/MM/yy HH:mm:ss");
                        }
                        else
                        {
                            m_sCurrentTime = sr.sCurrentTime;
                        }

                        if (!m_bLoggingOff)
                        {
                            FireLoggingStarted();
                        }
                        m_bCompleted = true;
                    }
                }
            }
            // Completion fires for every recognised reply, including failures, which carry their
            // message in m_sError.
            if (bReturn)
            {
                FireComplete();
            }
            return bReturn;
        }
        /// <summary>
        /// Asks an SVP unit to end its logging attempt; the inclinometer flag is always false here.
        /// </summary>
        private void sendSVPStop()
        {
            var cmdSVP = CommandSVPC.getCommand(m_sAddress, SvpcCommands.EndLoggingAttempt, false);
            cmdSVP.setSpecificHandler(ProcessSVPStop);
            cmdSVP.Subscribe(this);
            ShowProgress("Request SVP Stop Logging", cmdSVP);
            sendCommand(cmdSVP, m_nTimeout);
        }
        /// <summary>
        /// SVP stop reply. An unrecognised command completes with an error. NO_REPLY or NO_DATA in
        /// the data returns false while m_nRetry is non-zero, so FireComplete is not called here. A
        /// valid reply records state, memory figures and time as in ProcessSVP.
        /// </summary>
        private bool ProcessSVPStop(GenericMsg gm)
        {
            CommandSVPC resp = gm as CommandSVPC;
            bool bReturn = false;
            if (null != resp)
            {
                if (CheckForDasFail(resp))
                {
                    // unrecognised command string
                    bReturn = true;
                    m_sError = "Command Failed to be recognised";
                }
                else
                {
                    if (resp.m_sData.Contains(@"NO_REPLY") || resp.m_sData.Contains(@"NO_DATA"))
                    {
                        // no reply from modem, ask again!
                        m_sError = "Failed to get Response";
                        if (m_nRetry == 0)
                        {
                            bReturn = true;
                        }
                    }
                    else
                    {
                        ISvpcResponse sr = (ISvpcResponse)resp;
                        if (null != sr)
                        {
                            bReturn = true;
                            
                            m_bCompleted = true;
                            // Unlike ProcessSVP, state 1 counts as logging off here; only states 2
                            // to 127 mean logging is still on.
                            if ((sr.btState > 1) && (sr.btState < 128))
                            {
                                // logging commenced
                                m_bLoggingOff = false;
                            }
                            else
                            {
                                // logging failed
                                m_bLoggingOff = true;
                            }

                            m_sMemSize = sr.nSize.ToString();
                            m_sMemUsed = string.Format(@"{0}%", sr.nPercentUsed);
                            m_sPage = sr.nPageNum.ToString();
                            m_sFlags = sr.sState;
                            DateTime dt;
                            // update time, too
                            if (!string.IsNullOrEmpty(sr.sCurrentTime) && MDFTResp.ConvertStringToDT(sr.sCurrentTime, out dt))
                            {
                                m_dtCurrentTime = dt;
                                m_sCurrentTime = m_dtCurrentTime.ToString("dd/MM/yy HH:mm:ss");
                            }
                            else
                            {
                                m_sCurrentTime = sr.sCurrentTime;
                            }
                            m_bCompleted = true;
                        }
                    }
                }
            }

            if (bReturn)
            {
                FireComplete();
            }
            return bReturn;
        }
    }
}
