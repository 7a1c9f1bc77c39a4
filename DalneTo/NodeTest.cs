/*
 * Records one node's service history: four UTC timestamps kept as "dd/MM/yy HH:mm" text, page
 * counters, a TS code, and memory and log-due strings. It is saved and loaded as a NodeDetails
 * element under a node, and loading also seeds the working page counters.
 */
using System;
using System.Xml;
using Ixmebex.HubHelper;

namespace DalneTo
{
  public class NodeTest : XmlHelper
  {
    public const string c_TimeFormat = "dd/MM/yy HH:mm";
    public enum eTime { Configured, Checked, Retrieved, Pinged };
    public const string c_sElement = "NodeDetails";

    protected string m_sConfigured = "";
    protected string m_sChecked = "";
    protected string m_sRetrieved = "";
    protected string m_sPinged = "";
    public int m_nLastPage = 1;
    public int m_nRetrieved;  // pages retrieved
    public int m_nTS = 4;     // 4 == reboot & logging req'd
    public string m_sMemSize = "";
    public string m_sMemUsed = "";
    public string m_sLogDue = "";

    /// <summary>
    /// Working counters are not saved. LoadConfig copies LastPage and the Retrieved page count into
    /// them.
    /// </summary>
    public int m_nCurrentPage = 1;
    public int m_nCurrentLastPage = 1;

    public NodeTest() { }
    public NodeTest(XmlElement root) {
      LoadConfig(root);
    }

    /// <summary>
    /// Save config to XML
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="cEl"></param>
    public override void SetConfig(XmlDocument doc, XmlElement cEl) {
      // Strings go through StoreIfNotNull, while the three numbers are always written. The
      // retrieved time is stored as "LastRetrieved" and the page count as "Retrieved", matching
      // the names LoadConfig reads.
      XmlElement sEl = doc.CreateElement(c_sElement);
      cEl.AppendChild(sEl);
      StoreIfNotNull(doc, sEl, "Configured", m_sConfigured);
      StoreIfNotNull(doc, sEl, "Checked", m_sChecked);
      StoreIfNotNull(doc, sEl, "LastRetrieved", m_sRetrieved);
      StoreIfNotNull(doc, sEl, "Pinged", m_sPinged);
      SetXmlString(doc, sEl, "LastPage", m_nLastPage.ToString());
      SetXmlString(doc, sEl, "Retrieved", m_nRetrieved.ToString());
      StoreIfNotNull(doc, sEl, "MemSize", m_sMemSize);
      StoreIfNotNull(doc, sEl, "MemUsed", m_sMemUsed);
      StoreIfNotNull(doc, sEl, "LogDue", m_sLogDue);
      SetXmlString(doc, sEl, "TS", m_nTS.ToString());
    }

    public void LoadConfig(XmlElement xEl) {
      m_sConfigured = GetXmlString(xEl, "Configured", "");
      m_sChecked = GetXmlString(xEl, "Checked", "");
      m_sRetrieved = GetXmlString(xEl, "LastRetrieved", "");
      m_sPinged = GetXmlString(xEl, "Pinged", "");
      m_nLastPage = GetXmlVal(xEl, "LastPage", 1);
      m_nRetrieved = GetXmlVal(xEl, "Retrieved", 0);
      m_nTS = GetXmlVal(xEl, "TS", 4);
      m_sMemSize = GetXmlString(xEl, "MemSize", "");
      m_sMemUsed = GetXmlString(xEl, "MemUsed", "");
      m_sLogDue = GetXmlString(xEl, "LogDue", "");

      m_nCurrentLastPage = m_nLastPage;
      m_nCurrentPage = m_nRetrieved;
    }

    /// <summary>
    /// Stamps the current UTC time in c_TimeFormat into the chosen field, replacing any earlier
    /// value.
    /// </summary>
    public void setTime(eTime eT) {
      switch (eT) {
        case eTime.Checked:
          m_sChecked = DateTime.UtcNow.ToString(c_TimeFormat);
          break;

        case eTime.Configured:
          m_sConfigured = DateTime.UtcNow.ToString(c_TimeFormat);
          break;

        case eTime.Retrieved:
          m_sRetrieved = DateTime.UtcNow.ToString(c_TimeFormat);
          break;

        case eTime.Pinged:
          m_sPinged = DateTime.UtcNow.ToString(c_TimeFormat);
          break;
      }
    }

    /// <summary>
    /// Returns the stored text, which is "" if the time was never set or loaded.
    /// </summary>
    public string getTime(eTime eT) {
      string sTim = "";
      switch (eT) {
        case eTime.Checked:
          sTim = m_sChecked;
          break;

        case eTime.Configured:
          sTim = m_sConfigured;
          break;

        case eTime.Retrieved:
          sTim = m_sRetrieved;
          break;

        case eTime.Pinged:
          sTim = m_sPinged;
          break;
      }
      return sTim;
    }

    /// <summary>
    /// The caller's array needs at least five slots. Index 0 is left untouched for the address.
    /// </summary>
    public void getTimes(string[] sa) {
      sa[1] = m_sConfigured;
      sa[2] = m_sChecked;
      sa[3] = m_sRetrieved;
      sa[4] = m_sPinged;
    }
  };
} // namespace
