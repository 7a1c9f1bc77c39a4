/*
 * Drives a node through a chain of configuration commands, where each response handler starts the
 * next step. A full Run first queries the unit (getFS). It then sets the address (SC) when needed,
 * followed by CS, MS, an optional time set, custom Mdm commands, stop-logging (STLG), an optional
 * DAS time set, sensor config, wakeup logging, baselines, start-logging (SLOG) and a final store.
 * s_NextAction always holds the step in progress, so a retry or a resumed Run re-enters that step.
 * StartLogging, CheckBattery and CheckBuffer are shorter entry points into the same machinery. A
 * failing step sets m_sError and fires completion.
 */
using CommsLib6G;
using Commands6G;
using CommandsDAS;
using DalneTo;
using System;
using System.Linq;

namespace MessageHandler
{
    public class SetConfig : CommonHandling
    {
        public bool m_bSetTime;

        public int m_nLogPeriod = 180;
        public string m_sLogPeriod = "-1-1-1-1030000";
        /// <summary>
        /// Starts true, so the first Run begins from getFS. Run then clears it, so later Runs
        /// resume at whatever step s_NextAction holds, unless the flag is set again or no step is
        /// pending.
        /// </summary>
        public bool m_bRestart = true;

        private int m_nBufferSize;
        private decimal m_nPercentUsed;
        private String m_sOldAddress = "";
        private String m_sTime = "";

        /// <summary>
        /// Multicast delegate. Every subscriber receives the buffer size in Kb and the percentage
        /// used each time an MS reply carries buffer data.
        /// </summary>
        private Action<int, decimal> m_actBuffer;

        private Action m_actLoggingStarted;

        /// <summary>
        /// With a 512 Kb buffer that is 37.5% used, this gives "37.5% used of 512 Kb".
        /// </summary>
        public string sReportBuffer
        {
            get
            {
                string sData = string.Format("{0}% used of {1} Kb", m_nPercentUsed, m_nBufferSize);
                return sData;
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
            if (m_actBuffer != null)
                m_actBuffer(nSize, nUsed);
        }

        public void SubscribeToLoggingStarted(Action act)
        {
            m_actLoggingStarted += act;
        }
        public void UnsubscribeToLoggingStarted(Action act)
        {
            // Removing a handler from an empty delegate is skipped.
            if (m_actLoggingStarted != null)
                m_actLoggingStarted -= act;
        }
        protected void FireLoggingStarted()
        {
            if (m_actLoggingStarted != null)
                m_actLoggingStarted();
        }

        public SetConfig(string sAddress)
        {
            m_sName = "Set Configuration";
            // The pre-configuration address is kept only so an address-change failure can name
            // both the old and the new address.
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
        /// A null node only reports an error and sends nothing. Otherwise the node, its address,
        /// the direct flag and the timeout are refreshed before the sequence starts or resumes.
        /// </summary>
        public void Run(BaseNode bn, bool bSetTime)
        {
            // as sConfig is the last command raised call to complete requests.
            if (bn != null)
            {
                Run();
                m_bn = bn;
                m_sAddress = m_bn.getAddress();
                s_Command.setDirect((s_ns.getConnectedDevice() == enumConnectionType.emcHardwired));
                m_nTimeout = s_ns.getTimeout();

                m_bSetTime = bSetTime;
                resetRetry();
                // If the sequence is not flagged for restart and a step is pending, that step is
                // re-sent instead of starting again from the unit query.
                if (m_bRestart || s_NextAction == null)
                {
                    m_bRestart = false;
                    StartTheSetting();
                }
                else
                    s_NextAction();
            }
            else
            {
                Report(DbgLevel.DBG_ERROR, "No transponder selected");
            }
        }

        /// <summary>
        /// Skips all configuration and sends only the SLOG command. The distinct
        /// setStartLoggingOnly delegate lets OnStatComplete recognise this path and fire
        /// FireLoggingStarted.
        /// </summary>
        public void StartLogging(BaseNode bn)
        {
            Run();
            // as sConfig is the last command raised call to complete requests.
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect((s_ns.getConnectedDevice() == enumConnectionType.emcHardwired));
            m_nTimeout = s_ns.getTimeout();
            s_NextAction = setStartLoggingOnly;
            setStartLoggingOnly();
        }

        private void StartTheSetting()
        {
            s_NextAction = getFS;
            getFS();
        }

        protected override void OnFsComplete()
        {
            // This is here to cover uQuest3 units in DryWell mode.
            // If the unit is packed we should not set time or start modem.
            if (m_bn.isLoggingRequired() && !oFS.FL.HasFlag(EFunctionFlags.DAS_Autonomous))
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, "Identify Device", "Unit not enabled for Autonomous Logging.");
                FireComplete();
            }
            else
            {
                // The UID returned by the unit query is stored on the node, so the later SC and
                // store commands can address it.
                m_bn.setUID(m_sUid);
                resetRetry();
                // can only do SC now the unit is responding - no SC in packed
                if (m_sAddress != m_bn.getAddress()
                   || s_Command.isDirect())
                {
                    setAddress();
                }
                else
                {
                    // Don't do SC as not required now + risky
                    setCS();
                }
            }
        }

        protected override void OnVsComplete()
        {
            base.OnVsComplete();
            ProgressDone(null);
        }

        #region Set_MS_CS
        void setAddress()
        {
            // Each step registers itself as the pending action, so a timeout retry re-sends the
            // same command.
            s_NextAction = setAddress;//Repeat is desired

            JobCfg job = s_ns.getJob();

            // New policy is do not do a write+read.
            // Leave MS and CS to be set via later settings and use SC only for address+params
            string sParams = string.Format("WKT{0},HPR{1}", job.m_nWKT, job.m_nHPR);
            // The command goes to the current address and carries the UID and the node's target
            // address, so the unit is moved onto that address.
            CommandSC cmd = CommandSC.getCommand(m_sAddress, m_bn.getUID(), m_bn.getAddress(), sParams);
            cmd.Subscribe(this);
            cmd.setSpecificHandler(ProcessSC);

            ShowProgress("Setting the Address", cmd);
            sendCommand(cmd, m_nTimeout);
        }

        bool ProcessSC(GenericMsg gm)
        {
            bool bResult = false;
            // We have a response to our command....
            if (gm is CommandSC)
            {
                CommandSC CmdResp = gm as CommandSC;
                bResult = true;
                // The change counts as done only when the address in the reply equals the node's
                // configured address.
                bool bSuccess = m_bn.getAddress() == CmdResp.m_sAddress;
                if (bSuccess)
                {
                    resetRetry();
                    setCS();
                }
                else
                {
                    m_sError = string.Format("Failed to set address from {0} to {1}", m_sOldAddress, m_bn.getAddress());
                    CommsLib.Report(DbgLevel.DBG_ERROR, s_Command.getConfig().getSummary(), m_sError);
                    FireComplete();
                }
            }
            return bResult;
        }

         void setCS()
        {
            s_NextAction = setCS;//Repeat is desired

            // CS parameters come from the stored settings for this node under the "CS" key.
            m_sParams = s_ns.getParam(m_bn,"CS");
            CommandCS cmd = CommandCS.getCommand(m_sAddress, m_sParams, true);
            cmd.setSpecificHandler(ProcessCS);
            ShowProgress("Sending Configuration Settings", cmd);
            cmd.Subscribe(this);

            sendCommand(cmd, m_nTimeout);
        }

        bool ProcessCS(GenericMsg gm)
        {
            bool bResult = false;
            // We have a response to our command....
            if (gm is CommandCS)
            {
                bResult = true;
                resetRetry();

                // The content of the CS reply is not inspected here. Any CommandCS reply advances
                // to MS.
                setMS();
            }
            return bResult;
        }

        void setTime()
        {
            s_NextAction = setTime;//Repeat is desired

            // Gives UTC hour.minute.second, a semicolon, then day/month/two-digit year. The
            // invariant culture keeps the separators and digits independent of the local settings.
            string sTime = DateTime.UtcNow.ToString("HH.mm.ss;dd/MM/yy", System.Globalization.CultureInfo.InvariantCulture);
            CommandTIME cmd = CommandTIME.getCommand(m_bn.getAddress(), sTime, true);
            cmd.Subscribe(this);
            cmd.setSpecificHandler(ProcessTime);
            ShowProgress("Setting the Time", cmd);
            sendCommand(cmd, m_nTimeout);
        }

        bool ProcessTime(GenericMsg gm)
        {
            bool bResult = false;
            // We have a response to our command....
            if(gm is CommandTIME)
            {
                bResult = true;
                CommandTIME CmdResp = gm as CommandTIME;

                // An empty time in the reply is read as the unit lacking a real-time clock, and
                // the sequence ends with an error.
                if (CmdResp.m_sTime != "")
                {
                    m_sTime = CmdResp.m_sTime;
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
            return bResult;
        }

        void setMS()
        {
            s_NextAction = setMS;//Repeat is desired

            m_sParams = s_ns.getParam(m_bn,"MS");
            CommandMS cmd = CommandMS.getCommand(m_bn.getAddress(), m_sParams, true);
            cmd.Subscribe(this);
            ShowProgress("Apply Modem Settings", cmd);
            cmd.setSpecificHandler(ProcessMS);
            sendCommand(cmd, m_nTimeout);
            // The custom-command index is reset whenever MS is sent, so the custom series always
            // starts at Mdm0 after this step.
            m_CustomIndex = 0;
        }

        bool ProcessMS(GenericMsg gm)
        {
            bool bResult = false;
            // We have a response to our command....
            if(gm is CommandMS)
            {
                bResult = true;
                CommandMS cmd = gm as CommandMS;
                // Pulls the TS value from the comma-separated reply parameters. A numeric scheme
                // is also stored on the node's test record, and buffer status is reported only
                // when TS is present.
                string sScheme = getParam(cmd.m_sParams, ',', "TS");
                if (!string.IsNullOrEmpty(sScheme))
                {
                    string sData = string.Format("Telemetry Scheme {0}", sScheme);
                    CommsLib.Report(DbgLevel.DBG_RESPONSE, m_sAddress, sData);
                    int nTS;
                    if (int.TryParse(sScheme, out nTS))
                        m_bn.m_Test.m_nTS = nTS;
                    ReportBuffer(cmd);
                }

                // The buffer-check path registers sendMsBufferCheck as its pending action. Its MS
                // reply therefore ends the operation with ProgressDone instead of continuing the
                // configuration chain.
                if (s_NextAction != sendMsBufferCheck)//disable for Buffer check!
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
            return bResult;
        }

        private void ReportBuffer(CommandMS cmd)
        {
            // A B value of "512/37.5" splits into a size of 512 and a usage of 37.5. If either
            // part fails to parse, the previous values are kept, and subscribers still receive
            // them.
            string sBuffer = getParam(cmd.m_sParams, ',', "B");
            if (!string.IsNullOrEmpty(sBuffer))
            {
                string[] sData = sBuffer.Split('/');
                int nBufferSize;
                decimal nPercentBufferUsed = new decimal();

                if (sData.Length > 1 && int.TryParse(sData[0], out nBufferSize) && decimal.TryParse(sData[1], out nPercentBufferUsed))
                {
                    m_nBufferSize = nBufferSize;
                    m_nPercentUsed = nPercentBufferUsed;
                }

                string sDetail = string.Format("Buffer Status {0}", sReportBuffer);
                FireBuffer(m_nBufferSize, m_nPercentUsed);
            }
        }
      
        #endregion

        /// <summary>
        /// OnVsComplete ends this path with ProgressDone after the base VS handling.
        /// </summary>
        public void CheckBattery(BaseNode bn)
        {
            // used to get battery voltage
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect((s_ns.getConnectedDevice() == enumConnectionType.emcHardwired));
            resetRetry();
            s_NextAction = getVS;
            getVS();
        }

        /// <summary>
        /// The same MS exchange serves both uses. With bReset the command carries "RS1", otherwise
        /// it is a plain MS query. ProcessMS closes it with ProgressDone.
        /// </summary>
        public void CheckBuffer(BaseNode bn, bool bReset)
        {
            // used for both get buffer usage as well as Resetting the Modem.
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect((s_ns.getConnectedDevice() == enumConnectionType.emcHardwired));
            resetRetry();
            m_bReset = bReset;
            s_NextAction = sendMsBufferCheck;
            sendMsBufferCheck();
        }

        bool m_bReset;

        void sendMsBufferCheck()
        {
            CommandMS cmd = m_bReset ? CommandMS.getCommand(m_sAddress, "RS1", true) : CommandMS.getCommand(m_sAddress);
            cmd.setSpecificHandler(ProcessMS);
            ShowProgress(string.Format("{0} modem buffer", m_bReset ? "Reset" : "Check"), cmd);
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }


        #region custom & DAS stuff
        /// <summary>
        /// For example, "ID=%UID%" with a UID of ABC becomes "ID=ABC". Strings without the token
        /// are returned unchanged.
        /// </summary>
        string PreProcessParams(string sParams)
        {
            string sResult = sParams;
            if (sParams.Contains("%UID%"))
                sResult = sParams.Replace("%UID%", m_sUid);
            return sResult;
        }

        int m_CustomIndex = 0;

        /// <summary>
        /// Custom commands are read from the settings as Mdm0, Mdm1 and so on, with parameters
        /// under MdmNP. The series stops at the first missing or empty MdmN. If Mdm0 and Mdm1 exist
        /// but Mdm2 does not, two commands are sent and then the chain moves on to STLG.
        /// </summary>
        void sendCustomMdm()
        {
            string sCmd = string.Format("Mdm{0}", m_CustomIndex);
            string sCmds = s_ns.getParam(m_bn, sCmd);
            if (!string.IsNullOrEmpty(sCmds))
            {
                string sParams = s_ns.getParam(m_bn, sCmd + "P");
                sParams = PreProcessParams(sParams);
                CommandsAny cmd = CommandsAny.getCommand(sCmds, m_sAddress, sParams);
                cmd.setSpecificHandler(ProcessCustomMdm);
                cmd.Subscribe(this);
                ShowProgress(string.Format("Sending Custom Modem Command {0}", m_CustomIndex), cmd);
                sendCommand(cmd, m_nTimeout);
            }
            else
            {
                // Once the custom series is exhausted, CommandsAny is told the series is finished
                // before stop-logging is sent.
                CommandsAny.CommandCompleted();
                resetRetry();
                s_NextAction = sendSTLG;
                sendSTLG();
            }
        }

        bool ProcessCustomMdm(GenericMsg gm)
        {
            bool bResult = false;
            // We have a response to our command....
            if (gm is CommandsAny)
            {
                bResult = true;
                CommandsAny cmd = gm as CommandsAny;
                // An optional expected reply is stored under MdmNPexp. When that key is absent any
                // reply is accepted, and when it is present a mismatch ends the sequence with the
                // comparison error.
                string sCmd = string.Format("Mdm{0}Pexp", m_CustomIndex);
                string sExp = s_ns.getParam(m_bn, sCmd);
                string sErr = "";
                if (string.IsNullOrEmpty(sExp) || s_ns.CompareParameters(sExp, cmd.m_sParams, ref sErr))
                {
                    string sData = string.Format("{0} command received", cmd.m_sCmd);
                    CommsLib.Report(DbgLevel.DBG_DEBUG, m_sAddress, sData);
                    m_CustomIndex++;
                    cmd.setComplete(false);
                    s_NextAction = sendCustomMdm;
                    sendCustomMdm();
                }
                else
                {
                    m_sError = sErr;
                    CommsLib.Report(DbgLevel.DBG_ERROR, m_sAddress, sErr);
                    FireComplete();
                }

            }
            return bResult;
        }


        #endregion

        #region send stlg/stat & configure das stuff
        void sendSTLG()
        {
            s_NextAction = sendSTLG;

            CommandSTLG cmd = CommandSTLG.getCommand(m_sAddress);
            cmd.setSpecificHandler(ProcessSTLG);
            cmd.Subscribe(this);

            ShowProgress("Stopping Logging", cmd);

            sendCommand(cmd, m_nTimeout);
       }

        bool ProcessSTLG(GenericMsg gm)
        {
            var cmd = gm as CommandSTLG;
            bool bDone = false;
            if (cmd != null)
            {
                bool bSuccess = true;

                // We have a response to our command....
                if (cmd.m_sData.Contains("NO_REPLY") || cmd.m_sData.Contains("NO_DATA"))
                {
                    bSuccess = false;
                    m_sError = "Failed to get Response";

                    // Only get here if we have retried and NO reply.
                    if (m_nRetry == 0)
                        bDone = true;
                }
                else
                {
                    bDone = true;
                    m_bCompleted = true;
                    // The stop-logging reply carries the unit's memory and state details. These
                    // are copied into the shared fields for callers to read.
                    m_sMemSize = cmd.m_sMemSize;
                    m_sMemUsed = cmd.m_sMemUsed;
                    m_sPage = cmd.m_sPage;
                    m_sFlags = cmd.m_sFlags;
                    m_sWkul = cmd.m_sWkul;
                }

                if ( bDone )
                {
                    if (!bSuccess)
                        FireComplete();
                    else
                    {
                        resetRetry();

                        // With m_bSetTime the DAS clock is set first. Otherwise the chain goes
                        // straight to the sensor configuration.
                        if (m_bSetTime)
                        {
                            s_NextAction = setDasTime;
                            setDasTime();
                        }
                        else
                        {
                            s_NextAction = setSensorCfg;
                            setSensorCfg();
                        }
                    }
                }
            }
            return bDone;
        }

        void setDasTime()
        {
            // Sets the Date/Time on the DAS before doing any Logging Configuration.
            CommandSTDT.setDCMD(s_Command.isDirect());

            CommandSTDT cmd = CommandSTDT.getCommand(m_bn.getAddress(), true);
            cmd.Subscribe(this);
            ShowProgress("Set Time on DAS", cmd);
            cmd.setSpecificHandler(ProcessDasTime);

            ShowProgress("Setting DAS Time", cmd);

            // This step waits for the sum of the normal timeout and m_nMdmTimeout.
            sendCommand(cmd, m_nTimeout + m_nMdmTimeout);

        }

        bool ProcessDasTime(GenericMsg gm)
        {
            bool bDone = false;
            // We have a response to our DAS command....
            if (gm is CommandSTDT)
            {
                var cmd = gm as CommandSTDT;
                string sData = "" ;
                bool bSuccess = true;

                // We have a response to our command....
                if (cmd.m_sData.Contains("NO_REPLY") || cmd.m_sData.Contains("NO_DATA"))
                {
                    m_sError = "Failed to get Response";
                    bSuccess = false;
                    // Only get here if we have retried and NO reply.
                    if (m_nRetry == 0)
                        bDone = true;
                }
                else
                {
                    bDone = true;
                    // A numeric MaxTimeOffset header value overrides the command's allowed clock
                    // offset before the reply is checked. A missing or non-numeric value leaves
                    // the command's own setting in place.
                    var sMaxOffset=s_ns.FindHeaderParam("MaxTimeOffset");
                    int nMaxOffset;
                    if (int.TryParse(sMaxOffset,out nMaxOffset))
                    {
                        cmd.m_nMaxOffset = nMaxOffset;
                    }
                    bSuccess = cmd.CheckResponse(ref sData);
                    // m_sError takes whatever text CheckResponse produced, even on success, and
                    // OnStatComplete later treats any non-empty m_sError as a failure.
                    m_sError = sData;
                }

                if (bDone)
                {
                    if (!bSuccess)
                        FireComplete();
                    else
                    {
                        resetRetry();
                        // Now we start setting the DAS Config.
                        s_NextAction = setSensorCfg;
                        setSensorCfg();
                    }
                }
            }
            return bDone;


        }

        void setSensorCfg()
        {
            // Nodes without sensors skip the SCNF, WKUL, CABL and SLOG steps and go directly to
            // storing the configuration.
            if (m_bn.hasSensors())
            {
                m_sParams = m_bn.getSensorCfg();
                CommandSCNF cmd = CommandSCNF.getCommand(m_sAddress, m_sParams, true);
                cmd.Subscribe(this);
                cmd.setSpecificHandler(ProcessSCNF);
                ShowProgress("Setting Sensor Configuration", cmd);

                sendCommand(cmd, m_nTimeout);
            }
            else
            {
                s_NextAction = SendStoreCfg;
                SendStoreCfg();
            }
        }

        bool ProcessSCNF(GenericMsg gm)
        {
            bool bDone = false;
            // We have a response to our DAS command....
            if (gm is CommandSCNF)
            {
                var cmd = gm as CommandSCNF;

                bool bSuccess = true;
                // We have a response to our command....
                if (cmd.m_sData.Contains("NO_REPLY") || cmd.m_sData.Contains("NO_DATA"))
                {
                    m_sError = "Failed to get Response";
                    bSuccess = false;
                    // Only get here if we have retried and NO reply.
                    if (m_nRetry == 0)
                        bDone = true;
                }
                else
                {
                    bDone = true;
                    string sError = "";
                    // The reply is checked against the exact parameters that were sent, which
                    // remain in m_sParams until the next step overwrites them.
                    bSuccess = cmd.CheckResponse(m_sParams, ref sError);
                    m_sError = sError;
                }

                if (bDone)
                {
                    if (!bSuccess)
                        FireComplete();
                    else
                    {
                        resetRetry();
                        s_NextAction = setSensorWkul;
                        setSensorWkul();
                    }
                }
            }
            return bDone;
        }

        void setSensorWkul()
        {
            m_sParams = m_bn.getSensorWkul();
            CommandWKUL cmd = CommandWKUL.getCommand(m_sAddress, m_sParams, true);
            cmd.Subscribe(this);
            cmd.setSpecificHandler(ProcessWKUL);
            ShowProgress("Setting Sensor Wakeup Logging", cmd);

            sendCommand(cmd, m_nTimeout);
        }

        bool ProcessWKUL(GenericMsg gm)
        {
            bool bDone = false;
            // We have a response to our DAS command....
            if (gm is CommandWKUL)
            {
                var cmd = gm as CommandWKUL;

                bool bSuccess = true;
                // We have a response to our command....
                if (cmd.m_sData.Contains("NO_REPLY") || cmd.m_sData.Contains("NO_DATA"))
                {
                    m_sError = "Failed to get Response";
                    bSuccess = false;
                    // Only get here if we have retried and NO reply.
                    if (m_nRetry == 0)
                        bDone = true;
                }
                else
                {
                    bDone = true;
                    string sError = "";
                    bSuccess = cmd.CheckResponse(m_sParams, ref sError);
                    m_sError = sError;
                }

                if (bDone)
                {
                    if (!bSuccess)
                    {
                        CommsLib.Report(DbgLevel.DBG_ERROR, m_sAddress, m_sError);
                        FireComplete();
                    }
                    else
                    {
                        resetRetry();
                        s_NextAction = setCABL;
                        setCABL();
                    }
                }
            }
            return bDone;
        }
               

        void setCABL()
        {
            // Baselines come from the node's "Baseline" parameter.
            m_sParams = m_bn.FindParam("Baseline");
            CommandCABL cmd = CommandCABL.getCommand(m_sAddress, m_sParams, true);
            cmd.Subscribe(this);
            cmd.setSpecificHandler(ProcessCABL);
            ShowProgress("Setting Baselines", cmd);

            sendCommand(cmd, m_nTimeout);
        }

        bool ProcessCABL(GenericMsg gm)
        {
            bool bDone = false;
            // We have a response to our DAS command....
            var cmd = gm as CommandCABL;

            bool bSuccess = true;
            // We have a response to our command....
            if (cmd.m_sData.Contains("NO_REPLY") || cmd.m_sData.Contains("NO_DATA"))
            {
                m_sError = "Failed to get Response";
                bSuccess = false;
                // Only get here if we have retried and NO reply.
                if (m_nRetry == 0)
                    bDone = true;
            }
            else
            {
                bDone = true;
                string sError = "";
                bSuccess = cmd.CheckResponse(m_sParams, ref sError);
                m_sError = sError;
            }

            if (bDone)
            {
                if (!bSuccess)
                {
                    CommsLib.Report(DbgLevel.DBG_ERROR, m_sAddress, m_sError);
                    FireComplete();
                }
                else
                {
                    resetRetry();
                    s_NextAction = setStartLogging;
                    setStartLogging();
                }
            }
            return bDone;
        }

        #endregion

        #region Start logging & store configuration

        void setStartLogging()
        {
            // The SLOG parameters, start time and start date all come from the node. The start
            // date is returned through the out parameter.
            m_sParams = m_bn.getSlogParams();
            string sStartDate;
            string sStartTime = m_bn.getStartTime(out sStartDate);
            //Send Start Time with start date
            // This may not work with 'near real time' start mode as default
            // changes to Immediate.  In theory no problem cos DAS would be
            // idle and user would have to press Log button.

            CommandSLOG cmd = CommandSLOG.getCommand(m_sAddress, sStartTime, sStartDate, m_sParams);
            // The SLOG reply is handled by the shared ProcessSTAT handler rather than one defined
            // here.
            cmd.setSpecificHandler(ProcessSTAT);
            cmd.Subscribe(this);
            ShowProgress("Start Logging", cmd);

            sendCommand(cmd, m_nTimeout);
        }

        /// <summary>
        /// A separate wrapper gives s_NextAction a delegate that differs from setStartLogging.
        /// OnStatComplete compares against it to tell a StartLogging-only request from a full
        /// configuration run.
        /// </summary>
        private void setStartLoggingOnly()
        {
            setStartLogging();
        }

        protected override void OnStatComplete()
        {
            bool bSuccess = true;
            // A failure on the full run fires FireComplete. A failure on any other path fires
            // FireLoggingStarted instead.
            Action actFinish = (s_NextAction == setStartLogging) ? new Action(FireComplete) : new Action(FireLoggingStarted);
            if (m_bMemoryError)
            {
                bSuccess = false;
                m_sError = "Memory Card Failure!";
            }

            // A non-empty m_sError left by an earlier step also ends the sequence here, not just a
            // memory-card error.
            if (!bSuccess || !string.IsNullOrEmpty(m_sError))
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, m_sAddress, m_sError);
                actFinish();
            }
            else
            {
                resetRetry();
                if (s_NextAction == setStartLogging)
                {
                    s_NextAction = SendStoreCfg;
                    SendStoreCfg();
                }
                else if (s_NextAction == setStartLoggingOnly)
                {
                    m_bCompleted = true;
                    ProgressDone(m_sError);
                    FireLoggingStarted();
                }
                else
                {
                    s_NextAction = getFS;
                    getFS();
                }
            }
        }

        void SendStoreCfg()
        {
            // The store variant of SC asks the unit to keep the settings just applied.
            CommandSC cmd = CommandSC.getCommand(m_sAddress, m_bn.getUID(), CommandSC.cmdVariants.Store);
            cmd.setSpecificHandler(ProcessStore);
            ShowProgress("Storing the configuration", cmd);
            cmd.Subscribe(this);
            sendCommand(cmd, m_nTimeout);
        }

        bool ProcessStore(GenericMsg gm)
        {
            bool bResult = false;
            // We have a response to our STORE command....
            if (gm is CommandSC)
            {
                CommandSC cmd = gm as CommandSC;

                // The store is treated as successful only if the reply mentions both MS and CS.
                // Completion fires either way, and m_bCompleted tells the two outcomes apart.
                m_bCompleted = cmd.m_sParams.Contains("MS") && cmd.m_sParams.Contains("CS");

                if (!m_bCompleted)
                {
                    m_sError = "Failed to Store configuration.";
                    CommsLib.Report(DbgLevel.DBG_ERROR, m_sAddress, m_sError);
                }

                FireComplete();
                bResult = true;
            }
            return bResult;
        }
        #endregion  
    }
}
