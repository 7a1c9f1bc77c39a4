/*
 * Holds a hub's status report in memory and converts it to and from a byte layout. On the sending
 * side, HubPortReport keeps a port's byte counters and the first tag seen for each telegram type.
 * GetStats writes these out and zeroes the counters. On the receiving side, ProcessReport passes a
 * Stats message to the single shared HubReport. Its Init reads a port count, then for each port a
 * HubPortReport.Init block followed by that port's pipe entries, with all pipes going into one
 * flat list. Stat listeners run at the end of each HubReport.Init and when UpdatePort merges into
 * an existing port, and port listeners run when a port block parses in full.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ixmebex.HubHelper;

namespace Ixmebex.HubComms
{
    public class HubPortReport
    {
        /// <summary>
        /// Image indexes returned by GetConnImageIndex: red for inactive or unknown status, amber
        /// for broadcast, and the four green values for duplex links according to traffic
        /// direction.
        /// </summary>
        public const ushort sc_RedLight = (ushort)0;
        public const ushort sc_AmberLight = (ushort)1; 
        public const ushort sc_GreenLight = (ushort)2;
        public const ushort sc_Green_nx = (ushort)3; 
        public const ushort sc_Green_tx = (ushort)4;
        public const ushort sc_Green_rx = (ushort)5;

        public ushort m_Id; //Port Id
        /// <summary>
        /// When true and the report covers more than one pipe, GetStats divides the rx and tx
        /// counts by the pipe count.
        /// </summary>
        public bool m_bForceTags = true;
        public byte m_nConnectionStatus; //0 - inactive, 1 - broadcast, 2 - half duplex, 3 - full duplex
        public int m_rx, m_tx; //byte count of rx/tx between interval
        /// <summary>
        /// Keyed by telegram type. RxTelegram keeps only the first tag seen for each type, and
        /// GetStats sends just the keys.
        /// </summary>
        public Dictionary<ushort, TelegramUid> m_dicTags = new Dictionary<ushort, TelegramUid>();
        // Logging parameters
        public FileWriter m_InLog, m_OutLog;
        /// <summary>
        /// Log lengths read back by Init. Each one is set only when its flag bit is present in the
        /// data.
        /// </summary>
        public ulong m_nInLog, m_nOutLog;
        /// <summary>
        /// Tags parsed by Init, which appends on every call rather than replacing the list.
        /// GetTagList reads from here, not from m_dicTags.
        /// </summary>
        public List<TelegramUid> m_lsTags = new List<TelegramUid>();
        public delegate void PropertyChangedHandler();  // delegate (like Type Except)
        event PropertyChangedHandler m_UpdatePortStatEvent; // allow multiple subscribers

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
            // The null check skips the call when nobody has subscribed, because invoking an event
            // with no handlers would throw.
            if (m_UpdatePortStatEvent != null)
                m_UpdatePortStatEvent();
        }

        public void SetConnection(ConnectionStatus Conn)
        {
            m_nConnectionStatus = HubReport.ConvertConnection(Conn);
        }

        public ConnectionStatus GetConnection()
        {
            ConnectionStatus Conn = ConnectionStatus.CS_UNDEFINED;
            // Any stored value other than 1, 2 or 3, including 0, comes back as CS_UNDEFINED.
            switch (m_nConnectionStatus)
            {
                case 1:
                    Conn = ConnectionStatus.CS_BROADCAST; 
                    break;
                case 2:
                    Conn = ConnectionStatus.CS_HALFDUPLEX;
                    break;
                case 3:
                    Conn = ConnectionStatus.CS_FULLDUPLEX;
                    break;
            }
            return Conn;
        }
	
	    public ushort GetConnImageIndex()
        {
            ushort nImageIndex = sc_RedLight;
            switch (m_nConnectionStatus)
            {
                
                // Duplex links pick a green image from the current counts: m_rx 40 with m_tx 0
                // gives sc_Green_rx (5), and both zero gives sc_Green_nx (3).
                case 3:
                case 2:
                {
                    //half or full duplex
                    if (m_tx > 0 && m_rx > 0)
                        nImageIndex = sc_GreenLight;
                    else if (m_rx > 0)
			            nImageIndex = sc_Green_rx;
		            else if (m_tx > 0)
			            nImageIndex = sc_Green_tx;
		            else 
			            nImageIndex = sc_Green_nx;
                }
                    break;
                case 1:
                    {
                        //listening
                        nImageIndex = sc_AmberLight;
                    }
                    break;
                default:
                    break;
            }
            return nImageIndex;
        }

        /// <summary>
        /// Adds the size to the rx counter. A tag whose type is already in m_dicTags is ignored, so
        /// the first tag of each type is the one kept.
        /// </summary>
        public void RxTelegram(int nSize, TelegramUid Tag)
        {
            m_rx += nSize;
            if (!m_dicTags.ContainsKey(Tag.m_TgType))
            {
                m_dicTags.Add(Tag.m_TgType, Tag);
            }
        }

        /// <summary>
        /// Builds a flag byte followed by the log lengths. Value 1 adds the in-log length and value
        /// 2 the out-log length, in that order, matching what Init reads back.
        /// </summary>
        byte[] getLogging()
        {
            List<byte> bConvert = new List<byte>();
            byte bFlags = 0;
            // Reserves position 0; the real flags are written there once both logs have been
            // checked.
            bConvert.Add(bFlags);
            if (m_InLog != null)
            {
                bFlags |= 1;
                bConvert.AddRange(BitConverter.GetBytes(m_InLog.getLength()));
            }
            if (m_OutLog != null)
            {
                bFlags |= 2;
                bConvert.AddRange(BitConverter.GetBytes(m_OutLog.getLength()));
            }
            bConvert[0] = bFlags;
            return bConvert.ToArray();
        }

        /// <summary>
        /// Layout: id (2), status (1), rx (2), tx (2), log block, tag count (2), then 2 bytes per
        /// tag key. This is the order Init parses.
        /// </summary>
        public byte[] GetStats(int nPipes)
        {
            List<byte> bConvert = new List<byte>();

            // Divisor for the byte counts. With m_bForceTags set and nPipes 3, an m_rx of 900 is
            // sent as 300; otherwise the divisor is 1.
            int nTotalRx = ((m_bForceTags && nPipes > 1) ? nPipes : 1);                  
            
            
            
            bConvert.AddRange(HelperFunctions.ConvertToBytes((short)m_Id));
            bConvert.Add(m_nConnectionStatus);
            bConvert.AddRange(HelperFunctions.ConvertToBytes((short)(m_rx / nTotalRx)));
            bConvert.AddRange(HelperFunctions.ConvertToBytes((short)(m_tx / nTotalRx)));
            bConvert.AddRange(getLogging());
            
            
            bConvert.AddRange(HelperFunctions.ConvertToBytes((short)m_dicTags.Count));

            foreach (ushort usKey in m_dicTags.Keys)
            {
                bConvert.AddRange(HelperFunctions.ConvertToBytes((short)usKey));
            }            
            // The counters restart after each report, so the next call covers only traffic since
            // this one.
            m_rx = 0; m_tx = 0;
            
            return bConvert.ToArray();
        }

        /// <summary>
        /// Parses one port block from bData at nIndex and returns the index just past it. When too
        /// few bytes remain it returns bData.Length, which makes callers stop.
        /// </summary>
        public int Init(ref byte[] bData, int nIndex)
        {
            // The fixed header is 8 bytes: id 2, status 1, rx 2, tx 2, and the log flag byte.
            if (nIndex < 0 || nIndex > bData.Length - 8)
                return bData.Length;
            m_Id = HelperFunctions.GetUInt16(bData[nIndex++],bData[nIndex++]);
            m_nConnectionStatus = bData[nIndex++];
            m_rx = HelperFunctions.GetUInt16(bData[nIndex++],bData[nIndex++]);
            m_tx = HelperFunctions.GetUInt16(bData[nIndex++],bData[nIndex++]);
            byte bLogFlags = bData[nIndex++];
            // Flags 1 or 2 mean one 8-byte length follows and 3 means both; any other value is
            // read as no logs.
            int nLogs = (bLogFlags == 3) ? 2 : ((bLogFlags == 1 || bLogFlags == 2) ? 1 : 0);
            // Checks that the log lengths plus the 2-byte tag count fit. For example, flags 3 need
            // 18 bytes from nIndex onwards.
            if (nIndex > bData.Length - (8 * nLogs) - 2)
                return bData.Length;
            switch (bLogFlags)
            {
                case 1:
                    m_nInLog = BitConverter.ToUInt64(bData, nIndex);
                    nIndex += 8;
                break;
                case 2:
                    m_nOutLog = BitConverter.ToUInt64(bData, nIndex);
                    nIndex += 8;
                break;
                case 3:
                    m_nInLog = BitConverter.ToUInt64(bData, nIndex);
                    nIndex += 8;
                    m_nOutLog = BitConverter.ToUInt64(bData, nIndex);
                    nIndex += 8;
                break;
                default:
                    //Do nothing
                break;
            }
            
            ushort nTags = HelperFunctions.GetUInt16(bData[nIndex++],bData[nIndex++]);
            // A declared tag count larger than the remaining byte pairs is cut down, so a short
            // buffer yields fewer tags instead of reading past the end.
            int nAvailableTags = (bData.Length - nIndex) / 2;
            if (nTags > nAvailableTags)
                nTags = (ushort)nAvailableTags;
            for(int i = 0; i < nTags; i++)
            {
                ushort wTag = HelperFunctions.GetUInt16(bData[nIndex++],bData[nIndex++]);
                m_lsTags.Add(new TelegramUid(wTag));
            }
            FirePortStat();
            return nIndex;
        }
        /// <summary>
        /// Copies the report fields except m_Id and the subscriber list. The tag dictionary, tag
        /// list and log writers become references to hpr's own objects, and no event is fired.
        /// </summary>
        public void Update(HubPortReport hpr)
        {
            m_bForceTags = hpr.m_bForceTags;
            m_dicTags = hpr.m_dicTags;
            m_InLog = hpr.m_InLog;
            m_lsTags = hpr.m_lsTags;
            m_nConnectionStatus = hpr.m_nConnectionStatus;
            m_nInLog = hpr.m_nInLog;
            m_nOutLog = hpr.m_nOutLog;
            m_OutLog = hpr.m_OutLog;
            m_rx = hpr.m_rx;
            m_tx = hpr.m_tx;
        }
    }

    public class HubPipeReport
    {
        public ushort m_Id;
        public ushort m_tx; 
    }

    public class HubReportTagItem
    {
        public ushort m_PortId;
        public TelegramUid m_Tag;
        public string m_sName;

        public HubReportTagItem(ushort id, TelegramUid tg)
        {
            m_PortId = id; 
            m_Tag = tg;
            // The display name is fixed at construction as the port id, a space, then the tag's
            // text.
            m_sName = string.Format("{0} {1}", m_PortId, m_Tag.ToString());
        }

        public override string ToString()
        {
            return m_sName;
        }

        public override bool Equals(object obj)
        {
            HubReportTagItem other = obj as HubReportTagItem;
            return other != null && other.m_PortId == m_PortId && other.m_Tag.Equals(m_Tag);
        }

        public override int GetHashCode()
        {
            // Packs the port id into the high 16 bits, so port 2 with tag type 5 hashes to
            // 0x20005, consistent with Equals comparing port id and tag.
            return (m_PortId << 16) + m_Tag.m_TgType;
        }
    }
    
    public class HubReport
    {
        public List<HubPortReport> m_lsPorts;
        /// <summary>
        /// Pipes of every port in one flat list, in the order read; nothing records which port a
        /// pipe followed.
        /// </summary>
        public List<HubPipeReport> m_lsPipes;
        event HubPortReport.PropertyChangedHandler m_UpdateStatEvent; // allow multiple subscribers

        public void SubscribeToStat(HubPortReport.PropertyChangedHandler ev)
        {
            m_UpdateStatEvent += ev;
        }

        public void UnsubscribeToStat(HubPortReport.PropertyChangedHandler ev)
        {
            m_UpdateStatEvent -= ev;
        }

        private void FireStat()
        {
            if (m_UpdateStatEvent != null)
                m_UpdateStatEvent();
        }

        /// <summary>
        /// Inverse of HubPortReport.GetConnection for the three known states; any other value maps
        /// to 0.
        /// </summary>
        public static byte ConvertConnection(ConnectionStatus Conn)
        {
            byte bRtn = 0;
            switch (Conn)
            {
                case HubHelper.ConnectionStatus.CS_BROADCAST:
                    bRtn = 1; 
                    break;
                case HubHelper.ConnectionStatus.CS_HALFDUPLEX:
                    bRtn = 2;
                    break;
                case HubHelper.ConnectionStatus.CS_FULLDUPLEX:
                    bRtn = 3;
                    break;
            }
            return bRtn;
        }

        /// <summary>
        /// Only the Stats message id in the first byte is handled. Null or empty data and other ids
        /// are ignored.
        /// </summary>
        public static void ProcessReport(byte[] bData)
        {
            if (bData == null || bData.Length == 0)
                return;
            HubReportMsg eMsg = (HubReportMsg)bData[0];

            switch (eMsg)
            {
                case HubReportMsg.Stats:
		            GetReport().Init(bData);
                    break;
            }
        }

        /// <summary>
        /// One shared instance created on first use; the protected constructor keeps other callers
        /// from making their own.
        /// </summary>
        protected static HubReport s_Report;

        public static HubReport GetReport()
        {
            if (s_Report == null)
                s_Report = new HubReport();
            return s_Report;
        }
        protected HubReport()
        {
            
        }

        /// <summary>
        /// Reads the port count from bytes 1 and 2, then port blocks from index 3. With a count of
        /// 0, or fewer than 3 bytes, the existing lists are kept, yet subscribers are still
        /// notified.
        /// </summary>
        public void Init(byte[] bData)
    	{
            ushort nSize = (bData.Length >= 3) ? HelperFunctions.GetUInt16(bData[1], bData[2]) : (ushort)0;

            //Initialise the count
            if (nSize > 0)
            {
                m_lsPorts = new List<HubPortReport>(nSize);
            
                m_lsPipes = new List<HubPipeReport>();
            
                int nIndex = 3;
                // The loop also stops once the index reaches the end, which ends a truncated
                // report early because AddPort returns bData.Length on short data.
                for(int i = 0; i < nSize && nIndex < bData.Length; i++)
                {
                    nIndex = AddPort(ref bData, nIndex);
                }
            }
            FireStat();
	    }

        /// <summary>
        /// Each port block is followed by a 2-byte pipe count and 4-byte pipe entries. A port is
        /// added even if its own parse stopped short; in that case no pipe count can be read and it
        /// gets no pipes.
        /// </summary>
        protected int AddPort(ref byte[] bData, int nIndex)
        {
            if (nIndex < 0 || nIndex > bData.Length - 8)
                return bData.Length;
            HubPortReport pReport = new HubPortReport();
            nIndex = pReport.Init(ref bData, nIndex);
        	ushort nPipes = (nIndex <= bData.Length - 2) ? HelperFunctions.GetUInt16(bData[nIndex++], bData[nIndex++]) : (ushort)0;
            
	        m_lsPorts.Add(pReport);
	        // Pipes are read only while a full 4-byte entry remains.
	        for(int i = 0; i < nPipes && nIndex <= bData.Length - 4; i++)
                nIndex = AddPipe(ref bData, nIndex);
            
            return nIndex;
	    }

        protected int AddPipe(ref byte[] bData, int nIndex)
        {
            if (nIndex < 0 || nIndex > bData.Length - 4)
                return bData.Length;
            HubPipeReport pReport = new HubPipeReport();
            pReport.m_Id = HelperFunctions.GetUInt16(bData[nIndex++], bData[nIndex++]);
            pReport.m_tx = HelperFunctions.GetUInt16(bData[nIndex++], bData[nIndex++]);

            m_lsPipes.Add(pReport);
            return nIndex;
        }

        /// <summary>
        /// Returns the first port with the given id, or null when there is none or no ports have
        /// been parsed.
        /// </summary>
        public HubPortReport FindPort(ushort nId)
        {
            HubPortReport pRtn = null;
            try
            {
                if (m_lsPorts != null)
                {
                    foreach (HubPortReport pReport in m_lsPorts)
                    {
                        if (pReport.m_Id == nId)
                        {
                            pRtn = pReport;
                            break;
                        }
                    }
                }                                
            }
            catch
            {
                return null;
            }
            
            return pRtn;
        }

        /// <summary>
        /// Scans from the end, so with duplicate ids the last entry is updated, and the loop ends
        /// after that first match. Subscribers are notified only for an update, not when a new port
        /// is appended.
        /// </summary>
        public void UpdatePort(HubPortReport pReport)
        {
            int iStep = -1;
            bool bNew = true;
            if (m_lsPorts != null)
            {
                iStep = m_lsPorts.Count - 1;
                while(bNew && iStep >= 0)
                {
                    if (m_lsPorts[iStep].m_Id == pReport.m_Id)
                    {
                        bNew = false;
                        m_lsPorts[iStep].Update(pReport);
                        FireStat();
                    }
                    iStep--;
                }
                if (bNew)
                    m_lsPorts.Add(pReport);
            }
            else
            {
                m_lsPorts = new List<HubPortReport>();
                m_lsPorts.Add(pReport);
            }
        }

        /// <summary>
        /// Flattens every port's parsed m_lsTags into one array, one item per port and tag, with
        /// ports in list order.
        /// </summary>
        public HubReportTagItem[] GetTagList()
        {
            List<HubReportTagItem> lsRtn = new List<HubReportTagItem>();
            if (m_lsPorts != null)
            {
                foreach (HubPortReport pReport in m_lsPorts)
                {
                    foreach (TelegramUid tg in pReport.m_lsTags)
                        lsRtn.Add(new HubReportTagItem(pReport.m_Id, tg));
                }
            }
            return lsRtn.ToArray();
        }
    }
}
