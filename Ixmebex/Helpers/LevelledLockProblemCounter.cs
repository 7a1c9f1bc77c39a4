/*
 * Collects reports of out-of-order lock acquisition, each naming the lock being acquired and a
 * lock the thread already owns, and merges repeats into one entry with a count. The value types
 * here give matching Equals, == and != over their fields, and that is how repeated reports are
 * recognised. LevelledLockProblemCounter keeps its list under a private lock. Every ten minutes a
 * timer copies the list and clears it under that lock, sorts the copies by time stamp and writes
 * each to the Windows event log. Flush runs the same step on demand.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Threading;
using System.Windows.Forms;
using Ixmebex.Helpers.Properties;

namespace Ixmebex.Helpers
{
    /// <summary>
    /// Identifies a lock by its numeric level and its name; two instances are equal when both
    /// fields match, and Equals, == and GetHashCode all agree on that.
    /// </summary>
    public class LevelledLockInfo
    {
        public double Level { get; set; }
        public string Name { get; set; }

        public LevelledLockInfo(double level, string name) { Level = level; Name = name; }

        /// <summary>
        /// Copy constructor, used by LevelledLockProblemInfo's copy so that copies handed out by
        /// the counter do not share lock objects with the stored entries.
        /// </summary>
        public LevelledLockInfo(LevelledLockInfo src) { Level = src.Level; Name = src.Name; }

        public override int GetHashCode()
        {
            // Name must be non-null here; XOR of the two hashes gives equal objects equal hashes.
            return Name.GetHashCode() ^ Level.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            LevelledLockInfo other = obj as LevelledLockInfo;
            // Object.Equals is used instead of == so that the null test does not call back into
            // the overloaded operator.
            if (Object.Equals(other, null))
            {
                return false;
            }

            // Level is a double compared exactly, so levels that differ only by rounding count as
            // different locks.
            if (Name == other.Name && Level == other.Level)
            {
                return true;
            }

            return false;
        }
        public override string ToString()
        {
            return string.Format("[level={0}, name={1}]", Level, Name);
        }        

        /// <summary>
        /// Two nulls are equal and a single null is not; otherwise Name and Level must both match,
        /// as in Equals.
        /// </summary>
        public static bool operator == (LevelledLockInfo lhs, LevelledLockInfo rhs)
        {
            bool bResult = false;
            if (Object.Equals(lhs, null) == true)
            {
                // passed lhs is null
                if (Object.Equals(rhs, null) == true)
                {
                    // passed rhs is also null
                    bResult = true;
                }
                else
                {
                    // but passed rhs is not null
                    bResult = false;
                }
            }
            else
            {
                // passed lhs is not null
                if (Object.Equals(rhs, null) == true)
                {
                    // passed rhs is null
                    bResult = false;
                }
                else
                {
                    bResult = (lhs.Name == rhs.Name && lhs.Level == rhs.Level);
                }
            }
            return bResult;
        }

        /// <summary>
        /// The exact negation of ==, spelled out case by case.
        /// </summary>
        public static bool operator != (LevelledLockInfo lhs, LevelledLockInfo rhs)
        {
            bool bResult = false;
            if (Object.Equals(lhs, null) == true)
            {
                // passed lhs is null
                if (Object.Equals(rhs, null) == true)
                {
                    // passed rhs is also null
                    bResult = false;
                }
                else
                {
                    // but passed rhs is not null
                    bResult = true;
                }
            }
            else
            {
                // passed lhs is not null
                if (Object.Equals(rhs, null) == true)
                {
                    // passed rhs is null
                    bResult = true;
                }
                else
                {
                    bResult = (lhs.Name != rhs.Name || lhs.Level != rhs.Level);
                }
            }
            return bResult;
        }
    }
    /// <summary>
    /// One out-of-order acquisition report: the lock being acquired, the lock already owned,
    /// whether it came from a push or a pop of level, and whether it came from a read or a write
    /// entry. It also holds the latest time the report was seen and how many times it was seen.
    /// </summary>
    public class LevelledLockProblemInfo
    {
        public bool Push { get; set; }      // true = PushLevel, false = PopLevel
        public RW ReadWriteFlag { get; set; }  // RW.Read = EnterRead/ExitRead, RW.Write = EnterWrite/ExitWrite

        public LevelledLockInfo AcquiringLock { get; set; }
        public LevelledLockInfo AlreadyOwnedLock { get; set; }
        public DateTime TimeStamp { get; set; }
        public int NumberOfOccurrences { get; set; }

        public LevelledLockProblemInfo(bool bPush, RW rwFlag, LevelledLockInfo acquiringLock, LevelledLockInfo alreadyOwnedLock)
        {
            Push = bPush;
            ReadWriteFlag = rwFlag;
            AcquiringLock = acquiringLock;
            AlreadyOwnedLock = alreadyOwnedLock;
            // Time stamps are UTC. A new report starts with a count of one; Add raises the count
            // on an equal stored entry instead of storing a second one.
            TimeStamp = DateTime.UtcNow;
            NumberOfOccurrences = 1;
        }

        public LevelledLockProblemInfo(LevelledLockProblemInfo src)
        {
            Push = src.Push;
            ReadWriteFlag = src.ReadWriteFlag;
            // Copies both lock infos in depth, so changing a copy cannot change the stored entry;
            // both lock infos must be non-null in the source.
            AcquiringLock = new LevelledLockInfo(src.AcquiringLock);
            AlreadyOwnedLock = new LevelledLockInfo(src.AlreadyOwnedLock);
            TimeStamp = src.TimeStamp;
            NumberOfOccurrences = src.NumberOfOccurrences;
        }

        public override int GetHashCode()
        {
            // The hash covers only the identity fields and leaves out TimeStamp and
            // NumberOfOccurrences, matching Equals, so an entry keeps its hash while its count and
            // time change.
            return AcquiringLock.GetHashCode() ^ AlreadyOwnedLock.GetHashCode() ^ (int)ReadWriteFlag ^ (Push ? 1 : 0);
        }
        public override bool Equals(object obj)
        {
            LevelledLockProblemInfo other = obj as LevelledLockProblemInfo;
            if (Object.Equals(other, null))
            {
                return false;
            }

            // These lock comparisons use LevelledLockInfo's ==, so they compare by value and not
            // by reference.
            if (this.AcquiringLock == other.AcquiringLock
             && this.AlreadyOwnedLock == other.AlreadyOwnedLock
             && this.ReadWriteFlag == other.ReadWriteFlag
             && this.Push == other.Push )
            {
                return true;
            }

            return false;
        }
        public override string ToString()
        {
            // Any ReadWriteFlag other than RW.Read is shown as EnterWrite. Example: a push on
            // read, acquiring [level=2, name=B] while owning [level=1, name=A], seen three times,
            // gives "LevelledReaderWriterLockSlim.PushLevel.EnterRead Levelled Lock Exception",
            // then the two locks, then "Number of Occurrences = 3".
            string sResult = "LevelledReaderWriterLockSlim." +
                             (Push ? "PushLevel" : "PopLevel") +
                             (ReadWriteFlag == RW.Read ? ".EnterRead" : ".EnterWrite") +
                             " Levelled Lock Exception\r\n\r\n" +
							 " Out of order lock acquisition: Attempt to acquire lock " + AcquiringLock.ToString() + " while the thread already owns lock " + AlreadyOwnedLock.ToString() +
                             "\r\n\r\n" +
							 " >>> Number of Occurrences = " + NumberOfOccurrences.ToString();
            return sResult;
        }
        /// <summary>
        /// Uses the same null rules as LevelledLockInfo's ==; for two non-null values it agrees
        /// with Equals and ignores time stamp and count.
        /// </summary>
        public static bool operator == (LevelledLockProblemInfo lhs, LevelledLockProblemInfo rhs)
        {
            bool bResult = false;
            if (Object.Equals(lhs, null) == true)
            {
                // passed lhs is null
                if (Object.Equals(rhs, null) == true)
                {
                    // passed rhs is also null
                    bResult = true;
                }
                else
                {
                    // but passed rhs is not null
                    bResult = false;
                }
            }
            else
            {
                // passed lhs is not null
                if (Object.Equals(rhs, null) == true)
                {
                    // passed rhs is null
                    bResult = false;
                }
                else
                {
                    bResult = (lhs.AcquiringLock == rhs.AcquiringLock 
                            && lhs.AlreadyOwnedLock == rhs.AlreadyOwnedLock 
                            && lhs.ReadWriteFlag == rhs.ReadWriteFlag
                            && lhs.Push == rhs.Push);
                }
            }
            return bResult;
        }
        /// <summary>
        /// The exact negation of ==.
        /// </summary>
        public static bool operator != (LevelledLockProblemInfo lhs, LevelledLockProblemInfo rhs)
        {
            bool bResult = false;
            if (Object.Equals(lhs, null) == true)
            {
                // passed lhs is null
                if (Object.Equals(rhs, null) == true)
                {
                    // passed rhs is also null
                    bResult = false;
                }
                else
                {
                    // but passed rhs is not null
                    bResult = true;
                }
            }
            else
            {
                // passed lhs is not null
                if (Object.Equals(rhs, null) == true)
                {
                    // passed rhs is null
                    bResult = true;
                }
                else
                {
                    bResult = (lhs.AcquiringLock != rhs.AcquiringLock 
                            || lhs.AlreadyOwnedLock != rhs.AlreadyOwnedLock 
                            || lhs.ReadWriteFlag != rhs.ReadWriteFlag
                            || lhs.Push != rhs.Push);
                }
            }
            return bResult;
        }
    }
    /// <summary>
    /// Orders reports oldest first by TimeStamp, and equal stamps compare as 0. List.Sort is not
    /// stable, so reports with equal stamps can come out in any order.
    /// </summary>
    public class LevelledLockProblemInfoSorter : IComparer<LevelledLockProblemInfo>
    {
        public int Compare(LevelledLockProblemInfo problemA, LevelledLockProblemInfo problemB)
        {
            // d1 < d2 = -1, d1 == d2 = 0, d1 > d2 = 1
            if (problemA.TimeStamp == problemB.TimeStamp)
            {
                return 0;
            }
            return (problemA.TimeStamp < problemB.TimeStamp) ? -1 : 1;
        }
    }
    /// <summary>
    /// Keeps distinct problem reports with their occurrence counts, with every access to the list
    /// made under m_ListLock so that callers on different threads see a consistent list.
    /// </summary>
    public class LevelledLockProblemCounter
    {
        LevelledLockProblemInfoSorter m_TimeStampSorter = new LevelledLockProblemInfoSorter();

	    /// <summary>
	    /// Guards every read and write of m_LevelledLockProblemCounter; the timer callback reaches
	    /// the list only through GetCopyOfProblemList, which takes this lock.
	    /// </summary>
	    object m_ListLock = new object();

        List<LevelledLockProblemInfo> m_LevelledLockProblemCounter = new List<LevelledLockProblemInfo>();
        private NonReEntrantTimer m_LevelledLockProblemFlushTimer = new NonReEntrantTimer();

        public LevelledLockProblemCounter()
        {
            try
            {
                // 10 * 60 * 1000 = 600,000 ms, so stored reports are written out and cleared every
                // ten minutes.
                m_LevelledLockProblemFlushTimer.Interval = 10 * 60 * 1000; //ms
                m_LevelledLockProblemFlushTimer.Elapsed += new ElapsedEventHandler(m_LevelledLockProblemFlushTimer_Elapsed);
                m_LevelledLockProblemFlushTimer.Start();
            }
            catch (Exception e)
            {
                // If setting up the timer fails, the failure is only logged; Add still works, but
                // reports are then written out only when Flush is called.
                WindowsEvent.Log(e);
            }
        }

        private void m_LevelledLockProblemFlushTimer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            try
            {
                // Copies and empties the stored list in one locked step, so a report added after
                // this point waits for the next flush and is not lost. Logging then runs outside
                // the lock.
                List<LevelledLockProblemInfo> problemList = GetCopyOfProblemList(true);

                foreach (LevelledLockProblemInfo problem in problemList)
                {
                    // Each entry shows its latest time stamp and, through ToString, its occurrence
                    // count.
                    WindowsEvent.Log(problem.TimeStamp + " " + problem.ToString());
                }
            }
            catch (Exception ex)
            {
                WindowsEvent.Log(ex, "m_LevelledLockProblemFlushTimer_Elapsed failed");
            }
        }

        public void Add(LevelledLockProblemInfo newProblemInfo)
        {
            try
            {
                // A linear scan looks for an equal report, meaning the same two locks, push flag
                // and read/write flag. On a match the stored entry's count goes up by one and its
                // time stamp becomes the new report's. Otherwise newProblemInfo itself is stored,
                // not a copy. Example: adding the same report three times leaves one entry with
                // NumberOfOccurrences 3.
                lock (m_ListLock)
                {
                    bool bFoundDuplicate = false;
                    for (int i = 0; i < m_LevelledLockProblemCounter.Count; i++)
                    {
                        LevelledLockProblemInfo problemInfo = m_LevelledLockProblemCounter[i];
                        // This is LevelledLockProblemInfo's ==, so matching is by value and not by
                        // reference.
                        if (m_LevelledLockProblemCounter[i] == newProblemInfo)
                        {
                            m_LevelledLockProblemCounter[i].NumberOfOccurrences++;
                            m_LevelledLockProblemCounter[i].TimeStamp = newProblemInfo.TimeStamp;
                            bFoundDuplicate = true;
                            break;
                        }
                    }
                    if (!bFoundDuplicate)
                    {
                        m_LevelledLockProblemCounter.Add(newProblemInfo);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so Add never throws to its caller.
                WindowsEvent.Log(e, "LevelledLockProblemCounter.Add() failed");
            }
        }

        /// <summary>
        /// Returns deep copies sorted oldest first. With bClearListAfterwards true, the list is
        /// emptied during the same lock hold as the copy, so nothing added between copying and
        /// clearing is dropped. After an exception, the copies gathered so far are returned. An
        /// empty list is returned when nothing is stored.
        /// </summary>
        public List<LevelledLockProblemInfo> GetCopyOfProblemList(bool bClearListAfterwards = false)
        {
            List<LevelledLockProblemInfo> returnProblemList = new List<LevelledLockProblemInfo>();
            try
            {
                lock (m_ListLock)
                {

                    foreach (LevelledLockProblemInfo problemInfo in m_LevelledLockProblemCounter)
                    {
                        LevelledLockProblemInfo newCopyOfProblemInfo = new LevelledLockProblemInfo(problemInfo);
                        returnProblemList.Add(newCopyOfProblemInfo);
                    }

                    // The Count check only skips clearing a list that is already empty.
                    if (bClearListAfterwards == true && returnProblemList.Count > 0)
                    {
                        m_LevelledLockProblemCounter.Clear();
                    }
                }
                // Sort the problem list by the TimeStamp
                if (returnProblemList.Count > 0)
                {
                    // Sorting runs after the lock is released and works only on the private
                    // copies, so Add is not held up while it runs.
                    returnProblemList.Sort(m_TimeStampSorter);
                }

            }
            catch (Exception e)
            {
                WindowsEvent.Log(e, "LevelledLockProblemCounter.GetCopyOfProblemListThenClear() failed");
            }

            return returnProblemList;
        }

        public void Clear()
        {
            try
            {
                lock (m_ListLock)
                {
                    // Discards the stored reports without logging them.
                    m_LevelledLockProblemCounter.Clear();
                }
            }
            catch (Exception e)
            {
                WindowsEvent.Log(e, "LevelledLockProblemCounter.Clear() failed");
            }
        }

        public void Flush()
        {
            // Runs the timer's copy-clear-and-log step on the calling thread; passing null sender
            // and args is fine because the handler uses neither.
            m_LevelledLockProblemFlushTimer_Elapsed(null, null);
        }
		
    }
    /// <summary>
    /// Pairs a name with a 64-bit ID under value equality: Equals, == and GetHashCode use both
    /// fields, but ToString shows only the name, so two pairs can print the same yet be unequal.
    /// </summary>
    public class NameIDPair
    {
        /// <summary>
        /// Both public fields feed GetHashCode, so a pair used as a hash key must keep them
        /// unchanged while it is stored.
        /// </summary>
        public String Name = "";
        public Int64 ID;

        public NameIDPair(String name, Int64 id)
        {
            this.Name = name;
            this.ID = id;
        }

        public override string ToString()
        {
            return Name;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode() ^ ID.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            NameIDPair other = obj as NameIDPair;
            if (Object.Equals(other, null))
            {
                return false;
            }

            if (this.Name == other.Name 
             && this.ID == other.ID)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Two nulls are equal and a single null is not; otherwise both Name and ID must match.
        /// </summary>
        public static bool operator == (NameIDPair lhs, NameIDPair rhs)
        {
            bool bResult = false;
            if (Object.Equals(lhs, null) == true)
            {
                // passed lhs is null
                if (Object.Equals(rhs, null) == true)
                {
                    // passed rhs is also null
                    bResult = true;
                }
                else
                {
                    // but passed rhs is not null
                    bResult = false;
                }
            }
            else
            {
                // passed lhs is not null
                if (Object.Equals(rhs, null) == true)
                {
                    // passed rhs is null
                    bResult = false;
                }
                else
                {
                    bResult = (lhs.Name == rhs.Name && lhs.ID == rhs.ID);
                }
            }
            return bResult;
        }
        /// <summary>
        /// The exact negation of ==.
        /// </summary>
        public static bool operator != (NameIDPair lhs, NameIDPair rhs)
        {
            bool bResult = false;
            if (Object.Equals(lhs, null) == true)
            {
                // passed lhs is null
                if (Object.Equals(rhs, null) == true)
                {
                    // passed rhs is also null
                    bResult = false;
                }
                else
                {
                    // but passed rhs is not null
                    bResult = true;
                }
            }
            else
            {
                // passed lhs is not null
                if (Object.Equals(rhs, null) == true)
                {
                    // passed rhs is null
                    bResult = true;
                }
                else
                {
                    bResult = (lhs.Name != rhs.Name || lhs.ID != rhs.ID);
                }
            }
            return bResult;
        }
    }
}
