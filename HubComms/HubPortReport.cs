/*
 * Tracks one hub port: its connection state, byte counters, the telegram tags seen and its log
 * sizes. RxTelegram gathers traffic, and GetStats writes it as a binary record and clears the
 * counters. Init reads the same kind of record back and then notifies port subscribers.
 * GetConnImageIndex turns the state and counters into one of the light indices, and Update copies
 * a newly parsed report into an existing instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ixmebex.HubHelper;

namespace HubComms
{
    public class HubPortReport
    {
        /// <summary>
        /// Indices returned by GetConnImageIndex; red (0) is also the result for every state other
        /// than opening or connected.
        /// </summary>
        public const UInt16 sc_RedLight = 0;
        public const UInt16 sc_AmberLight = 1;
        public const UInt16 sc_GreenLight = 2;
        public const UInt16 sc_Green_nx = 3;
        public const UInt16 sc_Green_tx = 4;
        public const UInt16 sc_Green_rx = 5;

        public delegate void PropertyChangedHandler();
        private event PropertyChangedHandler m_UpdatePortStatEvent;
        public void SubscribeToPortStat(PropertyChangedHandler ev)
        {
            m_UpdatePortStatEvent += ev;
        }
        public void UnsubscribeToPortStat(PropertyChangedHandler ev)
        {
            m_UpdatePortStatEvent -= ev;
        }

        private void FirePortStat()
        {
            if (m_UpdatePortStatEvent != null)
                m_UpdatePortStatEvent();
        }

        public UInt16 m_Id;
        /// <summary>
        /// Wire code for the connection state: 0 unused, 1 opening, 2 connected, 3 disconnected, as
        /// produced by HubReport.ConvertConnection.
        /// </summary>
        public byte m_nConnectionStatus = 0;
        /// <summary>
        /// Filled by Init, whereas m_dicTags holds the tags seen by RxTelegram, keyed by telegram
        /// type, and is what GetStats writes out.
        /// </summary>
        public List<TelegramUid> m_lsTags = new List<TelegramUid>();
        public Dictionary<ushort, TelegramUid> m_dicTags = new Dictionary<ushort, TelegramUid>();
        public Int32 m_rx = 0;
        public Int32 m_tx = 0;
        /// <summary>
        /// When true and more than one pipe is passed to GetStats, both counters are divided by the
        /// pipe count before being written.
        /// </summary>
        public bool m_bForceTags = true; //default to true to capture the case of single pipe

        public FileWriter m_InLog = null;
        public FileWriter m_OutLog = null;
        /// <summary>
        /// Set by Init; a value is left unchanged when the record's log flag does not include that
        /// log.
        /// </summary>
        public UInt64 m_nInLog = 0;
        public UInt64 m_nOutLog = 0;


        public void SetConnection(ConnectionStatus Conn)
        {
            this.m_nConnectionStatus = HubReport.ConvertConnection(Conn);
        }

        /// <summary>
        /// Inverse of HubReport.ConvertConnection; any code other than 1, 2 or 3 yields Unused.
        /// </summary>
        public ConnectionStatus GetConnection()
        {
            ConnectionStatus conn = ConnectionStatus.Unused;

            switch(this.m_nConnectionStatus)
            {
                case 1:
                    conn = ConnectionStatus.Opening;
                    break;
                case 2:
                    conn = ConnectionStatus.Connected;
                    break;
                case 3:
                    conn = ConnectionStatus.Disconnected;
                    break;
            }
            return conn;
        }

        /// <summary>
        /// When connected, the colour shows traffic since the counters were last set: both above
        /// zero gives GreenLight, only rx Green_rx, only tx Green_tx, neither Green_nx; e.g. rx 40
        /// and tx 0 give 5.
        /// </summary>
        public UInt16 GetConnImageIndex()
        {
            UInt16 index = 0;
            switch (this.m_nConnectionStatus)
            {
                case 2: //connected
                    if ((this.m_tx > 0) && (this.m_rx > 0))
                        index = HubPortReport.sc_GreenLight;
                    else if (this.m_rx > 0)
                        index = HubPortReport.sc_Green_rx;
                    else if (this.m_tx > 0)
                        index = HubPortReport.sc_Green_tx;
                    else
                        index = HubPortReport.sc_Green_nx;
                    break;
                case 1: //idle
                    index = HubPortReport.sc_AmberLight;
                    break;
            }
            return index;
        }

        /// <summary>
        /// Adds nSize to the received total; a tag whose telegram type is already recorded is
        /// ignored, so the first one seen is kept.
        /// </summary>
        public void RxTelegram(Int32 nSize, TelegramUid Tag)
        {
            m_rx += nSize;

            if(!m_dicTags.ContainsKey(Tag.m_TgType))
                m_dicTags.Add(Tag.m_TgType, Tag);
        }

        /// <summary>
        /// A flag byte (bit 0 in log, bit 1 out log) followed by each present log's length; the
        /// flag is patched into slot 0 after both checks, e.g. 0x03 with both logs.
        /// </summary>
        private byte[] getLogging()
        {
            List<byte> lsBytes = new List<byte>();
            byte status = 0x00;
            lsBytes.Add(status);
            if (m_InLog != null)
            {
                status |= 0x01;
                lsBytes.AddRange(BitConverter.GetBytes(m_InLog.getLength()));
            }
            if (m_OutLog != null)
            {
                status |= 0x02;
                lsBytes.AddRange(BitConverter.GetBytes(m_OutLog.getLength()));
            }
            lsBytes[0] = status;
            return lsBytes.ToArray();
        }

        /// <summary>
        /// Writes id, status, rx, tx, the logging block, the tag count and each tag type. E.g. rx
        /// 300 with three pipes and m_bForceTags set is written as 100. Both counters are then
        /// zeroed, so each call reports only traffic since the previous call.
        /// </summary>
        public byte[] GetStats(Int32 nPipes)
        {
            List<byte> bytes = new List<byte>();
            Int32 nForce = (m_bForceTags && (nPipes > 1))? nPipes : 1;

            bytes.AddRange(HelperFunctions.ConvertToBytes((short)m_Id));
            bytes.Add(m_nConnectionStatus);
            bytes.AddRange(HelperFunctions.ConvertToBytes((short)(m_rx / nForce)));
            bytes.AddRange(HelperFunctions.ConvertToBytes((short)(m_tx / nForce)));

            bytes.AddRange(getLogging());

            bytes.AddRange(HelperFunctions.ConvertToBytes((short)m_dicTags.Count));
            Dictionary<ushort, TelegramUid>.KeyCollection keyCol = m_dicTags.Keys;

            foreach (ushort key in keyCol)
            {
                bytes.AddRange(HelperFunctions.ConvertToBytes((short)key));
            }

            m_rx = 0;
            m_tx = 0;

            return bytes.ToArray();
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when fewer than nCount bytes remain from nIndex;
        /// HubReport.Init catches that exception type to detect a truncated report.
        /// </summary>
        private static void RequireBytes(byte[] bData, Int32 nIndex, Int32 nCount)
        {
            if (bData == null || nIndex < 0 || nCount > bData.Length - nIndex)
                throw new ArgumentOutOfRangeException("bData");
        }

        /// <summary>
        /// Returns the index just past this port's record so callers can chain records. The fixed
        /// head is 8 bytes: id (2), status (1), rx (2), tx (2) and a log flag (1).
        /// </summary>
        public Int32 Init(ref byte[] bData, Int32 nIndex)
        {
            RequireBytes(bData, nIndex, 8);
            m_Id = HelperFunctions.GetUInt16(bData[nIndex++], bData[nIndex++]);
            m_nConnectionStatus = bData[nIndex++];
            m_rx = HelperFunctions.GetUInt16(bData[nIndex++], bData[nIndex++]);
            m_tx = HelperFunctions.GetUInt16(bData[nIndex++], bData[nIndex++]);


            byte nLog = bData[nIndex++];
            // Flag 1 carries the in-log size, 2 the out-log size and 3 both in that order, 8 bytes
            // each; any other value carries nothing.
            switch (nLog)
            {
                case 1:
                    RequireBytes(bData, nIndex, sizeof(UInt64));
                    m_nInLog = BitConverter.ToUInt64(bData, nIndex);
                    nIndex += sizeof(UInt64);
                    break;
                case 2:
                    RequireBytes(bData, nIndex, sizeof(UInt64));
                    m_nOutLog = BitConverter.ToUInt64(bData, nIndex);
                    nIndex += sizeof(UInt64);
                    break;
                case 3:
                    RequireBytes(bData, nIndex, 2 * sizeof(UInt64));
                    m_nInLog = BitConverter.ToUInt64(bData, nIndex);
                    nIndex += sizeof(UInt64);
                    m_nOutLog = BitConverter.ToUInt64(bData, nIndex);
                    nIndex += sizeof(UInt64);
                    break;
            }

            RequireBytes(bData, nIndex, 2);
            // Tag count, then two bytes per tag, with the whole block checked at once; tags are
            // appended, so a second Init on the same instance accumulates them.
            UInt16 nTags = HelperFunctions.GetUInt16(bData[nIndex++], bData[nIndex++]);
            RequireBytes(bData, nIndex, nTags * 2);
            for (int t = 0; t < nTags; t++)
            {
                UInt16 nTag = HelperFunctions.GetUInt16(bData[nIndex++], bData[nIndex++]);
                m_lsTags.Add(new TelegramUid(nTag));
            }

            // Reached only after the whole record was read without a bounds failure.
            FirePortStat();

            return nIndex;
        }

        /// <summary>
        /// Copies every field except m_Id; the tag list, dictionary and log writers end up shared
        /// with hpr instead of being duplicated.
        /// </summary>
        public void Update(HubPortReport hpr)
        {
            this.m_bForceTags = hpr.m_bForceTags;
            this.m_dicTags = hpr.m_dicTags;
            this.m_InLog = hpr.m_InLog;
            this.m_lsTags = hpr.m_lsTags;
            this.m_nConnectionStatus = hpr.m_nConnectionStatus;
            this.m_nInLog = hpr.m_nInLog;
            this.m_nOutLog = hpr.m_nOutLog;
            this.m_OutLog = hpr.m_OutLog;
            this.m_rx = hpr.m_rx;
            this.m_tx = hpr.m_tx;
        }
    }
}
