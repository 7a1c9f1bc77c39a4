/*
 * Two thin wrappers around DateTime keep times from the monotonic and the synchronised time bases
 * apart as distinct types, so one cannot be passed where the other is expected. Each carries a
 * validity flag alongside its time, and neither converts to the other.
 */
using System;

namespace Ixmebex.Time
{
    /// <summary>
    /// A time on the monotonic (query performance counter) time base, see ITimeProvider.
    /// </summary>
    public struct QPCDateTime
    {
        public static readonly QPCDateTime MinValue = new QPCDateTime(DateTime.MinValue);
        public static readonly QPCDateTime MaxValue = new QPCDateTime(DateTime.MaxValue);

        private DateTime m_Time;
        /// <summary>
        /// Stored negated so that a default-initialised struct reads as valid.
        /// </summary>
        private bool m_bNotValid;

        public QPCDateTime(DateTime time)
        {
            m_Time = time;
            m_bNotValid = false;
        }

        public QPCDateTime(long nTicks, DateTimeKind kind) : this(new DateTime(nTicks, kind))
        {
        }

        public long Ticks { get { return m_Time.Ticks; } }
        public DateTimeKind Kind { get { return m_Time.Kind; } }
        public bool IsValid { get { return !m_bNotValid; } set { m_bNotValid = !value; } }

        public double ToOADate()
        {
            return m_Time.ToOADate();
        }

        /// <summary>
        /// Keeps the operand's validity; DateTime addition throws ArgumentOutOfRangeException when
        /// the result leaves DateTime's range, e.g. MaxValue plus one second.
        /// </summary>
        public static QPCDateTime operator +(QPCDateTime time, TimeSpan span)
        {
            return new QPCDateTime(time.m_Time + span) { IsValid = time.IsValid };
        }

        public override string ToString()
        {
            return m_Time.ToString();
        }
    }

    /// <summary>
    /// A time on the synchronised (PTP) time base, see ITimeProvider.
    /// </summary>
    public struct PTPDateTime
    {
        private DateTime m_Time;
        /// <summary>
        /// Negated like QPCDateTime's flag, so default(PTPDateTime) is valid.
        /// </summary>
        private bool m_bNotValid;

        /// <summary>
        /// Kind is kept as given; ticks outside DateTime's range make the constructor throw.
        /// </summary>
        public PTPDateTime(long nTicks, DateTimeKind kind)
        {
            m_Time = new DateTime(nTicks, kind);
            m_bNotValid = false;
        }

        public long Ticks { get { return m_Time.Ticks; } }
        public DateTimeKind Kind { get { return m_Time.Kind; } }
        public bool IsValid { get { return !m_bNotValid; } set { m_bNotValid = !value; } }

        public override string ToString()
        {
            return m_Time.ToString();
        }
    }
}
