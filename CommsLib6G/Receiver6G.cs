/*
 * Parses each line that a CommsWrap notifies. ParseLine first cuts off anything before the first
 * '>'. It then runs the diagnostic pattern, whose XC, SNR and DBV values are reported to
 * subscribers. Finally it offers the line to the messages registered through the static Add,
 * stopping at the first message that is parsing and accepts it. The message list and the last
 * description are static, shared by every Receiver6G instance.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CommsLib6G
{
    // ==================================== 
    public class Receiver6G : IObserver<string>
    {
        // ====================================
        private IDisposable m_unsubscriber;
        protected string m_sName;
        // ====================================
        // ==================================== 
        protected List<ParamSet> m_lsRegEx = null;
        /// <summary>
        /// Values from the latest diagnostic match; a field that is missing or not an integer holds
        /// 0.
        /// </summary>
        int m_nXc;
        int m_nSnr;
        int m_nDbv;

        protected void InitDiagnostics()
        {
            // Matches text such as [XC12,SNR-3,DBV40 and captures 12, -3 and 40 in the named
            // groups. Each group accepts any run of digits and minus signs, so a value like 1-2
            // matches here but later fails integer parsing.
            ParamSet ps = new ParamSet("\\[XC(?<XC>[0-9\\-]+),SNR(?<SNR>[0-9\\-]+),DBV(?<DBV>[0-9\\-]+)", "Diagnostic");
            ps.m_lsParams.Add(new ParseCfgParam("XC"));
            ps.m_lsParams.Add(new ParseCfgParam("SNR"));
            ps.m_lsParams.Add(new ParseCfgParam("DBV"));

            if (m_lsRegEx == null)
            {
                m_lsRegEx = new List<ParamSet>();
            }
            m_lsRegEx.Add(ps);
        }
        // ==================================== 
        System.Action<int, int, int> m_actDiagnostics = null;

        public void SubscribeToDiagnostics(System.Action<int,int,int> act)
        {
            m_actDiagnostics += act;
        }
        public void UnsubscribeFromDiagnostics(System.Action<int, int, int> act)
        {
            m_actDiagnostics -= act;
        }
        protected void FireDiagnostic(int nXc, int nSnr, int nDbv)
        {
            if (m_actDiagnostics != null)
            {
                m_actDiagnostics(nXc, nSnr, nDbv);
            }
        }
        // ==================================== 
        protected void InnerParse(string sLine)
        {
            // Every pattern that matches is applied to each of its matches in turn, so a line
            // holding two diagnostic blocks fires the callback twice.
            MatchCollection mc = null;
            foreach (ParamSet ps in m_lsRegEx)
            {
                if (ps.m_RegEx.IsMatch(sLine))
                {
                    mc = ps.m_RegEx.Matches(sLine);
                    foreach (Match m in mc)
                    {
                        // ParseCmds must accept the match before values are read, and diagnostics
                        // fire only when at least one value parsed.
                        if (ps.ParseCmds(m))
                        {
                            if (SetParams(ps))
                            {
                                FireDiagnostic(m_nXc, m_nSnr, m_nDbv);
                            }
                        }
                    }
                }
            }
        }
        protected bool SetParams(ParamSet ps)
        {
            bool bChanged = false;
            // All three values are reset first, so a value absent from this match reads 0 rather
            // than an earlier one. For example, if SNR fails to parse, 0 is reported for it while
            // XC and DBV keep their new values.
            m_nXc = 0;
            m_nSnr = 0;
            m_nDbv = 0;

            int nNew;
            foreach (ParseCfgParam pcf in ps.m_lsParams)
            {
                switch (pcf.m_sName)
                {
                    case "XC":
                        if (int.TryParse(pcf.sValue, out nNew))
                        {
                            m_nXc = nNew;
                            bChanged = true;
                        }
                        break;
                    case "SNR":
                        if (int.TryParse(pcf.sValue, out nNew))
                        {
                            m_nSnr = nNew;
                            bChanged = true;
                        }
                        break;
                    case "DBV":
                        if (int.TryParse(pcf.sValue, out nNew))
                        {
                            m_nDbv = nNew;
                            bChanged = true;
                        }
                        break;
                }
            }
            return bChanged;
        }
        // ====================================
        static List<GenericMsg> s_MsgList = null;
        // ====================================
        public static string s_Description = "";

        public bool ParseLine(string sCmd)
        {
            bool bParsed = false;

            // Until a message is registered with Add, lines are not parsed at all, diagnostics
            // included.
            if (s_MsgList != null)
            {
                // What comes before the '>' is the OLA disclaimer
                int nPos = sCmd.IndexOf('>');
                // A '>' at index 0, or no '>', leaves the line unchanged. Otherwise the '>' is
                // kept as the first character, so abc>OK becomes >OK.
                if (nPos > 0)
                {
                    sCmd = sCmd.Substring(nPos);
                }
                InnerParse(sCmd);

                // Messages are tried in the order they were added. The first that is parsing and
                // accepts the line wins, and its text becomes s_Description.
                foreach (GenericMsg gm in s_MsgList)
                {
                    if (gm.isParsing && gm.ParseMsg(sCmd))
                    {
                        s_Description = gm.ToString();
                        bParsed = true;
                        break;
                    }
                }
            }
            return bParsed;
        }
        /// <summary>
        /// Static registration: a message added here is tried by every Receiver6G instance.
        /// </summary>
        public static void Add(GenericMsg gm)
        {
            if (s_MsgList == null)
            {
                s_MsgList = new List<GenericMsg>();
            }
            s_MsgList.Add(gm);

        }
        public Receiver6G(string sName)
        {
            m_sName = sName;
            // The diagnostic pattern is set up before any line arrives.
            InitDiagnostics();
        }
        // ==================================== 
        // ==================================== 
        public virtual void Subscribe(IObservable<string> provider)
        {
            if (provider != null)
            {
                m_unsubscriber = provider.Subscribe(this);
            }
        }
        public virtual void Unsubscribe()
        {
            m_unsubscriber.Dispose();
        }
        public void OnCompleted()
        {
            CommsLib.Report(DbgLevel.DbgInfo3, m_sName, "Receiver6G has completed");
            this.Unsubscribe();
        }
        public void OnError(Exception error)
        {
            CommsLib.Report(DbgLevel.DbgWarning, m_sName, string.Format("Receiver6G has received an error {0}", error.ToString()));
        }

        /// <summary>
        /// Called by the observable for each framed line; the parse result is discarded.
        /// </summary>
        public void OnNext(string value)
        {
            this.ParseLine(value);
        }
    }
}
