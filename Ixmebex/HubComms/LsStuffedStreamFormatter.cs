/*
 * Frames telegrams on a connection stream using DLE byte stuffing. Incoming bytes are appended to
 * the inherited Data buffer and consumed in pairs. DLE STX opens a frame, DLE ETX closes it and
 * hands the collected bytes to ConvertToTelegram, and DLE DLE stands for one literal 0x10.
 * SendTelegram builds the reverse: tag, optional timestamp, payload and checksum, with each 0x10
 * doubled, placed between DLE STX and DLE ETX.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Threading;
using Ixmebex.HubHelper;

namespace Ixmebex.HubComms
{
    public class LsStuffedStreamFormatter : StreamFormatter
	{
		protected const int TF_DLE = 0x10;
		protected const int TF_STX = 0x02;
		protected const int TF_ETX = 0x03;
		protected TelegramUid m_TelegramType;
		protected List<byte> m_TelegramData = new List<byte>();
		protected bool m_bStarted;
		
		public LsStuffedStreamFormatter(Connection p) : base(p)
		{

		}
		
		public override bool SupportsTelegrams()
		{
			return true;
		}
		
		protected override bool DataReceived(ref Byte [] bytes)
		{
			bool bRtn = base.DataReceived(ref bytes);
			
			object mutex = new object();

			if ((bytes == null)||(bytes.Length == 0))
			{
				return bRtn;
			}

			Monitor.Enter(mutex);
			try
			{
                Data.AddRange(bytes);

				// Two bytes are needed so a DLE and the byte after it are read together; a last
				// lone byte waits for the next call.
				while(Data.Count > 1)
				{
                    if (Data[0] == TF_DLE)
					{
						switch (Data[1])
						{
							case TF_DLE:
								m_TelegramData.Add((byte)TF_DLE);
								break;
							case TF_STX:
								m_TelegramData.Clear();
								m_bStarted = true;
								break;
							case TF_ETX:
								// An ETX with no STX before it is dropped. A frame whose
								// conversion throws is discarded, and reading carries on.
								if (m_bStarted)
								{
									try
									{
										ConvertToTelegram();
									}
									catch(Exception)
									{
										//bad frame - discard it and carry on with the stream
									}
									m_TelegramData.Clear();
									m_bStarted = false;
								}
								break;
							default:
								m_TelegramData.Add(Data[1]);
								break;
						}
						Data.RemoveRange(0, 2);
					}
					else
					{
						m_TelegramData.Add(Data[0]);
						Data.RemoveAt(0);
					}
				}
			}
			catch(Exception)
			{
				//minor exception or possibly bad data
			}
			finally
			{
				Monitor.Exit(mutex);
			}
			return bRtn;
		}
		
		
		protected virtual void ConvertToTelegram()
		{
			Telegram l_NewTelegram = new Telegram();
			
			if (m_TelegramData.Count < 2)
				return;
			// The first two bytes form the tag as hex text, so 0x01 and 0xA3 give "01A3". Tags
			// with a timestamp skip 6 more bytes, and at least one byte must remain for the
			// checksum, which is dropped.
			string sUid = string.Format("{0:X2}{1:X2}",m_TelegramData[0],m_TelegramData[1]);
			l_NewTelegram.m_MsgTag = new TelegramUid(sUid);
			l_NewTelegram.Timestamp = GenericWriter.getNow();
            int nIndexOfData = 2;
            if (l_NewTelegram.m_MsgTag.hasTimestamp())
                nIndexOfData += 6; //Remove also the Timestamp.
            if (m_TelegramData.Count < nIndexOfData + 1)
                return;

            m_TelegramData.RemoveRange(0, nIndexOfData);    //Remove the tag + timestamp, if there is one.
            m_TelegramData.RemoveAt(m_TelegramData.Count - 1);//Remove the CRC too - be told when you need to check it
            l_NewTelegram.Packet = m_TelegramData.ToArray();

            TelegramReceived(l_NewTelegram);
		}

        protected void LogMsg(ref Telegram tg)
        {
        }

        public override void SendTelegram(Telegram tg)
        {


            List<byte> lOut = new List<byte>((tg.Packet.Count()) + 12);
            
            List<byte> lUnstuffed = new List<byte>((tg.Packet.Count()) + 12);

            lOut.Add((byte)TF_DLE);
            lOut.Add((byte)TF_STX);
            
            //Add the Tag and scan back and add 0x10 twice to the o/p string incase the payload contains 0x10
            lUnstuffed.AddRange(tg.m_MsgTag.GetBytes());

            if (tg.m_MsgTag.hasTimestamp())
            {
                lUnstuffed.AddRange(m_EmptyTimestamp);
            }

            lUnstuffed.AddRange(tg.Packet);

            // The checksum covers the tag, timestamp placeholder and payload before stuffing, so
            // the receiver drops it only after unstuffing.
            lUnstuffed.Add(Ixmebex.HubHelper.HelperFunctions.CalculateChecksum(lUnstuffed));

            foreach (byte b in lUnstuffed)
            {
                // Doubling each 0x10 stops payload bytes from being read as DLE STX or DLE ETX by
                // the receiving loop.
                if (b == TF_DLE)
                    lOut.Add((byte)TF_DLE);
                lOut.Add(b);
            }

            lOut.Add((byte)TF_DLE);
            lOut.Add((byte)TF_ETX);

            Write(lOut.ToArray());
        }
	}
}
