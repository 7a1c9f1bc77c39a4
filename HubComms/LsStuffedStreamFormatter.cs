/*
 * Frames telegrams on a byte stream with DLE byte stuffing. DataReceived appends each chunk to the
 * inherited Data buffer and decodes it pair by pair. DLE STX opens a frame, DLE ETX closes it and
 * hands the collected bytes to ConvertToTelegram, and DLE DLE stands for a literal 0x10.
 * SendTelegram builds the same framing in reverse: tag, optional timestamp, payload and a trailing
 * checksum.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using Ixmebex.HubHelper;

namespace HubComms
{
    public class LsStuffedStreamFormatter : StreamFormatter
    {
        protected const int TF_DLE = 0x10;
        protected const int TF_STX = 0x02;
        protected const int TF_ETX = 0x03;

        protected TelegramUid m_TelegramType;
        /// <summary>
        /// Set by DLE STX; a DLE ETX seen while this is false is ignored.
        /// </summary>
        protected bool m_bStarted = false;

        /// <summary>
        /// Unstuffed bytes of the frame being assembled; bytes arriving outside a frame land here
        /// too and are cleared by the next DLE STX.
        /// </summary>
        protected List<byte> m_TelegramData = new List<byte>();
        
        public LsStuffedStreamFormatter(Connection p)
            : base(p)
        {
        }

        public override bool SupportsTelegrams()
        {
            return true;
        }

        protected override bool DataReceived(ref byte[] bytes)
        {
            object oLock = new object();
            var dataAvailable = base.DataReceived(ref bytes);

            if (bytes == null || bytes.Length == 0)
                return dataAvailable;

            lock (oLock)
            {
                try
                {
                    //append the new data
                    Data.AddRange(bytes);

                    // Stops with one byte left so a DLE is never split from the byte after it;
                    // that byte waits for the next chunk. E.g. 10 02 AA 10 10 BB 10 03 yields
                    // payload AA 10 BB.
                    while (Data.Count > 1)
                    {
                        if (Data[0] != TF_DLE)
                        {
                            //if not DLE we record and done
                            m_TelegramData.Add(Data[0]);
                            Data.RemoveAt(0);
                        }
                        else
                        {
                            switch (Data[1])
                            {
                                case TF_STX:
                                    //start of transmission
                                    m_TelegramData.Clear();
                                    m_bStarted = true;
                                    break;
                                case TF_ETX:
                                    if (m_bStarted)
                                    {
                                        //end of transmission
                                        try
                                        {
                                            ConvertToTelegram();
                                        }
                                        catch (Exception)
                                        {
                                            //malformed frame, drop it and carry on with the next
                                        }
                                        m_TelegramData.Clear();
                                        m_bStarted = false;
                                    }
                                    break;
                                default:
                                    // Both branches keep the second byte of the pair, so DLE DLE
                                    // becomes one literal DLE.
                                    if (Data[1] == TF_DLE)
                                    {
                                        m_TelegramData.Add(TF_DLE);
                                    }
                                    else
                                    {
                                        //just add the data for now may be an error
                                        m_TelegramData.Add(Data[1]);
                                    }
                                    break;
                            }
                            // Every DLE pair, including the STX and ETX markers, consumes two
                            // bytes.
                            Data.RemoveRange(0, 2);
                        }
                    }
                }
                catch (Exception)
                {
                    //problem most likely the format of the data so kick it into touch 
                    //and try again
                }
            }   // unlock
            return dataAvailable;
        }


        /// <summary>
        /// The first two bytes form the tag as four hex digits, e.g. 0x12 0x34 becomes "1234". A
        /// timestamped tag skips 6 more bytes, and the last byte, the checksum, is dropped
        /// unchecked. Fewer than two bytes throws, which DataReceived catches.
        /// </summary>
        protected virtual void ConvertToTelegram()
        {
            Telegram tg = new Telegram();
            string sMsg = string.Format("{0:X2}{1:X2}",m_TelegramData[0],m_TelegramData[1]);
            tg.m_MsgTag = new TelegramUid(sMsg);
            // Time of receipt in UTC, not any timestamp carried inside the frame.
            tg.Timestamp = DateTime.UtcNow;
            
            int nIndex = 2;
            if (tg.m_MsgTag.hasTimestamp())
            {
                nIndex += sizeof(Int16) + 4;
            }
            m_TelegramData.RemoveRange(0,nIndex);
            
            //trim off checksum at the end
            m_TelegramData.RemoveAt(m_TelegramData.Count - 1);

            tg.Packet = m_TelegramData.ToArray();
            TelegramReceived(tg);
        }

        protected void LogMsg(ref Telegram tg)
        {

        }

        /// <summary>
        /// The checksum covers tag, timestamp placeholder and packet before stuffing; after that
        /// every 0x10 in the raw bytes, checksum included, is doubled. E.g. raw 10 41 is sent as 10
        /// 02 10 10 41 ... 10 03.
        /// </summary>
        public override void SendTelegram(Telegram tg)
        {
            List<byte> xformedData = new List<byte>(tg.Packet.Count() + 12);
            List<byte> rawData = new List<byte>(tg.Packet.Count() + 12);

            xformedData.Add((byte)TF_DLE);
            xformedData.Add((byte)TF_STX);

            rawData.AddRange(tg.m_MsgTag.GetBytes());
            if (tg.m_MsgTag.hasTimestamp())
            {
                rawData.AddRange(m_EmptyTimestamp);
            }
            rawData.AddRange(tg.Packet);
            
            byte chksum =  HelperFunctions.CalculateChecksum(rawData);
            
            rawData.Add(chksum);

            foreach (byte data in rawData)
            {
                if (data == TF_DLE)
                {
                    xformedData.Add((byte)TF_DLE);
                }
                xformedData.Add(data);
            }
            xformedData.Add((byte)TF_DLE);
            xformedData.Add((byte)TF_ETX);
            
            Write(xformedData.ToArray());

        }




    }
}
