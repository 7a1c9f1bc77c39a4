/*
 * Keeps per-node status: four UTC timestamps stored as formatted text, memory size and usage,
 * log-due text, a TS value and two page pairs. The last page and retrieved page pair is saved; the
 * current last page and current page pair is not, and LoadConfig and Clear copy it from the saved
 * pair. SetConfig writes into a "NodeDetails" child. LoadConfig reads its keys from the element it
 * is handed, so callers pass that child itself. setTime stamps one timestamp, and getTime and
 * getTimes read them back.
 */
using System;
using Ixmebex.Helpers;

namespace Ixmebex.DalneTo
{
    public class NodeTest : INodeTest
    {
        /// <summary>
        /// Day first, two-digit year, 24-hour clock, minute resolution. The times are kept only as
        /// strings and never parsed back.
        /// </summary>
        public const string c_TimeFormat = "dd/MM/yy HH:mm";
        public const string c_sElement = "NodeDetails";
        #region Member Variables

        protected string m_sConfigured = "";
        protected string m_sChecked = "";
        protected string m_sRetrieved = "";
        protected string m_sPinged = "";

        /// <summary>
        /// These defaults (1, 0 and 3) match what LoadConfig uses for missing keys and what Clear
        /// restores.
        /// </summary>
        protected int m_nLastPage = 1;
        protected int m_nRetrieved = 0;
        protected int m_nTS = 3;
        protected string m_sMemSize = "";
        protected string m_sMemUsed = "";
        protected string m_sLogDue = "";
        protected int m_nCurrentPage = 1;
        protected int m_nCurrentLastPage = 1;
        #endregion

        public NodeTest()
        {
        }
        public NodeTest(IXmlLoad xl)
        {
            LoadConfig(xl);
        }

        public void SetConfig(IXmlSave xs)
        {
            xs = xs.GetChild(c_sElement);
            xs.SaveIfNotNull("Configured", m_sConfigured);
            xs.SaveIfNotNull("Checked", m_sChecked);
            xs.SaveIfNotNull("LastRetrieved", m_sRetrieved);
            xs.SaveIfNotNull("Pinged", m_sPinged);
            // Integers are saved as text. The current page pair is left out and is rebuilt from
            // these values when loading.
            xs.SaveIfNotNull("LastPage", m_nLastPage.ToString());
            xs.SaveIfNotNull("Retrieved", m_nRetrieved.ToString());
            xs.SaveIfNotNull("MemSize", m_sMemSize);
            xs.SaveIfNotNull("MemUsed", m_sMemUsed);
            xs.SaveIfNotNull("LogDue", m_sLogDue);
            xs.SaveIfNotNull("TS", m_nTS.ToString());
        }

        public void LoadConfig(IXmlLoad xl)
        {
            m_sConfigured = xl.Load("Configured", "");
            m_sChecked = xl.Load("Checked", "");
            m_sRetrieved = xl.Load("LastRetrieved", "");
            m_sPinged = xl.Load("Pinged", "");
            m_nLastPage = xl.Load("LastPage", 1);
            m_nRetrieved = xl.Load("Retrieved", 0);
            m_nTS = xl.Load("TS", 3);
            m_sMemSize = xl.Load("MemSize", "");
            m_sMemUsed = xl.Load("MemUsed", "");
            m_sLogDue = xl.Load("LogDue", "");
            // Retrieved data is always partial
            m_nCurrentLastPage = m_nLastPage;
            // The current page starts at the retrieved page count. For example, LastPage 12 and
            // Retrieved 5 give current page 5 of 12.
            m_nCurrentPage = m_nRetrieved;
        }

        public void setTime(eTimeType eT)
        {
            // Each case stamps the present UTC time. Time types without a case are ignored.
            switch (eT)
            {
                case eTimeType.Checked:
                    m_sChecked = DateTime.UtcNow.ToString(c_TimeFormat);
                    break;
                case eTimeType.Configured:
                    m_sConfigured = DateTime.UtcNow.ToString(c_TimeFormat);
                    break;
                case eTimeType.Retrieved:
                    m_sRetrieved = DateTime.UtcNow.ToString(c_TimeFormat);
                    break;
                case eTimeType.Pinged:
                    m_sPinged = DateTime.UtcNow.ToString(c_TimeFormat);
                    break;
                default:
                    break;
            }
        }

        public string getTime(eTimeType eT)
        {
            string s = "";
            // Time types without a case return an empty string.
            switch (eT)
            {
                case eTimeType.Checked:
                    s = m_sChecked;
                    break;
                case eTimeType.Configured:
                    s = m_sConfigured;
                    break;
                case eTimeType.Retrieved:
                    s = m_sRetrieved;
                    break;
                case eTimeType.Pinged:
                    s = m_sPinged;
                    break;
            }
            return s;
        }

        public void getTimes(string[] sa)
        {
            // Fills slots 1 to 4 and leaves slot 0 to the caller, so the array needs at least five
            // elements.
            sa[1] = m_sConfigured;
            sa[2] = m_sChecked;
            sa[3] = m_sRetrieved;
            sa[4] = m_sPinged;
        }

        public void setMemory(string sSize, string sUsed)
        {
            m_sMemSize = sSize;
            m_sMemUsed = sUsed;
        }

        public void setLogDue(string sDue)
        {
            m_sLogDue = sDue;
        }

        public void setLastCurrentPage(int last, int current)
        {
            // Changes only the unsaved current pair. The saved pair is set separately by
            // setLastRetrievedPage.
            m_nCurrentLastPage = last;
            m_nCurrentPage = current;
        }

        public void setLastRetrievedPage(int last, int retrieved)
        {
            m_nLastPage = last;
            m_nRetrieved = retrieved;
        }

        public void Clear()
        {
            m_sConfigured = "";
            m_sChecked = "";
            m_sRetrieved = "";
            m_sPinged = "";
            m_nLastPage = 1;
            m_nRetrieved = 0;
            m_nTS = 3;
            m_sMemSize = "";
            m_sMemUsed = "";
            m_sLogDue = "";
            // Current values follow the just-reset saved pair, giving current page 0 of last page
            // 1.
            m_nCurrentLastPage = m_nLastPage;
            m_nCurrentPage = m_nRetrieved;
        }

        #region INodeTest Interface

        public string sMemSize { get { return m_sMemSize; } }
        public string sMemUsed { get { return m_sMemUsed; } }
        public string sLogDue { get { return m_sLogDue; } }

        public int nTS
        {
            get
            {
                return m_nTS;
            }
            set
            {
                m_nTS = value;
            }
        }

        public int nLastPage
        {
            get
            {
                return m_nLastPage;
            }
        }

        /// <summary>
        /// Last page between 1 and nLastPage
        /// </summary>
        public int nRetrievedPage
        {
            get
            {
                return m_nRetrieved;
            }
        }

        /// <summary>
        /// Last page between 1 and nCurrentLastPage
        /// </summary>
        public int nCurrentPage
        {
            get
            {
                return m_nCurrentPage;
            }
        }

        public int nCurrentLastPage
        {
            get
            {
                return m_nCurrentLastPage;
            }
        }
        #endregion INodeTest Interface
    }
}
