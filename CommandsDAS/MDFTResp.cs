/*
 * Base for the DAS commands: it holds the MDFT header fields, the shared DCMD flag and the binary
 * receive buffer. It registers the header, DCMD and no-reply patterns ahead of any subclass
 * pattern. ParseMsg tries the patterns in order and hands the first match to the SetParams
 * override; the subclasses fall back to or call this class's SetParams for header fields. A
 * positive DC count sets how many bytes ReceiveBinary must collect before it decodes them as ASCII
 * and re-parses, or notifies. The time helpers convert DAS time strings against a clock that tests
 * can set.
 */
using CommsLib6G;
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace CommandsDAS
{
    public abstract class MDFTResp : GenericMsg
    {
        /// <summary>
        /// Static, so one setDCMD call switches the prefix for every command.
        /// </summary>
        protected static bool s_bUsingDCMD;
        public string m_sLda = "";
        public string m_sRda = "";
        public string m_sDc = "";
        public string m_sData = "";
        public Boolean m_bSet = false;

        /// <summary>
        /// Accumulates DC values across headers and is zeroed only by ResetParams.
        /// </summary>
        public int m_nExpectedBytes = 0;
        public List<byte> m_lsBinaryData = new List<byte>();
        public int m_nReceivedBytes = 0;

        protected Boolean m_bRecording;
        protected Boolean m_bProcessed;
        protected Boolean m_bDataInline;

        /// <summary>
        /// Wrapped in a Tuple so that null can mean no test clock is set.
        /// </summary>
        static protected Tuple<DateTime> s_dtUnitTestNow = null;

        public static void setDCMD(Boolean bSet)
        {
            s_bUsingDCMD = bSet;
        }

        /// <summary>
        /// Subclasses call this before adding their own pattern, so these four are tried first. A
        /// header line that matches here is not also tried against the command's pattern in the
        /// same ParseMsg call.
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
            // Matches a header such as ">MDFT:12,LDA0,RDA0,DC20"; all four numbers are required.
            ParamSet ps = new ParamSet(@">MDFT:(?<Address>[0-9]+),LDA(?<Lda>[0-9]+),RDA(?<Rda>[0-9]+),DC(?<Dc>[0-9]+)", "DAS Data Response");
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Lda"));
            ps.m_lsParams.Add(new ParseCfgParam("Rda"));
            ps.m_lsParams.Add(new ParseCfgParam("Dc"));
            m_lsRegEx.Add(ps);
        }
        private void InitDCMD()
        {
            ParamSet ps = new ParamSet(@">DCMD:DC(?<Dc>[0-9]+)", "DAS DCMD Response");
            ps.m_lsParams.Add(new ParseCfgParam("Dc"));
            m_lsRegEx.Add(ps);
        }

        public override string RePrompt(Boolean bDirect)
        {
            // In direct mode the bare word DCMD or MDFT is sent; otherwise only the address and
            // wake-up value are sent, without RS3. ClearParams keeps the binary buffer and
            // counters.
            String sCmd = s_bUsingDCMD ? "DCMD" : "MDFT";
            ClearParams();
            if (!bDirect)
            {
                sCmd = string.Format("MDFT:{0};W{1}", m_sAddress, s_sWakeupValue);
            }
            return sCmd;
        }

        public override bool ParseMsg(string sMsg)
        {
            bool bMatched = false;
            MatchCollection matches = null;
            // Leading newlines are stripped so that patterns can match at the start of the
            // message.
            sMsg = sMsg.TrimStart('\n'); 

            if (this.sName.Contains("GBMK") && sMsg.Contains('|'))
            {
                Report(DbgLevel.DbgArnd, string.Format("with {1} regular expressions, Parsing ({0})", sMsg, this.m_lsRegEx.Count));
            }

            foreach (ParamSet ps in m_lsRegEx)
            {
                if (ps.m_RegEx.IsMatch(sMsg))
                {
                    // Once inline data is flagged, m_sData is not overwritten here, so it keeps
                    // the text set earlier.
                    if (!isDataInline())
                    {
                        m_sData = sMsg;
                    }
                    // Every match of the winning pattern is parsed, but the break below means only
                    // the first matching pattern is used.
                    matches = ps.m_RegEx.Matches(sMsg);
                    foreach (Match m in matches)
                    {
                        if (ps.ParseCmds(m))
                        {
                            SetParams(ps);
                        }
                    }
                    bMatched = true;
                    m_sDescription = ps.ToString();
                    break;
                }
            }

            if (!bMatched && m_lsRegEx.Count > 0)
            {
                //we probably have a command with an incomplete message. 
                //start a timer so that if further complete message data is not received we 
                //can cancel the command.
                StartTimer();
            }

            return bMatched;
        }
        protected virtual void ClearParams()
        {
            m_sLda = "";
            m_sRda = "";
            m_sDc = "";
            m_bDataInline = false;
        }
        protected virtual void ResetParams()
        {
            ClearParams();
            m_bProcessed = false;
            m_lsBinaryData.Clear();
            m_nExpectedBytes = 0;
            m_nReceivedBytes = 0;
        }
        protected override Boolean SetParams(ParamSet ps)
        {
            // HandleNoDataOrReply runs first. On a no-reply match the header fields are skipped,
            // and the command is notified and reported complete below.
            m_bNoReply = HandleNoDataOrReply(ps);

            bool bComplete = false;
            if (!m_bNoReply)
            {
                foreach (ParseCfgParam p in ps.m_lsParams)
                {
                    switch (p.m_sName)
                    {
                        case "Address":
                            m_sAddress = p.sValue;
                            break;
                        case "Lda":
                            m_sLda = p.sValue;
                            break;
                        case "Rda":
                            m_sRda = p.sValue;
                            break;
                        case "Dc":
                            m_sDc = p.sValue;
                            Int32 nDc;
                            // ParseMsg sets m_sData just before this call. A '|' after the first
                            // character means the data follows on this port in the same message.
                            Int32 dIdx = m_sData.IndexOf('|');
                            // A DC of 0 or a non-number means no data follows, so the command is
                            // done here.
                            if (Int32.TryParse(p.sValue, out nDc) && nDc > 0)
                            {
                                //this is additive, as we previously add LDA data as binary (expectBinary), and then we want to add RDA data on to this.
                                m_nExpectedBytes += nDc;
                                if (dIdx > 0)
                                {
                                    m_bDataInline = true;
                                    if (isBinaryReceiver())
                                    {
                                        // Routes the following bytes on this port to
                                        // ReceiveBinary.
                                        m_Comms.expectBinary(this);
                                    }
                                }
                                else
                                {
                                    //re-process since this will now need us to wait for the binary
                                    m_bProcessed = false;
                                }
                            }
                            else
                            {
                                //we are processed
                                m_bProcessed = true;
                                m_bNoData = true;
                                bComplete = true;
                                Notify();
                            }
                            break;
                    }
                }
            }

            // When no no-reply is flagged, a match that leaves m_bProcessed false still returns
            // true. Only the modem-port case notifies here.
            if (m_bNoReply)
            {
                Notify();
                bComplete = true;
            }
            else if (!m_bProcessed)
            {
                if (m_bDataInline)
                {
                    Report(DbgLevel.DbgArnd,string.Format("Expecting {0} bytes on this Port", m_sDc));
                }
                else
                {
                    Report(DbgLevel.DbgArnd,string.Format("Expecting {0} bytes on Modem Port", m_sDc));
                    Notify();
                }
                bComplete = true;
            }

            return bComplete;
        }
        public override bool isBinaryReceiver() { return true; }
        public override string TranslateData()
        {
            return m_sData;
        }
        public override bool ReceiveBinary(Byte b)
        {
            bool bComplete = false;
            StartTimer();
            m_nReceivedBytes++;
            if (!m_bRecording)
            {
                m_bRecording = true;
            }

            if (m_bRecording)
            {
                m_lsBinaryData.Add(b);
                // The expected count must be positive, so bytes that arrive before any DC header
                // never complete. With DC20, the twentieth byte completes.
                bComplete = (m_nReceivedBytes >= m_nExpectedBytes) && (m_nExpectedBytes > 0);
                if (bComplete)
                {
                    // With no remote data (RDA "0" or empty), the bytes are a text reply. They are
                    // decoded as ASCII and fed back through ParseMsg so the subclass pattern can
                    // match them.
                    if (m_sRda == "0" || m_sRda == "")
                    {
                        //process the data and return
                        ASCIIEncoding enc = new ASCIIEncoding();
                        m_sData = enc.GetString(m_lsBinaryData.ToArray());
                        m_lsBinaryData.Clear();
                        ParseMsg(m_sData);
                    }
                    else
                    {
                        //this is a processed response, we don't wait for any responses from the modem, so stop recording
                        m_bRecording = false;
                        Notify();
                    }
                }
            }

            return bComplete;
        }
        protected static void setNow(DateTime dt)
        {
            // Fixes the clock that getDateTimeUtcNow returns, for use in tests.
            s_dtUnitTestNow = new Tuple<DateTime>(dt);
        }

        protected static DateTime getDateTimeUtcNow()
        {
            if (s_dtUnitTestNow != null)
            {
                return s_dtUnitTestNow.Item1;
            }
            return DateTime.UtcNow;
        }

        static public bool ConvertStringToDT(string sTime, out DateTime dtTime)
        {
            dtTime = DateTime.MinValue;
            bool bConverted = false;

            // DateTimeHolder parses sTime. A full date and time is used as is, while days or a
            // time alone are applied to the current UTC time or the test clock. Anything else
            // leaves DateTime.MinValue and returns false.
            DateTimeHolder dtHolder = new DateTimeHolder(sTime);

            if (dtHolder.isValid)
            {
                if (dtHolder.hasDateAndTime())
                {
                    dtTime = dtHolder.getDateTime();
                    bConverted = true;
                }
                else if (dtHolder.hasDaysOrTime())
                {
                    dtTime = dtHolder.applyDaysAndTime(getDateTimeUtcNow());
                    bConverted = true;
                }
            }
            return bConverted;
        }

        static public bool ConvertStringToTS(string sTime, out TimeSpan tsSpan)
        {
            tsSpan = new TimeSpan();
            bool bConverted = false;
            Int32 iDay, iHour, iMin, iSec;
            // Needs at least 14 characters. The first six are skipped, and the two-digit fields at
            // offsets 6, 8, 10 and 12 give days, hours, minutes and seconds, so "00000001020304"
            // yields 1 day 2:03:04.
            if (sTime.Length >= 14 && 
                Int32.TryParse(sTime.Substring(6, 2), out iDay) && 
                Int32.TryParse(sTime.Substring(8, 2), out iHour) && 
                Int32.TryParse(sTime.Substring(10, 2), out iMin) && 
                Int32.TryParse(sTime.Substring(12, 2), out iSec))
            {
                // A field that parses as negative, such as "-5", counts as 0.
                tsSpan = tsSpan.Add(new TimeSpan(iDay > -1 ? iDay : 0, iHour > -1 ? iHour : 0, iMin > -1 ? iMin : 0, iSec > -1 ? iSec : 0));
                bConverted = true;
            }
            return bConverted;
        }

    }
}
