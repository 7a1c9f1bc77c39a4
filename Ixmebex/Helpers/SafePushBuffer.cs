using System;
using System.Collections.Generic;

namespace Ixmebex.Helpers
{
    /// <summary>
    /// This class implement an in memory queue / buffer and pushes them to the Func provided in the constructor. Bass on
    /// either exceeding the configured buffer size or a pre determined time elapsed
    /// </summary>
    /// <typeparam name="T">Type of object that the queue holds</typeparam>
    public class SafePushBuffer<T>
    {
        /// <summary>
        /// Complete constructor of this class
        /// </summary>
        /// <param name="sName">Name for this buffer used to for notification reasons</param>
        /// <param name="bufferHandler">The function to call when the buffer is ready to be pushed - can be null</param>
        /// <param name="nIntervalInMilliseconds">Interval in milliseconds for the buffer - default is 250 ms</param>
        /// <param name="nMaxBufferSize">Maximum number of items to hold in memory default is 100</param>
        public SafePushBuffer(string sName, Func<T[], bool> bufferHandler, uint nIntervalInMilliseconds = 250, uint nMaxBufferSize = 100)
        {
            // A null handler is allowed; each batch is then cleared and discarded without being
            // handed on.
            m_BufferHandler = bufferHandler;
            m_sPushBufferName = sName;
            m_nIntervalIn_ms = nIntervalInMilliseconds;
            m_nMaxBufferCount = nMaxBufferSize;
        }

        /// <summary>
        /// This method allows this class' user to set the interval ie increase it or decrease it
        /// </summary>
        public uint Interval
        {
            get { return m_nIntervalIn_ms; }
            set { m_nIntervalIn_ms = value; }
        }

        /// <summary>
        /// This method allows this class' user to set the max buffer count. Usual for increading it to say a much larger amount
        /// </summary>
        public uint MaxBufferCount
        {
            get { return m_nMaxBufferCount; }
            set { m_nMaxBufferCount = value; }
        }

        /// <summary>
        /// This method is used to insert an item into the buffer
        /// </summary>
        /// <param name="item">Items to be pushed into the buffer</param>
        public void Add(T item)
        {
            // Stays null unless this call takes a batch, so most calls push nothing.
            T[] data = null;

            //This lock ensure that only one thread / user of this method does not conflict with another
            lock (m_Buffer)
            {
                m_Buffer.Enqueue(item);
                // Limits are checked only inside Add, so queued items wait for the next Add even
                // after the interval has passed.
                if (BufferIntervalElapsedOrFull()) // only when an interval has elapsed, or the last insert made buffer count > max count
                {
                    // Copy and clear happen under one lock, so each item lands in exactly one
                    // batch.
                    data = m_Buffer.ToArray(); // get a copy of the queue
                    m_Buffer.Clear(); // now clear the original buffer
                }
            }

            // The handler runs outside the lock so a slow handler does not block other callers of
            // Add. Batches from different threads can therefore be handed on at the same time or
            // out of order.
            try //to handle the pushing of buffer data itself
            {
                if (m_BufferHandler != null && data != null)
                {
                    if (!m_BufferHandler(data))
                    {
                        // A false return is only logged; the batch is not kept or retried.
                        WindowsEvent.Log(m_sPushBufferName + " event handler failed!");
                    }
                }
            }
            catch (Exception exception)
            {
                WindowsEvent.Log(exception, m_sPushBufferName);
            }
        }

        /// <summary>
        /// Checks to see if the buffer interval has elapsed since the last check or if the current clear count exceeds the max permissible count
        /// </summary>
        private bool BufferIntervalElapsedOrFull()
        {
            bool bPush = false;

            //using the environment tick count is faster but has a weekness that it will reset after reaching the max value of uint32
            //but this can only be acheived by a single buffer that is constantly updated every 1ms which is near impossible
            //using DateTime.UtcNow.Tick is slower than tick count.
            int nCurrentTime = Environment.TickCount;
            // The cast to uint keeps the elapsed time right across TickCount wrapping: last =
            // int.MaxValue - 10 and now = int.MinValue + 5 gives 16. With a max count of 100, the
            // 100th queued item forces a push. A max count of 0 pushes on every Add.
            if ((uint)(nCurrentTime - m_LastUpdateTime_ms) > m_nIntervalIn_ms || m_Buffer.Count >= m_nMaxBufferCount)
            {
                // The timer restarts on every push, including one caused by a full buffer, so the
                // interval counts from the last push.
                m_LastUpdateTime_ms = nCurrentTime;
                bPush = true;
            }
            return bPush;
        }

        /// <summary>
        /// Actual item buffer / container
        /// </summary>
        private Queue<T> m_Buffer = new Queue<T>();

        /// <summary>
        /// Name assigned to this buffer
        /// </summary>
        private string m_sPushBufferName = string.Empty;

        /// <summary>
        /// The handler method that is called when the buffer needs to be pushed
        /// </summary>
        private Func<T[], bool> m_BufferHandler;

        /// <summary>
        /// Tick count at which the buffer was last pushed - starts at the time of construction
        /// </summary>
        private int m_LastUpdateTime_ms = Environment.TickCount;

        /// <summary>
        /// How ofthen the buffer should be pushed to the buffer handler
        /// </summary>
        private uint m_nIntervalIn_ms;

        /// <summary>
        /// Maximum permissible buffer count before it is pushed to the buffer handler
        /// </summary>
        private uint m_nMaxBufferCount;
    }
}
