using System;
using System.Collections.Generic;
using System.Threading;

namespace Ixmebex.Helpers
{
    /// <summary>
    /// Which side of a LevelledReaderWriterLockSlim was being entered.
    /// </summary>
    public enum RW
    {
        Read,
        Write
    }

    /// <summary>
    /// A ReaderWriterLockSlim with a level: locks are taken in falling level order, so a thread that
    /// already owns a lock of lower level than the one it asks for is recorded as a problem in s_Problems.
    /// Enter returns an IDisposable that exits the lock.
    /// </summary>
    public class LevelledReaderWriterLockSlim
    {
        public static LevelledLockProblemCounter s_Problems = new LevelledLockProblemCounter();

        [ThreadStatic]
        private static List<LevelledLockInfo> s_OwnedLocks;

        private readonly ReaderWriterLockSlim m_Lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private readonly LevelledLockInfo m_Info;

        public LevelledReaderWriterLockSlim(double dLevel, string sName)
        {
            m_Info = new LevelledLockInfo(dLevel, sName);
        }

        public IDisposable EnterRead(int nTimeoutMS = Timeout.Infinite)
        {
            return Enter(RW.Read, nTimeoutMS);
        }

        public IDisposable EnterWrite(int nTimeoutMS = Timeout.Infinite)
        {
            return Enter(RW.Write, nTimeoutMS);
        }

        private IDisposable Enter(RW rw, int nTimeoutMS)
        {
            if (s_OwnedLocks == null)
            {
                s_OwnedLocks = new List<LevelledLockInfo>();
            }
            foreach (LevelledLockInfo owned in s_OwnedLocks)
            {
                if (owned.Level < m_Info.Level)
                {
                    s_Problems.Add(new LevelledLockProblemInfo(true, rw, m_Info, owned));
                }
            }
            bool bEntered = (rw == RW.Read) ? m_Lock.TryEnterReadLock(nTimeoutMS) : m_Lock.TryEnterWriteLock(nTimeoutMS);
            if (!bEntered)
            {
                throw new TimeoutException("LevelledReaderWriterLockSlim " + m_Info + " was not entered within " + nTimeoutMS + " ms");
            }
            s_OwnedLocks.Add(m_Info);
            return new Exiter(this, rw);
        }

        private class Exiter : IDisposable
        {
            private LevelledReaderWriterLockSlim m_Owner;
            private readonly RW m_RW;

            public Exiter(LevelledReaderWriterLockSlim owner, RW rw)
            {
                m_Owner = owner;
                m_RW = rw;
            }

            public void Dispose()
            {
                if (m_Owner != null)
                {
                    s_OwnedLocks.Remove(m_Owner.m_Info);
                    if (m_RW == RW.Read)
                    {
                        m_Owner.m_Lock.ExitReadLock();
                    }
                    else
                    {
                        m_Owner.m_Lock.ExitWriteLock();
                    }
                    m_Owner = null;
                }
            }
        }
    }
}
