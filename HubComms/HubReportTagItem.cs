/*
 * Pairs a port id with a telegram tag, showing "portId tag" as its text and treating two items as
 * equal only when both parts match.
 */
using System;
using System.IO.Ports;
using Ixmebex.HubHelper;


namespace HubComms
{
    public class HubReportTagItem
    {
        public UInt16 m_PortId;
        public TelegramUid m_Tag;
        public string m_sName;
        public HubReportTagItem(UInt16 id, TelegramUid tg)
        {
            m_PortId = id;
            m_Tag = tg;
            m_sName = string.Format("{0} {1}", m_PortId, m_Tag.ToString());
        }

        public override string ToString()
        {
            return m_sName;
        }

        public override bool Equals(object obj)
        {
            HubReportTagItem other = obj as HubReportTagItem;
            return (other != null) && (other.m_PortId == this.m_PortId) && (other.m_Tag.Equals(this.m_Tag));
        }

        /// <summary>
        /// Port id in the upper 16 bits plus the tag type, e.g. port 2 and type 5 give 131077.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)(m_PortId << 16) + (int)m_Tag.m_TgType;
        }

    }

}
