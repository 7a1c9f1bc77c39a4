/*
 * Holds a job's configuration as a list of nodes plus a header of named string parameters and
 * typed settings, and loads it from and saves it to an XML job file whose path is kept in the
 * current user's registry. One shared instance comes from getNodeStore. Its constructor runs Init,
 * which picks the last file or Default.xml and calls LoadConfig. LoadConfig either copies settings
 * from a JobTemplate and then creates nodes with AddNode, or reads the file's Header and Node
 * elements. SaveXml goes the other way: SetConfig rebuilds the XmlDocument from SaveHeader, each
 * node and SaveCustom, and SaveXml then writes it to disk.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Ixmebex.Commands6G;
using Ixmebex.HubConfig;
using Ixmebex.HubComms;
using Ixmebex.HubHelper;
using Ixmebex.Helpers;
using Microsoft.Win32;
using Ixmebex.UIControls;
using System.Text.RegularExpressions;
using Ixmebex.CommsLib6G;
using Ixmebex.AssetConversion;

namespace Ixmebex.DalneTo
{
    /// <summary>
    /// Derived stores extend the hooks Init, LoadHeaderElement, SaveCustom, newParam,
    /// FindAValidPort and IsPortInvalid. Most state lives in instance fields, but the instance
    /// returned by getNodeStore, the message-box switch and the sensor list in SensorCfg are shared
    /// process-wide.
    /// </summary>
    public class BaseNodeStore : XmlHelper, IBaseNodeStore
    {
        // Exposable variables - not that anyone should...
        static protected IBaseNodeStore s_NodeStore = null;
        /// <summary>
        /// Once set by HideMessageBoxesForTests it stays set, and SaveXml then records its failure
        /// text in lsHiddenMessages instead of showing a dialog.
        /// </summary>
        static protected bool bHideMessageBoxesForTests = false;
        static protected List<string> lsHiddenMessages = new List<string>();
        // Beware ... the FileWriter is static so it will actually write to wherever is specified by the last SetLogFile call. We can definitely get confused if the two classes are working across different folders.
        static protected string s_sApplication = "MTLv2";
        /// <summary>
        /// Registry subkey under the current user where the last opened job file path is stored,
        /// with s_sApplication as the value name.
        /// </summary>
        static protected string sRegKey = "Software\\Ixmebex International Ltd\\MTLv2\\Settings";
        /// <summary>
        /// Nodes in the order they were loaded or added. AddNode numbers a new node as Count + 1,
        /// so Ids follow list position only while nodes are just appended.
        /// </summary>
        protected List<BaseNode> m_NodeList = new List<BaseNode>();
        protected string m_sVersion = "";
        /// <summary>
        /// Header parameters as name/value pairs. setHeaderParam keeps the names unique, and
        /// FindHeaderParam returns the first match.
        /// </summary>
        protected List<BaseNodeParam> m_lsParams = new List<BaseNodeParam>();
        /// <summary>
        /// Comma-separated list read by nBatchLimit, where the entry at index n is the limit for n.
        /// LoadHeader replaces it with the BatchpageLimits header parameter, or with a built-in
        /// list when that parameter is empty.
        /// </summary>
        public string m_sTsBatchLimits = "1,2,5,11,50,70,50,50,50";

        /// <summary>
        /// Names of header parameters stored in m_lsParams. SaveHeader writes the typed fields back
        /// under the names for Timeout, Retry, ShowTimeoutForm, ExtraCommsDelay and ShowPort1, and
        /// LoadHeader reads them again.
        /// </summary>
        public const string s_hpCmdAutoConnect = "CmdAutoConnect";
        public const string s_hpTimeout = "Timeout";
        public const string s_hpRetry = "Retry";
        public const string s_hpCmdTimeout = "CmdTimeout";
        public const string s_hpMdmTimeout = "MdmTimeout";
        public const string s_hpDepth = "Depth";
        public const string s_hpMaxTimeOffset = "MaxTimeOffset";
        public const string s_hpDefaultTarget = "DefaultTarget";
        public const string s_hpTransceiverAddress = "TcvrAddress";
        public const string s_hpTransceiverUid = "TcvrUid";
        public const string s_hpBatchPageLimits = "BatchpageLimits";

        public const string s_hpShowTimeoutForm = "ShowTimeoutForm";
        public const string s_hpExtraCommsDelay = "ExtraCommsDelay";
        public const string s_hpShowPort1 = "ShowPort1";

        /// <summary>
        /// Command History
        /// </summary>
        protected const string c_CmdHistory = "CmdHistory";
        /// <summary>
        /// Name of the value, inside the CmdHistory element, that holds the history limit
        /// (m_CmdHistoryCount).
        /// </summary>
        protected const string c_CmdHistoryLimit = "MaxHistoryCmds";

        private const string c_sC6LinearGains = "0,6,14,20,26,34,40";

        // Private data storage to protect the parsing mechanism.
        private double m_dSoundSpeed = 1460.0;
        /// <summary>
        /// Command timeout value. LoadHeader and LoadConfig both overwrite it with the Timeout
        /// header parameter, falling back to 2 rather than this initial 4.
        /// </summary>
        private int m_nTimeout = 4;
        private string m_sDataPath = "";
        protected XmlDocument m_Doc;
        protected string m_File;
        private string m_sJobType = "Logger";
        private List<string> m_lsCmdHistory = new List<string>();
        /// <summary>
        /// Maximum number of history commands kept. SaveHistory and LoadHistory drop the oldest
        /// entries above it.
        /// </summary>
        private int m_CmdHistoryCount = 20;
        /// <summary>
        /// Command connection settings. LoadConfig replaces them with a serial configuration
        /// whenever IsPortInvalid reports the current one unusable, so after a load this is never
        /// null.
        /// </summary>
        protected IPortConfig m_CmdCfg = null;
        JobCfg m_Job = new JobCfg(s_sApplication);
        EnvironmentCfg m_Environment = new EnvironmentCfg();
        AcousticCfg m_Transceiver = new AcousticCfg();
        protected TransponderRestrictions m_TransponderRestrictions = new TransponderRestrictions();
        private int m_nRetry = 0;
        private bool m_bShowTimeoutForm = false;
        private bool m_bShowPort1 = false;
        private decimal m_decCommsDelay = 0;
        /// <summary>
        /// Starts as eCtUnknown, and every LoadConfig call resets it to that.
        /// </summary>
        protected enumConnectionType m_eCt = enumConnectionType.eCtUnknown;
        private FS m_TransceiverFS = null;
        private bool m_bTransceiverAuthenticated = false;
        private bool m_bDongleEnabled = false;
        /// <summary>
        /// One-based index of the selected node, where -1 means none. isCurrentNodeSelected treats
        /// only values above zero as a selection.
        /// </summary>
        protected int m_nCurrentNode = -1;
        /// <summary>
        /// Multicast delegate built by SubscribeToCurrentNode and UnsubscribeToCurrentNode.
        /// setCurrentNode invokes it only when the index actually changes.
        /// </summary>
        private Action<int> m_actCurrentNode;

        /// <summary>
        /// Constructor
        /// </summary>
        protected BaseNodeStore()
        {
            // Init performs the whole first load, including reading the registry and the job file,
            // so the object is fully populated when the constructor returns.
            ReportTimings.snapshot("NodeStore", "BaseNodeStore constructor");
            Init();
            ReportTimings.snapshot("NodeStore", "Constructor complete");
        }

        /// <summary>
        /// Creates the shared instance on first call and returns the same one afterwards. A derived
        /// class may have assigned s_NodeStore beforehand, in which case that instance is returned
        /// instead.
        /// </summary>
        public static IBaseNodeStore getNodeStore()
        {
            if (s_NodeStore == null)
                s_NodeStore = new BaseNodeStore();
            return s_NodeStore;
        }

        /// <summary>
        /// Switches SaveXml to recording messages and clears any recorded earlier, so tests see
        /// only messages from after this call.
        /// </summary>
        public static void HideMessageBoxesForTests()
        {
            bHideMessageBoxesForTests = true;
            lsHiddenMessages.Clear();
        }

        public static List<string> HiddenMessageStrings()
        {
            // Returns the live list rather than a copy, so later hidden messages keep appearing in
            // a list the caller already holds.
            return lsHiddenMessages;
        }

        /// <summary>
        /// Loading with a template takes settings from jTpl and does not read sFile. sFile only
        /// becomes the path used by later saves.
        /// </summary>
        public void ResetConfiguration( string sFile, JobTemplate jTpl )
        {
            m_File = sFile;
            LoadConfig( jTpl );
        }

        public string[] getCmdHistory()
        {
            // Returns a copy, so changes to the array do not alter the stored history.
            return m_lsCmdHistory.ToArray();
        }

        public int CmdHistoryCount
        {
           get{return m_CmdHistoryCount;}
           set{m_CmdHistoryCount = value;}
        }

        /// <summary>
        /// Replaces the whole history with saCmds. The limit is not applied here; it is applied on
        /// the next SaveHistory.
        /// </summary>
        public void setCmdHistory(string[] saCmds)
        {
            m_lsCmdHistory.Clear();
            m_lsCmdHistory.AddRange(saCmds);
        }

        public BaseNode[] NodeList()
        {
            // Copy of the list: callers can change the nodes themselves but not which nodes the
            // store holds.
            return m_NodeList.ToArray();
        }

        public string getDataPath()
        {
            return m_sDataPath;
        }

        /// <summary>
        /// Returns the Job Type of this session.
        /// </summary>
        /// <returns></returns>
        public string getJobType()
        {
            return m_sJobType;
        }

        /// <summary>
        /// Last comms packet interface.
        /// </summary>
        /// <returns></returns>
        public enumConnectionType getConnectedDevice()
        {
            return m_eCt;
        }

        public void setConnectedDevice(enumConnectionType eType)
        {
            m_eCt = eType;
        }

        public void setTransceiverAuth( FS fsResp, bool bAuthenticated)
        {
            m_TransceiverFS = fsResp;
            m_bTransceiverAuthenticated = bAuthenticated;
        }

        /// <summary>
        /// Bag to hold retry data. Only used by X-series comms at the moment.
        /// </summary>
        public int nRetry
        {
            set { m_nRetry = value; }
            get { return m_nRetry; }
        }

        public int nTimeout
        {
            set { m_nTimeout =  value; }
            get { return m_nTimeout; }
        }

        public decimal decCommsDelay
        {
            set { m_decCommsDelay = value; }
            get { return m_decCommsDelay; }
        }

        public double dblSoundSpeed
        {
            set { m_dSoundSpeed = value; }
            get { return m_dSoundSpeed; }
        }

        /// <summary>
        /// On our x-series config we need to confirm that we can connect to the transponder
        /// with the authentication code we have in place... which basically is undefined,
        /// It's an enquiry package to pick up transponder details...
        /// </summary>
        public bool bAuthenticated
        {
            get { return m_bTransceiverAuthenticated; }
        }

        public bool bShowPort1
        {
            get { return m_bShowPort1; }
        }

        public bool bShowTimeoutForm
        {
            get{return m_bShowTimeoutForm; }
        }

        public bool bDongleEnabled { get { return m_bDongleEnabled; } }
        public void ResetDongle( bool bSet ) { m_bDongleEnabled = bSet; }

        /// <summary>
        /// Private reference to the Config Acoustic settings. This is a local friendly
        /// variable wrapping the settings before accessing the file. I'm not sure whether this
        /// is the actual configuration of the transceiver, whether it is a job requirement, or
        /// whether it is a record of the transceiver when located?
        /// </summary>
        /// <returns></returns>
        public AcousticCfg TransceiverCfg()
        {
            return m_Transceiver;
        }

        /// <summary>
        /// I'm going to want somewhere to record the actual transceiver STU, sample frequency and range bin length.
        /// These are values returned from a FS, as opposed to what is set in the configuration file. Make one available here.
        /// </summary>
        /// <returns></returns>
        public FS getTransceiverFS()
        {
            return m_TransceiverFS;
        }

        public IJobConfiguration getJob()
        {
            return m_Job;
        }

        public IEnvironmentCfg getEnvironment()
        {
            return m_Environment;
        }

        public void ResetTransceiver()
        {
            m_bTransceiverAuthenticated = false;
            m_TransceiverFS = null;
        }

        /// <summary>
        /// Parses m_sTsBatchLimits on each call. With "1,2,5,11,50,70,50,50,50", nTs = 3 returns
        /// 11. A negative or out-of-range nTs, or an entry that does not parse, returns 1.
        /// </summary>
        public int nBatchLimit( int nTs )
        {
            int nReturn = 1;
            string[] saReps = m_sTsBatchLimits.Split(new char[] { ',' });
            int nVal = 0;

            if (nTs >= 0 && nTs < saReps.Length)
                if (int.TryParse(saReps[nTs], out nVal))
                    nReturn = nVal;

            return nReturn;
        }

        public static string getApplication { get { return BaseNodeStore.s_sApplication; } }

        /// <summary>
        /// When the store holds exactly one node the index is forced to 1, so that node is always
        /// the selection whatever was asked. Subscribers are called only when the stored index
        /// changes.
        /// </summary>
        public void setCurrentNode( int nIndex )
        {
            if (m_NodeList.Count == 1)
                nIndex = 1;
            if (m_nCurrentNode != nIndex)
            {
                m_nCurrentNode = nIndex;
                if (m_actCurrentNode != null)
                    m_actCurrentNode(m_nCurrentNode);
            }
        }

        public void SubscribeToCurrentNode( Action<int> act )
        {
            m_actCurrentNode += act;
        }

        public void UnsubscribeToCurrentNode( Action<int> act )
        {
            m_actCurrentNode -= act;
        }

        public bool isCurrentNodeSelected()
        {
            return m_nCurrentNode > 0;
        }
        
        public int getCurrentNode()
        {
            return m_nCurrentNode;
        }
       
        /// <summary>
        /// Destructor - we still have work to do here since we poach the instance when we're finished.
        /// </summary>
        ~BaseNodeStore()
        {
            // Re-save the xml?
            SaveXml( m_File );

            // Last open configuration file path.
            SetRegistryValue( s_sApplication, Path.GetFullPath(m_File) );
        }

        /// <summary>
        /// Picks the job file from the registry value written by the finalizer. It falls back to
        /// Default.xml in the application data directory when bNew is set, when the value is empty,
        /// or when the file no longer exists, then loads without a template.
        /// </summary>
        protected virtual void Init(bool bNew = false)
        {
            // Last open configuration file path.
            m_File = FileWriter.ParseForAllUserProfile(GetRegistryValue( s_sApplication ), "");
            if ((bNew == true) || string.IsNullOrEmpty(m_File))
                m_File = string.Format("{0}\\Default.xml", FileWriter.GetDataDirectory(true, s_sApplication));
            else
            {
                if (File.Exists(m_File) == false)
                    m_File = string.Format("{0}\\Default.xml", FileWriter.GetDataDirectory(true, s_sApplication));
            }
            LoadConfig((JobTemplate)null);
        }

        /// <summary>
        /// Derives the data folder and the log folder from sFolder. The writer is flushed after
        /// s_BaseLogPath changes.
        /// </summary>
        public virtual void UpdatePaths( string sFolder )
        {
            m_sDataPath = string.Format("{0}\\Data",sFolder);
            FileWriter.s_BaseLogPath = string.Format("{0}\\Logfiles",sFolder);
            GenericWriter.Flush();
        }

        /// <summary>
        /// A non-empty sFile becomes the current file and moves the data and log paths to its
        /// folder before loading. An empty sFile reloads the current file.
        /// </summary>
        public void LoadXml(string sFile)
        {
            if (string.IsNullOrEmpty(sFile) == false)
            {
                m_File = sFile;
                UpdatePaths(Path.GetDirectoryName(m_File));
            }
            LoadConfig((JobTemplate)null);
        }

        public string GetFileName()
        {
            return m_File;
        }

        public string GetJobName()
        {
            return Path.GetFileNameWithoutExtension(m_File);
        }

        /// <summary>
        /// The node's own value wins, but a null or empty result from the node falls back to the
        /// header parameter of the same name, and a missing node means the header alone. The result
        /// can be the empty string from FindHeaderParam, never null.
        /// </summary>
        public string getParam(IBaseNode node, string sParam)
        {
            string sResult = null;
            if (node != null)
            {
                sResult = node.FindParam(sParam);
            }
            if( string.IsNullOrEmpty( sResult ) )
                sResult = FindHeaderParam(sParam);
            
            return sResult;
        }

        /// <summary>
        /// With a null node the call does nothing and the value is dropped.
        /// </summary>
        public void setParam(IBaseNode node, string sParam, string sVal)
        {
            if (node != null)
            {
                node.setParam(new BaseNodeParam(sParam, sVal));
            }
            // We're never going to destroy the node list at runtime and if we don't find the node then its
            // permanently lost.
        }

        /// <summary>
        /// A non-empty sFile makes this a save-as: the file, data path and log path all move to its
        /// folder. SetConfig rebuilds m_Doc from current state before writing, so the saved XML
        /// always reflects the in-memory store. Read-only or locked files are reported rather than
        /// thrown.
        /// </summary>
        public virtual void SaveXml(string sFile = "")
        {
            if (string.IsNullOrEmpty(sFile) == false)
            {
                m_File = sFile;
                m_sDataPath = Path.GetDirectoryName(m_File);
                FileWriter.s_BaseLogPath = string.Format("{0}\\Logfiles",Path.GetDirectoryName(m_File));
            }
            SetConfig(null,null);
            try
            {
                m_Doc.Save(m_File);
            }
            catch (Exception e1) when (e1 is IOException || e1 is UnauthorizedAccessException)
            {
                string sMessage = "Unable to save Job file - maybe it is read only?";
                if (bHideMessageBoxesForTests == true)
                {
                    // Tests get both the user message and the full exception text, in that order.
                    lsHiddenMessages.Add(sMessage);
                    lsHiddenMessages.Add(e1.ToString());
                }
                else
				{
					MessageForm.ShowDialog("Unable to save Job file - maybe it is read only?");
				}
            }
        }
      
        public IPortConfig getCommandCfg()
        {
            return m_CmdCfg;
        }

        public void setCommandCfg( IPortConfig pCfg )
        {
            m_CmdCfg = pCfg;
        }
       
        /// <summary>
        /// Clears the UID of the first node with this address. Nothing happens when no node
        /// matches.
        /// </summary>
        public void ResetNodeByAddress( string sAddress )
        {
            IBaseNode node = findNodeFromAddress(sAddress);
            if (node != null)
            {
                node.setUID("");
            }
        }

        /// <summary>
        /// Exact, case-sensitive string match on the address. Returns the first match or null.
        /// </summary>
        public virtual IBaseNode findNodeFromAddress(string sAddress)
        {
            BaseNode node = null;
            foreach (BaseNode n in m_NodeList)
            {
                if (n.getAddress() == sAddress)
                {
                    node = n;
                    break;
                }
            }
            return node;
        }

        public IBaseNode findNodeFromId( int nId )
        {
            BaseNode node = null;
            foreach( BaseNode n in m_NodeList )
            {
                if( n.Id == nId )
                {
                    node = n;
                    break;
                }
            }
            return node;
        }

        /// <summary>
        /// The match rule is CheckUID's. Returns the first node it accepts, or null.
        /// </summary>
        public IBaseNode findNodeFromUID( string sUid )
        {
            BaseNode node = null;
            foreach( BaseNode n in m_NodeList )
            {
                if( n.CheckUID( sUid ) == true )
                {
                    node = n;
                    break;
                }
            }
            return node;
        }

        /// <summary>
        /// Both arguments are ignored; the document is always m_Doc, cleared if it exists and
        /// created if not. The header is written first, then each node in list order, then whatever
        /// SaveCustom adds under the same root.
        /// </summary>
        public override void SetConfig( XmlDocument doc, XmlElement cEl)
        {
            if (m_Doc != null)
                m_Doc.RemoveAll();
            else
                m_Doc = new XmlDocument();
            IXmlSave xs = XmlSupport.XmlSaveRoot( m_Doc, s_sApplication );
            SaveHeader(xs);            // Header holds sound speed and all the parameters I don't want to promote to the root
            
            foreach( BaseNode n in m_NodeList )
            {
                n.SetConfig(xs);
            }
            SaveCustom( xs );
        }

        /// <summary>
        /// Hook for derived stores to write extra elements after the nodes. Empty here.
        /// </summary>
        protected virtual void SaveCustom( IXmlSave xs )
        {
        }

        /// <summary>
        /// All the nodes are saved, Now we save all the counters, bags and other global parameters
        /// that our implementation needs to restore at a later date.
        /// </summary>
        protected virtual IXmlSave SaveHeader(IXmlSave xs)
        {
            xs = xs.GetChild("Header");
            xs.Save("Version", m_sVersion);
            xs.Save("JobType", m_sJobType);
            xs.Save("SoundSpeed", m_dSoundSpeed);
            m_Job.SetConfig(xs);
            m_Environment.SetConfig(xs);
            m_Transceiver.SetConfig(xs);
            if (m_CmdCfg != null)
            {
                IXmlSave xsChild = xs.GetChild("CommandConnection");
                m_CmdCfg.SetConfig(xsChild);
            }
            // Since we don't have flexibility to extend this inherited part of the data structure
            // we invent a default implementation to atleast carry this information. Maybe this
            // ofshoot implementation just ensures that it is hard coded but I think I can store
            // my messages to be processed at a later date too!
            setHeaderParam(new BaseNodeParam(s_hpTimeout, m_nTimeout.ToString()));
            setHeaderParam(new BaseNodeParam(s_hpRetry, m_nRetry.ToString()));
            setHeaderParam(new BaseNodeParam(s_hpShowTimeoutForm, m_bShowTimeoutForm.ToString()));
            setHeaderParam(new BaseNodeParam(s_hpExtraCommsDelay, m_decCommsDelay.ToString()));
            setHeaderParam(new BaseNodeParam(s_hpShowPort1, m_bShowPort1.ToString()));

            foreach (BaseNodeParam n in m_lsParams)
            {
                n.SetConfig(xs);
            }
            
            // Trims m_lsCmdHistory to the limit as a side effect of saving.
            SaveHistory(xs);
            m_TransponderRestrictions.SetConfig(xs);
            return xs;
        }

        /// <summary>
        /// Writes the limit and then one CmdHistory child per command, each holding a Cmd value.
        /// LoadHistory reads that same shape. With a limit of 20 and 23 commands, the first three
        /// entries are removed from the in-memory list before writing.
        /// </summary>
        protected virtual void SaveHistory(IXmlSave xs)
        {
            xs = xs.GetChild(c_CmdHistory);
            xs.Save(c_CmdHistoryLimit, m_CmdHistoryCount);
            if (m_lsCmdHistory.Count > 0)
            {
                while (m_lsCmdHistory.Count > m_CmdHistoryCount)
                {
                    m_lsCmdHistory.RemoveAt(0);
                }
                IXmlSave xsChild = null;
                foreach( string s in m_lsCmdHistory )
                {
                    xsChild = xs.GetChild( c_CmdHistory );
                    xsChild.Save("Cmd", s);
                }
            }
        }

        protected virtual void LoadHistory(IXmlLoad xl)
        {
            IXmlLoad Child;
            if (xl.TryGetChild(c_CmdHistory, out Child))
            {
                // The limit and the commands are read from the CmdHistory child, where
                // SaveHistory puts them. Loaded entries are added to the history that LoadConfig
                // has emptied, then trimmed oldest-first.
                m_CmdHistoryCount = Child.Load(c_CmdHistoryLimit, m_CmdHistoryCount);
                foreach (IXmlLoad c in Child.GetArray(c_CmdHistory))
                {
                    string sVal = c.Load("Cmd", "");
                    if (!string.IsNullOrEmpty(sVal))
                    {
                        m_lsCmdHistory.Add(sVal);
                    }
                }
                while (m_lsCmdHistory.Count > m_CmdHistoryCount)
                {
                    m_lsCmdHistory.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// The stored connection is replaced only when the Header has a CommandConnection child.
        /// Otherwise m_CmdCfg keeps whatever LoadConfig left, which is null on a file load.
        /// </summary>
        protected virtual void LoadCommandConnection(IXmlLoad xl)
        {
            IXmlLoad Child;
            if (xl.TryGetChild("CommandConnection", out Child))
            {
                m_CmdCfg = HubConfigMain.LoadPortConfig(Child);
            }
        }

        /// <summary>
        /// The order matters. The child configurations are replaced only when present, so missing
        /// ones keep the defaults that LoadConfig just set. The Parameter elements go through
        /// setHeaderParam, so a later duplicate name overwrites an earlier value. The typed fields
        /// are read from those parameters only after LoadHeaderElement has had a chance to add or
        /// change them.
        /// </summary>
        protected virtual void LoadHeader(IXmlLoad xl)
        {
            ReportTimings.snapshot("NodeStore", "load header started");
            m_sVersion = xl.Load("Version", "0.0");
            m_sJobType = xl.Load("JobType", "Logger");
            m_dSoundSpeed = xl.Load("SoundSpeed", 1460.0);
            BaseNodeParam p = null;
            LoadCommandConnection(xl);
            IXmlLoad Child;
            if( xl.TryGetChild( "AcousticCfg", out Child) == true )
            {
                m_Transceiver = new AcousticCfg(Child);
            }
            if( xl.TryGetChild( "JobCfg", out Child) == true )
            {
                m_Job = new JobCfg(Child);
            }
            if( xl.TryGetChild( "EnvironmentCfg", out Child) == true )
            {
                m_Environment = new EnvironmentCfg(Child);
            }
            LoadHistory(xl);
            // SensorCfg keeps its sensors in a static list, which LoadConfig cleared before
            // calling here. Default sensors are installed further down only if nothing was loaded.
            SensorCfg.LoadConfig(xl, null);
            m_TransponderRestrictions.LoadConfig(xl);

            foreach (IXmlLoad h in xl.GetArray("Parameter"))
            {
                p = newParam(h);
                setHeaderParam(p);
            }
            LoadHeaderElement(xl);
            if (SensorCfg.s_lsSensors.Count == 0)
            {
                SensorCfg.InitDefaultSensors(null);
            }
            // Missing or unparsable values fall back to the defaults given here: timeout 2, retry
            // 0, both flags false and a delay of 0.
            m_nTimeout = getHeaderParam(s_hpTimeout, 2);
            m_nRetry = getHeaderParam(s_hpRetry, 0);
            m_bShowTimeoutForm = getHeaderParam(s_hpShowTimeoutForm, false);
            m_bShowPort1 = getHeaderParam(s_hpShowPort1, false);
            m_decCommsDelay = getHeaderParam(s_hpExtraCommsDelay, (decimal)(0.0) );
            // FindHeaderParam returns "" when the name is absent, which the next check treats like
            // an empty value.
            m_sTsBatchLimits = FindHeaderParam(s_hpBatchPageLimits);
            if (String.IsNullOrEmpty(m_sTsBatchLimits))
                m_sTsBatchLimits = "1,2,5,11,50,80,50,50,50";
            ReportTimings.snapshot("NodeStore", "load header processing complete");
        }

        protected virtual void LoadHeaderElement(IXmlLoad xl)
        {
        }

        /// <summary>
        /// Reads from the template when one is given, otherwise from this store's header.
        /// bool.TryParse accepts "True" and "False" in any case, matching what bool.ToString writes
        /// in SaveHeader.
        /// </summary>
        protected bool getHeaderParam(string sHp, bool bDefault, JobTemplate job = null)
        {
            bool bResult = bDefault;
            string sVal = job == null ? FindHeaderParam(sHp) : job.FindHeaderParam(sHp);
            bool nVal = false;
            if (bool.TryParse(sVal, out nVal))
                bResult = nVal;
            return bResult;
        }

        /// <summary>
        /// Example: a stored "5" returns 5; a missing "" or a value such as "5s" returns nDefault.
        /// </summary>
        protected int getHeaderParam(string sHp, int nDefault, JobTemplate job = null)
        {
            int nResult = nDefault;
            string sVal = job == null ? FindHeaderParam(sHp) : job.FindHeaderParam(sHp);
            int nVal = 0;
            if (int.TryParse(sVal, out nVal))
                nResult = nVal;
            return nResult;
        }

        /// <summary>
        /// Parsing uses the current culture, the same one decimal.ToString uses when SaveHeader
        /// writes the value.
        /// </summary>
        protected decimal getHeaderParam(string sHp, decimal decDefault, JobTemplate job = null)
        {
            decimal decResult = decDefault;
            string sVal = job == null ? FindHeaderParam(sHp) : job.FindHeaderParam(sHp);
            decimal decVal = 0;
            if (decimal.TryParse(sVal, out decVal))
                decResult = decVal;
            return decResult;
        }

        /// <summary>
        /// Updates the value of the first parameter whose name matches exactly (case-sensitive) and
        /// keeps that object. Otherwise it appends newBnp itself, so later changes made through
        /// that object show up in the list.
        /// </summary>
        public void setHeaderParam( BaseNodeParam newBnp)
        {
            bool bFound = false;
            foreach (BaseNodeParam bp in m_lsParams)
            {
                if (bp.m_sName == newBnp.m_sName)
                {
                    bp.m_sVal = newBnp.m_sVal;
                    bFound = true;
                    break;
                }
            }
            if (bFound == false)
            {
                m_lsParams.Add(newBnp);
            }
        }

        /// <summary>
        /// Hook letting a derived store build its own parameter type for each Parameter element in
        /// the header.
        /// </summary>
        protected virtual BaseNodeParam newParam(IXmlLoad xl)
        {
            return new BaseNodeParam(xl);
        }

        /// <summary>
        /// Returns "" rather than null when the name is absent, so callers cannot tell a missing
        /// parameter from an empty one.
        /// </summary>
        public string FindHeaderParam(string sName)
        {
            string sResult = "";
            foreach (BaseNodeParam bp in m_lsParams)
            {
                if (bp.m_sName == sName)
                {
                    sResult = bp.m_sVal;
                    break;
                }
            }
            return sResult;
        }

        /// <summary>
        /// Returns true only for a present value that parses. When the value is missing, bOut stays
        /// bDefault. When it is present but unparsable, bool.TryParse sets bOut to false, not
        /// bDefault.
        /// </summary>
        public bool TryHeaderParam(string sParam, bool bDefault, out bool bOut)
        {
            string sVal = FindHeaderParam(sParam);
            bool bSuccess = false;
            bOut = bDefault;
            if (sVal != "" )
            {
                bSuccess = bool.TryParse(sVal, out bOut);
            }
            return bSuccess;
        }
        
        /// <summary>
        /// Resets the document, the node list, the connection type and the shared sensor list
        /// first. With a template, settings, parameters, sensors and the acoustic configuration are
        /// copied from it, and the command history and connection are left as they were. Without
        /// one, those are reset and the job file is read. Afterwards the port is checked, the data
        /// path is defaulted, and with a template the node list is filled up to the beacon count.
        /// </summary>
        protected void LoadConfig(JobTemplate JobTpl = null)
        {
            ReportTimings.snapshot("NodeStore", "LoadConfig started");
            m_Doc = new XmlDocument();
            m_NodeList.Clear();
            m_eCt = enumConnectionType.eCtUnknown;
            SensorCfg.s_lsSensors.Clear();
            if (JobTpl != null)
            {
                m_Job = (JobTpl.getJob());
                FileWriter.s_BaseLogPath = string.Format("{0}\\Logfiles", m_Job.m_sFolder);
                m_dSoundSpeed = JobTpl.SoundSpeed;
                m_sVersion = JobTpl.Version;
                m_sJobType = JobTpl.JobType; 
                m_sDataPath = string.Format("{0}\\Data", m_Job.m_sFolder);
                if( JobTpl != null)
                {
                    m_lsParams.Clear();
                    m_lsParams.AddRange(JobTpl.getParamsEnumerable());
                }
                // These read from the template's header parameters, since m_lsParams has just been
                // copied from it.
                m_nTimeout = getHeaderParam(s_hpTimeout, 2, JobTpl);
                m_nRetry = getHeaderParam(s_hpRetry, 0, JobTpl);
                m_bShowTimeoutForm = getHeaderParam(s_hpShowTimeoutForm, false, JobTpl);
                m_bShowPort1 = getHeaderParam(s_hpShowPort1, false, JobTpl);
                m_decCommsDelay = getHeaderParam(s_hpExtraCommsDelay, 0m, JobTpl);
                m_Environment = JobTpl.Environment;
                m_TransponderRestrictions = JobTpl.Restrictions;
                // Picks the lookup row for the environment's depth index: directional table for
                // directional dunkers, the HPT table for an HPT6000 transceiver, otherwise the
                // omni table. Its range is stored as the Depth header parameter and also feeds the
                // acoustic configuration.
                CfgLookupCS l = null;
                if (JobTpl.Environment.m_bDunkerDirectional == true)
                {
                    l = JobTpl.Directional[JobTpl.Environment.m_Depth];
                }
                else
                {
                    if (JobTpl.Environment.m_TransceiverType == eTransceiver.eTcvrHPT6000)
                        l = JobTpl.HPT[JobTpl.Environment.m_Depth];
                    else
                        l = JobTpl.Omni[JobTpl.Environment.m_Depth];
                }
                setHeaderParam(new BaseNodeParam(s_hpDepth, l.m_sRange));
                SensorCfg.s_lsSensors.AddRange(JobTpl.Sensors); 
                m_Transceiver = new AcousticCfg(JobTpl.Acoustic, l, JobTpl.SoundSpeed);
            }
            else
            {
                m_Job = new JobCfg(s_sApplication);
                m_Environment = new EnvironmentCfg();
                m_lsParams.Clear();
                m_lsCmdHistory.Clear();
                m_CmdCfg = null;
            }
            IXmlLoad xl;
            try
            {
                // The job file is read only when no template is given. Read or parse failures are
                // logged and the load carries on with the defaults, saved to Default.xml so that
                // the unread file is not overwritten.
                if (JobTpl == null)
                {
                    if (File.Exists(m_File))
                    {
                        ReportTimings.snapshot("NodeStore", "start loading file");
                        m_Doc.Load(m_File);
                        ReportTimings.snapshot("NodeStore", "loading document complete");
                        xl = XmlSupport.XmlLoad(m_Doc.DocumentElement);
                        LoadConfig(xl);
                        GenericWriter.Flush();
                        FileWriter.s_BaseLogPath = string.Format("{0}\\Logfiles", Path.GetDirectoryName(m_File));
                    }
                }
            }
            catch (Exception e1)
            {
                CommsLib.Report(DbgLevel.DbgLevelError, "LoadJob", e1.ToString());
                // On a failed read the store continues with whatever was already reset. Pointing
                // m_File at Default.xml keeps later saves from overwriting the file that failed to
                // load.
                m_File = string.Format("{0}\\Default.xml", FileWriter.GetDataDirectory(true, s_sApplication));
            }
            SerialPortConfig spc = null;
            // A null connection, or a serial one whose port is not currently listed, is replaced
            // by a serial configuration on the first available port.
            if (IsPortInvalid(m_CmdCfg))
            {
                spc = new SerialPortConfig();
                string port = FindAValidPort();
                spc.SetPortId(port);
                m_CmdCfg = spc;
            }
            if( string.IsNullOrEmpty(m_sDataPath) )
                m_sDataPath = string.Format("{0}\\Data", Path.GetDirectoryName(m_File));
            // The beacon count is raised to match the loaded nodes, so a file with more nodes than
            // its job says never loses any. Nodes are created only when a template is given, until
            // the count matches.
            if (m_NodeList.Count > m_Job.m_nNumBeacons)
            {
                m_Job.m_nNumBeacons = m_NodeList.Count;
            }
            while ((JobTpl != null) && (m_NodeList.Count < m_Job.m_nNumBeacons))
            {
                AddNode(JobTpl);
            }
        }

        /// <summary>
        /// Returns the first port name reported by the system, or COM1 when none are listed.
        /// </summary>
        protected virtual string FindAValidPort()
        {
            string port = "COM1";
            string[] saPorts = Ixmebex.Communication.Serialport.GetPortNames();
            if( saPorts.Length > 0 )
                port = saPorts[0];

            return port;
        }

        /// <summary>
        /// Null counts as invalid. Non-serial configurations are always accepted. A serial one is
        /// invalid when its port id is not among the port names currently present.
        /// </summary>
        protected virtual bool IsPortInvalid( IPortConfig ipc )
        {
            bool bInvalid = true;
            if( ipc != null )
            {
                bInvalid = false;
                if( ipc is ISerialConfig )
                {
                    string[] saPN = Ixmebex.Communication.Serialport.GetPortNames();
                    ISerialConfig isc = ipc as ISerialConfig;
                    string sPort = isc.GetPortId();
                    if (saPN.Contains(sPort) == false)
                        bInvalid = true;
                }
            }
            return bInvalid;
        }
        
        /// <summary>
        /// Header settings are loaded before the nodes, and each node is built with m_Job, which by
        /// then holds any JobCfg read from the header.
        /// </summary>
        protected virtual void LoadConfig(IXmlLoad xl)
        {
            ReportTimings.snapshot("NodeStore", "Processing xml started");
            IXmlLoad Header;
            if (xl.TryGetChild("Header", out Header))
            {
                LoadHeader(Header);
            }
            foreach (IXmlLoad c in xl.GetArray("Node"))
            {
                m_NodeList.Add(new BaseNode(c, m_Job));
            }
            ReportTimings.snapshot("NodeStore", "processing xml complete");
        }
        
        /// <summary>
        /// Address is base + CIS × 100 + Id for Ids up to 14; larger Ids move to the next CIS and
        /// subtract 14, repeating as needed. With eWBV2 (base 1700), CIS 2 and Id 5 give 1905, and
        /// Id 20 becomes CIS 3, Id 6, giving 2006. A CIS above 13 restarts at 3, and for LMF a CIS
        /// above 10 restarts at 0. eWBV1 uses base 100 and eWBV2p base 5000; any other range keeps
        /// 1700.
        /// </summary>
        public static int ConvertIdToAddress(int nCis, int nId, bool isLMF, enumAddressRange eRange = enumAddressRange.eWBV2)
        {
            int nSnLowSet = 1700;
            int nResult = 0;
            switch (eRange)
            {
                case enumAddressRange.eWBV1:
                    nSnLowSet = 100;
                    break;
                case enumAddressRange.eWBV2:
                    nSnLowSet = 1700;
                    break;
                case enumAddressRange.eWBV2p:
                    nSnLowSet = 5000;
                    break;
            }

            if (nCis > 13)
                nCis = 3;
            if (isLMF && nCis > 10)
                nCis = 0;

            if (nId > 14)
            {
                nResult = ConvertIdToAddress(nCis + 1, nId - 14, isLMF,eRange);
            }
            else
            {
                nResult = nSnLowSet + ((nCis) * 100) + nId;
            }
            return nResult;
        }

        /// <summary>
        /// The new node's Id is the list count plus one, and its offset is Id - 1. A single-beacon
        /// job uses the template's default address; otherwise the address comes from
        /// ConvertIdToAddress with the job's CIS. The TAT is set and the sensors stored before the
        /// CS parameter is built, because getDefaultCS includes the TAT text. The logging
        /// parameters are added only for a positive log period.
        /// </summary>
        public virtual BaseNode AddNode(JobTemplate jobTpl)
        {
            BaseNode newNode = new BaseNode(m_NodeList.Count + 1);
            int nAddress = 0;
            if (jobTpl.Job.NumberOfBeacons == 1) // address doesn't have to be directly relevant to Id.
            {
                newNode.setAddress(jobTpl.Job.DefaultAddress);
            }
            else
            {
                nAddress = ConvertIdToAddress(jobTpl.Job.CIS, newNode.Id , jobTpl.Job.TransducerType=="LMF", enumAddressRange.eWBV2);
                newNode.setAddress(nAddress.ToString());
            }
            // If the Tat is fixed we might need to know what it is at this stage 
            // ... the assumption is that we may estimate where we are as we add the node
            // and we're adding node #1 at a time like this.
            string sTat = newNode.setTat(jobTpl);
            newNode.nOffset = newNode.Id - 1;
            newNode.StoreSensors( jobTpl.Sensors.ToArray() );   // We have to do this before these can work

            setParam( newNode, "CS", getDefaultCS(jobTpl, sTat));
            setParam( newNode, "MS", getDefaultMS(jobTpl) );
            if (jobTpl.Job.LogPeriod > 0)
            {
                setParam(newNode, "Baseline", getDefaultBaseline(jobTpl, newNode.Id));
                setParam(newNode, "LogPeriod", jobTpl.Job.LogPeriod.ToString());
                setParam(newNode, "FirstLog", jobTpl.Job.LogStartTime.ToString());
                setParam(newNode, "Jitter", jobTpl.FindHeaderParam("Jitter"));   // If this doesn't exist in there nothing will be stored
                setParam(newNode, "SubLogPeriod", jobTpl.FindHeaderParam("SubLogPeriod"));
            }
            m_NodeList.Add(newNode); 
            return newNode;
        }
         
        /// <summary>
        /// CreateSubKey opens the key, creating it if missing. GetValue returns null when the value
        /// is not there.
        /// </summary>
        protected string GetRegistryValue(string RegValueName)
        {
            RegistryKey HubKey = Registry.CurrentUser.CreateSubKey(sRegKey);
            string sVal = (string)HubKey.GetValue(RegValueName);
            HubKey.Close();
            return sVal;
        }
        
        protected virtual void SetRegistryValue(string RegValueName, string sVal)
        {
            RegistryKey HubKey = Registry.CurrentUser.CreateSubKey(sRegKey);
            HubKey.SetValue(RegValueName, sVal);
            HubKey.Close();
        }

       /// <summary>
       /// Both strings are uppercased and split on commas and semicolons. An expected item of the
       /// form TOKEN, comparator, value is checked against the first result field containing TOKEN,
       /// using the text after TOKEN: numerically when the value parses or the comparator is "=",
       /// otherwise by string order. Other expected items must appear in sResult unless they
       /// contain an exclusion. The first failure sets sError and stops. If no result field
       /// contains the token, that check passes.
       /// </summary>
       static public bool CompareParameters(string sExpected, string sResult, ref string sError, string sExclusions)
        {
            bool bResult = true;

            char[] saSep = { ',', ';' };

            // Split on , and or ;
            string[] saExpected = sExpected.ToUpper().Split(saSep);
            string[] saResult   = sResult.ToUpper().Split(saSep);
            
            string[] saExclusions = null;
            if (string.IsNullOrEmpty(sExclusions) == false)
                saExclusions = sExclusions.Split(',');
            
            bool bExclude;
            string sToken, sComp, sVal;
            double dVal, dComp;
            int nIndex;
            string sRet = "";
            
            // Token is letters only and the comparator a single <, = or >. So "BAT>12" splits into
            // BAT, > and 12, and the named groups become groups 1 to 3.
            Regex rx = new Regex(@"(?<Token>[A-Z]+)(?<Comp>[<=>])(?<Value>[0-9.A-Z\-]+)");
            
            foreach (string sExpect in saExpected)
            {
                // Split again on the 'value' for these tokens.
                if (rx.IsMatch(sExpect))
                {
                    Match m = rx.Match(sExpect);
                    if (m.Groups.Count > 3)
                    {
                        sToken = m.Groups[1].Value;
                        sComp = m.Groups[2].Value;
                        sVal = m.Groups[3].Value;
                        // Example: expected "BAT>12" against the result field "BAT13.5" gives sRet
                        // "13.5", and 13.5 > 12 passes. For "=", the text after the token must
                        // equal the value exactly, so a result field of "VERA1" matches "VER=A1"
                        // but "VER=A1" does not.
                        if (double.TryParse(sVal, out dComp) || sComp == "=")
                        {
                            foreach (string r in saResult)
                            {
                                if (r.Contains(sToken))
                                {
                                    bResult = false;
                                    nIndex = r.IndexOf(sToken) + sToken.Length;

                                    sRet = r.Substring(nIndex);
                                    switch (sComp)
                                    {
                                        case "<":
                                            {
                                                // Text after the token that does not parse as a
                                                // number leaves bResult false, so the check fails.
                                                if (double.TryParse(sRet, out dVal))
                                                    bResult = dVal < dComp;
                                            }
                                            break;
                                        case "=":
                                            {
                                                bResult = sVal == sRet;
                                            }
                                            break;
                                        case ">":
                                            {
                                                if (double.TryParse(sRet, out dVal))
                                                    bResult = dVal > dComp;
                                            }
                                            break;
                                    }
                                    break;
                                }
                            }
                        }
                        else
                        {
                            foreach (string r in saResult)
                            {
                                if (r.Contains(sToken))
                                {
                                    bResult = false;
                                    nIndex = r.IndexOf(sToken) + sToken.Length;

                                    sRet = r.Substring(nIndex);
                                    // As in the numeric branch, "<" passes when the found value
                                    // sorts before the expected one.
                                    int nResult = sRet.CompareTo(sVal);
                                    switch (sComp)
                                    {
                                        case "<":
                                            {
                                                bResult = nResult < 0;
                                            }
                                            break;
                                        case "=":
                                            {
                                                bResult = nResult == 0;
                                            }
                                            break;
                                        case ">":
                                            {
                                                bResult = nResult > 0;
                                            }
                                            break;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    if (bResult == false)
                    {
                        sError = string.Format("Check: {0} failed - found {1}", sExpect, sRet);
                        break;
                    }
                }
                else
                {
                    bExclude = false;
                    if (string.IsNullOrEmpty(sExclusions) == false)
                    {
                        foreach (string sToEx in saExclusions)
                        {
                            if (sExpect.Contains(sToEx))
                            {
                                bExclude = true;
                                break;
                            }
                        }
                    }
                    // Can't do direct comparisons because 'result' may be in CSV <, > format, while expected might be <,>.
                    string sTest = "";
                    // Only the part before a '/' has to be found. The search is made on sResult as
                    // the caller passed it, not on the uppercased copy.
                    if (sExpect.Contains('/'))
                        sTest = sExpect.Substring(0, sExpect.IndexOf('/'));
                    else
                        sTest = sExpect;
                    if (sResult.Contains(sTest) == false && bExclude == false)
                    {
                        bResult = false;
                        sError = string.Format("Check: Couldn't find '{0}' in returned string", sExpect);
                        break;
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Returns the text after sParam in the first comma-separated field that starts with it.
        /// For example, sParam "LG" in "BLK3,LG14" gives "14"; no such field returns sDefault.
        /// </summary>
        public string getSpecificParam(string sParam, string sVal, string sDefault)
        {
            string sResult = sDefault;
            string[] saFields = sVal.Split(',');
            foreach (string sField in saFields)
            {
                if (sField.StartsWith(sParam))
                {
                    sResult = sField.Substring(sParam.Length);
                    break;
                }
            }
            return sResult;
        }

        /// <summary>
        /// Builds the CS string: the template's CS header prefix, then the TAT text, then BLK and
        /// LG from the depth row. LG is averaged with the max-baseline row, which is the depth row
        /// when baselines are disabled. TPL and SPL come from the depth row moved one step deeper
        /// for noisy vessels. TPL is capped at 196 for directional and 190 for omni. NPL, RXW and
        /// CIS come last.
        /// </summary>
        protected string getDefaultCS(JobTemplate jobTpl, string sTat)
        {
            string sResult = jobTpl.FindHeaderParam("CS");
            sResult += string.IsNullOrEmpty(sResult) ? "" : ",";
            sResult += sTat;
            CfgLookupCS lIdeal = null;
            CfgLookupCS lMax = null;
            int nMax = 0;
            int nDepth = jobTpl.Environment.m_Depth;
            int nMaxBaseline = jobTpl.Environment.m_MaxBaseLine;
            if (jobTpl.Environment.m_bEnableBaselines == false)
                nMaxBaseline = nDepth;

            if (jobTpl.Environment.m_eTransponderType.HasFlag(EnvironmentCfg.eTransponderType.Directional))
            {
                lIdeal = jobTpl.DirectionalTpdr[nDepth];
                lMax = jobTpl.DirectionalTpdr[nMaxBaseline];
                nMax = jobTpl.DirectionalTpdr.Count;
                sResult += string.Format("BLK{0},LG{1}", lIdeal.m_nBLK, GetAverageGain(lIdeal, lMax));
            }
            else
            {
                lIdeal = jobTpl.Omni[nDepth];
                lMax = jobTpl.Omni[nMaxBaseline];
                nMax = jobTpl.Omni.Count;
                sResult += string.Format("BLK{0},LG{1}", lIdeal.m_nBLK, GetAverageGain(lIdeal, lMax));
            }
            // We're going to add a little bit on our TPL and NPL 
            // just while we're testing with HPT transponders, which are a bit 
            // cheap with their software tables. 
            int nIncrease = jobTpl.Environment.m_VesselNoise == EnvironmentCfg.eVesselNoise.eVesselQuiet ? 0 : 1;
            if (nIncrease > 0)
            {
                if ((nDepth + nIncrease) < nMax)
                    nDepth += nIncrease;
            }

            if (jobTpl.Environment.m_eTransponderType.HasFlag(EnvironmentCfg.eTransponderType.Directional))
            {
                lIdeal = jobTpl.DirectionalTpdr[nDepth];
                sResult += string.Format(",TPL{0},SPL{1}", Math.Min(lIdeal.m_nTPL, 196), lIdeal.m_nSPL);
            }
            else
            {
                lIdeal = jobTpl.Omni[nDepth];
                sResult += string.Format(",TPL{0},SPL{1}", Math.Min(lIdeal.m_nTPL, 190), lIdeal.m_nSPL);
            }
            sResult += string.Format(",NPL{0}", GetLookupNPL(jobTpl));
            sResult += string.Format(",RXW{0}", ConvertRXW(jobTpl));
            sResult += string.Format(",CIS{0}", jobTpl.Job.CIS);
            return sResult;
        }

        /// <summary>
        /// Averages the two rows' gains and snaps the result to the nearest value in the fixed gain
        /// list, with ties going up. For gains 6 and 26 the target is 16: the loop stops at 20 with
        /// lower 14, and 16 - 14 = 2 is less than 20 - 16 = 4, so the result is 14. Equal gains
        /// return the depth gain unchanged.
        /// </summary>
        private int GetAverageGain( CfgLookupCS lDepth, CfgLookupCS lRange )
        {
            int nVal = lDepth.m_nLG;
            if (lRange.m_nLG != lDepth.m_nLG)
            {
                int nTarget = (lRange.m_nLG + lDepth.m_nLG) / 2;
                int nLower = 0;
                int nUpper = nLower;
                int[] iaC6Values = { 0, 6, 14, 20, 26, 34, 40 };
                foreach (int i in iaC6Values)
                {
                    if (i >= nTarget)
                    {
                        nUpper = i;
                        break;
                    }
                    nLower = i;
                }

                if (nTarget == nUpper)
                {
                    nVal = nUpper;
                }
                else if ((nTarget - nLower) < (nUpper - nTarget))
                    nVal = nLower;
                else
                    nVal = nUpper;
            }
            return nVal;
        }

        /// <summary>
        /// PIES jobs take the directional transponder row at the depth index; all other jobs take
        /// the row at the max-baseline index.
        /// </summary>
        private int GetLookupNPL( JobTemplate jobTpl )
        {
            CfgLookupCS l = null;
            if (jobTpl.JobType == "PIES")
            {
                l = jobTpl.DirectionalTpdr[jobTpl.Environment.m_Depth];
            }
            else if (jobTpl.Environment.m_eTransponderType.HasFlag( EnvironmentCfg.eTransponderType.Directional) )
                l = jobTpl.DirectionalTpdr[jobTpl.Environment.m_MaxBaseLine];
            else
                l = jobTpl.Omni[jobTpl.Environment.m_MaxBaseLine];
            return l.m_nNPL;
        }

        /// <summary>
        /// Window = 2000 × range / sound speed + 640, then rounded up to the next multiple of 400,
        /// and an exact multiple still moves up one step. Range 3000 at 1500 gives 4640, then 11 +
        /// 1 = 12, then 4800; a raw 4400 also becomes 4800.
        /// </summary>
        protected string ConvertRXW( JobTemplate jobTpl )
        {
            CfgLookupCS l = null;
            if (jobTpl.Environment.m_eTransponderType.HasFlag(EnvironmentCfg.eTransponderType.Directional) )
                l = jobTpl.DirectionalTpdr[jobTpl.Environment.m_MaxBaseLine];
            else
                l = jobTpl.Omni[jobTpl.Environment.m_MaxBaseLine];

            int nW = (int)((2000 * l.m_nRange / jobTpl.SoundSpeed) + 640);  // Need to pad by 320ms(?)
            nW = (nW / 400) + 1;
            nW *= 400;
            return string.Format("{0}", nW);
        }

        /// <summary>
        /// Subtracts the turnaround (TAT × 1000) from the round-trip value and converts half of it
        /// to metres at the store's sound speed. With TAT 320, 2,320,000 becomes 2,000,000, then
        /// 1.0 × 1460 = "1460.00 m". Without a node a TAT of 320 is assumed, and a range of zero or
        /// less gives "No Range".
        /// </summary>
        public string ConvertRange(int nRange, BaseNode bn = null)
        {
            string sResult = "0 m";
            double dRange = 0;
            int nTat = bn != null ? bn.TAT : 320;   // ?? This assumes that all tats are equal, and if this value is missing from baseline queries we will show the wrong range... we need to inherit this value from above.
            if (nRange > 0)
            {
                dRange = nRange - (nTat*1000);   // need to subtract tat
                // Now we have the number of microseconds of travel time (ish) let's convert that to a distance
                dRange = ((dRange / 2000000.0) * m_dSoundSpeed);
                sResult = string.Format("{0} m", dRange.ToString("F2"));
            }
            else
                sResult = "No Range";

            return sResult;
        }

        /// <summary>
        /// Appends TS5 for an HPT6000 transceiver and TS3 for any other, after the template's MS
        /// prefix and a comma when that prefix is not empty.
        /// </summary>
        protected string getDefaultMS(JobTemplate jobTpl)
        {
            string sResult = jobTpl.FindHeaderParam("MS");
            string sTcvr = jobTpl.Environment.m_TransceiverType == eTransceiver.eTcvrHPT6000 ? "TS5" : "TS3";
            sResult += string.IsNullOrEmpty(sResult) ? "" : ",";
            sResult += sTcvr;
            return sResult;
        }

        /// <summary>
        /// Baseline string: the template's Baseline prefix, then WKT, CIS, the RXW window, and the
        /// count and addresses of the nodes this node ranges to.
        /// </summary>
        protected string getDefaultBaseline(JobTemplate jobTpl, int nId)
        {
            string sResult = jobTpl.FindHeaderParam("Baseline");
            sResult += string.Format(",{0},{1}", jobTpl.Job.WKT, jobTpl.Job.CIS);
            string sWait = ConvertRXW(jobTpl);
            // This must go in the callback or the node won't be setup at this point in time.
            sResult += string.Format(",{0},{1}", sWait, getGeneratedAddressArray(jobTpl, nId));
            return sResult;
        }

        /// <summary>
        /// getRanges takes a zero-based node index and returns zero-based targets, so both sides
        /// are shifted by one to match Ids. With targets {1, 2}, CIS 0 and a non-LMF transducer,
        /// the result is "2,1702,1703".
        /// </summary>
        protected string getGeneratedAddressArray(JobTemplate jobTpl, int nId)
        {
            int nAddress;
            int[] nRanges = jobTpl.Job.getRanges(nId - 1);
            string sResult = string.Format("{0}", nRanges.Length);
            foreach (int r in nRanges)
            {
                nAddress = ConvertIdToAddress(jobTpl.Job.CIS, r + 1, jobTpl.Job.TransducerType== "LMF", enumAddressRange.eWBV2);
                sResult += string.Format(",{0}", nAddress);
            }
            return sResult;
        }

        /// <summary>
        /// The entries are in this fixed order, not sorted by rate: 3500 and 9000 come after 6000.
        /// </summary>
        public Object[] getTelemetrySchemes()
        {
            List<string> sList = new List<string>();
            sList.Add("100 bps");
            sList.Add("200 bps");
            sList.Add("400 bps");
            sList.Add("900 bps");
            sList.Add("3000 bps");
            sList.Add("6000 bps");
            sList.Add("3500 bps");
            sList.Add("9000 bps");
            return sList.ToArray();
        }

        public int getTimeout()
        {
            return m_nTimeout;
        }

        /// <summary>
        /// Checks on functions, sensors and firmware or DAS versions are all passed to the
        /// transponder restrictions loaded with the header or taken from the template.
        /// </summary>
        public bool TestRequirements(EFunctionFlags fl, string[] saSensors, out string sError )
        {
            return m_TransponderRestrictions.TestRequirements(fl, saSensors, out sError);
        }

        public bool NeedsToCheckVersions()
        {
            return m_TransponderRestrictions.RequiresFirmwareOrDas();
        }

        public bool CheckVersions( string sDV, string sFV )
        {
            return m_TransponderRestrictions.CheckVersions(sDV, sFV);
        }
    }
}
