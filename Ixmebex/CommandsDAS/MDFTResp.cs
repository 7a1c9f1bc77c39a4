/*
 * Acts as the shared base for DAS commands sent through MDFT or DCMD. It adds patterns for the
 * >MDFT and >DCMD headers and for no-reply cases, matches incoming text against them, and collects
 * the binary payload that follows. A header's DC count sets how many bytes to expect. A '|' in the
 * stored message decides whether those bytes are awaited on this object through
 * m_Comms.expectBinary or not. When the bytes are complete and m_sRda is 0 or empty, they are
 * decoded as ASCII and passed through ParseMsg again, so a subclass's own reply pattern can match
 * the payload. Static helpers convert time strings, using a clock that tests can set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;
using Ixmebex.CommsLib6G;
using Ixmebex.HubComms;

namespace Ixmebex.CommandsDAS
{
    public abstract class MDFTResp : GenericMsg
    {
        public string m_sLda = "";
        public string m_sRda = "";
        public string m_sDc = "";
        public bool m_bSet;
        public string m_sData = "";
        /// <summary>
        /// Raw payload bytes gathered by ReceiveBinary; cleared by ResetParams and after each ASCII
        /// decode.
        /// </summary>
        public List<byte> m_lsBinaryData = new List<byte>();
        /// <summary>
        /// Sum of the DC counts seen since the last ResetParams; for example, headers with DC10 and
        /// DC5 expect 15 bytes.
        /// </summary>
        public int m_nExpectedBytes;
        public int m_nReceivedBytes;
        protected bool m_bRecording;
        /// <summary>
        /// Set when a DC of zero or a non-numeric count has been handled and nothing more is
        /// awaited. ResetParams clears it before each send.
        /// </summary>
        protected bool m_bProcessed;
        protected bool m_bDasFail;
        /// <summary>
        /// True when the stored header text contains a '|' after its first character, meaning the
        /// payload is collected here.
        /// </summary>
        protected bool m_bDataInline;
        /// <summary>
        /// A Tuple is used so that null means no override while any DateTime, including MinValue,
        /// can still be set.
        /// </summary>
        protected static Tuple<DateTime> s_dtUnitTestNow;
        public bool bDasFail
        {
            get { return m_bDasFail; }
        }
        /// <summary>
        /// ParseMsg uses the first pattern that matches, in list order. Subclasses call this before
        /// adding their own patterns, so their reply patterns are tried after the header and
        /// no-reply patterns.
        /// </summary>
        protected override void InitCommandResponses()
        {
            InitData();
            InitDCMD();
            InitNoReply("MDFT");
            InitNoReply("DCMD");
            m_bProcessed = false;
            m_bDataInline = false;
        }
        public bool isProcessed()
        {
            return m_bProcessed;
        }
        public bool isDataInline()
        {
            return m_bDataInline;
        }
        private void InitData()
        {
            // For example, ">MDFT:12,LDA3,RDA0,DC40" gives address 12, Lda 3, Rda 0 and 40
            // expected bytes.
            var ps = new ParamSet(@">MDFT:(?<Address>[0-9]+),LDA(?<Lda>[0-9]+),RDA(?<Rda>[0-9]+),DC(?<Dc>[0-9]+)", "DAS Data Response");
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Lda"));
            ps.m_lsParams.Add(new ParseCfgParam("Rda"));
            ps.m_lsParams.Add(new ParseCfgParam("Dc"));
            m_lsRegEx.Add(ps);
        }
        private void InitDCMD()
        {
            // For example, ">DCMD:DC40" carries only the byte count.
            var ps = new ParamSet(@">DCMD:DC(?<Dc>[0-9]+)", "DAS DCMD Response");
            ps.m_lsParams.Add(new ParseCfgParam("Dc"));
            m_lsRegEx.Add(ps);
        }
        /// <summary>
        /// Clears the header fields but not the byte counters, so bytes expected from earlier
        /// headers still count. The direct form is plain DCMD; otherwise the result is
        /// MDFT:&lt;address&gt;;W&lt;wakeup&gt; with no RS3 suffix and no command.
        /// </summary>
        public override string RePrompt(bool bDirect)
        {
            string sCmd = "DCMD";
            ClearParams();
            if (!bDirect)
            {
                sCmd = string.Format("MDFT:{0};W{1}", m_sAddress, s_sWakeupValue);
            }
            return sCmd;
        }
        public override bool ParseMsg(string sMsg)
        {
            bool bRet = false;
            MatchCollection mc = null;
            // Leading newlines are removed before matching and before the text is stored in
            // m_sData.
            sMsg = sMsg.TrimStart('\n');
            foreach (ParamSet ps in m_lsRegEx)
            {
                if (ps.m_RegEx.IsMatch(sMsg))
                {
                    // While inline data is pending, m_sData keeps the header text that SetParams
                    // checks for the '|'. ReceiveBinary sets m_sData to the decoded payload itself
                    // before calling back in.
                    if (!(this.isDataInline()))
                    {
                        m_sData = sMsg;
                    }
                    mc = ps.m_RegEx.Matches(sMsg);
                    foreach (Match m in mc)
                    {
                        // Parse Specifically
                        if (ps.ParseCmds(m))
                        {
                            SetParams(ps);
                        }
                    }
                    // Only the first matching pattern is used, and it counts as handled even if
                    // ParseCmds rejects every match.
                    bRet = true;
                    m_sDescription = ps.ToString();
                    break;
                }
            }
            // An unmatched line restarts the timer instead of ending the command.
            if (!bRet && m_lsRegEx.Count > 0)
            {
                StartTimer();
            }
            return bRet;
        }
        protected bool CheckForDasFail(string sMsg)
        {
            bool bRet = false;
            // Only text that begins exactly with %*1 counts; the flag stays set until ResetParams.
            if (sMsg.StartsWith("%*1"))
            {
                m_bDasFail = true;
                bRet = true;
            }
            return bRet;
        }
        protected virtual void ClearParams()
        {
            m_sLda = "";
            m_sRda = "";
            m_sDc = "";
            m_bDataInline = false;
        }
        /// <summary>
        /// The derived commands call this at the start of PrepareCommand, so each send begins with
        /// an empty buffer and zero counts.
        /// </summary>
        protected virtual void ResetParams()
        {
            ClearParams();
            m_bProcessed = false;
            m_bDasFail = false;
            m_lsBinaryData.Clear();
            m_nExpectedBytes = 0;
            m_nReceivedBytes = 0;
        }
        protected override bool SetParams(ParamSet ps)
        {
            // The result is kept in m_bNoReply so that the final branch can notify without reading
            // any fields.
            m_bNoReply = HandleNoDataOrReply(ps);
            bool bRet = false;
            if (!m_bNoReply)
            {
                foreach (ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        case "Address":
                            m_sAddress = pcp.sValue;
                            break;
                        case "Lda":
                            m_sLda = pcp.sValue;
                            break;
                        case "Rda":
                            m_sRda = pcp.sValue;
                            break;
                        case "Dc":
                            m_sDc = pcp.sValue;
                            int nExpected;
                            // A '|' at index 1 or later means the payload follows inline; a '|' at
                            // index 0, or none at all, leaves the data not inline.
                            int inlinePipe = m_sData.IndexOf('|');
                            // DC0 or a non-numeric count means there is no data. The command is
                            // marked processed and no-data and notified at once.
                            if (int.TryParse(pcp.sValue, out nExpected) && nExpected > 0)
                            {
                                m_nExpectedBytes += nExpected;
                                if (inlinePipe > 0)
                                {
                                    m_bDataInline = true;
                                    if (this.isBinaryReceiver())
                                    {
                                        m_Comms.expectBinary(this);
                                    }
                                }
                                else
                                {
                                    // Not inline: the bytes are expected elsewhere, so the command
                                    // stays unprocessed.
                                    m_bProcessed = false;
                                }
                            }
                            else
                            {
                                m_bProcessed = true;
                                m_bNoData = true;
                                Notify();
                                bRet = true;
                            }
                            break;
                    }
                }
            }
            // With a positive count and no inline data, Notify runs now. With inline data it waits
            // until ReceiveBinary has the full count.
            if (m_bNoReply)
            {
                Notify();
                bRet = true;
            }
            else if (!m_bProcessed)
            {
                Report(DbgLevel.Debug, string.Format("Expecting {0} bytes on {1} Port", m_sDc, m_bDataInline ? "this": "Modem"));
                if (!m_bDataInline)
                {
                    Notify();
                }
                bRet = true;
            }
            return bRet;
        }
        public override bool isBinaryReceiver()
        {
            return true;
        }
        public override string TranslateData()
        {
            return m_sData;
        }
        /// <summary>
        /// Each byte restarts the timer, and completion needs a known positive size; with DC40, the
        /// fortieth byte finishes it. When m_sRda is 0 or empty, the decoded text goes back through
        /// ParseMsg, so a subclass pattern can match it and notify through its own SetParams.
        /// Recording stops here only for a %*1 reply.
        /// </summary>
        public override bool ReceiveBinary(byte b)
        {
            bool bFinished = false;
            StartTimer();
            ++m_nReceivedBytes;
            if (!m_bRecording)
            {
                m_bRecording = true;
            }
            if (m_bRecording)
            {
                m_lsBinaryData.Add(b);
                // Don't finish until we know the size
                bFinished = m_nReceivedBytes >= m_nExpectedBytes && m_nExpectedBytes > 0;
                if (bFinished)
                {
                    if (m_sRda == "0" || m_sRda == "")
                    {
                        ASCIIEncoding ae = new ASCIIEncoding();
                        byte[] b2 = m_lsBinaryData.ToArray();
                        m_lsBinaryData.Clear();
                        m_sData = ae.GetString(b2);
                        ParseMsg(m_sData);
                        if (CheckForDasFail(m_sData))
                        {
                            m_bRecording = false;
                            Notify();
                        }
                    }
                    else
                    {
                        m_bRecording = false;
                        Notify();
                    }
                }
            }
            return bFinished;
        }
        /// <summary>
        /// Fixes the time that getDateTimeUtcNow returns, for unit tests.
        /// </summary>
        protected static void setNow(DateTime dt)
        {
            s_dtUnitTestNow = new Tuple<DateTime>(dt);
        }
        protected static DateTime getDateTimeUtcNow()
        {
            if (s_dtUnitTestNow != null)
            {
                return s_dtUnitTestNow.Item1;
            }
            return GenericWriter.getNow();
        }
        /// <summary>
        /// A string with a full date and time is used as given. One with only days or a time is
        /// applied to the current or test time by DateTimeHolder. Any other string returns false
        /// with MinValue.
        /// </summary>
        public static bool ConvertStringToDT(string sTime, out DateTime dtTime)
        {
            dtTime = DateTime.MinValue;
            bool bRet = false;
            DateTimeHolder dth = new DateTimeHolder(sTime);
            if (dth.isValid)
            {
                if (dth.hasDateAndTime())
                {
                    dtTime = dth.getDateTime();
                    bRet = true;
                }
                else if (dth.hasDaysOrTime())
                {
                    dtTime = dth.applyDaysAndTime(getDateTimeUtcNow());
                    bRet = true;
                }
            }

            return bRet;
        }
        /// <summary>
        /// Reads two-digit days, hours, minutes and seconds at offsets 6, 8, 10 and 12, and skips
        /// the first six characters. For example, "00000001023045" gives 1 day 2 h 30 min 45 s. A
        /// string shorter than 14 characters, or one with a non-numeric field, returns false and a
        /// zero span.
        /// </summary>
        public static bool ConvertStringToTS(string sTime, out TimeSpan tsSpan)
        {
            tsSpan = new TimeSpan();
            bool bRet = false;
            int nDays, nHours, nMinutes, nSeconds;
            if (sTime.Length >= 14 &&
                int.TryParse(sTime.Substring(6, 2), out nDays) &&
                int.TryParse(sTime.Substring(8, 2), out nHours) &&
                int.TryParse(sTime.Substring(10, 2), out nMinutes) &&
                int.TryParse(sTime.Substring(12, 2), out nSeconds)
                )
            {
                // int.TryParse accepts a sign, so a field such as "-5" parses and is clamped to 0
                // here instead of being rejected.
                tsSpan = tsSpan.Add(new TimeSpan(nDays > -1 ? nDays : 0, nHours > -1 ? nHours : 0, nMinutes > -1 ? nMinutes : 0, nSeconds > -1 ? nSeconds : 0));
                bRet = true;
            }
            return bRet;
        }
    }
}
