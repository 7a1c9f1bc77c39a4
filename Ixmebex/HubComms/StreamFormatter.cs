using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Ixmebex.HubHelper;

namespace Ixmebex.HubComms
{
    /// <summary>
    /// Cuts the bytes a connection receives into telegrams and sends telegrams out through it.
    /// </summary>
    public abstract class StreamFormatter
    {
        protected Connection m_Connection;
        protected List<byte> Data = new List<byte>();
        protected byte[] m_EmptyTimestamp = new byte[6];
        public int m_nAlarmTriggerRecv;
        public int m_nAlarmTriggerTx;
        public FormatFlags m_FormatFlags;

        /// <summary>
        /// Raised for each telegram cut from the received bytes.
        /// </summary>
        public event Action<Telegram> TelegramEvent;

        public StreamFormatter(Connection conn)
        {
            m_Connection = conn;
            m_Connection.AddListener(DataReceived);
        }

        public virtual bool SupportsTelegrams()
        {
            return false;
        }

        protected virtual bool DataReceived(ref byte[] bytes)
        {
            return true;
        }

        /// <summary>
        /// Empty telegrams are dropped when the format strips them.
        /// </summary>
        protected void TelegramReceived(Telegram tg)
        {
            if (TelegramEvent != null && !(tg.Packet.Length == 0 && (m_FormatFlags & FormatFlags.StripEmptyTelegrams) != 0))
                TelegramEvent(tg);
        }

        /// <summary>
        /// Passes the bytes on as one telegram with no tag filter.
        /// </summary>
        protected void TelegramReceived(IEnumerable<byte> bytes)
        {
            Telegram tg = new Telegram();
            tg.Packet = bytes.ToArray();
            tg.m_MsgTag = TelegramUid.Filter_All();
            tg.Timestamp = GenericWriter.getNow();
            TelegramReceived(tg);
        }

        public virtual void SendTelegram(Telegram tg)
        {
            Write(tg.Packet);
        }

        protected void Write(byte[] data)
        {
            m_Connection.Write(ref data);
        }
    }

    /// <summary>
    /// Text lines: a telegram ends with any terminator byte of the format, which stays in it. With
    /// no terminators each received block is one telegram.
    /// </summary>
    public class AsciiStreamFormatter : StreamFormatter
    {
        protected IAsciiFormat m_Format;

        public AsciiStreamFormatter(Connection conn, IAsciiFormat af) : base(conn)
        {
            m_Format = af;
        }

        protected override bool DataReceived(ref byte[] bytes)
        {
            bool bResult = base.DataReceived(ref bytes);
            lock (Data)
            {
                foreach (byte b in bytes)
                {
                    Data.Add(b);
                    if (m_Format.isTerminator(b))
                    {
                        TelegramReceived(Data);
                        Data.Clear();
                    }
                }
                if (Data.Count > 0 && m_Format.getTerminators().Length == 0)
                {
                    TelegramReceived(Data);
                    Data.Clear();
                }
            }
            return bResult;
        }

        /// <summary>
        /// Adds the transmit terminator unless the telegram already ends with it.
        /// </summary>
        public override void SendTelegram(Telegram tg)
        {
            byte[] baTerm = m_Format.getTerminatingArray();
            Write(baTerm == null || m_Format.isTerminated(tg.Packet) ? tg.Packet : tg.Packet.Concat(baTerm).ToArray());
        }
    }

    /// <summary>
    /// Binary blocks of at most nMaxSize bytes; a shorter rest is passed on after nMaxDelay ms
    /// without more data.
    /// </summary>
    public class BinaryStreamFormatter : StreamFormatter
    {
        protected IBinaryFormat m_Format;
        private Timer m_tmFlush;

        public BinaryStreamFormatter(Connection conn, IBinaryFormat bf) : base(conn)
        {
            m_Format = bf;
            m_tmFlush = new Timer(x => Flush(0));
        }

        protected override bool DataReceived(ref byte[] bytes)
        {
            bool bResult = base.DataReceived(ref bytes);
            lock (Data)
            {
                Data.AddRange(bytes);
                Flush(Math.Max(1, m_Format.nMaxSize));
                if (Data.Count > 0)
                    m_tmFlush.Change(m_Format.nMaxDelay, Timeout.Infinite);
            }
            return bResult;
        }

        /// <summary>
        /// Passes on blocks of nSize bytes, or all that is held when nSize is 0.
        /// </summary>
        private void Flush(int nSize)
        {
            lock (Data)
            {
                do
                {
                    int n = nSize == 0 ? Data.Count : nSize;
                    if (n == 0 || Data.Count < n)
                        break;
                    TelegramReceived(Data.GetRange(0, n));
                    Data.RemoveRange(0, n);
                } while (nSize > 0);
            }
        }
    }

    /// <summary>
    /// Frames that start with the sync bytes A5 5A; a frame is passed on, sync included, when the
    /// next sync arrives.
    /// </summary>
    public class A55AStreamFormatter : StreamFormatter
    {
        public A55AStreamFormatter(Connection conn) : base(conn)
        {
        }

        protected override bool DataReceived(ref byte[] bytes)
        {
            bool bResult = base.DataReceived(ref bytes);
            lock (Data)
            {
                foreach (byte b in bytes)
                {
                    Data.Add(b);
                    int n = Data.Count - 2;
                    if (n > 0 && Data[n] == 0xA5 && Data[n + 1] == 0x5A)
                    {
                        TelegramReceived(Data.GetRange(0, n));
                        Data.RemoveRange(0, n);
                    }
                }
            }
            return bResult;
        }
    }
}
