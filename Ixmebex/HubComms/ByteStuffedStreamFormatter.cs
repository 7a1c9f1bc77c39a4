/*
 * Decodes DLE byte-stuffed frames: DLE STX starts a telegram and DLE ETX ends it. Incoming bytes
 * are appended to the base Data buffer and consumed in pairs or single bytes into m_TelegramData.
 * Each completed frame is raised through TelegramReceived with its markers still in place, tagged
 * with TelegramUid.Filter_All. convertToByteStuffed builds such a frame, while SendTelegram writes
 * a packet to the connection as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Ixmebex.HubHelper;

namespace Ixmebex.HubComms
{
    public class ByteStuffedStreamFormatter : StreamFormatter
    {
        public const int TF_DLE = 0x10;
        public const int TF_STX = 0x02;
        public const int TF_ETX = 0x03;
        /// <summary>
        /// The frame being assembled. It persists across calls, so one frame can span several
        /// receptions.
        /// </summary>
        protected List<Byte> m_TelegramData = new List<byte>();

        public ByteStuffedStreamFormatter(Connection p) : base(p)
        {

        }
        public override bool SupportsTelegrams()
        {
            return false;
        }

        protected override bool DataReceived(ref byte[] bytes)
        {
            bool bResult = base.DataReceived(ref bytes);
            if (bytes == null || bytes.Length == 0)
                return bResult;
            object obj = new object();
			try
			{					
				Monitor.Enter(obj);
                Data.AddRange(bytes);
                // Loops while at least two bytes remain. A trailing DLE therefore waits in Data
                // for its partner, and a single last byte waits as well.
                while (1 < Data.Count)
                {
                    if (Data[0] == TF_DLE)
                    {
                        // Example: Data 10 02 41 10 10 10 03 yields 10 02, then 41, then 10 10,
                        // then a telegram whose packet is all seven bytes. Doubled DLEs are not
                        // reduced.
                        switch (Data[1])
                        {
                            case TF_STX:
                                {
                                    // DLE STX throws away any partly built frame and starts a new
                                    // one, so bytes gathered before it are lost.
                                    m_TelegramData.Clear();
                                    m_TelegramData.Add(TF_DLE);
                                    m_TelegramData.Add(TF_STX);
                                    break;
                                }
                            case TF_ETX:
                                {
                                    // A DLE ETX with no earlier STX still emits whatever bytes
                                    // have collected.
                                    m_TelegramData.Add(TF_DLE);
                                    m_TelegramData.Add(TF_ETX);
                                    Telegram tg = new Telegram();
                                    tg.Packet = m_TelegramData.ToArray();
                                    tg.m_MsgTag = TelegramUid.Filter_All();
                                    TelegramReceived(tg);
                                    m_TelegramData.Clear();
                                    break;
                                }
                            case TF_DLE:
                                {
                                    m_TelegramData.Add(TF_DLE);
                                    m_TelegramData.Add(TF_DLE);
                                    break;
                                }
                            default:
                                {
                                    m_TelegramData.Add(TF_DLE);
                                    m_TelegramData.Add(Data[1]);
                                    break;
                                }
                        }
                        // Consumes both bytes of the DLE pair.
                        Data.RemoveRange(0, 2);
                    }
                    else
                    {
                        m_TelegramData.Add(Data[0]);
                        Data.RemoveAt(0);
                    }
                }
			}
			catch (Exception ex)
			{
                // An exception, for example from a TelegramReceived subscriber, is logged and ends
                // processing for this call. Unconsumed bytes stay in Data.
                FileWriter.LogMessage(ex.ToString());
			}
			finally
			{
				Monitor.Exit(obj);
			}
            return bResult;
        }

        public override void SendTelegram(Telegram tg)
        {
            this.m_Connection.Write(ref tg.Packet);
        }
        /// <summary>
        /// Doubles every DLE and wraps the result in DLE STX and DLE ETX. For example, 41 10 42
        /// becomes 10 02 41 10 10 42 10 03.
        /// </summary>
        public static byte[] convertToByteStuffed(byte[] data)
        {
            List<byte> lb = new List<byte>();
            lb.Add(TF_DLE);lb.Add(TF_STX);
            foreach (byte b in data)
            {
                if (b == TF_DLE)
                    lb.Add(TF_DLE);
                lb.Add(b);
            }
            lb.Add(TF_DLE); lb.Add(TF_ETX);
            return lb.ToArray();
        }
    }
}
