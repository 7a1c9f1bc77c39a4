/*
 * Holds the latest hub statistics in one shared instance reached through GetReport. ProcessReport
 * takes a raw message whose first byte is its type and passes stats messages to Init. Init
 * rebuilds the port and pipe lists by chaining AddPort and AddPipe over the buffer, each returning
 * the next read index. A truncated buffer restores the previous lists; otherwise stat subscribers
 * are notified. UpdatePort merges single port reports, while FindPort and GetTagList read the
 * current lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Xml.Serialization;
using Ixmebex.HubHelper;

namespace HubComms
{
        public class HubReport
        {
            /// <summary>
            /// Created lazily by GetReport; the protected constructor keeps outside code on that
            /// path.
            /// </summary>
            protected static HubReport s_Report = null;
            public List<HubPortReport> m_lsPorts = null;
            /// <summary>
            /// Pipes of all ports in one flat list in buffer order; nothing but that order ties a
            /// pipe to its port.
            /// </summary>
            public List<HubPipeReport> m_lsPipes = null;
                    
            private event HubPortReport.PropertyChangedHandler m_UpdateStatEvent;
            public void SubscribeToStat(HubPortReport.PropertyChangedHandler ev)
            {
                m_UpdateStatEvent += ev;
            }
            public void UnsubscribeToStat(HubPortReport.PropertyChangedHandler ev)
            {
               m_UpdateStatEvent-=ev;
            }
        
            private void FireStat()
            {
                if (m_UpdateStatEvent != null)
                    m_UpdateStatEvent();
            }        

            /// <summary>
            /// Encodes a status for the wire: Opening 1, Connected 2, Disconnected 3, and Unused or
            /// any other value 0.
            /// </summary>
            public static byte ConvertConnection(ConnectionStatus Conn)
            {
                byte nConn = 0;
                switch(Conn)
                {
                    case ConnectionStatus.Opening:
                        nConn = 1;
                        break;
                    case ConnectionStatus.Connected:
                        nConn = 2;
                        break;
                    case ConnectionStatus.Disconnected:
                        nConn = 3;
                        break;
                }

                return nConn;
            }

            /// <summary>
            /// Null or empty input and any message type other than Stats are ignored without error.
            /// </summary>
            public static void ProcessReport(byte[] bData)
            {
                if (bData == null || bData.Length == 0)
                    return;
                HubReportMsg nType = (HubReportMsg)bData[0];
                if (nType != HubReportMsg.Stats)
                    return;
                GetReport().Init(bData);   
                
            }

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
            /// Layout: byte 0 is the message type (not checked here), bytes 1-2 the port count,
            /// then port records from offset 3. A count of zero leaves the lists untouched but
            /// still notifies subscribers.
            /// </summary>
            public void Init(byte[] bData)
            {
                if (bData == null || bData.Length < 3)
                    return;
                UInt16 nPorts = HelperFunctions.GetUInt16(bData[1], bData[2]);
                if (nPorts > 0)
                {
                    // New lists are built while the old ones are kept, so a failure partway
                    // through can put the whole previous report back; subscribers are not notified
                    // in that case.
                    List<HubPortReport> lsOldPorts = m_lsPorts;
                    List<HubPipeReport> lsOldPipes = m_lsPipes;
                    m_lsPorts = new List<HubPortReport>(nPorts);
                    m_lsPipes = new List<HubPipeReport>();                    
                    Int32 nIndex = 3;
                    try
                    {
                        for (int p = 0; p < nPorts; p++)
                        {
                            nIndex = AddPort(ref bData, nIndex);  
                        }
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        //incomplete report so keep the previous one
                        m_lsPorts = lsOldPorts;
                        m_lsPipes = lsOldPipes;
                        return;
                    }
                }
                FireStat();
            }

            private static void RequireBytes(byte[] bData, Int32 nIndex, Int32 nCount)
            {
                // No null check because Init has already rejected a null buffer.
                if (nIndex < 0 || nCount > bData.Length - nIndex)
                    throw new ArgumentOutOfRangeException("bData");
            }

            /// <summary>
            /// Reads one port record, then its pipe count and pipes, and returns the index past the
            /// last pipe. The whole pipe block, 4 bytes each, is checked before the port is added,
            /// e.g. 3 pipes need 12 bytes.
            /// </summary>
            protected Int32 AddPort(ref byte[] bData, Int32 nIndex)
            {

                HubPortReport pPort = new HubPortReport();
                nIndex = pPort.Init(ref bData, nIndex);
                RequireBytes(bData, nIndex, 2);
                UInt16 nPipes = HelperFunctions.GetUInt16(bData[nIndex++],bData[nIndex++]);
                RequireBytes(bData, nIndex, nPipes * 4);
                m_lsPorts.Add(pPort);

                for (int p = 0; p < nPipes; p++)
                {
                    nIndex = AddPipe(ref bData, nIndex);
                }

                return nIndex;
            }

            protected Int32 AddPipe(ref byte[] bData, Int32 nIndex)
            {
                HubPipeReport hpr = new HubPipeReport();
                RequireBytes(bData, nIndex, 4);
                hpr.m_Id = HelperFunctions.GetUInt16(bData[nIndex++], bData[nIndex++]);
                hpr.m_tx = HelperFunctions.GetUInt16(bData[nIndex++], bData[nIndex++]);                
                m_lsPipes.Add(hpr);
                
                return nIndex;
            }

            /// <summary>
            /// Linear search returning the first port with that id, or null when none matches or no
            /// report has been loaded.
            /// </summary>
            public HubPortReport FindPort(UInt16 nId)
            {
                HubPortReport porty = null;
                try
                {
                    if(m_lsPorts != null)
                    {
                        foreach(HubPortReport port in m_lsPorts)
                        {
                            if(port.m_Id == nId)
                            {
                                porty = port;
                                break;
                            }
                        }
                    }

                }catch
                {
                    return null;
                }

                return porty;
            }

            /// <summary>
            /// Searches from the end and updates only the first match. An unknown id is added, and
            /// nobody is notified when the list is first created.
            /// </summary>
            public void UpdatePort(HubPortReport pReport)
            {
               // boole stays true until a match; it ends the loop and, if still true afterwards,
               // means the id was not present.
               int i = -1;  bool boole = true;
                if(m_lsPorts != null)
                {
                    i = m_lsPorts.Count-1;
                    
                    for (; boole && i >= 0; --i)
                    {
                        if(m_lsPorts[i].m_Id == pReport.m_Id)
                        {
                            boole = false;
                            // Copies into the stored instance instead of replacing it, so anything
                            // holding or subscribed to that port object keeps it.
                            m_lsPorts[i].Update(pReport);
                            FireStat(); 
                        }                               
                    }
                    if (boole)
                        m_lsPorts.Add(pReport);
                }
                else
                {
                    m_lsPorts = new List<HubPortReport>();
                    m_lsPorts.Add(pReport);
                }

            }

            /// <summary>
            /// Pairs each tag in every port's m_lsTags with the port id; m_lsPorts must already be
            /// set by Init or UpdatePort.
            /// </summary>
            public HubReportTagItem[] GetTagList()
            {
                List<HubReportTagItem> items = new List<HubReportTagItem>();
                foreach (HubPortReport port in m_lsPorts)
                {
                    foreach (TelegramUid tg in port.m_lsTags)
                    {
                        items.Add(new HubReportTagItem(port.m_Id, tg));
                    }
                }
                return items.ToArray();
            }

        }
}
