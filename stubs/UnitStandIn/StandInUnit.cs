// Stand-in for the logging transponder (a logger unit on the command link), a device that cannot
// be had here; it is not part of the product. A TCP server on 127.0.0.1 that answers the
// program's ASCII command lines (in the forms its Commands6G and CommandsDAS classes send and
// parse) as a logging transponder whose FS flags are those of a logger (FL1058), from the state
// the commands set: CS/MS/SC/VS values, the clock, logging on or off, the pages logged (512-byte
// pages of 007 DecodeFrame records), the bookmarks (the first page of each logging run), the
// battery and the modem buffer (each log time is also queued there, as a text line, for the
// modem); as an iWand, also the wand settings and the commands held for each instrument UID.
// Unknown commands get ">CMD:FAILED" (DAS: "%*1").
// Start: mono UnitStandIn.exe PORT [iwand]    (in a test: new StandInUnit(0), Start(), nPort, Stop())
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace UnitStandIn
{
    public class StandInUnit
    {
        #region State
        public const int c_nPageSize = 512;
        public const int c_nMemSize = 2048;
        public const string c_sUnset = "-1-1-1-1-1-1-1";

        public string m_sAddress = "1714";
        public string m_sUid = "1A2B3C";
        public string m_sFlags = "1058";
        public string m_sFirmware = "6.02";
        public string m_sProtocol = "1.10";
        public string m_sDasVersion = "1.10";
        public string m_sTdr = "MF;STD;166-208";
        public string m_sSensors = "T,PR";
        public string m_sUS = "SN1234-56,DR1200,TDR2,STD,AL6082";
        public string m_sPorts = "P0;BR9600;CF0,P1;BR9600;CF1";
        /// <summary>iWand settings (WAND), GPS state (GWT) and stream (SID); answered only when m_sTdr holds IWAND.</summary>
        public string m_sWand = "LMF0,MF1,HMF0,WBV21,WB2P0,WBV10,CSCH0,SL0,GP0,SO0,KP0,IW1,OT0,BL3";
        public string m_sWandGps = "0";
        public string m_sStreamId = "1;RS232";
        /// <summary>iWand data (SWD, GWD): for each instrument UID, the command lines held and this unit's reply to each.</summary>
        public Dictionary<string, List<Tuple<string, string>>> m_dicWandData = new Dictionary<string, List<Tuple<string, string>>>();
        public Dictionary<string, string> m_dicCS = Parse("TAT200,BLK100,RXW4800,TXW100,LG26,NPL190,TPL190,SPL190,CIS0,DET48,EU1,EC1,ME0,RSP0,PPR0,TRP0,AT8,FS0");
        public Dictionary<string, string> m_dicMS = Parse("MV1.23,DD256,UD512,TS3,P1,MR1,SM1,THR0,ICT32,FQ0,MST0,B512/0.0");
        public Dictionary<string, string> m_dicSC = Parse("WKT1,HPR23,BT0,CAS0,OV0");
        public Dictionary<string, string> m_dicDiag = Parse("XC12,SNR20,DBV40,FEC0,TEL0");
        public Dictionary<string, string> m_dicSens = Parse("T21.50,PR100.25");
        public double m_dBatteryVolts = 14.2;
        public double m_dBatteryUsed = 10.0;
        public int m_nBatteryRemaining = 95;
        public string m_sBatteryType = "LI";
        public int m_nRange = 1532;
        public string m_sRelease = "CLOSED";

        /// <summary>Unit clock = UTC now + m_tsClock; TIME and STDT set it.</summary>
        public TimeSpan m_tsClock = TimeSpan.Zero;
        public DateTime m_dtNextLog;
        public string m_sLogPeriod = "-1-1-1-1-11000";
        public string m_sJitter = c_sUnset;
        public string m_sSubLog = c_sUnset;
        public string m_sWkulBlock = "0";
        public string m_sSensorCfg = "0";
        public string m_sWkul = "0";
        public string m_sCabl = "0,1,0,0,0";
        public string m_sDasCal = "ON";
        public int m_nSvpState;
        public bool m_bPermit;

        public List<byte[]> m_lsPages = new List<byte[]>();
        public List<DateTime> m_lsPageTimes = new List<DateTime>();
        public List<int> m_lsBookmarks = new List<int>();
        public int m_nPagePos = c_nPageSize;
        public List<byte> m_lsModemBuffer = new List<byte>();
        public int m_nModemRead;
        public int m_nModemSize = 512;

        /// <summary>Mnemonic (CS, STAT, RPAG ...) to NO_REPLY, NO_DATA, FAILED, SILENT or a DAS payload such as "%*1".</summary>
        public Dictionary<string, string> m_dicFaults = new Dictionary<string, string>();
        public List<string> m_lsReceived = new List<string>();
        public bool m_bEcho;
        #endregion

        #region Construction
        private int m_nPort;
        private TcpListener m_Listener;
        private TcpClient m_Client;
        private Thread m_Thread;
        private volatile bool m_bRunning;

        /// <summary>
        /// A unit that has logged every 10 minutes for the last day; port 0 picks a free port.
        /// </summary>
        public StandInUnit(int nPort)
        {
            m_nPort = nPort;
            DateTime dtStart = Now().AddDays(-1);
            m_dtNextLog = new DateTime(dtStart.Year, dtStart.Month, dtStart.Day, dtStart.Hour, dtStart.Minute / 10 * 10, 0);
            m_lsBookmarks.Add(1);
            UpdateLog();
        }

        public int nPort
        {
            get { return m_nPort; }
        }

        public static void Main(string[] asArgs)
        {
            StandInUnit unit = new StandInUnit(asArgs.Length > 0 ? int.Parse(asArgs[0]) : 4001);
            bool bWand = asArgs.Length > 1 && asArgs[1] == "iwand";
            if (bWand)
            {
                // An iWand, whose FS reply reports its release ahead of the sensors.
                unit.m_sTdr = "IWAND;" + unit.m_sTdr;
                unit.m_sFlags = "0088";
                unit.m_sSensors = "RL;EN;TT;TF;RF;30;300," + unit.m_sSensors;
            }
            unit.m_bEcho = true;
            unit.Start();
            Console.WriteLine("{0} stand-in {1} listening on 127.0.0.1:{2}", bWand ? "iWand" : "Logging transponder", unit.m_sAddress, unit.nPort);
            Thread.Sleep(Timeout.Infinite);
        }
        #endregion

        #region Server
        public void Start()
        {
            m_Listener = new TcpListener(IPAddress.Loopback, m_nPort);
            m_Listener.Start();
            m_nPort = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            m_bRunning = true;
            m_Thread = new Thread(Serve);
            m_Thread.IsBackground = true;
            m_Thread.Start();
        }

        public void Stop()
        {
            m_bRunning = false;
            m_Listener.Stop();
            TcpClient client = m_Client;
            if (client != null)
            {
                client.Close();
            }
            m_Thread.Join(2000);
        }

        /// <summary>
        /// One client at a time; it may reconnect. Requests end at LF, the CR is dropped.
        /// </summary>
        private void Serve()
        {
            while (m_bRunning)
            {
                try
                {
                    using (TcpClient client = m_Listener.AcceptTcpClient())
                    {
                        m_Client = client;
                        NetworkStream ns = client.GetStream();
                        List<byte> lsLine = new List<byte>();
                        byte[] abBuffer = new byte[1024];
                        int nRead;
                        while ((nRead = ns.Read(abBuffer, 0, abBuffer.Length)) > 0)
                        {
                            for (int i = 0; i < nRead; i++)
                            {
                                if (abBuffer[i] != '\n')
                                {
                                    lsLine.Add(abBuffer[i]);
                                    continue;
                                }
                                byte[] abReply = ProcessLine(Encoding.ASCII.GetString(lsLine.ToArray()).TrimEnd('\r'));
                                lsLine.Clear();
                                if (abReply != null)
                                {
                                    ns.Write(abReply, 0, abReply.Length);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    // The client went away, or Stop closed the sockets.
                }
                m_Client = null;
            }
        }
        #endregion

        #region Dispatch
        /// <summary>
        /// Returns the reply bytes for one request line, or null for no reply.
        /// </summary>
        public byte[] ProcessLine(string sLine)
        {
            if (sLine.Length == 0 || sLine == "U")
            {
                return null;
            }
            byte[] abReply = null;
            lock (this)
            {
                m_lsReceived.Add(sLine);
                UpdateLog();
                try
                {
                    int nPipe = sLine.IndexOf('|');
                    if (sLine.StartsWith("DCMD:") || sLine.StartsWith("MDFT:"))
                    {
                        abReply = sLine.StartsWith("DCMD:") ? Das(sLine.Substring(5), false) : nPipe < 0 ? ModemBuffer(sLine.Contains(",RS3")) : Das(sLine.Substring(nPipe + 1).Replace("\\r\\n", ""), true);
                    }
                    else
                    {
                        // "RLY:<addr>;W1[,p]|<cmd>": FVI and CKHW answer as themselves, the rest inside an RLY reply.
                        string sInner = sLine.StartsWith("RLY:") ? sLine.Substring(nPipe + 1) : sLine;
                        string sReply = Modem(sInner);
                        if (sReply != null && sInner != sLine && !sInner.StartsWith("FVI") && !sInner.StartsWith("CKHW"))
                        {
                            sReply = string.Format(">RLY:{0},{1}", m_sAddress, sReply.Substring(1));
                        }
                        abReply = sReply == null ? null : Encoding.ASCII.GetBytes(sReply + "\r\n");
                    }
                }
                catch (Exception ex) when (IsUnreadable(ex))
                {
                    // Arguments the unit cannot read: no reply.
                }
            }
            if (m_bEcho)
            {
                Console.WriteLine("<- {0}", sLine);
                Console.WriteLine("-> {0}", abReply == null ? "(none)" : Encoding.ASCII.GetString(abReply).TrimEnd('\r', '\n'));
            }
            return abReply;
        }

        /// <summary>
        /// Modem commands, direct ("CS:TAT200") or addressed ("CS:1714;W1,TAT200").
        /// </summary>
        private string Modem(string sLine)
        {
            Match m = Regex.Match(sLine, @"^(?<Cmd>[A-Za-z]+)(:(\d+;W\d+,?)?(?<Params>.*))?$");
            string sCmd = m.Groups["Cmd"].Value.ToUpperInvariant();
            string sParams = m.Groups["Params"].Value;
            string sFault;
            if (m_dicFaults.TryGetValue(sCmd, out sFault))
            {
                return sFault == "SILENT" ? null : string.Format(">{0}:{1},{2}", sCmd, m_sAddress, sFault);
            }
            string sHead = string.Format(">{0}:{1},", sCmd, m_sAddress);
            string[] asItems = sParams.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            switch (sCmd)
            {
                case "FS":
                    return string.Format("{0}U{1},FL{2},FV{3},PV{4},TDR;{5}{6}", sHead, m_sUid, m_sFlags, m_sFirmware, m_sProtocol, m_sTdr, string.IsNullOrEmpty(m_sSensors) ? "" : "," + m_sSensors);
                case "CS":
                    Update(m_dicCS, sParams);
                    return sHead + Join(m_dicCS);
                case "MS":
                    Update(m_dicMS, sParams);
                    if (m_dicMS.Remove("RS"))
                    {
                        m_lsModemBuffer.Clear();
                        m_nModemRead = 0;
                    }
                    m_dicMS["B"] = string.Format(CultureInfo.InvariantCulture, "{0}/{1:F1}", m_nModemSize, 100.0 * m_lsModemBuffer.Count / m_nModemSize);
                    return sHead + Join(m_dicMS);
                case "VS":
                    Update(m_dicSC, sParams);
                    return string.Format(CultureInfo.InvariantCulture, "{0}WKT{1},HPR{2}{3}{4},BT{5};DIS0;CHG0;T{6};VLT{7:F1};IDC0.012;CAP{8:F1}/{9};{10}", sHead, m_dicSC["WKT"], m_dicSC["HPR"],
                        m_dicSC["CAS"] == "1" ? ",CAS" : "", m_dicSC["OV"] == "1" ? ",OV" : "", m_dicSC["BT"], m_dicSens["T"], m_dBatteryVolts, m_dBatteryUsed, m_nBatteryRemaining, m_sBatteryType);
                case "US":
                    return sHead + m_sUS;
                case "SC":
                    if (asItems.Length > 0 && asItems[0] != "U" + m_sUid)
                    {
                        return string.Format(">SC:{0},FAILED", m_sAddress);
                    }
                    foreach (string sItem in asItems.Skip(1))
                    {
                        if (sItem.StartsWith("AD"))
                        {
                            m_sAddress = sItem.Substring(2);
                        }
                        else if (!sItem.StartsWith("STR"))
                        {
                            Update(m_dicSC, sItem);
                        }
                    }
                    return string.Format(">SC:{0},U{1},{2}{3}", m_sAddress, m_sUid, Join(m_dicSC), sParams.Contains("STR;CS;MS") ? ",STR;CS;MS" : "");
                case "TIME":
                    if (sParams.StartsWith("TD"))
                    {
                        m_tsClock = DateTime.ParseExact(sParams.Substring(2), "HH.mm.ss;dd/MM/yy", CultureInfo.InvariantCulture) - DateTime.UtcNow;
                    }
                    return sHead + "TD" + Now().ToString("HH.mm.ss;dd/MM/yy", CultureInfo.InvariantCulture);
                case "SENS":
                    IEnumerable<string> asWanted = asItems.Length > 0 ? asItems : m_dicSens.Keys;
                    return string.Join(",", new string[] { sHead.TrimEnd(',') }.Concat(asWanted.Where(s => m_dicSens.ContainsKey(s)).Select(s => s + m_dicSens[s] + ";AG")));
                case "DIAG":
                    return sHead + string.Join(",", asItems.Select(s => s + (m_dicDiag.ContainsKey(s) ? m_dicDiag[s] : "0")));
                case "DB":
                    return ">DB:" + sParams;
                case "ALS":
                    return string.Format("{0}XC{1},SNR{2},DBV{3}", sHead, m_dicDiag["XC"], m_dicDiag["SNR"], m_dicDiag["DBV"]);
                case "MR":
                    return string.Format(">MR:{0};R{1}", m_sAddress, m_nRange);
                case "MI":
                case "SI":
                    return sHead + string.Join(",", asItems.Select(s => s.StartsWith("II") || s.StartsWith("IR") ? string.Format("IR{0};R{1}", s.Substring(2), m_nRange) : s));
                case "REL":
                    string sRelNum = "1";
                    string sAction = "";
                    foreach (string sItem in asItems.Skip(1))
                    {
                        if (sItem.StartsWith("RL"))
                        {
                            sRelNum = sItem.Substring(2);
                        }
                        else
                        {
                            sAction = "," + sItem;
                            m_sRelease = sItem == "ARM" ? "ARMED" : sItem.EndsWith("OPEN") ? "OPEN" : sItem.EndsWith("CLOSE") || sItem == "ABORT" ? "CLOSED" : m_sRelease;
                        }
                    }
                    return string.Format("{0}U{1}{2},RL{3},STD,{4}", sHead, m_sUid, sAction, sRelNum, m_sRelease);
                case "OPT":
                    return sHead + sParams;
                case "FFT":
                    Dictionary<string, string> dicFft = Parse(sParams);
                    int nPoints = int.Parse(dicFft["N"]);
                    return string.Format("{0}E{1},N{2},F{3},A{4}{5}{6},{7}", sHead, dicFft["E"], nPoints, dicFft["F"], dicFft["A"], dicFft.ContainsKey("SN") ? ",SN" : "",
                        string.Concat(asItems.Where(s => s.StartsWith("GAIN")).Select(s => "," + s)), string.Join(";", Enumerable.Repeat(m_dicDiag["DBV"], nPoints)));
                case "FVI":
                    return string.Format(">FVI:HOST;V{0},DV{1}", m_sFirmware, m_sDasVersion);
                case "CKHW":
                    return ">CKHW:OK";
                case "PORT":
                case "UNLK":
                    foreach (string sItem in asItems)
                    {
                        m_sPorts = string.Join(",", m_sPorts.Split(',').Select(s => s.Substring(0, 2) == sItem.Substring(0, 2) ? sItem : s));
                    }
                    return ">PORT:" + m_sAddress + "," + m_sPorts;
                case "MMC":
                    ClearMemory();
                    return sHead + sParams + ",1";
                case "DASCAL":
                    m_sDasCal = sParams.ToUpperInvariant();
                    return ">DASCAL:" + m_sDasCal;
                case "WAND" when m_sTdr.Contains("IWAND"):
                    // Each set item replaces the setting of its name (every value is one digit).
                    foreach (string sItem in asItems)
                    {
                        m_sWand = string.Join(",", m_sWand.Split(',').Select(s => s.Remove(s.Length - 1) == sItem.Remove(sItem.Length - 1) ? sItem : s));
                    }
                    return sHead + m_sWand;
                case "GWT" when m_sTdr.Contains("IWAND"):
                    return string.Format(">GWT:TD{0},{1}", Now().ToString("HH.mm.ss;dd/MM/yy", CultureInfo.InvariantCulture), m_sWandGps);
                case "SID" when m_sTdr.Contains("IWAND"):
                    return ">SID:" + m_sStreamId;
                case "SWD" when m_sTdr.Contains("IWAND"):
                case "GWD" when m_sTdr.Contains("IWAND"):
                    return WandData(sCmd + ":" + sParams.Substring(0, 3), sParams.Substring(3));
            }
            return string.Format(">{0}:FAILED", sCmd);
        }

        /// <summary>
        /// iWand data, sOp one of SWD:SID, SWD:GID, GWD:GIL, GWD:GID, GWD:GRD and sArgs "&lt;uid&gt;[,&lt;cmd&gt;]".
        /// SWD:SID alone drops the UID and its commands; with a command it adds it, refused (ERR) when
        /// this unit refuses it; GWD:GIL lists each UID held as 2 hex digits of command count, the UID
        /// and the instrument and PC flags, 4 hex digits each: a UID is held only while it has commands,
        /// so its sets are pending and its data and replies waiting.
        /// </summary>
        private string WandData(string sOp, string sArgs)
        {
            string[] asArgs = sArgs.Split(new char[] { ',' }, 2);
            string sUid = asArgs[0];
            List<Tuple<string, string>> lsHeld;
            if (!m_dicWandData.TryGetValue(sUid, out lsHeld))
            {
                lsHeld = new List<Tuple<string, string>>();
            }
            string sHead = string.Format(">{0}{1},", sOp, sUid);
            switch (sOp)
            {
                case "SWD:SID":
                    if (asArgs.Length == 1)
                    {
                        string sCleared = lsHeld.Count > 0 ? "ERASED" : "NOTFND";
                        m_dicWandData.Remove(sUid);
                        return sHead + sCleared;
                    }
                    string sReply = null;
                    try
                    {
                        sReply = Modem(asArgs[1]);
                    }
                    catch (Exception ex) when (IsUnreadable(ex))
                    {
                        // Arguments the unit cannot read: refused below.
                    }
                    if (sReply == null || sReply.EndsWith("FAILED"))
                    {
                        return sHead + "ERR";
                    }
                    lsHeld.Add(Tuple.Create(asArgs[1], sReply));
                    m_dicWandData[sUid] = lsHeld;
                    return sHead + "OK";
                case "SWD:GID":
                    return sHead + string.Concat(lsHeld.Select(t => "<" + t.Item1));
                case "GWD:GID":
                    return sHead + string.Concat(lsHeld.Select(t => ">" + t.Item1));
                case "GWD:GRD":
                    return sHead + string.Concat(lsHeld.Select(t => t.Item2));
                case "GWD:GIL":
                    return ">GWD:GIL" + (m_dicWandData.Count > 0 ? "," : "") + string.Concat(m_dicWandData.Select(kv => string.Format("{0:X2}{1}00010003",
                        kv.Value.Count, kv.Key.PadLeft(6, '0'))));
            }
            return string.Format(">{0}:FAILED", sOp.Remove(3));
        }

        /// <summary>
        /// The exceptions a command line's unreadable arguments raise.
        /// </summary>
        private static bool IsUnreadable(Exception ex)
        {
            return ex is FormatException || ex is KeyNotFoundException || ex is IndexOutOfRangeException || ex is ArgumentException;
        }

        /// <summary>
        /// Logger (DAS) commands: the payload follows a ">DCMD:DC&lt;n&gt;|" or
        /// ">MDFT:&lt;addr&gt;,LDA0,RDA0,DC&lt;n&gt;|" header, its count including the final CR LF.
        /// </summary>
        private byte[] Das(string sLine, bool bRelayed)
        {
            Match m = Regex.Match(sLine, @"^(?<Cmd>[A-Z]*)(?<Args>.*)$");
            string sCmd = m.Groups["Cmd"].Value;
            string sArgs = m.Groups["Args"].Value.TrimStart(',');
            string sPayload;
            string sFault;
            if (m_dicFaults.TryGetValue(sCmd, out sFault) && !sFault.StartsWith("%"))
            {
                return sFault == "SILENT" ? null : Encoding.ASCII.GetBytes(string.Format(">{0}:{1},{2}\r\n", bRelayed ? "MDFT" : "DCMD", m_sAddress, sFault));
            }
            switch (sCmd)
            {
                case "RPAG":
                    string[] asArgs = sArgs.Split(',');
                    int nFirst = int.Parse(asArgs[0]);
                    List<byte> lsData = new List<byte>();
                    for (int nPage = nFirst; nPage < nFirst + int.Parse(asArgs[1]); nPage++)
                    {
                        lsData.AddRange(nPage >= 1 && nPage <= m_lsPages.Count ? m_lsPages[nPage - 1] : Enumerable.Repeat((byte)0xFF, c_nPageSize));
                    }
                    return DasReply(bRelayed, "0", lsData.ToArray());
                case "SLOG":
                    string[] asSlog = sArgs.Split(',');
                    m_sLogPeriod = asSlog[1];
                    m_sJitter = asSlog[2];
                    m_sSubLog = asSlog[3];
                    m_sWkulBlock = asSlog[4];
                    DateTime dtStart;
                    m_dtNextLog = ParseDasTime(asSlog[0], out dtStart) ? dtStart : Now();
                    if (LogPeriod() > TimeSpan.Zero)
                    {
                        m_lsBookmarks.Add(m_lsPages.Count + 1);
                        m_nPagePos = c_nPageSize;
                    }
                    sPayload = Stat();
                    break;
                case "STAT":
                    sPayload = Stat();
                    break;
                case "STLG":
                    m_sLogPeriod = c_sUnset;
                    sPayload = Stat();
                    break;
                case "STDT":
                    DateTime dtSet;
                    if (ParseDasTime(sArgs, out dtSet))
                    {
                        m_tsClock = dtSet - DateTime.UtcNow;
                    }
                    sPayload = "%STDT," + DasTime(Now());
                    break;
                case "FPAG":
                    DateTime dtFind;
                    ParseDasTime(sArgs, out dtFind);
                    int nFound = m_lsPages.Count > 0 ? 1 : 0;
                    for (int i = 1; i < m_lsPageTimes.Count; i++)
                    {
                        if (m_lsPageTimes[i] <= dtFind)
                        {
                            nFound = i + 1;
                        }
                    }
                    sPayload = string.Format("%FPAG,{0},{1}", nFound, m_lsPages.Count);
                    break;
                case "GBMK":
                    int nMark = sArgs.Length > 0 ? int.Parse(sArgs) : 0;
                    int nIdx = m_lsBookmarks.Count - 1 - nMark;
                    sPayload = nIdx < 0 ? string.Format("%GBMK,{0},0", nMark) : string.Format("%GBMK,{0},{1},{2},{3}", nMark, m_lsBookmarks.Count, m_lsBookmarks[nIdx],
                        nIdx + 1 < m_lsBookmarks.Count ? m_lsBookmarks[nIdx + 1] - 1 : m_lsPages.Count);
                    break;
                case "PERM":
                    m_bPermit = true;
                    sPayload = "%PERM";
                    break;
                case "MCLR":
                    sPayload = m_bPermit ? "%MCLR,1,1,1" : "%MCLR,0,0,0";
                    if (m_bPermit)
                    {
                        ClearMemory();
                    }
                    m_bPermit = false;
                    break;
                case "SCNF":
                case "SNCF":
                    m_sSensorCfg = sArgs.Length > 0 ? sArgs : m_sSensorCfg;
                    sPayload = "%SNFG," + m_sSensorCfg;
                    break;
                case "WKUL":
                    m_sWkul = sArgs.Length > 0 ? sArgs : m_sWkul;
                    sPayload = "%WKUL," + m_sWkul;
                    break;
                case "CABL":
                    m_sCabl = sArgs.Length > 0 ? sArgs : m_sCabl;
                    sPayload = "%CABL," + m_sCabl;
                    break;
                case "SVPC":
                    m_nSvpState = sArgs.StartsWith("START") ? 2 : sArgs.StartsWith("STOP") ? 0 : m_nSvpState;
                    sPayload = string.Format("%SVPC,{0},{1},{2},0,{3},-1,{4},{5}", c_nMemSize, m_lsPages.Count * 100 / c_nMemSize, m_lsPages.Count, DasTime(Now()), m_dicSens["PR"], m_nSvpState);
                    break;
                default:
                    sPayload = "%*1";
                    break;
            }
            if (sFault != null)
            {
                sPayload = sFault;
            }
            return DasReply(bRelayed, "0", Encoding.ASCII.GetBytes(sPayload + "\r\n"));
        }

        private byte[] DasReply(bool bRelayed, string sRda, byte[] abPayload)
        {
            string sHeader = bRelayed ? string.Format(">MDFT:{0},LDA0,RDA{1},DC{2}", m_sAddress, sRda, abPayload.Length) : string.Format(">DCMD:DC{0}", abPayload.Length);
            return Encoding.ASCII.GetBytes(sHeader + (abPayload.Length > 0 ? "|" : "\r\n")).Concat(abPayload).ToArray();
        }

        /// <summary>
        /// "MDFT:&lt;addr&gt;;W1[,RS3]" with no command: the next part of the modem buffer, from
        /// its start after RS3; RDA1 while more is held.
        /// </summary>
        private byte[] ModemBuffer(bool bReset)
        {
            if (bReset)
            {
                m_nModemRead = 0;
            }
            byte[] abChunk = m_lsModemBuffer.Skip(m_nModemRead).Take(256).ToArray();
            m_nModemRead += abChunk.Length;
            return DasReply(true, m_nModemRead < m_lsModemBuffer.Count ? "1" : "0", abChunk);
        }

        private string Stat()
        {
            bool bLogging = LogPeriod() > TimeSpan.Zero;
            return string.Format("%STAT,{0},{1},{2},{3},{4},{5},{6},{7},{8},0", DasTime(Now()), bLogging ? DasTime(m_dtNextLog) : c_sUnset, bLogging ? m_sLogPeriod : c_sUnset,
                m_sJitter, m_sSubLog, m_sWkulBlock, c_nMemSize, m_lsPages.Count, m_lsPages.Count);
        }
        #endregion

        #region Logging
        public DateTime Now()
        {
            return DateTime.UtcNow + m_tsClock;
        }

        /// <summary>
        /// The period from its "-1-1-1DDHHMMSS" form; unset fields count as zero.
        /// </summary>
        public TimeSpan LogPeriod()
        {
            int[] anField = Enumerable.Range(3, 4).Select(i => Math.Max(0, int.Parse(m_sLogPeriod.Substring(i * 2, 2)))).ToArray();
            return new TimeSpan(anField[0], anField[1], anField[2], anField[3]);
        }

        /// <summary>
        /// Logs one time record and one temperature record for every log time passed, and queues
        /// both for the modem as one text line, "yyyy-MM-dd HH:mm:ss,&lt;temperature&gt;" and CR LF.
        /// </summary>
        private void UpdateLog()
        {
            while (LogPeriod() > TimeSpan.Zero && m_dtNextLog <= Now())
            {
                short nTemp = (short)Math.Round(double.Parse(m_dicSens["T"], CultureInfo.InvariantCulture) * 100);
                byte[] abRecord = new byte[] { 0xFD }.Concat(PackTime(m_dtNextLog)).Concat(new byte[] { 0x01 }).Concat(BitConverter.GetBytes(nTemp)).ToArray();
                if (m_nPagePos + abRecord.Length > c_nPageSize)
                {
                    byte[] abPage = Enumerable.Repeat((byte)0xFF, c_nPageSize).ToArray();
                    abPage[0] = 0xFC;
                    PackTime(m_dtNextLog).CopyTo(abPage, 1);
                    BitConverter.GetBytes((uint)m_lsPages.Count + 1).CopyTo(abPage, 5);
                    m_lsPages.Add(abPage);
                    m_lsPageTimes.Add(m_dtNextLog);
                    m_nPagePos = 9;
                }
                abRecord.CopyTo(m_lsPages[m_lsPages.Count - 1], m_nPagePos);
                m_nPagePos += abRecord.Length;
                m_lsModemBuffer.AddRange(Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss},{1}\r\n", m_dtNextLog, m_dicSens["T"])));
                // Past its size, the buffer drops its oldest lines whole.
                int nDrop = m_lsModemBuffer.Count > m_nModemSize ? m_lsModemBuffer.IndexOf((byte)'\n', m_lsModemBuffer.Count - m_nModemSize - 1) + 1 : 0;
                m_lsModemBuffer.RemoveRange(0, nDrop);
                m_nModemRead = Math.Max(0, m_nModemRead - nDrop);
                m_dtNextLog += LogPeriod();
            }
        }

        private void ClearMemory()
        {
            m_lsPages.Clear();
            m_lsPageTimes.Clear();
            m_lsBookmarks.Clear();
            m_nPagePos = c_nPageSize;
            if (LogPeriod() > TimeSpan.Zero)
            {
                m_lsBookmarks.Add(1);
            }
        }

        /// <summary>
        /// Seconds, minutes, hours, day, month and year since 2000 in 6/6/5/5/4/6 bits, low first.
        /// </summary>
        private static byte[] PackTime(DateTime dt)
        {
            uint nPacked = (uint)(dt.Second | dt.Minute << 6 | dt.Hour << 12 | dt.Day << 17 | dt.Month << 22 | (dt.Year - 2000) << 26);
            return BitConverter.GetBytes(nPacked);
        }

        /// <summary>
        /// ddMMyyWWHHmmss, WW the day of the week with Sunday 01.
        /// </summary>
        public static string DasTime(DateTime dt)
        {
            return dt.ToString(string.Format("ddMMyy{0:D2}HHmmss", 1 + (int)dt.DayOfWeek), CultureInfo.InvariantCulture);
        }

        private static bool ParseDasTime(string sTime, out DateTime dt)
        {
            return DateTime.TryParseExact(sTime.Length == 14 ? sTime.Remove(6, 2) : sTime, "ddMMyyHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
        }
        #endregion

        #region Values
        /// <summary>
        /// "TAT200,BLK100" to TAT=200, BLK=100: the key is the leading capitals.
        /// </summary>
        public static Dictionary<string, string> Parse(string sParams)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            Update(dic, sParams);
            return dic;
        }

        private static void Update(Dictionary<string, string> dic, string sParams)
        {
            foreach (string sItem in sParams.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string sKey = new string(sItem.TakeWhile(c => c >= 'A' && c <= 'Z').ToArray());
                dic[sKey] = sItem.Substring(sKey.Length);
            }
        }

        private static string Join(Dictionary<string, string> dic)
        {
            return string.Join(",", dic.Select(kv => kv.Key + kv.Value));
        }
        #endregion
    }
}
