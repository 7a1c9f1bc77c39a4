/*
 * Keeps occurrence counts per category and set of name-value pairs, in a form XmlSerializer can
 * write and read. UsageCounters.IncrementCounter finds the Counter whose category and Fixed-type
 * pairs match the call, creates one if none does, and adds to its count. The GetCounters family
 * selects counters by category, "EventType" value, the severity in the "Message" text, and shared
 * text and event-ID filters in PassesFilters. CounterComparer orders counters by category and, for
 * Event counters, by count, event type, alarm severity and message. Exceptions are logged through
 * WindowsEvent.Log and swallowed, so callers get defaults or partial lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixmebex.UsageCounters
{
    public class Counter
    {
        int m_nCount = 0;
        [System.Xml.Serialization.XmlAttribute]
        public Category Category { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public int Count 
        { 
            get { return m_nCount; } 
            // Any assignment, including from Clone or the serializer, stamps LastTime with the
            // current UTC time. FirstTime is stamped only when the count goes from 0 to a positive
            // value.
            set 
            {
                if ((m_nCount == 0) && (value > 0))
                {
                    FirstTime = DateTime.UtcNow;
                }

                m_nCount = value; 
                LastTime = DateTime.UtcNow;
            } 
        }
        [System.Xml.Serialization.XmlAttribute(AttributeName = "First")]
        public DateTime FirstTime { get; set; }
        [System.Xml.Serialization.XmlAttribute(AttributeName = "Last")]
        public DateTime LastTime { get; set; }
        [System.Xml.Serialization.XmlElement(ElementName = "Data")]
        public List<NameValue> NVList { get; set; }

        public Counter()
        {
            try
            {
                Category = Category.Unknown;
                FirstTime = DateTime.MinValue;
                LastTime = DateTime.MinValue;
                NVList = new List<NameValue>();
            }
            catch (Exception o)
            {
                Ixmebex.Helpers.WindowsEvent.Log(o);
            }
        }

        /// <summary>
        /// Copies each pair with NameValue.Clone so later changes to the caller's list do not reach
        /// this counter; a null list throws, is logged and leaves NVList empty.
        /// </summary>
        public Counter(Category category, List<NameValue> nv)
        {
            try
            {
                Category = category;
                FirstTime = DateTime.MinValue;
                LastTime = DateTime.MinValue;
                NVList = new List<NameValue>();
                foreach (NameValue n in nv)
                {
                    NVList.Add(n.Clone());
                }
            }
            catch(Exception o)
            {
                Ixmebex.Helpers.WindowsEvent.Log(o);
            }
        }
        
        public static List<NameValue>GetFixedNVs( List<NameValue> allNVs)
        {
            // Returns a new list; the input list is not changed.
            List<NameValue> fixedNVs = allNVs.FindAll(NV => NV.Type == Type.Fixed);
            return fixedNVs;
        }

        /// <summary>
        /// The first pair with this name wins; returns null when the name is absent.
        /// </summary>
        public string GetValue(string name)
        {
            foreach (NameValue nv in NVList)
            {
                if (nv.Name == name)
                {
                    return nv.Value;
                }
            }
            return null;
        }

        public override int GetHashCode()
        {
            // XORs the category hash with the hash of each Fixed value, so order does not matter
            // and two equal Fixed values cancel out. Non-Fixed pairs and Count do not affect the
            // result.
            int nHash = Category.GetHashCode();
            List<NameValue> fixedNVs = GetFixedNVs(NVList);
            foreach (NameValue n in fixedNVs)
            {
                nHash ^= n.Value.GetHashCode();
            }
            return nHash;
        }

        public Counter Clone()
        {
            // Created through the default constructor, so its times start at MinValue.
            Counter clone = new Counter();
            try
            {
                // Goes through the Count setter, so the clone gets current times rather than the
                // source's timestamps; FirstTime is set only if Count is positive.
                clone.Count = Count;
                clone.Category = Category;
                foreach (NameValue nv in NVList)
                {
                    clone.NVList.Add(nv.Clone());
                }
            }
            catch (Exception o)
            {
                Ixmebex.Helpers.WindowsEvent.Log(o);
            }
            return clone;
        }

        public override bool Equals(object obj)
        {
            if (obj is Counter)
            {
                Counter c = obj as Counter;
                if (object.ReferenceEquals(this, obj))
                {
                    return true;
                }
                // Unlike IncrementCounter's matching, equality also needs the same Count and
                // compares every pair, not just the Fixed ones.
                bool b = Count == c.Count && Category == c.Category;
                if (b)
                {
                    b = NameValue.IsEqual(NVList, c.NVList);
                }
                return b;
            }
            return false;
        }

    }

    public class UsageCounters
    {
        public UsageCounters()
        {
            Product = "";
            Version = "";
            CheckPeriodMinutes = 0;
        }

        public UsageCounters(string sProduct, string sVersion, int nCheckPeriodMinutes)
        {
            Product = sProduct;
            Version = sVersion;
            CheckPeriodMinutes = nCheckPeriodMinutes;
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Product { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string Version { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public int CheckPeriodMinutes { get; set; }

        /// <summary>
        /// A public field, not a property; XmlSerializer writes each entry as a Counter element.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "Counter")]
        public List<Counter> Counters = new List<Counter>();

        public void IncrementCounter(Category category, int nIncrement = 1)
        {
            IncrementCounter(category, new List<NameValue>(), nIncrement);
        }
        /// <summary>
        /// Counters match on category plus Fixed pairs only. The non-Fixed pairs stored are those
        /// from the call that created the counter, and later calls with different non-Fixed values
        /// add to the same count without changing them.
        /// </summary>
        public void IncrementCounter(Category category, List<NameValue> nvList, int nIncrement = 1)
        {
            try
            {
                List<NameValue> fixedNVs = Counter.GetFixedNVs(nvList);
                Counter c = null;
                foreach (Counter tc in Counters)
                {
                    List<NameValue> counterFixedNVs = Counter.GetFixedNVs(tc.NVList);
                    if ((tc.Category == category) &&
                        NameValue.IsEqual(fixedNVs, counterFixedNVs))
                    {
                        c = tc;
                        break;
                    }

                }
                if (c == null)
                {
                    // A new counter starts at 0, so the += below stamps FirstTime when nIncrement
                    // is positive; with nIncrement 0 it stays at 0 with FirstTime at MinValue.
                    c = new Counter(category, nvList);
                    Counters.Add(c);
                }
                c.Count += nIncrement;
            }
            catch (Exception o)
            {
                Ixmebex.Helpers.WindowsEvent.Log(o);
            }
        }

        /// <summary>
        /// Counters with no Message value always pass. Otherwise both tests must pass. When bFilter
        /// is set and the text is non-empty, the message must contain the filter text, ignoring
        /// case. When bFilterEventID is set, the EventID value must parse to nEventID.
        /// </summary>
        private bool PassesFilters(string aMessage, string sEventID, bool bFilter, string sFilterText, bool bFilterEventID, int nEventID)
        {
            bool bPasses = false;
            try
            {
                if (aMessage != null)
                {
                    // Case is folded with the current culture's upper-case rules before the
                    // substring test, so filter "disk" matches "Disk full".
                    aMessage = aMessage.ToUpper();
                    sFilterText = sFilterText.ToUpper();

                    bool bMessagePasses = false;
                    bool bEventIDPasses = false;

                    if (bFilter && !String.IsNullOrEmpty(sFilterText))
                    {
                        if (aMessage.Contains(sFilterText))
                        {
                            bMessagePasses = true;
                        }
                    }
                    else
                    {
                        bMessagePasses = true;
                    }
                    if (bFilterEventID)
                    {
                        // A missing EventID fails the filter; a non-numeric one throws in
                        // Int32.Parse, is logged and fails too.
                        if (sEventID != null)
                        {
                            int eid = Int32.Parse(sEventID);
                            if (nEventID == eid)
                            {
                                bEventIDPasses = true;
                            }
                        }
                    }
                    else
                    {
                        bEventIDPasses = true;
                    }
                    if (bMessagePasses)
                    {
                        if (bEventIDPasses)
                        {
                            bPasses = true;
                        }
                    }
                 }
                else
                {
                    bPasses = true;
                }
            }
            catch (Exception o)
            {
                // A null sFilterText with a non-null message throws in ToUpper and ends up here,
                // so the counter is rejected.
                Ixmebex.Helpers.WindowsEvent.Log(o);
            }
            return bPasses;
        }

        /// <summary>
        /// Counters of the given category that pass PassesFilters, in list order.
        /// </summary>
        public List<Counter> GetCounters(Category category, bool bFilter, string sFilterText, bool bFilterEventID, int nEventID)
        {
            List<Counter> lc = new List<Counter>();
            try
            {
                foreach (Counter c in Counters)
                {
                    if (c.Category == category)
                    {
                        string sMessage = c.GetValue("Message");
                        string sEventID = c.GetValue("EventID");
                        if (PassesFilters(sMessage, sEventID, bFilter, sFilterText, bFilterEventID, nEventID))
                        {
                            lc.Add(c);
                        }
                    }
                }
            }
            catch (Exception o)
            {
                Ixmebex.Helpers.WindowsEvent.Log(o);
            }
            return lc;
        }
        /// <summary>
        /// Also requires the "EventType" value to equal sEventType exactly, case included; a null
        /// sEventType matches counters without that pair.
        /// </summary>
        public List<Counter> GetCounters(Category category, string sEventType, bool bFilter, string sFilterText, bool bFilterEventID, int nEventID)
        {
            List<Counter> lc = new List<Counter>();
            try
            {
                foreach (Counter c in Counters)
                {
                    if ((c.Category == category) && (c.GetValue("EventType") == sEventType))
                    {
                        string sMessage = c.GetValue("Message");
                        string sEventID = c.GetValue("EventID");
                        if (PassesFilters(sMessage, sEventID, bFilter, sFilterText, bFilterEventID, nEventID))
                        {
                            lc.Add(c);
                        }
                    }
                }
            }
            catch (Exception o)
            {
                Ixmebex.Helpers.WindowsEvent.Log(o);
            }
            return lc;
        }

        /// <summary>
        /// Every category except the given one, with the same filters.
        /// </summary>
        public List<Counter> GetCountersExcept(Category category, bool bFilter, string sFilterText, bool bFilterEventID, int nEventID)
        {
            List<Counter> lc = new List<Counter>();
            try
            {
                foreach (Counter c in Counters)
                {
                    if (c.Category != category)
                    {
                        string sMessage = c.GetValue("Message");
                        string sEventID = c.GetValue("EventID");
                        if (PassesFilters(sMessage, sEventID, bFilter, sFilterText, bFilterEventID, nEventID))
                        {
                            lc.Add(c);
                        }
                    }
                }
            }
            catch (Exception o)
            {
                Ixmebex.Helpers.WindowsEvent.Log(o);
            }
            return lc;
        }

        public List<Counter> GetAlarmCounters(eSeverity severity, bool bFilter, string sFilterText, bool bFilterEventID, int nEventID)
        {
            List<Counter> lc = new List<Counter>();
            try
            {
                foreach (Counter c in Counters)
                {
                    // Only Event counters whose "EventType" is exactly "SystemAlarm" are
                    // considered.
                    if ((c.Category == Category.Event) && (c.GetValue("EventType") == "SystemAlarm"))
                    {
                        string sMessage = c.GetValue("Message");
                        // A null message makes Regex.Match throw; the catch below logs it, ending
                        // the scan with the counters found so far.
                        System.Text.RegularExpressions.Match m = CounterComparer.SeverityMatcher.Match(sMessage);
                        if (m.Success)
                        {
                            // The group holds one digit, so the value is 0 to 9 before the cast.
                            eSeverity es = (eSeverity)Int32.Parse(m.Groups["Severity"].Value);
                            if (severity == es)
                            {
                                string sEventID = c.GetValue("EventID");
                                if (PassesFilters(sMessage, sEventID, bFilter, sFilterText, bFilterEventID, nEventID))
                                {
                                    lc.Add(c);
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception o)
            {
                Ixmebex.Helpers.WindowsEvent.Log(o);
            }
            return lc;
        }

    }

    public class CounterComparer : IComparer<Counter>
    {
        private SortBy m_SortBy = SortBy.EventTypeThenCount;

        public CounterComparer(SortBy sb = SortBy.EventTypeThenCount)
        {
            m_SortBy = sb;
        }

        /// <summary>
        /// Categories sort ascending by enum value, and counters in the same non-Event category
        /// compare as equal. Within Event, CountThenEventType orders by count then event type,
        /// while EventTypeThenCount orders by event type then count. Both put alarm severity right
        /// after the event type and use the message as the last tie-break.
        /// </summary>
        public int Compare(Counter sA, Counter sB)
        {
            int nRet = 0;
            try
            {
                if (sA.Category < sB.Category)
                {
                    nRet = -1;
                }
                else if (sA.Category > sB.Category)
                {
                    nRet = 1;
                }
                else
                {
                    nRet = 0;
                    if (sA.Category == Category.Event)
                    {
                        if (m_SortBy == SortBy.CountThenEventType)
                        {
                            // Higher counts come first: with counts 5 and 2, A gets -1 and sorts
                            // ahead.
                            if (sA.Count < sB.Count)
                            {
                                nRet = 1;
                            }
                            else if (sA.Count > sB.Count)
                            {
                                nRet = -1;
                            }
                            else
                            {
                                nRet = 0;
                            }
                        }
                        if (nRet == 0)
                        {
                            string aEventA = sA.GetValue("EventType");
                            string aEventB = sB.GetValue("EventType");
                            // Case-insensitive; String.Compare puts a null (missing) EventType
                            // before any text.
                            nRet = String.Compare(aEventA, aEventB, true);

                        }
                        if (nRet == 0)
                        {
                            string aEventA = sA.GetValue("EventType");
                            if (aEventA == "SystemAlarm")
                            {
                                string mA = sA.GetValue("Message");
                                string mB = sB.GetValue("Message");
                                System.Text.RegularExpressions.Match mTokenA = CounterComparer.SeverityMatcher.Match(mA);
                                System.Text.RegularExpressions.Match mTokenB = CounterComparer.SeverityMatcher.Match(mB);
                                // Severity decides only when both messages match SeverityMatcher,
                                // with higher digits first; if either fails to match, the
                                // comparison falls through.
                                if (mTokenA.Success && mTokenB.Success)
                                {
                                    int aSevA = Int32.Parse(mTokenA.Groups["Severity"].Value);
                                    int aSevB = Int32.Parse(mTokenB.Groups["Severity"].Value);
                                    if (aSevA < aSevB)
                                    {
                                        nRet = 1;
                                    }
                                    else if (aSevA > aSevB)
                                    {
                                        nRet = -1;
                                    }

                                }

                            }
                        }
                        if ((nRet == 0) && (m_SortBy == SortBy.EventTypeThenCount))
                        {
                            if (sA.Count < sB.Count)
                            {
                                nRet = 1;
                            }
                            else if (sA.Count > sB.Count)
                            {
                                nRet = -1;
                            }
                            else
                            {
                                nRet = 0;
                            }
                        }
                        if (nRet == 0)
                        {
                            string aMessageA = sA.GetValue("Message");
                            string aMessageB = sB.GetValue("Message");
                            nRet = String.Compare(aMessageA, aMessageB, true);
                        }
                    }
                }
            }
            catch (Exception o)
            {
                // Logged and swallowed; the value computed before the throw is returned, such as 0
                // when either argument is null.
                Ixmebex.Helpers.WindowsEvent.Log(o);
            }
            return nRet;
        }

        public enum SortBy
        {
            CountThenEventType,
            EventTypeThenCount
        }
        /// <summary>
        /// Finds "Sv" then a digit captured as Severity and "St" then a digit captured as State,
        /// anywhere in the text since it is not anchored; "Alarm Sv3St1 raised" gives Severity 3.
        /// </summary>
        public static System.Text.RegularExpressions.Regex SeverityMatcher = new System.Text.RegularExpressions.Regex(@"Sv(?<Severity>[0-9])St(?<State>[0-9]).*");
    }

}
