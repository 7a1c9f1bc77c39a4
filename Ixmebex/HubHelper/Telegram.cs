using System;
using System.Xml;

namespace Ixmebex.HubHelper
{
    /// <summary>
    /// One message moved through the hub: its bytes, its tag and the time it was received.
    /// </summary>
    public class Telegram
    {
        public byte[] Packet;
        public TelegramUid m_MsgTag;
        public DateTime Timestamp;
    }

    /// <summary>
    /// 16-bit telegram tag, sent high byte first. The top bit marks a tag whose telegrams carry a
    /// 6-byte timestamp.
    /// </summary>
    public class TelegramUid
    {
        private const ushort c_TimestampBit = 0x8000;
        public ushort m_TgType;

        public TelegramUid(ushort nType)
        {
            m_TgType = nType;
        }

        /// <summary>
        /// nGroup is the high byte of the tag, nType the low byte.
        /// </summary>
        public TelegramUid(byte nGroup, ushort nType) : this((ushort)((nGroup << 8) | (nType & 0xFF)))
        {
        }

        /// <summary>
        /// Four hex digits, high byte first, e.g. "005A".
        /// </summary>
        public TelegramUid(string sHex) : this(Convert.ToUInt16(sHex, 16))
        {
        }

        public TelegramUid(XmlElement el) : this(Ixmebex.Helpers.XMLHelper.LoadAttribute(el, "Filter", Filter_None().ToString(), false))
        {
        }

        public static TelegramUid Filter_All()
        {
            return new TelegramUid(0xFFFF);
        }

        public static TelegramUid Filter_None()
        {
            return new TelegramUid(0);
        }

        public bool hasTimestamp()
        {
            return (m_TgType & c_TimestampBit) != 0;
        }

        public byte[] GetBytes()
        {
            return HelperFunctions.ConvertToBytes((short)m_TgType);
        }

        public void SetConfig(XmlDocument doc, XmlElement el)
        {
            Ixmebex.Helpers.XMLHelper.SaveAttribute(ref doc, ref el, "Filter", ToString());
        }

        public override string ToString()
        {
            return m_TgType.ToString("X4");
        }

        public override bool Equals(object obj)
        {
            TelegramUid other = obj as TelegramUid;
            return other != null && other.m_TgType == m_TgType;
        }

        public override int GetHashCode()
        {
            return m_TgType;
        }
    }
}
