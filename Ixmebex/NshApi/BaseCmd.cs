using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Ixmebex.NshApi
{
    /// <summary>
    /// Base of the hub controller's text commands. PrepareCommand gives the text to send; each
    /// reply line is tried against the registered patterns, and a match is handed to SetParams.
    /// </summary>
    public abstract class BaseCmd
    {
        protected string m_sName = "";
        protected List<CommsLib6G.ParamSet> m_lsRegEx = new List<CommsLib6G.ParamSet>();
        public bool m_bTimedout;
        private Action<BaseCmd> m_actNotify;

        protected abstract void InitCommandResponses();
        protected abstract string PrepareCommand();
        protected abstract bool SetParams(CommsLib6G.ParamSet ps);

        public string sName
        {
            get { return m_sName; }
        }

        protected void Initialise()
        {
            m_lsRegEx.Clear();
            InitCommandResponses();
        }

        public string getText()
        {
            return PrepareCommand();
        }

        /// <summary>
        /// The first pattern that matches the line decides; returns false when none does.
        /// </summary>
        public bool ParseMsg(string sLine)
        {
            bool bFound = false;
            foreach (CommsLib6G.ParamSet ps in m_lsRegEx)
            {
                Match m = ps.m_RegEx.Match(sLine);
                if (m.Success && ps.ParseCmds(m))
                {
                    bFound = SetParams(ps);
                    break;
                }
            }
            return bFound;
        }

        public void SubscribeToNotify(Action<BaseCmd> act) { m_actNotify += act; }

        protected void Notify()
        {
            if (m_actNotify != null)
                m_actNotify(this);
        }
    }
}
