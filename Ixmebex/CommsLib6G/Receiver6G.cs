/*
 * Observes assembled text lines from a connection wrapper. Each line is cut to start at its first
 * '>' when one appears after position 0, checked against diagnostic patterns, and then offered to
 * the registered messages. Diagnostic matches fire callbacks with the XC, SNR and DBV numbers. The
 * message list is static and shared by all instances; the first message that parses the line stops
 * the search and stores its description. Until some message is added, lines are ignored entirely,
 * diagnostics included.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Ixmebex.CommsLib6G;

namespace Ixmebex.CommsLib6G
{
    /// <summary>
    /// Regular expression dependant reception and parsing
    /// Subscribes to an observable text generator.
    /// </summary>
    public class Receiver6G : IObserver<string>
    {
        private IDisposable m_unsubscriber;
        protected string m_sName;
        protected List<ParamSet> m_lsRegEx;             //!< Regular expessions and parsing information for configuring
        private int m_nXc = 0;
        private int m_nSnr = 0;
        private int m_nDbv = 0;
        private Action<int,int,int> m_actDiagnostics = null;

        /// <summary>
        /// Inserts diagnostics into list of regular expressions
        /// </summary>
        protected void InitDiagnostics()
        {
            // Matches text such as "[XC12,SNR-3,DBV40". Each group accepts digits and '-', so a
            // capture like "-" or "1-2" is found but will fail to parse later.
            ParamSet ps = new ParamSet(@"\[XC(?<XC>[0-9\-]+),SNR(?<SNR>[0-9\-]+),DBV(?<DBV>[0-9\-]+)", "Diagnostic");
            ps.m_lsParams.Add(new ParseCfgParam("XC"));
            ps.m_lsParams.Add(new ParseCfgParam("SNR"));
            ps.m_lsParams.Add(new ParseCfgParam("DBV"));
            if (m_lsRegEx == null)
            {
                m_lsRegEx = new List<ParamSet>();
            }
            m_lsRegEx.Add(ps);
        }
        /// <summary>
        /// Subscribes to Diagnostic events
        /// </summary>
        /// <param name="act">Action to take, when event occurs</param>
        public void SubscribeToDiagnostics(Action<int, int, int> act)
        {
            m_actDiagnostics += act;
        }
        /// <summary>
        /// Unsubscribes from Diagnostic events
        /// </summary>
        /// <param name="act">Previously subscribed Action to take, when event occurs</param>
        public void UnsubscribeFromDiagnostics(Action<int, int, int> act)
        {
            m_actDiagnostics -= act;
        }
        /// <summary>
        /// Inner process to actually fire diagnostic event to any subscribers
        /// </summary>
        /// <param name="nXc">Excess Correlation</param>
        /// <param name="nSnr">Signal to Noise</param>
        /// <param name="nDbv">Doppler velocity</param>
        protected void FireDiagnostic(int nXc, int nSnr, int nDbv)
        {
            if (m_actDiagnostics != null)
            {
                m_actDiagnostics(nXc, nSnr, nDbv);
            }
        }
        protected void InnerParse(string sLine)
        {
            MatchCollection MatchList = null;

            // Every pattern set is tried, and each match is handled separately, so a line holding
            // two diagnostic blocks fires two callbacks.
            foreach (ParamSet ps in m_lsRegEx)
            {
                if (ps.m_RegEx.IsMatch(sLine))
                {
                    //Collection represents successful matched of the regular expression pattern against a string.
                    MatchList = ps.m_RegEx.Matches(sLine);

                    // Use foreach-loop.
                    foreach (Match Word in MatchList)
                    {
                        //Group represents the results from a single capturing group.
                        if (ps.ParseCmds(Word))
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
        /// <summary>
        /// Reads each parameter's value after ParseCmds succeeds. All three values are reset to 0
        /// first, so one that fails to parse is reported as 0. For example, "[XC12,SNR--,DBV5"
        /// fires (12, 0, 5). Returns true when at least one value parsed.
        /// </summary>
        protected bool SetParams(ParamSet ps)
        {
            bool bFound = false;

            m_nXc = 0;
            m_nSnr = 0;
            m_nDbv = 0;

            foreach (ParseCfgParam p in ps.m_lsParams)
            {
                switch (p.m_sName)
                {
                    case "XC":
                        int nXc;
                        if (int.TryParse(p.sValue, out nXc))
                        {
                            m_nXc = nXc;
                            bFound = true;
                        }
                        break;

                    case "SNR":
                        int nSnr;
                        if (int.TryParse(p.sValue, out nSnr))
                        {
                            m_nSnr = nSnr;
                            bFound = true;
                        }
                        break;

                    case "DBV":
                        int nDbv;
                        if (int.TryParse(p.sValue, out nDbv))
                        {
                            m_nDbv = nDbv;
                            bFound = true;
                        }
                        break;
                }
            }
            return bFound;
        }
        public bool ParseLine(string sCmd)
        {
            bool bFound = false;

            if (Receiver6G.s_MsgList != null)
            {
                // "A1>OK" becomes ">OK" and keeps the '>'. A line that starts with '>' is left as
                // it is.
                int idx = sCmd.IndexOf('>');
                if (idx > 0)
                {
                    sCmd = sCmd.Substring(idx);
                }

                InnerParse(sCmd);
                foreach (GenericMsg gm in Receiver6G.s_MsgList)
                {
                    // Only messages whose isParsing is true are tried. List order decides which
                    // message wins.
                    if (gm.isParsing && gm.ParseMsg(sCmd))
                    {
                        Receiver6G.s_Description = gm.ToString();
                        bFound = true;
                        break;
                    }
                }
                    
            }
            return bFound;
        }
        #region Static elements
        /// <summary>
        /// Shared by every Receiver6G on every port. Add appends without checking for duplicates.
        /// </summary>
        private static List<GenericMsg> s_MsgList = null;
        /// <summary>
        /// Overwritten by the latest successful parse from any instance.
        /// </summary>
        public static string s_Description = "";

        public static void Add(GenericMsg gm)
        {
            if (s_MsgList == null)
            {
                s_MsgList = new List<GenericMsg>();
            }
            s_MsgList.Add(gm);
        }

        #endregion
        public Receiver6G(string sName)
        {
            m_sName = sName;
            InitDiagnostics();
        }
        public virtual void Subscribe(IObservable<string> provider)
        {
            if (provider != null)
            {
                m_unsubscriber = provider.Subscribe(this);
            }
        }
        /// <summary>
        /// Assumes Subscribe was earlier given a non-null provider.
        /// </summary>
        public virtual void Unsubscribe()
        {
            m_unsubscriber.Dispose();
        }

        public void OnCompleted()
        {
            CommsLib.Report(DbgLevel.DbgInfo3,m_sName, "Receiver6G has completed");
            Unsubscribe();
        }

        public void OnError(Exception error)
        {
            CommsLib.Report(DbgLevel.DbgWarning, m_sName, string.Format("Receiver6G has received an error {0}", error.ToString()));
        }

        public void OnNext(string value)
        {
            // The result of ParseLine is discarded.
            ParseLine(value);
        }
    }
}
