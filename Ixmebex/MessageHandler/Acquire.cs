/*
 * Reads a status snapshot from one node by sending a chain of commands one at a time. Each reply
 * handler stores its result and then starts the next request. Run clears the collected fields,
 * points the chain at the given node and starts with the FS request. From the modem settings reply
 * onward the order is MS, TIME, SC, US, REL, FVI and CKHW, after which FireComplete ends the
 * chain. Before each request the step is stored in s_NextAction and the retry state is reset.
 * getResponses then formats the stored strings into labelled lines for the caller.
 */
using System;
using System.Collections.Generic;
using Ixmebex.DalneTo;
using Ixmebex.Commands6G;
using Ixmebex.CommsLib6G;

namespace Ixmebex.MessageHandler
{
    public class Acquire : TestConnection
    {
        /// <summary>
        /// Raw time text as the device returned it; it stays empty when the TIME reply carries no
        /// time.
        /// </summary>
        public string m_sTime = "";
        public string m_sRel = "";
        public string m_sFvi = "";
        public string m_sCkhw = "";
        /// <summary>
        /// UTC clock reading taken when a non-empty time reply arrived, which lets a caller relate
        /// m_sTime to the local clock; it is DateTime.MinValue before that and after Reset.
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
        /// Clears only the fields this class fills itself; m_tsOffset and the base-class results
        /// keep their values.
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
            // Base Run goes first, then the previous acquisition's values are cleared, so a step
            // that never replies leaves empty text instead of old data.
            Run();
            Reset();
            // A passed node becomes the target of the chain; without one the current target is
            // kept.
            if (bn != null)
            {
                m_bn = bn;
                m_sAddress = bn.getAddress();
            }

            // Commands go out in direct mode, using the timeout from the connection settings.
            s_Command.setDirect(true);
            m_nTimeout = s_ns.getTimeout();
            // The first step is recorded as the next action before it is sent, the same pattern
            // each later step follows.
            s_NextAction = getFS;
            resetRetry();
            getFS();
        }
        /// <summary>
        /// Builds the report lines in a fixed order. FS, VS, CS, MS, SC and US join address and
        /// value with no separator, so address "12" and m_sMS "AB" give "MS:12AB". TIME and REL put
        /// a comma between the two, and FVI and CKHW carry no address.
        /// </summary>
        public List<string> getResponses()
        {
            List<string> lsStats = new List<string>();
            lsStats.Add(string.Format("FS:{0}{1}", m_sAddress, m_sFS));
            lsStats.Add(string.Format("VS:{0}{1}", m_sAddress, m_sVS));
            lsStats.Add(string.Format("CS:{0}{1}", m_sAddress, m_sCS));
            lsStats.Add(string.Format("MS:{0}{1}", m_sAddress, m_sMS));
            lsStats.Add(string.Format("TIME:{0},{1}", m_sAddress, m_sTime));
            lsStats.Add(string.Format("SC:{0}{1}", m_sAddress, m_sSC));
            lsStats.Add(string.Format("US:{0}{1}", m_sAddress, m_sUS));
            // The stat line is added as stored and only when it has text, so the list holds ten
            // entries without it and eleven with it.
            if (!string.IsNullOrEmpty(m_sStat))
            {
                lsStats.Add(m_sStat);
            }
            lsStats.Add(string.Format("REL:{0},{1}", m_sAddress, m_sRel));
            lsStats.Add(string.Format("FVI:{0}", m_sFvi));
            lsStats.Add(string.Format("CKHW:{0}", m_sCkhw));
            return lsStats;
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
        /// After the FS reply the chain moves straight on to the VS request.
        /// </summary>
        protected override void ContinueFromFS()
        {
            resetRetry();
            s_NextAction = getVS;
            getVS();
        }
        protected override void getCS()
        {
            CommandCS csCom = null;
            csCom = CommandCS.getCommand(m_sAddress);
            ShowProgress("Retrieving Configuration Settings", csCom);
            csCom.setSpecificHandler(ProcessCS);
            csCom.Subscribe(this);
            sendCommand(csCom, m_nTimeout);
        }
        protected override void getMS()
        {
            CommandMS msCom = null;
            msCom = CommandMS.getCommand(m_sAddress);
            ShowProgress("Retrieve Modem Settings", msCom);
            msCom.Subscribe(this);
            msCom.setSpecificHandler(ProcessMS);
            sendCommand(msCom, m_nTimeout);
        }
        /// <summary>
        /// Returns false for any message that is not a CommandMS. Diagnostic and range parts are
        /// removed before carriage returns are trimmed from both ends. The result goes to m_sMS and
        /// the chain moves on to reading the time.
        /// </summary>
        protected override bool ProcessMS(GenericMsg gm)
        {
            bool bRet = false;
            CommandMS cms = gm as CommandMS;
            if (cms != null)
            {
                bRet = true;
                ProgressDone("Modem Response");
                m_sParams = stripDiag(cms.m_sParams);
                m_sParams = stripRange(m_sParams);
                m_sMS = m_sParams.Trim(new char[] { '\r' });
                resetRetry();
                s_NextAction = retrieveTime;
                retrieveTime();
            }
            return bRet;
        }
        protected override void OnStatComplete()
        {
            resetRetry();
            s_NextAction = getVS;
            getVS();
        }
        private void retrieveTime()
        {
            // Without a node the TIME command gets an empty address rather than m_sAddress.
            CommandTIME time = CommandTIME.getCommand(m_bn == null ? "" : m_bn.getAddress(), "", false);
            time.Subscribe(this);
            time.setSpecificHandler(ProcessTime);
            ShowProgress("Getting the Time", time);
            sendCommand(time, m_nTimeout);
        }

        /// <summary>
        /// Only a non-empty time marks the acquisition completed and stamps m_dtTime. An empty time
        /// records and reports an error instead. Both cases continue to SC, so the remaining
        /// settings are still read.
        /// </summary>
        private bool ProcessTime(GenericMsg gm)
        {
            bool bRet = false;
            CommandTIME time = gm as CommandTIME;
            if (time != null)
            {
                bRet = true;
                if (time.m_sTime != "")
                {
                    m_dtTime = DateTime.UtcNow;
                    m_sTime = time.m_sTime;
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
        /// Parses six integer fields split on '.', ';' or '/', taken in the order hour, minute,
        /// second, day, month, year. Any other field count or a non-integer field returns false and
        /// leaves dtRet at the current UTC time. Integers outside DateTime ranges, such as a month
        /// of 13, make the constructor throw ArgumentOutOfRangeException.
        /// </summary>
        private bool ConvertCpuTimeToDT(string sTime, out DateTime dtRet)
        {
            bool bRet = false;
            char[] chSep = { '.', ';', '/' };
            dtRet = DateTime.UtcNow;
            if (!string.IsNullOrEmpty(sTime))
            {
                string[] sParts = sTime.Split(chSep);
                int nHour, nMinute, nSecond, nDay, nMonth, nYear;
                if ((sParts.Length == 6) &&
                     int.TryParse(sParts[0], out nHour) &&
                     int.TryParse(sParts[1], out nMinute) &&
                     int.TryParse(sParts[2], out nSecond) &&
                     int.TryParse(sParts[3], out nDay) &&
                     int.TryParse(sParts[4], out nMonth) &&
                     int.TryParse(sParts[5], out nYear))
                {
                    // This constructor gives DateTimeKind.Unspecified, whereas the fallback value
                    // carries the UTC kind.
                    dtRet = new DateTime(nYear, nMonth, nDay, nHour, nMinute, nSecond);
                    bRet = true;
                }
            }
            return bRet;
        }
        private void getSC()
        {
            // Requests every configuration item at once, identified by m_sUid as well as the
            // address.
            CommandSC sc = CommandSC.getCommand(m_sAddress, m_sUid, CommandSC.cmdVariants.ALL_CONFIG);
            sc.setSpecificHandler(ProcessSC);
            ShowProgress("Reading Secure Configuration", sc);
            sc.Subscribe(this);
            sendCommand(sc, m_nTimeout);
        }
        private bool ProcessSC(GenericMsg gm)
        {
            bool bRet = false;
            CommandSC sc = gm as CommandSC;
            if (sc != null)
            {
                // SC parameters are stored untrimmed, unlike the US, REL, FVI and CKHW results,
                // which drop trailing carriage returns.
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
            CommandUS us = CommandUS.getCommand(m_sAddress);
            us.setSpecificHandler(ProcessUS);
            ShowProgress("Reading Unit Settings", us);
            us.Subscribe(this);
            sendCommand(us, m_nTimeout);
        }
        private bool ProcessUS(GenericMsg gm)
        {
            bool bRet = false;
            CommandUS us = gm as CommandUS;
            if (us != null)
            {
                m_sUS = us.m_sParams.TrimEnd(new char[] { '\r' });
                bRet = true;
                resetRetry();
                s_NextAction = getREL;
                getREL();
            }
            return bRet;
        }

        private void getREL()
        {
            // The STATUS variant only reads the release state; no release action is requested.
            CommandREL rel = CommandREL.getCommand(m_sAddress, m_sUid, -1, CommandREL.cmdVariants.STATUS);
            rel.setSpecificHandler(ProcessREL);
            ShowProgress("Reading Release Status", rel);
            rel.Subscribe(this);
            sendCommand(rel, m_nTimeout);
        }
        private bool ProcessREL(GenericMsg gm)
        {
            bool bRet = false;
            CommandREL rel = gm as CommandREL;
            if (rel != null)
            {
                m_sRel = rel.m_sParams.TrimEnd(new char[] { '\r' });
                bRet = true;
                resetRetry();
                s_NextAction = getFVI;
                getFVI();
            }
            return bRet;
        }

        private void getFVI()
        {
            CommandFVI fvi = CommandFVI.getCommand(m_sAddress);
            fvi.setSpecificHandler(ProcessFVI);
            ShowProgress("Reading Firmware Version Info", fvi);
            fvi.Subscribe(this);
            sendCommand(fvi, m_nTimeout);
        }
        private bool ProcessFVI(GenericMsg gm)
        {
            bool bRet = false;
            CommandFVI fvi = gm as CommandFVI;
            if (fvi != null)
            {
                m_sFvi = fvi.m_sParams.TrimEnd(new char[] { '\r' });
                bRet = true;
                resetRetry();
                s_NextAction = getCKHW;
                getCKHW();
            }
            return bRet;
        }

        private void getCKHW()
        {
            CommandCKHW ckhw = CommandCKHW.getCommand(m_sAddress);
            ckhw.setSpecificHandler(ProcessCKHW);
            ShowProgress("Reading Hardware Status", ckhw);
            ckhw.Subscribe(this);
            sendCommand(ckhw, m_nTimeout);
        }
        /// <summary>
        /// Last step of the chain: it stores the hardware status and fires completion without
        /// setting another next action.
        /// </summary>
        private bool ProcessCKHW(GenericMsg gm)
        {
            bool bRet = false;
            CommandCKHW ckhw = gm as CommandCKHW;
            if (ckhw != null)
            {
                m_sCkhw = ckhw.m_sParams.TrimEnd(new char[] { '\r' });
                bRet = true;
                FireComplete();
            }
            return bRet;
        }

    }
}
