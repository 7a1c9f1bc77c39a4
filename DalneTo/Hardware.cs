/*
 * Holds one acoustic node's identity (id, address, UID, reply offset, turnaround), a list of named
 * string parameters, an optional sensor list and a NodeTest status record, and turns these into
 * command text for the hub. A node is built either from an id with default parameters or from a
 * job-file XML element, and is written back with SetConfig. Parameter values are read and written
 * by name through FindParam and setParam, and TAT, getStartTime and getSlogParams derive their
 * output from them. AssetConversion maps the function flags, transducer band, style and battery
 * type reported by a unit to an asset type and display name, and flags combinations that may be a
 * transceiver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Ixmebex.HubHelper;
using Commands6G;
using CommandsDAS;


namespace DalneTo
{
  /// <summary>
  /// Class to hold a single Node, container for params, Id
  /// </summary>
  public class BaseNode : XmlHelper
  {
    public const string s_xmlName = "Node"; // xml element name

    // Param strings for CS and VS etc, these now use CS approach for enitire CS from USBL, note that sensors return strings with header(PAM;) but the CS and VS etc do not
    public const string s_ParamCS = "CS";
    public const string s_ParamVS = "VS";
    public const string s_ParamMS = "MS";
    public const string s_ParamBaseline = "Baseline";
    public const string s_ParamLogPeriod = "LogPeriod";
    public const string s_ParamJitter = "Jitter";
    public const string s_ParamSubLogPeriod = "SubLogPeriod";
    public const string s_ParamFirstLog = "FirstLog";

    public string FSresponse = "";

    public const string s_ParamConfigured = "Configured";
    public const string s_ParamReleasable = "Releasable";

    /// <summary>
    /// Shared by every node; setTat draws from it when it cannot space turnarounds by id.
    /// </summary>
    protected static Random s_random = new Random();

    protected int m_nId;
    protected string m_sAddress = "0000";
    protected string m_sUID = "";
    public int m_nOffset;
    /// <summary>
    /// Starts at 80, and is overwritten by a Tat attribute in LoadConfig, by setTat, or by the TAT
    /// getter when the CS parameter holds a TAT entry.
    /// </summary>
    protected int m_nTat = 80;

    protected List<BaseNodeParam> m_lsParams = new List<BaseNodeParam>();
    public List<SensorCfg> m_lsSensors;
    public NodeTest m_Test;
    
    public int Id { get { return m_nId; } }
    /// <summary>
    /// Prefers the value inside the CS parameter: CS "A1,TAT160,B2" gives 160, which is also cached
    /// in m_nTat. If the CS has no TAT entry or the text is not an integer, the stored m_nTat is
    /// returned unchanged.
    /// </summary>
    public int TAT {
      get { 
        int tat = m_nTat;
        string sCS = FindParam(s_ParamCS);
        string sTAT = ParseForParam(sCS, ',', "TAT");
        int newTat;
        if (!string.IsNullOrEmpty(sTAT) && int.TryParse(sTAT, out newTat)) {
          tat = newTat; 
          m_nTat = newTat; // keep as would appear in CS
        }
        return tat; 
      }
    }

    private const string alldigits = "0123456789";

    #region Static_Methods
    /// <summary>
    /// Look for string then check before comma, add witout leading
    /// </summary>
    /// <param name="sParams"></param>
    /// <param name="sSplit"></param>
    /// <param name="sSeek"></param>
    /// <returns></returns>
    public static string ParseForParam(string sParams, char sSplit, string sSeek) {
      // Takes the text after the first occurrence of sSeek, up to the next sSplit. For example,
      // "A1,TAT120,B2" with ',' and "TAT" gives "TAT120,B2", then "TAT120", then "120". The match
      // is a plain substring, so "XTAT5" would also yield "5". When sSeek is absent the result is
      // "".
      var sVal = "";
      if (sParams.Contains(sSeek)) {
        var lr = sParams.Substring(sParams.IndexOf(sSeek));
        string[] lra = lr.Split(sSplit);
        sVal = lra[0].Substring(sSeek.Length);
      }
      return sVal;
    }

    /// <summary>
    /// loop to update-modify command
    /// </summary>
    /// <param name="sCommand"></param>
    /// <param name="sNewVals"></param>
    /// <returns></returns>
    public static string MergeParameters(string sCommand, string sNewVals) {
      // Each comma-separated piece of sNewVals is passed in turn to AcousticCfg.UpdateCommand on
      // the same result string, so later pieces act on the text left by earlier ones.
      var result = sCommand;
      var nvList = sNewVals.Split(',');
      foreach (var nv in nvList) {
        AcousticCfg.UpdateCommand(ref result, nv);
      }
      return result;
    }
    #endregion Static_Methods

    #region Contsructors
    /// <summary>
    /// Leaves m_lsSensors null, so hasSensors is false and SetConfig writes no sensor list.
    /// </summary>
    public BaseNode(int nId) {
      m_nId = nId;
      InitParams();
      m_Test = new NodeTest();
    }

    /// <summary>
    /// Create from xml element, populate from list of Node elements in job file, also used to query the hub
    /// </summary>
    /// <param name="root"></param>
    /// <param name="job"></param>
    public BaseNode(XmlElement root, JobCfg job) {
      // InitParams runs first so that Parameter elements loaded afterwards replace the default
      // entries by name through setParam rather than adding duplicates.
      InitParams();
      LoadConfig(root, job);
    }
    #endregion Contsructors

    public override void SetConfig(XmlDocument doc, XmlElement cEl) {
      XmlElement sEl = doc.CreateElement(s_xmlName);
      cEl.AppendChild(sEl);
      SetXmlString(doc, sEl, "Id", Convert.ToString(m_nId));
      SetXmlString(doc, sEl, "UID", m_sUID);
      SetXmlString(doc, sEl, "Address", m_sAddress);
      SetXmlString(doc, sEl, "Offset", Convert.ToString(m_nOffset));
      foreach (var p in m_lsParams) {
        p.SetConfig(doc, sEl);
      }
      if (m_lsSensors != null) {
        SensorCfg.SetConfigList(doc, sEl, m_lsSensors);
      }
      if (m_Test != null) { m_Test.SetConfig(doc, sEl); }
    }

    /// <summary>
    /// Seeds four parameters with empty values. Jitter, SubLogPeriod and FirstLog are not seeded,
    /// so FindParam returns "" for them unless the XML supplies them.
    /// </summary>
    protected virtual void InitParams() {
      m_lsParams.Add(new BaseNodeParam(s_ParamCS, ""));
      m_lsParams.Add(new BaseNodeParam(s_ParamMS, ""));
      m_lsParams.Add(new BaseNodeParam(s_ParamBaseline, ""));
      m_lsParams.Add(new BaseNodeParam(s_ParamLogPeriod, ""));
    }

    /// <summary>
    /// Missing attributes fall back to defaults, but Convert.ToInt32 throws on non-numeric Id, Tat
    /// or Offset text. Child elements with any other name are ignored.
    /// </summary>
    protected virtual void LoadConfig(XmlElement xEl, JobCfg job) {
      string s = GetXmlString(xEl, "Id", "0");
      m_nId = Convert.ToInt32(s);
      m_sUID = GetXmlString(xEl, "UID", "");
      m_sAddress = GetXmlString(xEl, "Address", "0000");
      if (xEl.HasAttribute("Tat")) {
        s = GetXmlString(xEl, "Tat", "80");
        m_nTat = Convert.ToInt32(s);
      }
      s = GetXmlString(xEl, "Offset", "0");
      m_nOffset = Convert.ToInt32(s);
      BaseNodeParam bnp = null;
      foreach (XmlElement xeNode in xEl.ChildNodes) {
        switch (xeNode.Name) {
          case "Parameter":
            // Overridable factory, so a subclass's parameter type is stored and merged by name
            // like the base type.
            bnp = newParam(xeNode); // not all Subclasses use BaseNodeParam
            setParam(bnp);
            break;

          case "SensorList":
            m_lsSensors = new List<SensorCfg>();
            SensorCfg.LoadConfig(xeNode, m_lsSensors);
            break;

          case NodeTest.c_sElement:
            m_Test = new NodeTest(xeNode);
            break;
        }
      }
      // Guarantees a NodeTest exists, because getAddressAndTimes uses m_Test without a null check.
      if (m_Test == null) { m_Test = new NodeTest(); }
    }

    protected virtual BaseNodeParam newParam(XmlElement xEl) {
      return new BaseNodeParam(xEl);
    }

    public void setAddress(string sAddr) {
      m_sAddress = sAddr;
    }

    public string getAddress() {
      return m_sAddress;
    }

    /// <summary>
    /// The lookup is keyed by the environment's maximum baseline.
    /// </summary>
    public string setTat(JobTemplate jobTpl) {
      var cfgLookup = jobTpl.m_CfgLookupOmni[jobTpl.m_Environment.m_MaxBaseLine];
      var step = cfgLookup.m_nTatStep;
      // Falls back to a random turnaround when the step is zero or the spread would pass 640. For
      // example, step 40 with 15 beacons gives 680. Next(8) yields 0–7, so the random value is one
      // of 80, 120, … 360.
      if (step == 0 || step * jobTpl.m_Job.m_nNumBeacons + 80 > 640) {
        m_nTat = 80 + (s_random.Next(8) * 40);
      } else {
        // For example, step 40 and id 3 give 160, and the method returns "TAT160,".
        m_nTat = 80 + ((m_nId - 1) * step); // reply each step above
      }
      return string.Format("TAT{0},", m_nTat);
    }

    public int getOffset() {
      return m_nOffset;
    }

    public bool CheckUID(string sUid) { return m_sUID == sUid; }

    public void setUID(string sUID) {
      m_sUID = sUID;
    }

    public bool isSet() {
      return !string.IsNullOrEmpty(m_sUID);
    }

    public string getUID() {
      return m_sUID;
    }

    public string getSensorCfg() {
      var sRes = SensorCfg.getSensorCfg(m_lsSensors);
      return sRes;
    }

    public string getSensorWkul() {
      var sRes = SensorCfg.getSensorWkul(m_lsSensors);
      return sRes;
    }

    /// <summary>
    /// Produces the next log time and, through sPeriod, the period string. The period is LogPeriod
    /// in minutes, or 180 if it is missing or not positive. The base is FirstLog, or now if that
    /// does not parse.
    /// </summary>
    public string getStartTime(out string sPeriod) {
      string sRes = "";
      // n.b. VB6 was set to 1hr, but GUI deals with all once set via slog to be unix hex
      string mintext = this.FindParam(BaseNode.s_ParamLogPeriod);
      string ltext = this.FindParam(BaseNode.s_ParamFirstLog);
      int ival = 0;
      DateTime dt = DateTime.UtcNow;
      if (!int.TryParse(mintext, out ival) || ival <= 0) { ival = 180; } //default  in 6G Hub
      if (!DateTime.TryParse(ltext, out dt)) { dt = DateTime.UtcNow; }
      TimeSpan ts = new TimeSpan(0, ival, 0); // period (hours, mins, secs)
      DateTime now = DateTime.UtcNow + new TimeSpan(0, 1, 0); // i.e. just a time 1min in future
      // The offset staggers nodes in minutes before the time is stepped forward.
      dt = dt + new TimeSpan(0, m_nOffset, 0); // this is required to add in the code from DPTDigitizer.cs
      // Steps whole periods until the time is at least one minute ahead. For example, FirstLog
      // 10:00, offset 5 and period 60 at 12:30 give 10:05, 11:05, 12:05 and then 13:05.
      while (dt < now) {
        dt = dt + ts;
      }
      sRes = DasHelper.ConvertTimeToString(dt);
      sPeriod = DasHelper.ConvertMinutesToString(ival);
      return sRes;
    }

    public string getSlogParams() {
      string sJit = FindParam(BaseNode.s_ParamJitter);
      ushort nJit;
      // Jitter and sub-log period are converted as seconds. Non-numeric values or values above 240
      // become 0.
      if (!ushort.TryParse(sJit, out nJit) || (nJit > 240)) { nJit = 0; }
      sJit = DasHelper.ConvertSecondsToString(nJit);
      string sSub = FindParam(BaseNode.s_ParamSubLogPeriod);
      ushort nSub;
      if (!ushort.TryParse(sSub, out nSub) || (nSub > 240)) { nSub = 0; }
      sSub = DasHelper.ConvertSecondsToString(nSub);
      int nBlock = -1;
      if (SensorCfg.CountWkulSensors(m_lsSensors) > 0) { // if no wkul sensors then no block transfer, (-1)
        nBlock = SensorCfg.getWkulBlock(m_lsSensors);
      }
      // Result is "jitter,sublog,block", with block -1 when no wkul sensors are present.
      string sRes = string.Format("{0},{1},{2}", sJit, sSub, nBlock);
      return sRes;
    }

    /// <summary>
    /// True whenever LogPeriod parses as an integer, including 0 or negative values, which
    /// getStartTime would replace with 180.
    /// </summary>
    public bool isLoggingRequired() {
      string sRate = FindParam(BaseNode.s_ParamLogPeriod);
      int nRate;
      var bRes = (!string.IsNullOrEmpty(sRate) && int.TryParse(sRate, out nRate));
      return bRes;
    }

    public bool hasSensors() {
      return (m_lsSensors != null && m_lsSensors.Count > 0);
    }

    /// <summary>
    /// Index 0 holds the address, and NodeTest.getTimes fills 1–4 with the configured, checked,
    /// retrieved and pinged times.
    /// </summary>
    public string[] getAddressAndTimes() {
      string[] sa = new string[5];
      sa[0] = m_sAddress;
      m_Test.getTimes(sa);
      return sa;
    }

    #region Search BaseNodeParams

    /// <summary>
    /// Exact, case-sensitive match on the first parameter with that name. Returns "" when none
    /// matches.
    /// </summary>
    public string FindParam(string sName) {
      string sRes = "";
      foreach (BaseNodeParam bnp in m_lsParams) {
        if (bnp.m_sName == sName) {
          sRes = bnp.m_sVal;
          break;
        }
      }
      return sRes;
    }

    public bool setParam(string sName, string sVal) {
      bool bRes = false;
      foreach (BaseNodeParam bnp in m_lsParams) {
        if (bnp.m_sName == sName) {
          bnp.m_sVal = sVal;
          bRes = true;
          break;
        }
      }
      return bRes;
    }

    /// <summary>
    /// An existing entry keeps its object and only takes the new value. newBnp itself is stored
    /// only when the name is new.
    /// </summary>
    public void setParam(BaseNodeParam newBnp) {
      if (!setParam(newBnp.m_sName, newBnp.m_sVal)) {
        // if param not set (new), then add to param list
        m_lsParams.Add(newBnp);
      }
    }
    #endregion Search BaseNodeParams
}

  public class AssetConversion
  {

    public static object[] s_AssetTypes = {EAssetTypes.C6_8300, EAssetTypes.DPTi_8301, EAssetTypes.AMT_8305, EAssetTypes.Fetch_8306, EAssetTypes.Pies_8306, EAssetTypes.WMT_8190, EAssetTypes.AvTrak6, EAssetTypes.AvNav, EAssetTypes.Modem_8307, EAssetTypes.Transceiver, EAssetTypes.GyroCompatt, EAssetTypes.Unknown};
    /// <summary>
    /// Any value without a case, including Unknown, maps to "Unknown".
    /// </summary>
    public static string ToString(EAssetTypes eType) {
      string sRes = "Unknown";
      switch (eType) {
        case EAssetTypes.C6_8300: sRes = "Compatt6 8300"; break;
        case EAssetTypes.DPTi_8301: sRes = "DPT(i) 8301"; break;
        case EAssetTypes.AMT_8305: sRes = "AMT 8305"; break;
        case EAssetTypes.Fetch_8306: sRes = "FETCH 8306"; break;
        case EAssetTypes.Pies_8306: sRes = "PIES 8306"; break;
        case EAssetTypes.WMT_8190: sRes = "WMT 8190"; break;
        case EAssetTypes.AvTrak6: sRes = "AvTrak6 8220"; break;
        case EAssetTypes.AvNav: sRes = "AvNav 8092"; break;
        case EAssetTypes.Modem_8307: sRes = "Modem 8307"; break;
        case EAssetTypes.Transceiver: sRes = "Transceiver"; break;
        case EAssetTypes.GyroCompatt: sRes = "GyroCompatt"; break;
      }
      return sRes;
    }

    public static EAssetTypes getAsset(FS oFS, US oUS, VS oVS) {   // this is a guess
      EAssetTypes result = EAssetTypes.Unknown; 
      // A sensor entry of "HRP;INT" decides the type before any flag is checked.
      if (oFS.saSensors.Contains("HRP;INT")) {
        return EAssetTypes.GyroCompatt;
      }
      if (oFS.FL.HasFlag(EFunctionFlags.TDCR)) {
        if (oFS.FL.HasFlag(EFunctionFlags.Synch)) {
          // With TDCR, Synch and Railway: Zero means AMT, or Fetch/Pies when the style is SPHERE
          // (MF band gives Fetch). Without Zero the type is C6.
          if (oFS.FL.HasFlag(EFunctionFlags.Railway)) {
            if (oFS.FL.HasFlag(EFunctionFlags.Zero)) // could be Pies or Fetch
            {
              if (oUS.Style == "SPHERE") {
                if (oFS.TdcrBand == "MF") {
                  result = EAssetTypes.Fetch_8306;
                } else {
                  result = EAssetTypes.Pies_8306;
                }
              } else {
                result = EAssetTypes.AMT_8305;
              }
            } else {
              result = EAssetTypes.C6_8300;
            }
          } else if(oFS.FL.HasFlag(EFunctionFlags.Zero)) { // could be pies
            result = EAssetTypes.Pies_8306;
          } else if (oFS.FL.HasFlag(EFunctionFlags.TimeDelay)) {
            if (oFS.FL.HasFlag(EFunctionFlags.Lowered)) {
              result = EAssetTypes.AvNav;
            } else {
              result = EAssetTypes.AvTrak6;
            }
          }
        } else {
          // TDCR without Synch: Four gives Transceiver, an MF band whose first battery is LI_ION
          // gives WMT, and anything else gives DPTi. Battery(0) is read only after Count shows a
          // battery exists.
          if (oFS.FL.HasFlag(EFunctionFlags.Four)) {
            result = EAssetTypes.Transceiver;
          } else if (oFS.TdcrBand == "MF" && oVS.BatteryList.Count() > 0 && oVS.Battery(0).sType == "LI_ION") {
            result = EAssetTypes.WMT_8190;
          }else{
            result = EAssetTypes.DPTi_8301;
          }
        }
      } else { 
        // Without TDCR, only Synch leads to a type: Transceiver with TimeDelay, otherwise Modem.
        // With neither flag the type stays Unknown.
        if (oFS.FL.HasFlag(EFunctionFlags.Synch)) {
          if (oFS.FL.HasFlag(EFunctionFlags.TimeDelay)) {
            result = EAssetTypes.Transceiver;
          } else {
            result = EAssetTypes.Modem_8307;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Each HasFlag test with a combined mask needs every listed bit. The checks run in sequence
    /// and later matches overwrite earlier results, so flags matching the C6 mask end as C6 even
    /// after the first test set DPTi or WMT.
    /// </summary>
    public static EAssetTypes getAsset_old(FS oFS, US oUS, VS oVS) {   // this is a guess
      EAssetTypes result = EAssetTypes.Unknown;

      if (oFS.FL.HasFlag(EFunctionFlags.TDCR | EFunctionFlags.Sync)) {
        if (oFS.TdcrBand == "MF" && oVS.BatteryList.Count() > 0 && oVS.Battery(0).sType == "LI_ION") {
          result = EAssetTypes.WMT_8190;
        } else { result = EAssetTypes.DPTi_8301; }
      }
      if (oFS.FL.HasFlag(EFunctionFlags.TDCR | EFunctionFlags.Synch | EFunctionFlags.Railway | EFunctionFlags.Sync)) {
        result = EAssetTypes.C6_8300;
      }
      if (oFS.FL.HasFlag(EFunctionFlags.TDCR | EFunctionFlags.Synch | EFunctionFlags.Railway | EFunctionFlags.Sync | EFunctionFlags.Zero)) {
        if (oUS.Style == "SPHERE") {
          if (oFS.TdcrBand == "MF") {
            result = EAssetTypes.Fetch_8306;
          }
          else { result = EAssetTypes.Pies_8306; }
        } else { result = EAssetTypes.AMT_8305; }
      }
      if (oFS.FL.HasFlag(EFunctionFlags.TDCR | EFunctionFlags.Synch | EFunctionFlags.TimeDelay | EFunctionFlags.Sync | EFunctionFlags.Subsea)) {
        if (oFS.FL.HasFlag(EFunctionFlags.Lowered)) { result = EAssetTypes.AvNav; }
        else { result = EAssetTypes.AvTrak6; }
      }
      return result;
    }

    /// <summary>
    /// Pass in the FS FunctionFlags and it will return true if this type is possibly a transceiver, see ISSA-319 TDCRs & ISSA-352 Synch
    /// </summary>
    /// <param name="FL"></param>
    /// <returns></returns>
    public static bool maybeTransceiver(EFunctionFlags FL) {
      // The flag tree gives true for TDCR+Synch+TimeDelay without Railway or Zero, for TDCR+Four
      // without Synch, and for Synch+TimeDelay without TDCR.
      bool bRes = false; // any part of FS must include time delay
      if (FL.HasFlag(EFunctionFlags.TDCR)) {
        if (FL.HasFlag(EFunctionFlags.Synch)) {
          if (!FL.HasFlag(EFunctionFlags.Railway) && !FL.HasFlag(EFunctionFlags.Zero)) // if reports railway or zero then no
          {
            bRes = FL.HasFlag(EFunctionFlags.TimeDelay);
          }
        } else {
          bRes = FL.HasFlag(EFunctionFlags.Four);
        }
      } else {
        if (FL.HasFlag(EFunctionFlags.Synch)) {
          bRes = FL.HasFlag(EFunctionFlags.TimeDelay);
        }
      }
      // specific combos that may be transceivers
      switch (FL) {
        case EFunctionFlags.Four: // 2048
        case EFunctionFlags.TDCR | EFunctionFlags.Sync | EFunctionFlags.Four: // 2066
        case EFunctionFlags.TDCR | EFunctionFlags.Synch | EFunctionFlags.TimeDelay | EFunctionFlags.Sync | EFunctionFlags.Subsea: // 31
        case EFunctionFlags.TDCR | EFunctionFlags.Synch | EFunctionFlags.TimeDelay | EFunctionFlags.Sync | EFunctionFlags.Subsea | EFunctionFlags.Lowered: // 1055
          bRes = true;
          break;
        default:
          //uncertain
          break;
      }
      return bRes;
    }
  }
} // namespace
