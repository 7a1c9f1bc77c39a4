/*
 * Reads a unit's identity and status as one chain of commands, where each reply handler stores its
 * text and then sends the next request. Run clears the stored values, picks the target address and
 * starts at getFS. ContinueFromFS and OnStatComplete both continue at getVS. The getMS reply
 * handler, ProcessMS, moves on to the time, SC, US, REL, FVI and CKHW reads in that order. Before
 * every request the code calls resetRetry and sets s_NextAction to the step about to go out. In
 * this class only the CKHW reply calls FireComplete, and getResponses turns the collected fields
 * into tagged lines.
 */
using System;
using System.Collections.Generic;
using Commands6G;
using CommsLib6G;
using DalneTo;

namespace MessageHandler
{
    public class Acquire : TestConnection
    {
        /// <summary>
        /// Raw reply text of the time, REL, FVI and CKHW reads, kept after the chain finishes so
        /// getResponses can report it.
        /// </summary>
        public string m_sTime = "";
        public string m_sRel = "";
        public string m_sFvi = "";
        public string m_sCkhw = "";
        /// <summary>
        /// Host UTC clock at the moment a non-empty time reply arrived, not a value parsed from the
        /// unit. It stays DateTime.MinValue when the time read fails or has not run.
        /// </summary>
        protected DateTime m_dtTime = DateTime.MinValue;
        protected TimeSpan m_tsOffset = new TimeSpan();

        public Acquire()
        {
            m_sName = "Acquire";
        }

        protected override void Abort()
        {
        }

        /// <summary>
        /// Clears the fields this class adds, except m_tsOffset. Inherited reply strings are not
        /// touched here.
        /// </summary>
        protected void Reset()
        {
            m_sTime = "";
            m_sRel = "";
            m_sFvi = "";
            m_sCkhw = "";
            m_dtTime = DateTime.MinValue;
        }

        public void Run(BaseNode bn)
        {
            Run();
            Reset();
            // A passed node becomes the target of the chain; without one the unit on the cable is
            // read.
            if (bn != null)
            {
                m_bn = bn;
                m_sAddress = bn.getAddress();
            }
            // Direct mode is always switched on here, whatever device is connected.
            s_Command.setDirect(true);
            m_nTimeout = s_ns.getTimeout();
            // The step about to be sent is recorded in s_NextAction and the retry count reset
            // before sending, the pattern every later step repeats.
            s_NextAction = getFS;
            resetRetry();
            getFS();
        }

        /// <summary>
        /// Builds the result lines in a fixed order. FS, VS, CS, MS, SC and US put the value
        /// straight after the address, TIME and REL put a comma between them, and FVI and CKHW
        /// carry no address. The stat line is added unchanged, and only when non-empty. Example:
        /// address "12" and release "R1" give "REL:12,R1".
        /// </summary>
        public List<string> getResponses()
        {
            var lsRet = new List<string>();
            lsRet.Add(string.Format("FS:{0}{1}", m_sAddress, m_sFS));
            lsRet.Add(string.Format("VS:{0}{1}", m_sAddress, m_sVS));
            lsRet.Add(string.Format("CS:{0}{1}", m_sAddress, m_sCS));
            lsRet.Add(string.Format("MS:{0}{1}", m_sAddress, m_sMS));
            lsRet.Add(string.Format("TIME:{0},{1}", m_sAddress, m_sTime));
            lsRet.Add(string.Format("SC:{0}{1}", m_sAddress, m_sSC));
            lsRet.Add(string.Format("US:{0}{1}", m_sAddress, m_sUS));
            if (!string.IsNullOrEmpty(m_sStat)) lsRet.Add(m_sStat);
            lsRet.Add(string.Format("REL:{0},{1}", m_sAddress, m_sRel));
            lsRet.Add(string.Format("FVI:{0}", m_sFvi));
            lsRet.Add(string.Format("CKHW:{0}", m_sCkhw));
            return lsRet;
        }

        public DateTime getTime()
        {
            return m_dtTime;
        }

        public TimeSpan getOffset()
        {
            return m_tsOffset;
        }

        /// <summary>
        /// Once the FS stage is done the chain continues with the VS read.
        /// </summary>
        protected override void ContinueFromFS()
        {
            resetRetry();
            s_NextAction = getVS;
            getVS();
        }

        /// <summary>
        /// The reply handler and the subscription are both attached before sendCommand is called.
        /// </summary>
        protected override void getCS()
        {
            CommandCS cs = null;
            cs = CommandCS.getCommand(m_sAddress);
            ShowProgress("Retrieving Configuration Settings", cs);
            cs.setSpecificHandler(ProcessCS);
            cs.Subscribe(this);
            sendCommand(cs, m_nTimeout);
        }

        protected override void getMS()
        {
            CommandMS ms = null;
            ms = CommandMS.getCommand(m_sAddress);
            ShowProgress("Retrieve Modem Settings", ms);
            ms.Subscribe(this);
            ms.setSpecificHandler(ProcessMS);
            sendCommand(ms, m_nTimeout);
        }

        /// <summary>
        /// Returns false and changes nothing when the message is not a CommandMS. Otherwise it
        /// strips the diagnostic and range parts, trims carriage returns from both ends into m_sMS,
        /// and continues with the time read.
        /// </summary>
        protected override bool ProcessMS(GenericMsg gm)
        {
            var bRet = false;
            var mr = gm as CommandMS;
            if (mr != null)
            {
                bRet = true;
                ProgressDone("Modem Response");
                m_sParams = stripDiag(mr.m_sParams);
                m_sParams = stripRange(m_sParams);
                m_sMS = m_sParams.Trim('\r');
                resetRetry();
                s_NextAction = retrieveTime;
                retrieveTime();
            }
            return bRet;
        }

        /// <summary>
        /// After the stat stage the chain continues at getVS, the same step ContinueFromFS takes.
        /// </summary>
        protected override void OnStatComplete()
        {
            resetRetry();
            s_NextAction = getVS;
            getVS();
        }

        /// <summary>
        /// Addresses the node passed to Run, or an empty address when none was given, rather than
        /// m_sAddress. The empty time text with false is the form of the command that SetTime sends
        /// with a time string and true.
        /// </summary>
        private void retrieveTime()
        {
            var cmd = CommandTIME.getCommand(m_bn == null ? "" : m_bn.getAddress(), "", false);
            cmd.Subscribe(this);
            cmd.setSpecificHandler(ProcessTime);
            ShowProgress("Getting the Time", cmd);
            sendCommand(cmd, m_nTimeout);
        }


        /// <summary>
        /// A non-empty time is stored, m_dtTime takes the host receipt time, and completion is
        /// marked. An empty time records the error text and reports it. Either way the chain goes
        /// on to the SC read, so a unit without a clock still gets its remaining reads.
        /// </summary>
        private bool ProcessTime(GenericMsg gm)
        {
            var bRet = false;
            var mr = gm as CommandTIME;
            if (mr != null)
            {
                bRet = true;
                if (mr.m_sTime != "")
                {
                    m_dtTime = DateTime.UtcNow;
                    m_sTime = mr.m_sTime;
                    m_bCompleted = true;
                }
                else
                {
                    m_sError = "Set Time failed - No RTC Support!";
                    CommsLib.Report(DbgLevel.DBG_ERROR, m_sAddress, m_sError);
                }

                resetRetry();
                s_NextAction = getSC;
                getSC();
            }
            return bRet;
        }

        /// <summary>
        /// Splits on '.', ';' and '/', the separators SetTime writes, and needs exactly six integer
        /// fields in hour, minute, second, day, month, year order. Example: "14.05.09;03/02/24"
        /// gives parts 14, 05, 09, 03, 02, 24 and DateTime(24, 2, 3, 14, 5, 9). Any other shape
        /// returns false with dtRet left at the current UTC time. A field out of range for DateTime
        /// makes the constructor throw.
        /// </summary>
        private bool ConvertCpuTimeToDT(string sTime, out DateTime dtRet)
        {
            var bRet = false;
            var cDelim = new char[3] {'.', ';', '/'};
            dtRet = DateTime.UtcNow;
            if (!string.IsNullOrEmpty(sTime))
            {
                var parts = sTime.Split(cDelim);
                int hh;
                int mm;
                int ss;
                int dd;
                int MM;
                int yy;
                if (parts.Length == 6 &&
                    int.TryParse(parts[0], out hh) &&
                    int.TryParse(parts[1], out mm) &&
                    int.TryParse(parts[2], out ss) &&
                    int.TryParse(parts[3], out dd) &&
                    int.TryParse(parts[4], out MM) &&
                    int.TryParse(parts[5], out yy))
                {
                    dtRet = new DateTime(yy, MM, dd, hh, mm, ss);
                    bRet = true;
                }
            }

            return bRet;
        }

        private void getSC()
        {
            // Uses the get variant of SC together with m_sUid.
            var cSC = CommandSC.getCommand(m_sAddress, m_sUid, CommandSC.cmdVariants.SCvariant_get);
            cSC.setSpecificHandler(ProcessSC);
            ShowProgress("Reading Secure Configuration", cSC);
            cSC.Subscribe(this);
            sendCommand(cSC, m_nTimeout);
        }

        /// <summary>
        /// Stores the SC reply text untrimmed, while US, REL, FVI and CKHW drop trailing carriage
        /// returns.
        /// </summary>
        private bool ProcessSC(GenericMsg gm)
        {
            var bRet = false;
            var sc = gm as CommandSC;
            if (sc != null)
            {
                m_sSC = sc.m_sParams;
                bRet = true;
                resetRetry();
                s_NextAction = getUS;
                getUS();
            }

            return bRet;
        }

        private void getUS()
        {
            var cus = CommandUS.getCommand(m_sAddress);
            cus.setSpecificHandler(ProcessUS);
            ShowProgress("Reading Unit Settings", cus);
            cus.Subscribe(this);
            sendCommand(cus, m_nTimeout);
        }

        /// <summary>
        /// Returns false when the message is not a CommandUS. Otherwise it keeps the settings
        /// without trailing carriage returns and moves on to the release read.
        /// </summary>
        private bool ProcessUS(GenericMsg gm)
        {
            var bRet = false;
            var rel = gm as CommandUS;
            if (rel != null)
            {
                m_sUS = rel.m_sParams.TrimEnd('\r');
                bRet = true;
                resetRetry();
                s_NextAction = getREL;
                getREL();
            }

            return bRet;
        }

        private void getREL()
        {
            var crel = CommandREL.getCommand(m_sAddress, m_sUid);
            crel.setSpecificHandler(ProcessREL);
            ShowProgress("Reading Release Status", crel);
            crel.Subscribe(this);
            sendCommand(crel, m_nTimeout);
        }

        /// <summary>
        /// Same shape as ProcessUS: the release text goes to m_sRel, then the firmware version read
        /// follows.
        /// </summary>
        private bool ProcessREL(GenericMsg gm)
        {
            var bRet = false;
            var rel = gm as CommandREL;
            if (rel != null)
            {
                m_sRel = rel.m_sParams.TrimEnd('\r');
                bRet = true;
                resetRetry();
                s_NextAction = getFVI;
                getFVI();
            }

            return bRet;
        }

        private void getFVI()
        {
            var cfvi = CommandFVI.getCommand(m_sAddress);
            cfvi.setSpecificHandler(ProcessFVI);
            ShowProgress("Reading Firmware Version Info", cfvi);
            cfvi.Subscribe(this);
            sendCommand(cfvi, m_nTimeout);
        }

        /// <summary>
        /// Stores the firmware version text and moves on to the hardware status read.
        /// </summary>
        private bool ProcessFVI(GenericMsg gm)
        {
            var bRet = false;
            var fvi = gm as CommandFVI;
            if (fvi != null)
            {
                m_sFvi = fvi.m_sParams.TrimEnd('\r');
                bRet = true;
                resetRetry();
                s_NextAction = getCKHW;
                getCKHW();
            }

            return bRet;
        }

        private void getCKHW()
        {
            var cckhw = CommandCKHW.getCommand(m_sAddress);
            cckhw.setSpecificHandler(ProcessCKHW);
            ShowProgress("Reading Hardware Status", cckhw);
            cckhw.Subscribe(this);
            sendCommand(cckhw, m_nTimeout);
        }

        /// <summary>
        /// Last step of the chain: stores the hardware status and calls FireComplete. No further
        /// request is sent.
        /// </summary>
        private bool ProcessCKHW(GenericMsg gm)
        {
            var bRet = false;
            var ckhw = gm as CommandCKHW;
            if (ckhw != null)
            {
                m_sCkhw = ckhw.m_sParams.TrimEnd('\r');
                bRet = true;
                FireComplete();
            }

            return bRet;
        }
    }
}
