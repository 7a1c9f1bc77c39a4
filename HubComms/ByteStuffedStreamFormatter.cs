using System;
using System.Collections.Generic;
using System.Linq;
using Ixmebex.HubHelper;

namespace HubComms
{
    /// <summary>
    ///     NSH byte stuffed protocol
    /// </summary>
    public class ByteStuffedStreamFormatter : StreamFormatter
    {
        private const int TF_DLE = 0x10;
        private const int TF_STX = 0x02;
        private const int TF_ETX = 0x03;

        #region Variable declaration

        /// <summary>
        /// Holds the telegram being built. It is kept between calls, so one telegram can span
        /// several receive chunks.
        /// </summary>
        protected List<Byte> m_TelegramData = new List<Byte>();

        #endregion

        #region Public delegates and enums

        #endregion

        #region Constructor

        public ByteStuffedStreamFormatter(Connection p) : base(p)
        {
        }

        #endregion

        #region Public methods

        #region Working methods

        public override bool SupportsTelegrams()
        {
            return false;
        }

        protected override bool DataReceived(ref byte[] bytes)
        {
            bool bResult = base.DataReceived(ref bytes);
            // A new lock object is made on every call, so this lock never excludes another thread.
            object locker = new Object();
            // Check whether any bytes are to be analysed
            if ((bytes == null) || (bytes.Length == 0))
                return bResult;
            lock (locker)
            {
                try
                {
                    // Add to our accumulator:
                    Data.AddRange(bytes);
                    // and analyse the entire contents of it:
                    while (Data.Count > 1)
                    {
                        // A DLE byte is always read together with the byte after it. If DLE is the
                        // last byte in the buffer, the while condition leaves it in Data until
                        // more bytes arrive.
                        if (Data[0] == 0x10)
                        {
                            switch (Data[1])
                            {
                                case TF_STX:
                                    {
                                        // DLE STX is a telegram start marker. Any other pattern
                                        // indicates a problem, and the bytes will be analysed and 
                                        // stripped appropriately
                                        m_TelegramData.Clear();
                                        // DLE STX drops any partly built telegram and starts a new
                                        // one with the marker kept.
                                        m_TelegramData.Add(TF_DLE);
                                        m_TelegramData.Add(TF_STX);
                                    }
                                    break;
                                case TF_ETX:
                                    {
                                        // DLE ETX is a telegram end marker, so raise the event now
                                        // we have a complete telegram. Any other pattern
                                        // indicates a problem, and the bytes will be analysed and 
                                        // stripped appropriately
                                        // send this info on somewhere
                                        m_TelegramData.Add(0x10);
                                        m_TelegramData.Add(0x03);
                                        Telegram tg = new Telegram();
                                        // The packet keeps its framing and doubled DLEs: it runs
                                        // from DLE STX to DLE ETX with no unstuffing.
                                        tg.Packet = m_TelegramData.ToArray();
                                        tg.m_MsgTag = TelegramUid.Filter_All();
                                        this.TelegramReceived(tg);
                                        m_TelegramData.Clear();
                                    }
                                    break;
                                default:
                                    {
                                        // DLE DLE is the escaped form of a data byte 0x10. The
                                        // stuffed pair is kept, and so is a DLE followed by any
                                        // other byte.
                                        if (Data[1] == TF_DLE)
                                        {
                                            m_TelegramData.Add(0x10);
                                            m_TelegramData.Add(0x10);
                                        }
                                        else
                                        {
                                            m_TelegramData.Add(0x10);
                                            m_TelegramData.Add(Data[1]);
                                        }
                                    }
                                    break;
                            }
                            Data.RemoveRange(0, 2); // either way, remove the two bytes we just analysed
                        }
                        else
                        {
                            // Just an ordinary data byte, add it to the outstanding bytes in the message
                            m_TelegramData.Add(Data[0]);
                            Data.RemoveAt(0);
                        }
                    }
                }
                catch (Exception e)
                {
                    FileWriter.LogMessage(e.ToString());
                }
            }
            // and pass it on through
            return bResult;
        }
        
        public override void SendTelegram(Telegram tg)
        {
            // Packets are written as given; this class does no stuffing or framing on send.
            m_Connection.Write(ref tg.Packet);
        }
        #endregion

        #endregion
    }
}
