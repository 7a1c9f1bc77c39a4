/*
 * Runs configuration and status checks on one transponder node over the command link and reports
 * each reading as a name and value pair to Info subscribers. Each public entry point prepares the
 * shared settings from the node, records the first step in s_NextAction and sends one command; the
 * specific handler for the reply parses it, compares it with the node's stored values and either
 * moves to the next step or fires a completion callback. Run walks the CfgCheckList sequence (FS,
 * CS, VS, MS), and the other entry points start separate chains for time, sensors, logging,
 * baselines and ranging. m_sError and m_bFailed collect mismatches along the way, so a chain can
 * finish with m_bFailed set even when every reply arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Ixmebex.CommandsDAS;
using Ixmebex.CommsLib6G;
using Ixmebex.Commands6G;
using Ixmebex.DalneTo;
using Ixmebex.AssetConversion;

namespace Ixmebex.MessageHandler
{
    /// <summary>
    /// Implements ICheckConfig on top of CommonHandling, which supplies the command sending, retry
    /// counter, progress display and shared node settings (s_ns) used here.
    /// </summary>
    public class CheckConfig : CommonHandling, ICheckConfig 
    {
        /// <summary>
        /// Set to false by PrepareSettings and to true only when sendNextCmd finds no further
        /// command in CfgCheckList.
        /// </summary>
        public bool m_bConfigComplete;
        /// <summary>
        /// Latched true by any check that finds a mismatch or error; only Run clears it, so the
        /// other entry points leave an earlier failure in place.
        /// </summary>
        protected bool m_bFailed;
        /// <summary>
        /// Holds the flag passed to sendNextCmd; that flag defaults to false, and every call in
        /// this class uses the default.
        /// </summary>
        public bool m_bIgnore;

        /// <summary>
        /// Taken from the TDCR function flag in the FS reply; a unit without it is marked failed
        /// but still goes through the remaining FS checks.
        /// </summary>
        private bool m_bIsTransponder;

        /// <summary>
        /// Summary band derived from the remaining battery percentage in SetBattery; ResetConfig
        /// sets it back to Unknown.
        /// </summary>
        public eBattery m_BatteryStatus;
        /// <summary>
        /// Highest remaining percentage reported since the last zero reset, so with two batteries
        /// it holds the larger one.
        /// </summary>
        public decimal m_dBatteryLevel;

        #region Events

        /// <summary>
        /// Multicast delegate: SubscribeToInfo adds handlers and UnsubscribeToInfo removes them, so
        /// several listeners can receive the same readings.
        /// </summary>
        private Action<string, string> m_actInfo;
        private Action m_actBattery;
        private Action m_actSetTime;
        private Action m_actSensorComplete;
        /// <summary>
        /// Unlike the Info, Battery and SetTime delegates, the sensor, baseline and range callbacks
        /// are replaced on each set call rather than combined.
        /// </summary>
        private Action m_actBaselineComplete; 
        private Action m_actRangeComplete;
        #endregion Events

        #region Constructors 

        /// <summary>
        /// Reports m_bFailed, which stays true after a failed check until Run starts a new
        /// sequence.
        /// </summary>
        public bool hasFailed
        {
            get { return m_bFailed; }
        }

        #region Info Event

        public void SubscribeToInfo(Action<string, string> act)
        {
            m_actInfo += act;
        }

        public void UnsubscribeToInfo(Action<string, string> act)
        {
            m_actInfo -= act;
        }

        protected virtual void FireInfo(string sName, string sValue)
        {
            // The null check lets readings be produced when no listener is subscribed.
            if (m_actInfo != null)
            {
                m_actInfo(sName, sValue);
            }
        }
        #endregion Info Event

        #region Battery Event

        /// <summary>
        /// Adds to the existing handlers; there is no matching method that removes a battery
        /// handler.
        /// </summary>
        public void setBatteryComplete(Action act)
        {
            m_actBattery += act;
        }

        /// <summary>
        /// Raised on every SetBattery call, including the zero reset at the start of getVS, so
        /// handlers see the level drop before the real reading arrives.
        /// </summary>
        private void FireBattery()
        {
            if (m_actBattery != null)
            {
                m_actBattery();
            }
        }
        #endregion Battery Event

        #region SetTime Event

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
        #endregion SetTime Event

        /// <summary>
        /// Raw SENS reply after stripping, exposed through SensorList; getSens clears it before
        /// each request.
        /// </summary>
        private string m_sSensorList = "";
        /// <summary>
        /// Raw SI reply text kept from the last baseline check.
        /// </summary>
        public string m_sRangesList = "";
        /// <summary>
        /// Target address for CheckRange, used both in the command and in the Info name for the
        /// result.
        /// </summary>
        public string m_sTarget = "";

        #endregion Constructors 

        #region Comms
        /// <summary>
        /// Create CheckConfig
        /// </summary>
        public CheckConfig()
        {
            // Builds the check list so that Run has a sequence to follow even before the first
            // ResetConfig call from outside.
            ResetConfig();
        }
        protected override void Abort()
        {
        }

        /// <summary>
        /// Rebuilds the ordered check sequence FS, CS, VS, MS, each paired with the method that
        /// sends its command, and clears the battery status.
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
        /// Applies settings from the BaseNode.
        /// Requests Configuration settings
        /// Processes results
        /// </summary>
        /// <param name="bn"></param>
        public void Run(IBaseNode bn)
        {
            m_sName = "Check Configuration";
            m_bFailed = false;
            PrepareSettings(bn);
            // A null action means every check in the list is already marked done, so the list is
            // rebuilt and the settings applied again before the sequence restarts from FS.
            Action act = CfgCheckList.getNextCmd();
            resetRetry();
            if (act == null)
            {
                ResetConfig();
                PrepareSettings(bn);
                act = CfgCheckList.getNextCmd();
            }
            // The current step is stored in s_NextAction before it is invoked, matching the
            // pattern used by every other entry point here.
            s_NextAction = act;
            act();
        }

        public void CheckTime(IBaseNode bn)
        {
            m_sName = "Check Configuration";
            PrepareSettings(bn);
            resetRetry();
            s_NextAction = getTime;
            getTime();
        }

        public void SyncTime(IBaseNode bn)
        {
            m_sName = "Synchronise Time";
            PrepareSettings(bn);
            // Sets the retry counter to zero directly, unlike the other entry points, which call
            // resetRetry.
            m_nRetry = 0;
            s_NextAction = setTime;
            setTime();
        }


        public void CheckSensors(IBaseNode bn)
        {
            m_sName = "Check Configuration";
            PrepareSettings(bn);
            resetRetry();
            s_NextAction = getSens;
            getSens();
        }

        public void CheckLogging(IBaseNode bn)
        {
            m_sName = "Check Logging";
            PrepareSettings(bn);
            resetRetry();
            // The SVP job type takes the SVP status route instead of the log status command;
            // ProcessTime makes the same choice after reading the time.
            if (s_ns.getJobType() == "SVP")
            {
                s_NextAction = sendSVP;
            }
            else
            {
                s_NextAction = getSTAT;
            }
            s_NextAction();
        }

        public void CheckBaselines(IBaseNode bn)
        {
            m_sName = "Check Configuration";
            PrepareSettings(bn);
            resetRetry();
            s_NextAction = getBaselines;
            getBaselines();
        }

        public void CheckRange(IBaseNode bn, string sTarget)
        {
            m_sName = "Check Configuration";
            PrepareSettings(bn);
            // Stored before the send because getRange and both range handlers read the target from
            // this field.
            m_sTarget = sTarget;
            resetRetry();
            s_NextAction = getRange;
            getRange();
        }

        private void PrepareSettings(IBaseNode bn)
        {
            // Calls the base class Run first, before the node address, timeout and direct mode are
            // taken from the shared settings.
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            m_nTimeout = s_ns.getTimeout();
            // Direct mode is set only when the connected device is the RS232DAS link; any other
            // connection clears it.
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.RS232DAS);
            m_bConfigComplete = false;
            // Clearing the error text here lets later handlers test m_sError to tell whether this
            // run found a problem.
            m_sError = "";
        }

        /// <summary>
        /// Proceed to the next command.
        /// </summary>
        /// <param name="bIgnore"></param>
        private void sendNextCmd(bool bIgnore = false)
        {
            m_bIgnore = bIgnore;
            // Returns the next command whose check has not yet been marked; each handler calls
            // SetCheck for its own step before calling this, so the same step is not sent twice.
            Action act = CfgCheckList.getNextCmd();
            if (act != null)
            {
                resetRetry();
                s_NextAction = act;
                act();
            }
            else
            {
                m_bConfigComplete = true;
                m_bCompleted = true;
                // On reaching the end of the list, the node's test time type is set to MODEM
                // before completion is signalled.
                m_bn.getTest().setTime(eTimeType.MODEM);
                FireComplete();
            }
        }
        #endregion Comms

        protected override void OnErrorHandling(Exception Error)
        {
            // The failure flag is set only when the retry counter is zero at the time of the
            // error; otherwise the error goes to the base handling without latching m_bFailed.
            if (m_nRetry == 0)
            {
                m_bFailed = true;
            }
            base.OnErrorHandling(Error);
        }

        #region FS

        protected override void OnFsComplete()
        {
            // The FS reply's function flags decide whether the unit is a transponder at all.
            m_bIsTransponder = m_FS.FL.HasFlag(EFunctionFlags.TDCR); // 0x00001000
            // Compares the reported UID with the one stored on the node to detect a different
            // physical unit at the same address.
            bool bIsPhysicalUnit = m_bn.CheckUID(m_sUid);
            bool bContinue = true;

            FireInfo("Range", m_sRange);

            // A non-transponder is logged and marked failed, but bContinue stays true, so the
            // remaining FS checks and the sequence still run.
            if (!m_bIsTransponder)
            {
                m_sError = "Device is not a Transponder";
                m_bFailed = true;
                CommsLib.Report(DbgLevel.Detail, "Check Configuration", m_sError);
            }

            if (bContinue && !bIsPhysicalUnit)
            {
                // A node that already has a UID and reports a different one stops the sequence
                // here with FireComplete; a node with no stored UID adopts the one just read.
                if (!string.IsNullOrEmpty(m_bn.getUID()))
                {
                    m_sError = "This is a different transponder from its UID";
                    m_bFailed = true;
                    FireComplete();
                    bContinue = false;
                }
                else
                {
                    CommsLib.Report(DbgLevel.Detail, "Check Configuration", "Storing this UID");
                    m_bn.setUID(m_sUid);
                }
            }

            if (bContinue)
            {
                // Keeps the raw FS reply on the node for later use.
                m_bn.FSresponse = m_sFS;

                string sType = m_FS.TdcrType;

                bool bOmni = sType.Contains("OMNI");

                FireInfo("Type", m_FS.TdcrType);

                // A type string containing OMNI is rejected when the environment does not allow
                // omni units, and likewise for DIR; this only sets m_sError and does not mark
                // failure or stop the sequence.
                if ((sType.Contains("OMNI") && (!s_ns.getEnvironment().TransponderType.HasFlag(EnvironmentCfg.eTransponderType.Omni)))
                    || (sType.Contains("DIR") && (!s_ns.getEnvironment().TransponderType.HasFlag(EnvironmentCfg.eTransponderType.Directional))))
                {
                    // The wording is built from bOmni alone, so an OMNI unit reads "We expected a
                    // DIR, but found an OMNI" and anything else reads the reverse.
                    m_sError = string.Format("We expected {0}, but found {1}", bOmni ? "a DIR" : "an OMNI", bOmni ? "an OMNI" : "a DIR");
                }

                // The release value is stored as a node parameter only when the FS reply carries
                // one.
                if (!string.IsNullOrEmpty(m_FS.sRelease))
                {
                    m_bn.setParam(new BaseNodeParam("Releasable", m_FS.sRelease));
                }

                CfgCheckList.SetCheck(CfgCmds.CmdFS);
                sendNextCmd();
            }
        }
        #endregion FS

        #region CS
        private void getCS()
        {
            // Each config step follows the same shape: build the command for this address, attach
            // its reply handler, show progress, subscribe this handler and send with the run's
            // timeout.
            CommandCS oCS = CommandCS.getCommand(m_sAddress);
            oCS.setSpecificHandler(ProcessCS);
            ShowProgress("Retrieving Configuration Settings", oCS);
            oCS.Subscribe(this);
            sendCommand(oCS, m_nTimeout);
        }

        /// <summary>
        /// Returns true only when the message is a CS reply; any other message type is left
        /// unhandled and the sequence does not advance.
        /// </summary>
        private bool ProcessCS(GenericMsg gm)
        {
            bool bRet = false;
            var oMsg = (gm as CommandCS);
            if (oMsg != null)
            {
                bRet = true;
                // The stripped copy goes to m_sParams, while the checks below work on the
                // unstripped oMsg.m_sParams.
                m_sParams = stripDiag(oMsg.m_sParams);
                m_sParams = stripRange(m_sParams);

                // Verify Turnaround time.
                if (oMsg.oCS.TAT.ParameterValue != m_bn.TAT)
                {
                    m_sError = string.Format("TAT value is {0}, we expected {1}", oMsg.oCS.TAT.ParameterValue, m_bn.TAT);
                    CommsLib.Report(DbgLevel.Detail, "Check Configuration", m_sError);
                    m_bFailed = true;
                }

                // Stored CS settings on the node, used as the reference for the comparison further
                // down.
                string sCheck = m_bn.FindParam("CS");

                // Supply SPL from TPL if CS does not give SPL
                string sSpl = getParam(oMsg.m_sParams, ',', "SPL");
                // When the reply has a TPL value but no SPL, SPL is appended with the same value,
                // so a reply ending in ",TPL5" gains ",SPL5" before comparison.
                if (string.IsNullOrEmpty(sSpl))
                {
                    string sTpl = getParam(oMsg.m_sParams, ',', "TPL");
                    if (!string.IsNullOrEmpty(sTpl))
                    {
                        oMsg.m_sParams += string.Format(",SPL{0}", sTpl);
                    }
                }

                string sCis = getParam(oMsg.m_sParams, ',', "CIS");
                if (!string.IsNullOrEmpty(sCis))
                {
                    FireInfo("CIS", sCis);
                }

                string sEu = getParam(oMsg.m_sParams, ',', "EU");
                if (string.IsNullOrEmpty(sEu))
                {
                    // Appended before the comparison so that a stored EU0 does not count as a
                    // mismatch when the unit leaves it out.
                    oMsg.m_sParams += ",EU0";   // All transponders have EU0 but do not always report it.
                }

                // The CompareParameters call writes any mismatch text into m_sError through the
                // ref argument; a mismatch marks failure but the sequence continues.
                if (!BaseNodeStore.CompareParameters(sCheck, oMsg.m_sParams, ref m_sError, "SPL"))
                {
                    CommsLib.Report(DbgLevel.Detail, "Check Configuration", m_sError);
                    m_bFailed = true;
                }
                // The step is marked done and the summary reported even when the checks above
                // failed, so failures never block the next command.
                CfgCheckList.SetCheck(CfgCmds.CmdCS);

                CommsLib.Report(DbgLevel.Info, s_Command.getConfig().getSummary(), "Configuration Settings OK");

                sendNextCmd();
            }
            return bRet;
        }
        #endregion CS

        #region VS

        protected override void getVS()
        {
            CommandVS oVS = CommandVS.getCommand(m_sAddress);
            oVS.setSpecificHandler(ProcessVS);
            ShowProgress("Retrieving Volatile Settings", oVS);
            
            // Send out zero to make the bar start...
            SetBattery(0, false);

            oVS.Subscribe(this);
            sendCommand(oVS, m_nTimeout);
        }

        protected override bool ProcessVS(GenericMsg gm)
        {
            bool bRet = false;
            var oMsg = (gm as CommandVS);
            if (oMsg != null)
            {
                bRet = true;
                m_sParams = stripDiag(oMsg.m_sParams);
                m_sParams = stripRange(m_sParams);

                #region WKT
                // The working tone value must equal the current job's WKT as a string; an absent
                // WKT parameter also fails the comparison.
                string sWkt = BaseNode.ParseForParam(oMsg.m_sParams, ',', "WKT");
                if (sWkt != s_ns.getJob().WKT.ToString())
                {
                    m_sError = string.Format("WKT value is {0}, we expected {1}", sWkt, s_ns.getJob().WKT);
                    CommsLib.Report(DbgLevel.Detail, "Check Configuration", m_sError);
                    m_bFailed = true;
                }
                #endregion WKT


                #region BATTERY
                // A missing BT1 is only reported at Info level, not treated as a failure; BT2 is
                // optional and silently skipped when absent.
                string sBattery = BaseNode.ParseForParam(oMsg.m_sParams, ',', "BT1");
                if (string.IsNullOrEmpty(sBattery))
                {
                    CommsLib.Report(DbgLevel.Info, m_sAddress, "No Battery details found");
                }
                else
                {
                    ProcessBattery(sBattery, false);
                }
                sBattery = getParam(oMsg.m_sParams, ',', "BT2");
                if (!string.IsNullOrEmpty(sBattery))
                {
                    ProcessBattery(sBattery, true);
                }
                #endregion BATTERY


                CfgCheckList.SetCheck(CfgCmds.CmdVS);
                CommsLib.Report(DbgLevel.Info, m_sAddress, "Configuration Settings OK");


                // OnVsComplete runs before the sequence moves on, so anything it does happens
                // while VS is the current step.
                OnVsComplete();
                sendNextCmd();
            }
            return bRet;
        }

        #region ProcessData
        /// <summary>
        /// Splits a battery parameter on semicolons and reports each known token. For
        /// "LI_ION;VLT14.2;IDC-35;CAP=17/80;T21" it reports the type, 14.2 Volts, a Drain of -35
        /// mA, 17 Ahr with 80 % remaining, and 21 Deg C; unrecognised tokens are ignored.
        /// </summary>
        private void ProcessBattery(string sBattery, bool bSecond)
        {
            string[] oBatteryLevels = sBattery.Split(new char[] { ';' });

            foreach (string sBat in oBatteryLevels)
            {
                if (!string.IsNullOrEmpty(sBat))
                {
                    // Only the three listed chemistry names are reported as a battery type.
                    if ((sBat == "LI_ION") || (sBat == "LI") || (sBat == "ALK"))
                    {
                        FireInfo("Battery Type", sBat);
                    }
                    else if (sBat.StartsWith("VLT"))
                    {
                        FireInfo("Voltage", sBat.Substring(3) + " Volts");
                    }
                    else if (sBat.StartsWith("IDC"))
                    {
                        decimal dCurrent;
                        if (decimal.TryParse(sBat.Substring(3), out dCurrent))
                        {
                            // A negative current is reported as drain and zero or positive as
                            // charge.
                            string sDir = dCurrent < 0 ? "Drain" : "Charge";
                            FireInfo(string.Format("Current {0}", sDir), dCurrent.ToString() + " mA");
                        }
                    }
                    else if (sBat.StartsWith("CAP"))
                    {
                        // The text after CAP may start with an equals sign, which is trimmed
                        // before splitting Ah and percentage on the slash; anything other than two
                        // numeric parts is ignored.
                        string[] sParts = sBat.Substring(3).TrimStart('=').Split(new char[] { '/' });
                        decimal dAh;
                        decimal dRemaining;
                        if ((sParts.Length == 2) && (decimal.TryParse(sParts[0], out dAh)) && (decimal.TryParse(sParts[1], out dRemaining)))
                        {
                            // Only the CAP token feeds the battery status; voltage, current and
                            // temperature are reported but not used in SetBattery.
                            SetBattery(dRemaining, bSecond);
                            FireInfo("Capacity", string.Format("{0} Ahr, {1} % remaining", dAh, dRemaining));
                        }
                    }
                    else if (sBat.StartsWith("T"))
                    {
                        // Checked last so that tokens starting with T are reached only after the
                        // other prefixes failed to match.
                        FireInfo("Battery Temp", sBat.Substring(1) + " Deg C");
                    }
                }
            }
        }

        /// <summary>
        /// Maintains status of this unit based on both battery levels
        /// </summary>
        /// <param name="dRem"></param>
        /// <param name="bSecond"></param>
        private void SetBattery(decimal dRem, bool bSecond)
        {
            // Zero means unknown rather than empty. Below 25 always gives Low and 75 or more
            // always gives Full; the middle bands only raise the status when the current status
            // orders below them, so a reading of 40 after a Good reading leaves the status at
            // Good.
            if (dRem == 0)
            {
                m_BatteryStatus = eBattery.Unknown;
            }
            else if (dRem < 25)
            {
                m_BatteryStatus = eBattery.Low;
            }
            else if ((dRem < 50) && (m_BatteryStatus < eBattery.Used))
            {
                m_BatteryStatus = eBattery.Used;
            }
            else if ((dRem < 75) && (m_BatteryStatus < eBattery.Good))
            {
                m_BatteryStatus = eBattery.Good;
            }
            else if (dRem >= 75)
            {
                m_BatteryStatus = eBattery.Full;
            }

            // The stored level only rises, except that zero resets it, so two batteries at 80 and
            // 60 leave m_dBatteryLevel at 80.
            if (dRem > m_dBatteryLevel || dRem == 0)
            {
                m_dBatteryLevel = dRem;
            }
            FireBattery();
        }
        #endregion ProcessData
        #endregion VS

        #region MS
        private void getMS()
        {
            CommandMS oMS = CommandMS.getCommand(m_sAddress);
            oMS.setSpecificHandler(ProcessMS);
            ShowProgress("Retrieving Modem Settings", oMS);
            oMS.Subscribe(this);
            sendCommand(oMS, m_nTimeout);
        }

        protected bool ProcessMS(GenericMsg gm)
        {
            bool bRet = false;
            var oMsg = (gm as CommandMS);
            if (oMsg != null)
            {
                bRet = true;
                m_sParams = stripDiag(oMsg.m_sParams);
                m_sParams = stripRange(m_sParams);

                string sCheck = m_bn.FindParam("MS");
                // Compares the modem reply with the node's stored MS settings and passes an empty
                // string as the last argument, unlike the SPL passed for CS.
                if (!BaseNodeStore.CompareParameters(sCheck, oMsg.m_sParams, ref m_sError, ""))
                {
                    CommsLib.Report(DbgLevel.Detail, "Check Configuration", m_sError);
                    m_bFailed = true;
                }

                string sTs = getParam(oMsg.m_sParams, ',', "TS");
                bool bInvalid = IsTelemetrySchemeInvalid(sTs);
                // An unsupported telemetry scheme ends the run with FireComplete and leaves MS
                // unchecked; a parameter mismatch alone still lets the sequence finish.
                if (bInvalid)
                {
                    Report(DbgLevel.Detail, string.Format("Telemetry Scheme {0} not supported by Transceiver", sTs));
                    FireInfo("Telemetry Scheme", string.Format("Error - TS{0} Not Supported", sTs));
                    m_bFailed = true;
                    FireComplete();
                }
                else
                {
                    CfgCheckList.SetCheck(CfgCmds.CmdMS);
                    CommsLib.Report(DbgLevel.Info, m_sAddress, "Modem Settings OK");
                    sendNextCmd();
                }
            }
            return bRet;
        }

        /// <summary>
        /// Starts from invalid and clears that only when the value parses and indexes the scheme
        /// table; then 4 or 5 is rejected when a transceiver type is set, and anything above 5 when
        /// PV111 is not supported. For example "7" with an eight-entry table and no PV111 support
        /// returns true.
        /// </summary>
        private bool IsTelemetrySchemeInvalid(string sTs)
        {
            bool bIsInvalid = true;
            if (!string.IsNullOrEmpty(sTs))
            {

                int nTS = 0;
                if (int.TryParse(sTs, out nTS))
                {
                    // The scheme number is stored on the node's test before validation, so it is
                    // kept even when it turns out invalid.
                    m_bn.getTest().nTS = nTS;
                    var oSchemeArray = s_ns.getTelemetrySchemes();
                    if (nTS < oSchemeArray.Length)
                    {
                        FireInfo("Telemetry Scheme", oSchemeArray[nTS].ToString());
                        bIsInvalid = false;
                    }

                    var oEnvironment = s_ns.getEnvironment();
                    if (oEnvironment.TransceiverType != Commands6G.eTransceiver.Unset)
                    {
                        if ((nTS == 4) || (nTS == 5))
                        {
                            bIsInvalid = true;
                        }
                    }

                    bool bPV111Supported = s_ns.TransceiverCfg().SupportsPV111();
                    if ((nTS > 5) && (!bPV111Supported))
                    {
                        bIsInvalid = true;
                    }
                }
            }
            return bIsInvalid;
        }
        #endregion MS

        #region STAT

        private void getSTAT()
        {
            // Log parameters are cleared before the request so the values reported afterwards come
            // from this reply.
            resetLogParams();
            CommandSLOG oSlog = CommandSLOG.getCommand(m_sAddress);
            oSlog.setSpecificHandler(ProcessSTAT);
            sendCommand(oSlog, m_nTimeout);
            ShowProgress("Get Logging Status", oSlog);
        }

        protected override void OnStatComplete()
        {
            // A memory error also leaves m_sError set, so the check below logs the error a second
            // time and the logging details are not shown.
            if (m_bMemoryError)
            {
                m_sError = "Memory Card Failure!";
                FireInfo("Memory Card", m_sError);
                m_bFailed = true;
                CommsLib.Report(DbgLevel.Detail, m_sAddress, m_sError);
                ProgressDone(m_sError);
            }

            if (!string.IsNullOrEmpty(m_sError))
            {
                m_bFailed = true;
                CommsLib.Report(DbgLevel.Detail, m_sAddress, m_sError);
            }
            else
            {
                FireInfo("DAS Time", m_sCurrentTime);
                FireInfo("Next Log", m_sNextLog);
                FireInfo("Jitter", string.Format("{0} seconds", m_tsJitter.TotalSeconds));
                FireInfo("LogPeriod", string.Format("{0} minutes", m_tsLogPeriod.TotalMinutes));
                FireInfo("Multi-sample interval", string.Format("{0:F1} seconds", m_tsSublog.TotalSeconds));

                // Logging details are reported first, then a stopped unit is marked failed;
                // m_bCompleted is set only in this branch, without an earlier error.
                if (m_bLoggingOff)
                {
                    m_sError = "Unit is not logging!";
                    FireInfo("Logging", m_sError);
                    m_bFailed = true;
                    CommsLib.Report(DbgLevel.Detail, m_sAddress, m_sError);
                }
                m_bCompleted = true;
            }
            base.OnStatComplete();
        }
        #endregion STAT

        #region SENS

        public void setSensorComplete(Action act)
        {
            // Replaces any earlier callback rather than adding to it.
            m_actSensorComplete = act;
        }

        protected virtual void OnSensorComplete()
        {
            if (m_actSensorComplete != null)
            {
                m_actSensorComplete();
            }
            // ProgressDone runs whether or not a callback was set, closing the progress display
            // started in getSens.
            ProgressDone();
        }

        private void getSens()
        {
            CommandSENS oSens = CommandSENS.getCommand(m_sAddress);
            oSens.setSpecificHandler(ProcessSENS);
            // Cleared before the send, so SensorList is empty until a SENS reply arrives.
            m_sSensorList = "";
            sendCommand(oSens, m_nTimeout);
            ShowProgress("Get Sensor Readings", oSens);
        }

        private bool ProcessSENS(GenericMsg gm)
        {
            bool bRet = false;
            var oMsg = (gm as CommandSENS);
            if (oMsg != null)
            {
                m_sParams = stripDiag(oMsg.m_sParams);
                m_sParams = stripRange(m_sParams);
                m_sSensorList = m_sParams;

                // formatted as <tag>:<value>

                var aoSensors = CommandSENS.ProcessSensors(m_sSensorList);

                foreach (var oSet in aoSensors)
                {
                    // Each reading is named by its numeric type in brackets followed by the type's
                    // text name.
                    string sName = string.Format("({0}) {1}", oSet.Item1, CommandSENS.CvtSensTypeToString(oSet.Item1));
                    string sParam = string.Format("Reading:{0} {1}", oSet.Item2, oSet.Item3);
                    FireInfo(sName, sParam);
                }
                bRet = true;
                OnSensorComplete();
            }
            return bRet;
        }
        #endregion SENS

        #region TIME

        private void getTime()
        {
            // Empty time text with false builds a time query rather than a set command.
            CommandTIME oTime = CommandTIME.getCommand(m_sAddress, "", false);
            oTime.setSpecificHandler(ProcessTime);
            sendCommand(oTime, m_nTimeout);
            ShowProgress("Check Time", oTime);
        }

        private bool ProcessTime(GenericMsg gm)
        {
            bool bRet = false;
            var oMsg = (gm as CommandTIME);
            if (oMsg != null)
            {
                bRet = true;
                m_sParams = stripDiag(oMsg.m_sParams);
                m_sParams = stripRange(m_sParams);
                // A reply of the form "time;date" is reported as "date time"; any other shape is
                // reported unchanged.
                string[] sParts = oMsg.m_sTime.Split(new char[] { ';' });
                if (sParts.Length == 2)
                {
                    FireInfo("CPU Time", string.Format("{0} {1}", sParts[1], sParts[0]));
                }
                else
                {
                    FireInfo("CPU Time", oMsg.m_sTime);
                }
                // After reading the time the chain continues to the logging status, choosing the
                // SVP or STAT route as CheckLogging does.
                resetRetry();
                if (s_ns.getJobType() == "SVP")
                {
                    s_NextAction = sendSVP;
                }
                else
                {
                    s_NextAction = getSTAT;
                }
                s_NextAction();
            }
            return bRet;
        }

        #region SETTIME
        private void setTime()
        {
            // UTC is formatted as hours.minutes.seconds;day/month/two-digit year; the slashes are
            // quoted so the culture's date separator cannot replace them.
            string sCurrentTime = DateTime.UtcNow.ToString("HH.mm.ss;dd'/'MM'/'yy");
            CommandTIME oTime = CommandTIME.getCommand(m_bn.getAddress(), sCurrentTime, true);
            oTime.Subscribe(this);
            oTime.setSpecificHandler(ProcessSetTime);
            ShowProgress("Setting the Time", oTime);
            sendCommand(oTime, m_nTimeout);
        }

        private bool ProcessSetTime(GenericMsg gm)
        {
            bool bRet = false;
            var oMsg = (gm as CommandTIME);
            if (oMsg != null)
            {
                bRet = true;
                // An empty time in the reply is treated as no real-time clock support, which fails
                // the run and ends it with FireComplete instead of setting the DAS time.
                if (oMsg.m_sTime != "")
                {
                    FireInfo("CPU Time", oMsg.m_sTime);
                    resetRetry();
                    setDasTime();
                }
                else
                {
                    m_sError = "Set Time failed - No RTC Support!";
                    CommsLib.Report(DbgLevel.Detail, m_sAddress, m_sError);
                    m_bFailed = true;
                    FireComplete();
                }
            }
            return bRet;
        }

        private void setDasTime()
        {
            // command
            CommandSTDT oStdt = CommandSTDT.getCommand(m_bn.getAddress(), true);
            oStdt.Subscribe(this);
            oStdt.setSpecificHandler(ProcessDasTime);
            ShowProgress("Setting DAS Time", oStdt);
            // The DAS time command gets the modem timeout added to the normal timeout.
            sendCommand(oStdt, m_nTimeout + m_nMdmTimeout);
        }

        private bool ProcessDasTime(GenericMsg gm)
        {
            bool bRet = false;
            var oMsg = (gm as CommandSTDT);
            if (oMsg != null)
            {
                // Completion is marked as soon as an STDT reply arrives; success or failure is
                // carried by m_bFailed and m_sError.
                m_bCompleted = true;
                bRet = true;
                if (CheckForDasFail(oMsg))
                {
                    m_sError = "DAS Command not recognised";
                    m_bFailed = true;
                    FireSetTime();
                }
                else
                {
                    string sError = "";
                    // A MaxTimeOffset header parameter that parses as an integer overrides the
                    // command's allowed offset before the response is checked.
                    string sMax = s_ns.FindHeaderParam("MaxTimeOffset");
                    if (int.TryParse(sMax, out int nMax))
                    {
                        oMsg.m_nMaxOffset = nMax;
                    }
                    bool Ret = oMsg.CheckResponse(ref sError);
                    if (!Ret)
                    {
                        m_sError = sError;
                        CommsLib.Report(DbgLevel.Detail, m_sAddress, sError);
                        m_bFailed = true;
                        FireSetTime();
                    }
                    else
                    {
                        DateTime dtResult;
                        // A parsable DAS time is reformatted as day/month/year and time; otherwise
                        // the raw text is kept for display.
                        if (!string.IsNullOrEmpty(oMsg.m_sCurrentTime) && MDFTResp.ConvertStringToDT(oMsg.m_sCurrentTime, out dtResult))
                        {
                            m_dtCurrentTime = dtResult;
                            m_sCurrentTime = m_dtCurrentTime.ToString("dd/MM/yy HH:mm:ss");
                        }
                        else
                        {
                            m_sCurrentTime = oMsg.m_sCurrentTime;
                        }
                        FireInfo("DAS Time", m_sCurrentTime);
                        FireSetTime();
                    }
                }
            }
            // Runs for any message passed in, even one that is not an STDT reply.
            ProgressDone();
            return bRet;
        }
        #endregion SETTIME

        #endregion TIME

        #region BASELINES
        public void setBaselineComplete(Action act)
        {
            m_actBaselineComplete = act;
        }

        /// <summary>
        /// The callback fires and progress closes whether or not the SI reply contained any ranging
        /// results.
        /// </summary>
        protected virtual void OnBaselineComplete()
        {
            if (m_actBaselineComplete != null)
            {
                m_actBaselineComplete();
            }
            ProgressDone();
        }

        private void getBaselines()
        {
            // The node's Baseline parameter supplies the SI arguments; with fewer than five
            // comma-separated fields both value and PP default to "1" and no addresses are added.
            string sBaseline = m_bn.FindParam("Baseline");
            // B,9,3000,532,255,888

            string[] sBaseParams = sBaseline.Split(new char[] { ',' });
            string sValue = "1";
            string sPP = "1";
            int nTimeout = m_nTimeout;
            var asII = new List<string>();
            // For "B,9,3000,532,255,888" the value is 9, PP is 3000, the delay 532 adds
            // ceiling((532+640)/1000) = 2 to the timeout, the fifth field is skipped, and 888 is
            // the only address passed on.
            if (sBaseParams.Count() > 4)
            {
                sValue = sBaseParams[1];
                sPP = sBaseParams[2];
                decimal dDelay;
                if (decimal.TryParse(sBaseParams[3], out dDelay))
                {
                    nTimeout += (int)Math.Ceiling((dDelay + 640) / 1000);
                }
                for (int nInd = 5; nInd < sBaseParams.Count(); nInd++)
                {
                    asII.Add(sBaseParams[nInd]);
                }
            }
            CommandSI oSI = CommandSI.getCommand(m_sAddress, sValue, sPP, "DIAG1", asII.ToArray());
            oSI.setSpecificHandler(ProcessSI);
            // The timeout, including any delay addition, is doubled for the SI command.
            sendCommand(oSI, nTimeout * 2);
            ShowProgress("Check Baselines", oSI);
        }

        private bool ProcessSI(GenericMsg gm)
        {
            bool bRet = false;
            var oMsg = (gm as CommandSI);
            if (oMsg != null)
            {
                bRet = true;

                m_sRangesList = oMsg.m_sParams;
                // Each match reads one entry such as "IR12;R1000000;[A,B]": address 12, return
                // 1000000 and diagnostics "A,B"; the return and diagnostic parts are optional.
                Regex oRegex = new Regex(@"IR(?<Address>[0-9]+)(;R(?<Return>[0-9a-zA-Z]+))?(;\[(?<Diag>[A-Z0-9\,\.\-]+)\])?");
                string sAddress = "Ranging results";
                string sRange = "";
                string sDiag = "";
                if (oRegex.IsMatch(m_sRangesList))
                {
                    Group oSplit = null;
                    IBaseNode bn = null;
                    foreach (Match oMatch in oRegex.Matches(m_sRangesList))
                    {
                        sAddress = oMatch.Groups["Address"].Value;
                        bn = s_ns.findNodeFromAddress(oMatch.Groups["Address"].Value);
                        oSplit = oMatch.Groups["Return"];
                        // A return value is interpreted only when the address is found in the node
                        // store, because the node's TAT is needed for the conversion.
                        if (bn != null && oSplit != null && !string.IsNullOrEmpty(oSplit.Value))
                        {
                            // A return of "0" means the unit did not range; it sets m_sError but
                            // does not mark m_bFailed.
                            if (oSplit.Value == "0")
                            {
                                sRange = "No Range";
                                m_sError = string.Format("Ranging Failed for {0}", sAddress);
                                CommsLib.Report(DbgLevel.Detail, "Get Baselines", m_sError);
                            }
                            else if (double.TryParse(oSplit.Value, out double dRange))
                            {
                                // Removes the node's TAT times 1000 from the count and scales by
                                // sound speed over 2000000; TAT 320 and a count of 1000000 at 1500
                                // m/s give 510.0 m.
                                double dRangeMetres = ((dRange - (bn.TAT * 1000))) * s_ns.dblSoundSpeed / 2000000;
                                sRange = string.Format("{0}m", dRangeMetres.ToString("F1"));
                            }
                            else
                            {
                                sRange = oSplit.Value;
                                // A non-numeric return of "ok" in any letter case is shown as it
                                // is without being treated as an error.
                                if (oSplit.Value.ToLower() != "ok")
                                {
                                    m_sError = string.Format("Failed to interpret range result '{0}' from {1}", sRange, sAddress);
                                    CommsLib.Report(DbgLevel.Detail, "Get Baselines", m_sError);
                                }
                            }
                        }

                        oSplit = oMatch.Groups["Diag"];
                        if (oSplit != null && !string.IsNullOrEmpty(oSplit.Value))
                        {
                            sDiag = oSplit.Value;
                        }

                        FireInfo(sAddress, string.Format("{0} {1}", sRange, sDiag));
                    }
                    // Set once after all matches, so any error recorded during this run leaves the
                    // baseline check not completed; with no match at all m_bCompleted is left as
                    // it was.
                    m_bCompleted = string.IsNullOrEmpty(m_sError);
                }
                OnBaselineComplete();
            }
            return bRet;
        }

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
            ProgressDone();
        }

        private void getRange()
        {
            // With the direct RS232DAS link the MR command is sent to the target itself; otherwise
            // MI is sent to the instrument with the target listed in it.
            if (s_ns.getConnectedDevice() == enumConnectionType.RS232DAS)
            {
                sendMR(m_sTarget);
            }
            else
            {
                sendMI(m_sTarget);
            }
        }

        private void sendMR(string sTarget)
        {
            var oMR = CommandMR.getCommand(sTarget);
            oMR.setSpecificHandler(ProcessMR);
            sendCommand(oMR, m_nTimeout);
            ShowProgress("Test ranging", oMR);
        }

        private void sendMI(string sTarget)
        {
            var oMI = CommandMI.getCommand(m_sAddress);       // Sent to the instrument.
            // The MI command carries the job's WKT, diagnostic level 1 and the single target
            // address.
            oMI.m_sWkt = s_ns.getJob().WKT.ToString();
            oMI.m_nDiag = 1;
            oMI.m_lsII.Add(sTarget);
            oMI.setSpecificHandler(ProcessMI);
            sendCommand(oMI, m_nTimeout);
            ShowProgress("Test ranging", oMI);
        }

        private bool ProcessMR(GenericMsg gm)
        {
            bool bRet = false;
            var oMsg = (gm as CommandMR);
            if (oMsg != null)
            {
                m_sRange = oMsg.m_sRange;
                // Only an integer range is converted; any other reply is shown raw and leaves
                // m_bCompleted unchanged.
                if (int.TryParse(oMsg.m_sRange, out int nRange))
                {
                    m_sRange = s_ns.ConvertRange(nRange, null);
                    // ConvertRange returns the text "No Range" for a failed ranging, which is
                    // recorded as an error rather than a completion.
                    if (m_sRange == "No Range")
                    {
                        m_sError = string.Format("Ranging Failed for {0}", m_sTarget);
                        CommsLib.Report(DbgLevel.Detail, "Check Range", m_sError);
                    }
                    else
                    {
                        m_bCompleted = true;
                    }
                }

                FireInfo(m_sTarget, m_sRange);
                bRet = true;
                OnRangeComplete();
            }
            return bRet;
        }

        private bool ProcessMI(GenericMsg gm)
        {
            bool bRet = false;
            var oMsg = (gm as CommandMI);
            if (oMsg != null)
            {

                Regex oRegex = new Regex(@"IR(?<Address>[0-9]+)(;R(?<Return>[0-9a-zA-Z]+))?(;\[(?<Diag>[A-Z0-9\,\.\-]+)\])?");
                string sAddress = "Ranging results";
                string sRange = "";
                string sDiag = "";
                if (oRegex.IsMatch(oMsg.m_sParams))
                {
                    Group oSplit = null;
                    foreach (Match oMatch in oRegex.Matches(oMsg.m_sParams))
                    {
                        sAddress = oMatch.Groups["Address"].Value;
                        IBaseNode bn = s_ns.findNodeFromAddress(oMatch.Groups["Address"].Value);
                        oSplit = oMatch.Groups["Return"];
                        if (oSplit != null && !string.IsNullOrEmpty(oSplit.Value))
                        {
                            if (oSplit.Value == "0")
                            {
                                sRange = "No Range";
                                m_sError = string.Format("Ranging Failed for {0}", sAddress);
                                CommsLib.Report(DbgLevel.Detail, "Check Range", m_sError);
                            }
                            else if (double.TryParse(oSplit.Value, out double dRange))
                            {
                                // This removes the target's own TAT times 1000, or the fixed 320000
                                // when the target is not in the node store. For example, a count of
                                // 1000000 at 1500 m/s with 320000 removed gives
                                // (1000000-320000)*1500/2000000 = 510.0 m.
                                double dRangeMetres = ((dRange - (bn != null ? bn.TAT * 1000 : 320000))) * s_ns.dblSoundSpeed / 2000000;
                                sRange = string.Format("{0} m", dRangeMetres.ToString("F1"));
                            }
                            else
                            {
                                sRange = oSplit.Value;
                                if (oSplit.Value.ToLower() != "ok")
                                {
                                    m_sError = string.Format("Failed to interpret range result '{0}' from {1}", sRange, sAddress);
                                    CommsLib.Report(DbgLevel.Detail, "Check Range", m_sError);
                                }
                            }
                        }

                        oSplit = oMatch.Groups["Diag"];
                        if (oSplit != null && !string.IsNullOrEmpty(oSplit.Value))
                        {
                            sDiag = oSplit.Value;
                        }
                        // Recomputed for each match from m_sError, which is not cleared inside the
                        // loop, so one failed entry leaves the check incomplete for the rest of
                        // the reply.
                        m_bCompleted = string.IsNullOrEmpty(m_sError);
                        FireInfo(sAddress, string.Format("{0} {1}", sRange, sDiag));
                    }
                }
                // The reply is accepted and the callback fired even when no entry matches the
                // pattern.
                bRet = true;
                OnRangeComplete();
            }
            return bRet;
        }
        #endregion BASELINES

        /// <summary>
        /// Returns the last stripped SENS reply, or an empty string before any reply or after a new
        /// request is sent.
        /// </summary>
        public string SensorList
        {
            get { return m_sSensorList; }
        }

        #region SVP
        private void sendSVP()
        {
            // Sets s_NextAction to this method so that repeating the next action sends the SVP
            // status request again.
            s_NextAction = sendSVP;        // Round and round and round and ...
            CommandSVPC oSvpc = CommandSVPC.getCommand(m_sAddress, Ixmebex.CommandsDAS.SvpcCommands.ShowStatus, false);
            oSvpc.setSpecificHandler(ProcessSVP);
            oSvpc.Subscribe(this);
            ShowProgress("Request SVP Status", oSvpc);
            sendCommand(oSvpc, m_nTimeout);
        }

        private bool ProcessSVP(GenericMsg gm)
        {
            var oMsg = (gm as CommandSVPC);
            bool bRet = false;
            if (oMsg != null)
            {
                // A NO_REPLY or NO_DATA reply records an error and is accepted only when the retry
                // counter is zero; otherwise the method returns false.
                if (oMsg.m_sData.Contains("NO_REPLY") || oMsg.m_sData.Contains("NO_DATA"))
                {
                    m_sError = "Failed to get Response";
                    if (m_nRetry == 0)
                    {
                        bRet = true;
                    }
                }
                else if (CheckForDasFail(oMsg))
                {
                    m_sError = "DAS Command is not recognised";
                    m_bFailed = true;
                    m_bCompleted = true;
                }
                else
                {
                    var oResp = oMsg as ISvpcResponse;
                    if (oResp != null)
                    {
                        bRet = true;
                        m_bCompleted = true;
                        FireInfo("Memory", string.Format("{0}, Used {1}%", oResp.nSize, oResp.nPercentUsed));
                        FireInfo("Current Page", oResp.nPageNum.ToString());
                        // The state byte reads 1 to 127 as logging, 0 as stopped, and any value
                        // with the top bit set as a sensor error; a state of 130 gives 130 AND 128
                        // = 128, so it is a sensor error.
                        if ((oResp.btState > 0) && (oResp.btState < 128))
                        {
                            m_bLoggingOff = false;

                            FireInfo("Remaining Time", string.Format("{0} secs", oResp.nRemainingTime));
                            FireInfo("Start Pressure", string.Format("{0} kPa", oResp.dStartPressure));
                        }
                        else if (oResp.btState == 0)
                        {
                            // Stopped logging OK - Do not bother with other parameters
                            m_bLoggingOff = true;
                        }
                        else if ((oResp.btState & 128) == 128)
                        {
                            // SVP has sensor error
                            // This probably means the unit requires power cycling.
                            // There is no fix for this currently.
                            m_sError = "SVP Logging failed - Sensor Error";
                            m_bFailed = true;
                        }
                        // Status text, memory figures, page and flags are stored for every decoded
                        // SVP reply, whatever the state byte shows.
                        FireInfo("Status", oResp.sState);
                        m_sMemSize = oResp.nSize.ToString();
                        m_sMemUsed = string.Format("{0}%", oResp.nPercentUsed);
                        m_sPage = oResp.nPageNum.ToString();
                        m_sFlags = oResp.sState;

                        DateTime dtResult;
                        if (!string.IsNullOrEmpty(oResp.sCurrentTime) && MDFTResp.ConvertStringToDT(oResp.sCurrentTime, out dtResult))
                        {
                            m_dtCurrentTime = dtResult;
                            m_sCurrentTime = m_dtCurrentTime.ToString("dd/MM/yy HH:mm:ss");
                        }
                        else
                        {
                            m_sCurrentTime = oResp.sCurrentTime;
                        }

                        FireInfo("DAS Time", m_sCurrentTime);
                        m_bCompleted = true;
                    }
                }
                // Calls the base class handler directly, so the memory and logging checks in this
                // class's OnStatComplete are not run for SVP replies.
                base.OnStatComplete();
            }
            return bRet;
        }
        #endregion SVP
    }
}
