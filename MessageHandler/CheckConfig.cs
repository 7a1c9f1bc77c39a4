/*
 * Checks a device's configuration, time, sensors, logging, baselines and ranging by sending
 * commands and checking each reply against the settings stored on a BaseNode. A full check works
 * through a checklist: Run starts the first outstanding command, and each reply handler marks its
 * command done and calls sendNextCmd, which starts the next one until none are left and completion
 * fires. The quick checks (time, sensors, logging, baselines, range, time sync) each send a single
 * command, or a short fixed chain, without the checklist. Every entry point first calls
 * PrepareSettings, which sets the address, timeout and direct-connection mode that the send
 * methods read. Results go to subscribers through FireInfo name/value pairs and the battery,
 * set-time, sensor, baseline and range callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using HubDataHelper;
using CommsLib6G;
using DalneTo;
using Commands6G;
using CommandsDAS;

namespace MessageHandler
{
    /// <summary>
    /// Holds the state of one check run and the reply handlers for each configuration command. Each
    /// handler checks that the message is its own command type and reports whether it handled it.
    /// </summary>
    public class CheckConfig : CommonHandling
    {
        /// <summary>
        /// Set false by PrepareSettings and true only when sendNextCmd finds no outstanding
        /// checklist command.
        /// </summary>
        public bool m_bConfigComplete;
        /// <summary>
        /// Cleared only by Run, so the quick checks keep any failure left over from an earlier run.
        /// Any mismatch sets it, and the full check still carries on to the next command unless the
        /// handler stops the chain.
        /// </summary>
        protected bool m_bFailed;
        /// <summary>
        /// Holds the flag last passed to sendNextCmd.
        /// </summary>
        public bool m_bIgnore;
        /// <summary>
        /// Set from the ePT function flag when the FS reply completes.
        /// </summary>
        private bool m_bIsTransponder;
        /// <summary>
        /// Reset to Unknown by ResetConfig and getVS, then raised by SetBattery from each battery
        /// block's remaining capacity.
        /// </summary>
        public eBattery m_BatteryStatus;
        /// <summary>
        /// Highest remaining-capacity percentage seen since it was last reset to zero by
        /// SetBattery(0, ...).
        /// </summary>
        public decimal m_dBatteryLevel;

        // Callback
        private Action<string, string> m_actInfo;
        /// <summary>
        /// The info, battery and set-time callbacks add to a multicast delegate, while the sensor,
        /// baseline and range callbacks below replace any earlier one.
        /// </summary>
        private Action m_actBattery;
        private Action m_actSetTime;
        private Action m_actSensorComplete;
        private Action m_actBaselineComplete;
        private Action m_actRangeComplete;

        /// <summary>
        /// Exposes m_bFailed to callers once the completion callback has fired.
        /// </summary>
        public bool hasFailed { get { return m_bFailed; } }

        public void SubscribeToInfo(Action<string, string> act)
        {
            m_actInfo += act;
        }

        public void UnsubscribeToInfo(Action<string, string> act)
        {
            m_actInfo -= act;
        }

        /// <summary>
        /// Sends one labelled result, for example ("Voltage", "3.6 Volts"), to every subscriber.
        /// Nothing happens when there are no subscribers.
        /// </summary>
        protected void FireInfo(string sName, string sValue)
        {
            if (m_actInfo != null)
            {
                m_actInfo(sName, sValue);
            }
        }

        /// <summary>
        /// Adds act to the delegate fired each time SetBattery runs, including the reset to 0 at
        /// the start of getVS.
        /// </summary>
        public void setBatteryComplete(Action act)
        {
            m_actBattery += act;
        }

        private void FireBattery()
        {
            if (m_actBattery != null)
            {
                m_actBattery();
            }
        }

        /// <summary>
        /// Adds act to the delegate fired when the DAS time step finishes, whether it passed or
        /// failed.
        /// </summary>
        public void setSetTimeComplete(Action act)
        {
            m_actSetTime += act;
        }

        private void FireSetTime()
        {
            if (m_actSetTime != null)
            {
                m_actSetTime();
            }
        }

        // Member variables
        public string m_sSensorList = "";
        /// <summary>
        /// Raw SI reply parameters from the last baseline check.
        /// </summary>
        public string m_sRangesList = "";
        /// <summary>
        /// Address used for ranging; set only by CheckRange.
        /// </summary>
        public string m_sTarget = "";

        /// <summary>
        /// Builds the checklist straight away, so Run has outstanding commands the first time it is
        /// called.
        /// </summary>
        public CheckConfig() : base()
        {
            ResetConfig();
        }

        protected override void Abort()
        {
        }

        /// <summary>
        /// Clears the checklist and registers FS, CS, VS and MS, each with the method that sends
        /// it, so all four are outstanding again. Only the battery status is reset here;
        /// m_dBatteryLevel keeps its value.
        /// </summary>
        public void ResetConfig()
        {
            CfgCheckList.Clear();
            CfgCheckList.Initialise(CfgCmds.CmdFS, getFS);
            CfgCheckList.Initialise(CfgCmds.CmdCS, getCS);
            CfgCheckList.Initialise(CfgCmds.CmdVS, getVS);
            CfgCheckList.Initialise(CfgCmds.CmdMS, getMS);

            m_BatteryStatus = eBattery.Unknown;
        }

        /// <summary>
        /// Runs full configuration checker onthe NSH Path
        /// </summary>
        /// <param name="bn"></param>
        public void Run(BaseNode bn)
        {
            // Starts or resumes the full check. If no command is outstanding because an earlier
            // run finished the list, the list is rebuilt and the settings prepared again before
            // the first command is taken, so a repeat Run checks everything again.
            m_sName = "Check Configuration";
            m_bFailed = false;
            PrepareSettings(bn);

            Action nextCmd = CfgCheckList.getNextCmd();   // gets next outstanding cmd
            resetRetry();
            if (nextCmd == null)
            {
                ResetConfig();
                PrepareSettings(bn);
                nextCmd = CfgCheckList.getNextCmd();   // gets next outstanding cmd
            }
            // s_NextAction records the step being attempted, so the retry handling after
            // resetRetry can call the same step again.
            s_NextAction = nextCmd;
            nextCmd(); // get First command.
        }

        /// <summary>
        /// Quick time check
        /// </summary>
        /// <param name="bn"></param>
        public void CheckTime(BaseNode bn)
        {
            // Chains getTime into getSTAT, so a time check also ends with the logging status
            // check.
            m_sName = "Check Configuration";
            PrepareSettings(bn);
            resetRetry();
            s_NextAction = getTime;
            getTime();
        }

        /// <summary>
        /// Sync the CPU time
        /// </summary>
        /// <param name="bn"></param>
        public void SyncTime(BaseNode bn)
        {
            // Sets the device clock to the PC's UTC time and then sets the DAS time. The outcome
            // is reported through the set-time callback, or through completion if the device has
            // no RTC support.
            m_sName = "Synchronise Time";
            PrepareSettings(bn);
            resetRetry();
            s_NextAction = setTime;
            setTime();
        }

        /// <summary>
        /// Quick sensor check
        /// </summary>
        /// <param name="bn"></param>
        public void CheckSensors(BaseNode bn)
        {
            // Reads sensors once. The result is delivered through the sensor-complete callback,
            // not the checklist.
            m_sName = "Check Configuration";
            PrepareSettings(bn);
            resetRetry();
            s_NextAction = getSens;
            getSens();
        }

        /// <summary>
        /// Quick log status check
        /// </summary>
        /// <param name="bn"></param>
        public void CheckLogging(BaseNode bn)
        {
            // Runs only the logging status command; OnStatComplete handles the result.
            m_sName = "Check Logging";
            PrepareSettings(bn);
            resetRetry();
            s_NextAction = getSTAT;
            getSTAT();
        }

        /// <summary>
        /// Quick Baseline Check
        /// </summary>
        /// <param name="bn"></param>
        public void CheckBaselines(BaseNode bn)
        {
            // Sends SI using the node's stored Baseline parameter. The result is delivered through
            // the baseline-complete callback.
            m_sName = "Check Configuration";
            PrepareSettings(bn);
            resetRetry();
            s_NextAction = getBaselines;
            getBaselines();
        }

        /// <summary>
        /// Quick ranging check
        /// </summary>
        /// <param name="bn"></param>
        /// <param name="sTarget"></param>
        public void CheckRange(BaseNode bn, string sTarget)
        {
            // m_sTarget must be set before getRange runs, because both MR and MI read it.
            m_sName = "Check Configuration";
            PrepareSettings(bn);
            m_sTarget = sTarget;
            resetRetry();
            s_NextAction = getRange;
            getRange();
        }
        #region Common
        /// <summary>
        /// Every entry point must call this before sending. It calls the base Run and then captures
        /// the node, its address and the session timeout. It picks direct mode when the connection
        /// is a cable, and clears m_bConfigComplete and m_sError from any earlier check.
        /// </summary>
        private void PrepareSettings(BaseNode bn)
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            m_nTimeout = s_ns.getTimeout();
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.eCable);
            m_bConfigComplete = false;
            m_sError = "";
        }

        /// <summary>
        /// Advances the full check. Each reply handler calls this after SetCheck, so getNextCmd
        /// returns the following command. When nothing is outstanding, the node's check-complete
        /// time is stamped and completion fires exactly once for this path.
        /// </summary>
        private void sendNextCmd(bool bIgnore = false)
        {
            m_bIgnore = bIgnore;
            Action nextCmd = CfgCheckList.getNextCmd();   // gets next outstanding cmd
            if (nextCmd != null)
            {
                resetRetry();
                s_NextAction = nextCmd;
                nextCmd();
            }
            else
            {
                m_bConfigComplete = true;
                m_bCompleted = true;
                m_bn.m_Test.setTime(NodeTest.eTime.eCheckComplete);
                FireComplete();
            }
        }
        #endregion

        #region FS
        /// <summary>
        /// Runs after the FS reply. It checks that the device is a transponder, that it matches the
        /// node's stored UID, and that its transducer type suits the environment. Only a UID
        /// mismatch ends the check early. A device that is not a transponder is marked failed but
        /// still goes on to the next command.
        /// </summary>
        protected override void OnFsComplete()
        {
            m_bIsTransponder = m_FS.FL.HasFlag(EFunctionFlags.ePT);
            bool bSameTransponder = m_bn.CheckUID(m_sUid);
            bool bContinue = true;
            FireInfo("Range", m_sRange);
            if (!m_bIsTransponder)
            {
                m_sError = "Device is not a Transponder";
                m_bFailed = true;
                CommsLib.Report(DbgLevel.DBG_USER, "Check Configuration", m_sError);
            }
            // A node with no stored UID takes the device's UID here, so later checks compare
            // against it. A node with a different stored UID fails, fires completion and stops the
            // chain without marking FS done.
            if (bContinue && !bSameTransponder)
            {
                if (!string.IsNullOrEmpty(m_bn.getUID()))
                {
                    m_sError = "This is a different transponder from its UID";
                    m_bFailed = true;
                    FireComplete();
                    bContinue = false;
                }
                else
                {
                    CommsLib.Report(DbgLevel.DBG_USER, "Check Configuration", "Storing this UID");
                    m_bn.setUID(m_sUid);
                }
            }
            if (bContinue)
            {
                string sTdcr = m_FS.TdcrType;
                bool bIsOmni = sTdcr.Contains("OMNI");
                FireInfo("Type", m_FS.TdcrType);
                // The transducer type string is matched by substring: one containing OMNI must be
                // allowed by the environment's OMNI flag, and one containing DIR by its DIR flag.
                // A mismatch is recorded only in m_sError.
                if ((sTdcr.Contains("OMNI") && !s_ns.getEnvironment().m_eTransponderType.HasFlag(EnvironmentCfg.eTransponderType.OMNI)) ||
                    (sTdcr.Contains("DIR") && !s_ns.getEnvironment().m_eTransponderType.HasFlag(EnvironmentCfg.eTransponderType.DIR)))
                {
                    m_sError = string.Format("We expected {0}, but found {1}", bIsOmni ? "a DIR" : "an OMNI", bIsOmni ? "an OMNI" : "a DIR");
                }
                // A non-empty release value from FS is stored on the node as the "Releasable"
                // parameter.
                if (!string.IsNullOrEmpty(m_FS.sRelease))
                {
                    m_bn.setParam(new BaseNodeParam("Releasable", m_FS.sRelease));
                }

                // Sucessful
                CfgCheckList.SetCheck(CfgCmds.CmdFS);
                sendNextCmd();
            }
        }
        #endregion

        #region CS
        /// <summary>
        /// Queries the configuration settings. ProcessCS handles the reply, and sendCommand waits
        /// up to the session timeout.
        /// </summary>
        private void getCS()
        {
            CommandCS oCS = CommandCS.getCommand(m_sAddress);
            oCS.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessCS));
            ShowProgress("Retrieving Configuration Settings", oCS);
            oCS.Subscribe(this);
            sendCommand(oCS, m_nTimeout);
        }

        /// <summary>
        /// Compares the CS reply with the node's stored "CS" parameter and checks TAT. Mismatches
        /// mark the check failed, but CS is still marked done and the chain moves on.
        /// </summary>
        private bool ProcessCS(GenericMsg gm)
        {
            bool bIsOurs = false;
            CommandCS oCS = gm as CommandCS;
            if (oCS != null)
            {
                bIsOurs = true;
                // The diag and range sections are stripped into m_sParams. The checks below read
                // oCS.m_sParams and the parsed oCS.oCS values.
                m_sParams = stripDiag(oCS.m_sParams);
                m_sParams = stripRange(m_sParams);

                // CS string should now contain the boot time sensor list
                // Check against Customer Specific List
                // settin TAT 1000
                // CS:FV1.7,FR,TAT1000,ST8,BAT1500000000/2.9/0.0@2.8/100.0,DB0,R0.0/0.0.5000,MF0/0,LT,SCFF,SL0/0, 
                // SPLFE-49.0:FE-0.1:TmpU1:TmpT2:PBar5:Ax4:Ay4:Sp4:OBAttG2,DTC OFF,LED ON,ER 60.0,WRA0,TC19:00:00,DC12:00:00

                if (oCS.oCS.TAT.ParameterValue != m_bn.TAT)
                {
                    m_sError = string.Format("TAT value is {0}, we expected {1}", oCS.oCS.TAT.ParameterValue, m_bn.TAT);
                    CommsLib.Report(DbgLevel.DBG_USER, "Check Configuration", m_sError);
                    m_bFailed = true;
                }
                // When the reply has no SPL field but has TPL, the TPL value is appended as an SPL
                // field. Then the "SPL" comparison below has a value to compare, for example
                // ",TPL3" causes ",SPL3" to be added.
                string sCS = m_bn.FindParam("CS");
                string sCsSpl = getParam(oCS.m_sParams, ',', "SPL");
                if (string.IsNullOrEmpty(sCsSpl))
                {
                    string sTpl = getParam(oCS.m_sParams, ',', "TPL");
                    if (!string.IsNullOrEmpty(sTpl))
                    {
                        oCS.m_sParams += string.Format(",SPL{0}", sTpl);
                    }
                }

                // A CIS value, when present, is only passed on as info and is not compared.
                string sCIS = getParam(oCS.m_sParams, ',', "CIS");
                if (!string.IsNullOrEmpty(sCIS))
                {
                    FireInfo("CIS", sCIS);
                }

                if (
                    !s_ns.CompareParameters(sCS, oCS.m_sParams, ref m_sError, "SPL")
                    )
                {
                    CommsLib.Report(DbgLevel.DBG_USER, "Check Configuration", m_sError);
                    m_bFailed = true;
                }

                // Successful
                CfgCheckList.SetCheck(CfgCmds.CmdCS);
                CommsLib.Report(DbgLevel.DBG_COMMENTARY, s_Command.getConfig().getSummary(), "Configuration Settings OK");
                sendNextCmd();
            }
            return bIsOurs;
        }
        #endregion

        #region VS

        /// <summary>
        /// Battery state is reset to 0 before sending, which clears the status to Unknown and the
        /// level to 0, so the reply's capacity values decide the new state.
        /// </summary>
        protected override void getVS()
        {
            CommandVS oVS = CommandVS.getCommand(m_sAddress);
            oVS.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessVS));
            ShowProgress("Retrieving Volatile Settings", oVS);
            SetBattery(0, false);
            oVS.Subscribe(this);
            sendCommand(oVS, m_nTimeout);
        }

        /// <summary>
        /// Checks the wake-up time against the job and passes both battery blocks, if present, to
        /// ProcessBattery. The WKT check is a string comparison, so a reply of "08" would not match
        /// a job value of 8.
        /// </summary>
        protected override bool ProcessVS(GenericMsg gm)
        {
            bool bIsOurs = false;
            CommandVS oVS = gm as CommandVS;
            if (oVS != null)
            {
                bIsOurs = true;
                m_sParams = stripDiag(oVS.m_sParams);
                m_sParams = stripRange(m_sParams);
                // VS:WKT8,TMM11.88,TTS3C41.55 - BST TG Promoter
                // VS:WKT1,TMM9.08,DTE+1.000E+01,DBT10:00 - LPT
                // VS:WKT8,TMM11.86 - Modoc TG Promoter

                // Find wake up time
                string sWkt = BaseNode.ParseForParam(oVS.m_sParams, ',', "WKT");
                if (sWkt != s_ns.getJob().m_nWKT.ToString())
                {
                    m_sError = string.Format("WKT value is {0}, we expected {1}", sWkt, s_ns.getJob().m_nWKT);
                    CommsLib.Report(DbgLevel.DBG_USER, "Check Configuration", m_sError);
                    m_bFailed = true;
                }
                // BT1 is read with BaseNode.ParseForParam and BT2 with getParam, and both use
                // comma-separated fields. A missing BT1 is only logged, and a missing BT2 is
                // ignored.
                string sBattery = BaseNode.ParseForParam(oVS.m_sParams, ',', "BT1");
                if (string.IsNullOrEmpty(sBattery))
                {
                    CommsLib.Report(DbgLevel.DBG_COMMENTARY, m_sAddress, "No Battery details found");
                }
                else
                {
                    ProcessBattery(sBattery, false);
                }
                sBattery = getParam(oVS.m_sParams, ',', "BT2");
                if (!string.IsNullOrEmpty(sBattery))
                {
                    ProcessBattery(sBattery, true);
                }

                CfgCheckList.SetCheck(CfgCmds.CmdVS);
                CommsLib.Report(DbgLevel.DBG_COMMENTARY, m_sAddress, "Configuration Settings OK");
                // OnVsComplete runs before the chain advances, so it sees this reply's state
                // before the next command is sent.
                OnVsComplete();
                sendNextCmd();
            }
            return bIsOurs;
        }

        /// <summary>
        /// Splits a battery block on ';' and reports each token it recognises by its prefix. A
        /// token starting with T is tested last, after VLT, IDC and CAP, and unknown tokens are
        /// skipped.
        /// </summary>
        private void ProcessBattery(string sBattery, bool bSecond)
        {
            string[] bits = sBattery.Split(new char[] { ';' });
            decimal dTemp;
            foreach (string bit in bits)
            {
                if (!string.IsNullOrEmpty(bit))
                {
                    if ((bit == "LI_ION") || (bit == "LI") || (bit == "ALK"))
                    {
                        FireInfo("Battery Type", bit);
                    }
                    else if (bit.StartsWith("VLT"))
                    {
                        FireInfo("Voltage", bit.Substring(3) + " Volts");
                    }
                    else if (bit.StartsWith("IDC"))
                    {
                        // The sign of the current picks the label: "IDC-12.5" is reported as
                        // "Current Drain" of -12.5 mA, and a positive value as "Current Charge".
                        if (decimal.TryParse(bit.Substring(3), out dTemp))
                        {
                            FireInfo("Current " + (dTemp < 0 ? "Drain" : "Charge"), dTemp.ToString() + " mA");
                        }
                    }
                    else if (bit.StartsWith("CAP"))
                    {
                        // "CAP24.980/58"
                        string[] caps = bit.Substring(3).Split(new char[] { '/' });
                        decimal dCap, dRem;
                        // "CAP24.980/58" splits into capacity 24.980 and remaining 58, and 58 is
                        // passed to SetBattery. Anything other than exactly two numeric parts is
                        // ignored.
                        if ((caps.Length == 2)
                            && decimal.TryParse(caps[0], out dCap)
                            && decimal.TryParse(caps[1], out dRem))
                        {
                            SetBattery(dRem, bSecond);
                            FireInfo("Capacity", string.Format("{0} Ahr, {1} % remaining", dCap, dRem));
                        }
                    }
                    else if (bit.StartsWith("T"))
                    {
                        FireInfo("Battery Temp", bit.Substring(1) + " Deg C");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the battery status and level from the remaining capacity
        /// </summary>
        /// <param name="dRem"></param>
        /// <param name="bSecond"></param>
        private void SetBattery(decimal dRem, bool bSecond)
        {
            // Maps remaining percentage to a status: 0 is Unknown, below 25 is Low, 25 to 49
            // raises the status to Used, 50 to 74 raises it to Good, and 75 or more is Full. Used
            // and Good replace the current status only if it compares lower, while Low and Full
            // always replace it.
            if (dRem == 0)
            {
                m_BatteryStatus = eBattery.Unknown;
            }
            else if (dRem < 25)
            {
                m_BatteryStatus = eBattery.Low;
            }
            else if (dRem < 50)
            {
                if (m_BatteryStatus < eBattery.Used)
                    m_BatteryStatus = eBattery.Used;
            }
            else if (dRem < 75)
            {
                if (m_BatteryStatus < eBattery.Good)
                    m_BatteryStatus = eBattery.Good;
            }
            else
            {
                m_BatteryStatus = eBattery.Full;
            }
            // The level keeps the highest value seen, and 0 resets it. With BT1 at 30 and BT2 at
            // 60 the level ends at 60, and in the reverse order it also stays 60.
            if ((dRem > m_dBatteryLevel) || (dRem == 0))
            {
                m_dBatteryLevel = dRem;
            }
            FireBattery();
        }
        #endregion

        #region MS
        /// <summary>
        /// Queries modem settings. ProcessMS compares them and checks the telemetry scheme.
        /// </summary>
        private void getMS()
        {
            CommandMS oMS = CommandMS.getCommand(m_sAddress);
            oMS.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessMS));
            ShowProgress("Retrieving Modem Settings", oMS);
            oMS.Subscribe(this);
            sendCommand(oMS, m_nTimeout);
        }

        /// <summary>
        /// A parameter mismatch only marks the check failed. An unusable telemetry scheme fails the
        /// check and fires completion without marking MS done, so the chain stops there.
        /// </summary>
        private bool ProcessMS(GenericMsg gm)
        {
            bool bIsOurs = false;
            CommandMS oMS = gm as CommandMS;
            if (oMS != null)
            {
                bIsOurs = true;
                m_sParams = stripDiag(oMS.m_sParams);
                m_sParams = stripRange(m_sParams);
                // “PP256;IQ0;CM4;TM4;TS5;TE255;PL7500;CI255”  BST TP
                // PP256;IQ1;CM4;TM4;TS5;TE255;PL7500;CI255;AA120 LPT.
                string sMs = m_bn.FindParam("MS");
                if (
                    !s_ns.CompareParameters(sMs, oMS.m_sParams, ref m_sError, "")
                    )
                {
                    CommsLib.Report(DbgLevel.DBG_USER, "Check Configuration", m_sError);
                    m_bFailed = true;
                }
                // Check Telemetry scheme
                string sTS = getParam(oMS.m_sParams, ',', "TS");
                bool bError = true;
                if (!string.IsNullOrEmpty(sTS))
                {
                    int nTemp = 0;
                    if (int.TryParse(sTS, out nTemp))
                    {
                        m_bn.m_Test.m_nTS = nTemp;
                        object[] schemes = s_ns.getTelemetrySchemes();
                        if (nTemp < schemes.Length)
                        {
                            FireInfo("Telemetry Scheme", schemes[nTemp].ToString());
                            bError = false;
                        }
                    }
                }
                if (bError)
                {
                    Report(DbgLevel.DBG_USER, string.Format("Telemetry Scheme {0} not supported by Transceiver", sTS));
                    FireInfo("Telemetry Scheme", string.Format("Error - TS{0} Not Supported", sTS));
                    m_bFailed = true;
                    FireComplete();
                }
                else
                {
                    CfgCheckList.SetCheck(CfgCmds.CmdMS);
                    CommsLib.Report(DbgLevel.DBG_COMMENTARY, m_sAddress, "Modem Settings OK");
                    sendNextCmd();
                }
            }
            return bIsOurs;
        }
        #endregion

        #region STAT
        /// <summary>
        /// Log parameters are cleared before sending, so the OnStatComplete checks see only this
        /// reply's values.
        /// </summary>
        private void getSTAT()
        {
            resetLogParams();
            CommandSLOG oSLOG = CommandSLOG.getCommand(m_sAddress);
            oSLOG.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessSTAT));
            sendCommand(oSLOG, m_nTimeout);
            ShowProgress("Get Logging Status", oSLOG);
        }

        /// <summary>
        /// Runs after the logging status reply. A memory card error or any m_sError fails the
        /// check. Otherwise the times and periods are reported and completion is marked, even if
        /// logging is off; that case is still flagged as failed. The base handler runs last in
        /// every case.
        /// </summary>
        protected override void OnStatComplete()
        {
            if (m_bMemoryError)
            {
                m_sError = "Memory Card Failure!";
                FireInfo("Memory Card", m_sError);
                m_bFailed = true;
                CommsLib.Report(DbgLevel.DBG_USER, m_sAddress, m_sError);
                ProgressDone(m_sError);
            }
            // The memory card branch sets m_sError, so it also takes this branch and is reported
            // twice.
            if (!string.IsNullOrEmpty(m_sError))
            {
                m_bFailed = true;
                CommsLib.Report(DbgLevel.DBG_USER, m_sAddress, m_sError);
            }
            else
            {
                FireInfo("DAS Time", m_sCurrentTime);
                FireInfo("Next Log", m_sNextLog);
                FireInfo("Jitter", string.Format("{0} seconds", m_tsJitter.TotalSeconds));
                FireInfo("LogPeriod", string.Format("{0} minutes", m_tsLogPeriod.TotalMinutes));
                FireInfo("Multi-sample interval", string.Format("{0:F1} seconds", m_tsSublog.TotalSeconds));

                if (m_bLoggingOff)
                {
                    m_sError = "Unit is not logging!";
                    FireInfo("Logging", m_sError);
                    m_bFailed = true;
                    CommsLib.Report(DbgLevel.DBG_USER, m_sAddress, m_sError);
                }

                m_bCompleted = true;
            }
            base.OnStatComplete();
        }
        #endregion

        #region SENS
        /// <summary>
        /// Replaces any earlier sensor callback rather than adding to it.
        /// </summary>
        public void setSensorComplete(Action act)
        {
            m_actSensorComplete = act;
        }

        /// <summary>
        /// Calls the sensor callback before closing the progress display.
        /// </summary>
        protected virtual void OnSensorComplete()
        {
            if (m_actSensorComplete != null)
            {
                m_actSensorComplete();
            }
            ProgressDone(null);
        }

        private void getSens()
        {
            CommandSENS oSense = CommandSENS.getCommand(m_sAddress);
            oSense.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessSENS));
            // The list is cleared before sending, so readers see an empty string until the reply
            // arrives.
            m_sSensorList = "";
            sendCommand(oSense, m_nTimeout);
            ShowProgress("Get Sensor Readings", oSense);
        }

        private bool ProcessSENS(GenericMsg gm)
        {
            bool bIsOurs = false;

            // SENS:SPFE5.0-0.1,FE-0.1,FFC2,SL3.0,TmpU34.68
            // Example for 6000m unit

            // SENS:SPFE5.9-0.1,FE-0.1,FFC2,SL5.0,TmpU35.12

            CommandSENS oSens = gm as CommandSENS;
            if (oSens != null)
            {
                m_sParams = stripDiag(oSens.m_sParams);
                m_sParams = stripRange(m_sParams);
                m_sSensorList = m_sParams;
                // Each tuple's first item is the sensor type code, shown with its converted name.
                // The second and third items make up the reading text.
                Tuple<string, string, string>[] sensations = CommandSENS.ProcessSensors(m_sSensorList);
                string sName, sValue;
                foreach (Tuple<string, string, string> sensation in sensations)
                {
                    sName = string.Format("({0}) {1}", sensation.Item1, CommandSENS.CvtSensTypeToString(sensation.Item1));
                    sValue = string.Format("Reading:{0} {1}", sensation.Item2, sensation.Item3);
                    FireInfo(sName, sValue);
                }
                bIsOurs = true;
                OnSensorComplete();
            }
            return bIsOurs;
        }
        #endregion

        #region TIME
        private void getTime()
        {
            // An empty time with false builds a query; setTime passes a time string and true to
            // write it.
            CommandTIME oTime = CommandTIME.getCommand(m_sAddress, "", false);
            oTime.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessTime));
            sendCommand(oTime, m_nTimeout);
            ShowProgress("Check Time", oTime);
        }

        private bool ProcessTime(GenericMsg gm)
        {
            // Once we get this back we can send getSTAT
            bool bIsOurs = false;
            CommandTIME oTime = gm as CommandTIME;
            if (oTime != null)
            {
                bIsOurs = true;
                m_sParams = stripDiag(oTime.m_sParams);
                m_sParams = stripRange(m_sParams);
                // A two-part reply is shown in reverse order, so "10.15.00;01/02/24" is reported
                // as "01/02/24 10.15.00". Any other shape is shown as it is.
                string[] bits = oTime.m_sTime.Split(new char[] { ';' });
                if (bits.Length == 2)
                {
                    FireInfo("CPU Time", string.Format("{0} {1}", bits[1], bits[0]));
                }
                else
                {
                    FireInfo("CPU Time", oTime.m_sTime);
                }
                // The retry target is switched to getSTAT before sending, so a retry from here
                // repeats the logging check, not the time query.
                resetRetry();
                s_NextAction = getSTAT;
                getSTAT();
            }
            return bIsOurs;
        }

        /// <summary>
        /// Formats the PC's UTC time with the invariant culture, as "HH.mm.ss;dd/MM/yy", so local
        /// time zone and culture settings do not change what is sent.
        /// </summary>
        private void setTime()
        {
            string sTime = DateTime.UtcNow.ToString("HH.mm.ss;dd/MM/yy", System.Globalization.CultureInfo.InvariantCulture);
            CommandTIME oTime = CommandTIME.getCommand(m_bn.getAddress(), sTime, true);
            oTime.Subscribe(this);
            oTime.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessSetTime));
            ShowProgress("Setting the Time", oTime);
            sendCommand(oTime, m_nTimeout);
        }

        /// <summary>
        /// An empty time in the reply means the device did not accept the clock setting. That ends
        /// the sync through completion instead of the set-time callback.
        /// </summary>
        private bool ProcessSetTime(GenericMsg gm)
        {
            bool bIsOurs = false;
            CommandTIME oTime = gm as CommandTIME;
            if (oTime != null)
            {
                bIsOurs = true;
                if (oTime.m_sTime != "")
                {
                    FireInfo("CPU Time", oTime.m_sTime);
                    resetRetry();
                    setDasTime();
                }
                else
                {
                    m_sError = "Set Time failed - No RTC Support!";
                    CommsLib.Report(DbgLevel.DBG_USER, m_sAddress, m_sError);
                    m_bFailed = true;
                    FireComplete();
                }
            }
            return bIsOurs;
        }

        /// <summary>
        /// Direct mode is copied to MDFTResp before STDT is built, and the timeout adds the modem
        /// timeout to the session timeout.
        /// </summary>
        private void setDasTime()
        {
            MDFTResp.setDCMD(s_Command.isDirect());
            CommandSTDT oStdt = CommandSTDT.getCommand(m_bn.getAddress(), true);
            oStdt.Subscribe(this);
            oStdt.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessDasTime));
            ShowProgress("Setting DAS Time", oStdt);
            sendCommand(oStdt, m_nTimeout + m_nMdmTimeout);
        }

        /// <summary>
        /// A "MaxTimeOffset" header value that parses as an integer replaces the command's own
        /// limit before CheckResponse runs. A failed check still fires the set-time callback, with
        /// m_bFailed set.
        /// </summary>
        private bool ProcessDasTime(GenericMsg gm)
        {
            bool bIsOurs = false;
            CommandSTDT oStdt = gm as CommandSTDT;
            if (oStdt != null)
            {
                bIsOurs = true;
                string sError = "";
                string sTemp = s_ns.FindHeaderParam("MaxTimeOffset");
                int nTemp = 0;
                if (int.TryParse(sTemp, out nTemp))
                {
                    oStdt.m_nMaxOffset = nTemp;
                }
                if (!oStdt.CheckResponse(ref sError))
                {
                    m_sError = sError;
                    CommsLib.Report(DbgLevel.DBG_USER, m_sAddress, sError);
                    m_bFailed = true;
                    FireSetTime();
                }
                else
                {
                    // Try to use the DateTime directly from the Logger and it's format (SWM#1162)
                    DateTime dtTemp;
                    // When the logger's time string converts to a DateTime, it is shown as
                    // "dd/MM/yy HH:mm:ss"; otherwise the raw string is shown.
                    if (!string.IsNullOrEmpty(oStdt.m_sCurrentTime) &&
                        MDFTResp.ConvertStringToDT(oStdt.m_sCurrentTime, out dtTemp))
                    {
                        m_dtCurrentTime = dtTemp;
                        m_sCurrentTime = m_dtCurrentTime.ToString("dd/MM/yy HH:mm:ss");
                    }
                    else
                    {
                        m_sCurrentTime = oStdt.m_sCurrentTime;
                    }
                    FireInfo("DAS Time", m_sCurrentTime);
                    FireSetTime();
                }
            }
            // Runs for every message passed to this handler, matched or not.
            ProgressDone(null);
            return bIsOurs;
        }
        #endregion

        #region SI
        /// <summary>
        /// Replaces any earlier baseline callback rather than adding to it.
        /// </summary>
        public void setBaselineComplete(Action act)
        {
            m_actBaselineComplete = act;
        }

        protected virtual void OnBaselineComplete()
        {
            if (m_actBaselineComplete != null)
            {
                m_actBaselineComplete();
            }
            ProgressDone(null);
        }

        private void getBaselines()
        {
            // <Item Name="Baseline">SI,1,1,1200,,650,</Item>
            // Extract up to 2 from Baseline parameter, add diag1
            string sBase = m_bn.FindParam("Baseline");
            // For "SI,1,1,1200,,650," the split gives seven fields. Fields 1 and 2 become the two
            // SI arguments, field 3 extends the timeout, and every field from index 5 on,
            // including empty ones, is passed as a name. Here that is "650" and "". With four
            // fields or fewer, both arguments default to "1" and no names are sent.
            string[] bits = sBase.Split(new char[] { ',' });
            string sOne = "1", sTwo = "1";
            int nTimeout = m_nTimeout;
            List<string> names = new List<string>();
            if (bits.Count() > 4)
            {
                sOne = bits[1];
                sTwo = bits[2];
                decimal dTemp;
                if (decimal.TryParse(bits[3], out dTemp))
                {
                    // The timeout grows by ceiling((field3 + 640) / 1000). For 1200 that is
                    // ceiling(1.84) = 2, so a session timeout of 10 becomes 12, and the command
                    // then waits 24.
                    nTimeout += (int)Math.Ceiling((dTemp + 640) / 1000);
                }
                for (int i = 5; i < bits.Count(); i++)
                {
                    names.Add(bits[i]);
                }
            }
            CommandSI oSI = CommandSI.getCommand(m_sAddress, sOne, sTwo, "DIAG1", names.ToArray());
            oSI.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessSI));
            sendCommand(oSI, nTimeout * 2);
            ShowProgress("Check Baselines", oSI);
        }

        /// <summary>
        /// Parses each "IR&lt;address&gt;;R&lt;return&gt;;[&lt;diag&gt;]" group of the SI reply
        /// into one info line per address. A return of "0" means no range, "ok" is shown as it is,
        /// and a number is converted to metres.
        /// </summary>
        private bool ProcessSI(GenericMsg gm)
        {
            bool bIsOurs = false;
            CommandSI oSI = gm as CommandSI;
            if (oSI != null)
            {
                bIsOurs = true;
                    m_sRangesList = oSI.m_sParams;

                // Regular expression to find ";[DIAG1]"
                Regex oReg = new Regex(@"IR(?<Address>[0-9]+)(;R(?<Return>[0-9a-zA-Z]+))?(;\[(?<Diag>[A-Z0-9\,\.\-]+)\])?");
                string sAddress = "Ranging results";
                string sRange = "";
                string sDiag = "";
                if (oReg.IsMatch(m_sRangesList))
                {
                    double dTemp, dRange;
                    Group g = null;
                    BaseNode bn = null;
                    foreach (Match m in oReg.Matches(m_sRangesList))
                    {
                        // IR0503086;R004662415;R[+79.50]

                        sAddress = m.Groups["Address"].Value;
                        bn = s_ns.findNodeFromAddress(m.Groups["Address"].Value);
                        g = m.Groups["Return"];
                        if (bn != null && g != null && !string.IsNullOrEmpty(g.Value))
                        {
                            if (g.Value == "0")
                            {
                                sRange = "No Range";
                                m_sError = string.Format("Ranging Failed for {0}", sAddress);
                                CommsLib.Report(DbgLevel.DBG_USER, "Get Baselines", m_sError);
                            }
                            else if (double.TryParse(g.Value, out dTemp))
                            {
                                // The target's TAT times 1000 is subtracted from the return, then
                                // multiplied by sound speed over 2,000,000. With TAT 320, a return
                                // of 720,000 and 1500 m/s: (720000 − 320000) × 1500 / 2000000 =
                                // 300.0 m. This path needs the address to be found in the node
                                // store.
                                dRange = ((dTemp - bn.TAT * 1000) * s_ns.dblSoundSpeed) / 2000000;
                                sRange = string.Format("{0}m", dRange.ToString("F1"));
                            }
                            else
                            {
                                sRange = g.Value;
                                if (g.Value.ToLower() != "ok")
                                {
                                    m_sError = string.Format("Failed to interpret range result '{0}' from {1}", sRange, sAddress);
                                    CommsLib.Report(DbgLevel.DBG_USER, "Get Baselines", m_sError);
                                }
                            }
                        }
                        g = m.Groups["Diag"];
                        if (g != null && !string.IsNullOrEmpty(g.Value))
                        {
                            // For the moment, just ignore the baselines, so we don't mess anything up!
                            sDiag = g.Value;
                        }
                        FireInfo(sAddress, string.Format("{0} {1}", sRange, sDiag));
                    }
                    // Completion is marked only when a match was found and no ranging error was
                    // recorded; the baseline callback fires in either case.
                    m_bCompleted = string.IsNullOrEmpty(m_sError);
                }
                OnBaselineComplete();
            }
            return bIsOurs;
        }
        #endregion

        #region R
        public void setRangeComplete(Action act)
        {
            m_actRangeComplete = act;
        }

        protected virtual void OnRangeComplete()
        {
            if (m_actRangeComplete != null)
            {
                m_actRangeComplete();
            }
            ProgressDone(null);
        }

        /// <summary>
        /// Over a cable, MR is sent straight to the target. Otherwise MI is sent through the
        /// connected device with the target in its list.
        /// </summary>
        private void getRange()
        {
            if (s_ns.getConnectedDevice() == enumConnectionType.eCable)
            {
                sendMR(m_sTarget);
            }
            else
            {
                sendMI(m_sTarget);
            }
        }
        /// <summary>
        /// Build and send MR
        /// </summary>
        /// <param name="sTarget"></param>
        private void sendMR(string sTarget)
        {
            CommandMR oMR = CommandMR.getCommand(sTarget);
            oMR.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessMR));
            sendCommand(oMR, m_nTimeout);
            ShowProgress("Test ranging", oMR);
        }

        /// <summary>
        /// Build and send MI
        /// </summary>
        /// <param name="sTarget"></param>
        private void sendMI(string sTarget)
        {
            // MI carries the job's wake-up time, diagnostics level 1 and the single target
            // address.
            CommandMI oMI = CommandMI.getCommand(m_sAddress);
            oMI.m_sWkt = s_ns.getJob().m_nWKT.ToString();
            oMI.m_nDiag = 1;
            oMI.m_lsII.Add(sTarget);
            oMI.setSpecificHandler(new GenericMsg.ProcessMessageHandler(ProcessMI));
            sendCommand(oMI, m_nTimeout);
            ShowProgress("Test ranging", oMI);
        }

        /// <summary>
        /// An integer MR reply is a round-trip time converted by ConvertRange. Only the text "No
        /// Range" counts as failure. A non-integer reply is shown unchanged and leaves completion
        /// unset.
        /// </summary>
        private bool ProcessMR(GenericMsg gm)
        {
            bool bIsOurs = false;
            CommandMR oMR = gm as CommandMR;
            if (oMR != null)
            {
                m_sRange = oMR.m_sRange;
                // Check against targets TAT
                int nRange;
                if (int.TryParse(oMR.m_sRange, out nRange))
                {
                    // MR returns round trip time in microseconds
                    m_sRange = s_ns.ConvertRange(nRange, null);
                    if (m_sRange == "No Range")
                    {
                        m_sError = string.Format("Ranging Failed for {0}", m_sTarget);
                        CommsLib.Report(DbgLevel.DBG_USER, "Check Range", m_sError);
                    }
                    else
                    {
                        m_bCompleted = true;
                    }
                }
                FireInfo(m_sTarget, m_sRange);
                bIsOurs = true;
                OnRangeComplete();
            }
            return bIsOurs;
        }

        /// <summary>
        /// Parses MI replies with the same pattern as the SI handler. A target missing from the
        /// node store still gets a range, because a fixed offset is used.
        /// </summary>
        private bool ProcessMI(GenericMsg gm)
        {
            // “IMI0526432;TI3570518;RI527856387;DI-320000”
            bool bIsOurs = false;
            CommandMI oMI = gm as CommandMI;
            if (oMI != null)
            {
                // Regular expression to find ";[DIAG1]"
                Regex oReg = new Regex(@"IR(?<Address>[0-9]+)(;R(?<Return>[0-9a-zA-Z]+))?(;\[(?<Diag>[A-Z0-9\,\.\-]+)\])?");
                string sAddress = "Ranging results";
                string sRange = "";
                string sDiag = "";
                if (oReg.IsMatch(oMI.m_sParams))
                {
                    double dTemp, dRange;
                    Group g = null;
                    foreach (Match m in oReg.Matches(oMI.m_sParams))
                    {
                        sAddress = m.Groups["Address"].Value;
                        BaseNode bn = s_ns.findNodeFromAddress(m.Groups["Address"].Value);
                        g = m.Groups["Return"];
                        if (g != null && !string.IsNullOrEmpty(g.Value))
                        {
                            if (g.Value == "0")
                            {
                                sRange = "No Range";
                                m_sError = string.Format("Ranging Failed for {0}", sAddress);
                                CommsLib.Report(DbgLevel.DBG_USER, "Check Range", m_sError);
                            }
                            else if (double.TryParse(g.Value, out dTemp))
                            {
                                // Same conversion as the baseline check: the target's TAT times 1000,
                                // or a fixed 320,000 when it is not in the node store, is subtracted.
                                // A reply of 520,000 at 1500 m/s with 320,000 gives 150.0 m.
                                dRange = ((dTemp - (bn != null ? bn.TAT * 1000 : 320000)) * s_ns.dblSoundSpeed) / 2000000;
                                sRange = string.Format("{0} m", dRange.ToString("F1"));
                            }
                            else
                            {
                                sRange = g.Value;
                                if (g.Value.ToLower() != "ok")
                                {
                                    m_sError = string.Format("Failed to interpret range result '{0}' from {1}", sRange, sAddress);
                                    CommsLib.Report(DbgLevel.DBG_USER, "Check Range", m_sError);
                                }
                            }
                        }
                        g = m.Groups["Diag"];
                        if (g != null && !string.IsNullOrEmpty(g.Value))
                        {
                            sDiag = g.Value;
                        }
                        // Set inside the loop, so after the last match it reflects whether any
                        // error was recorded during this reply or earlier.
                        m_bCompleted = string.IsNullOrEmpty(m_sError);
                        FireInfo(sAddress, string.Format("{0} {1}", sRange, sDiag));
                    }
                }
                bIsOurs = true;
                OnRangeComplete();
            }
            return bIsOurs;
        }
        #endregion
    }
}
