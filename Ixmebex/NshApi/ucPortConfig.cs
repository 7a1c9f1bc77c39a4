/*
 * Builds a connection settings panel where the user describes a serial, IP or NSH link. It turns
 * those choices into an IPortConfig and can open or close a live Connection for it. A caller
 * assigns PortCfg, which turns the saved values into fields and then into control state through
 * PopulateDisplay. CollectSettings copies the controls back into those same fields, which
 * getNewConfig builds from and IsChanged compares against. Port-search completions, connection
 * status and NSH controller changes can be raised on other threads, so their handlers marshal to
 * the UI thread before touching controls. Those subscriptions are dropped on Leave and restored on
 * Enter, tracked by two flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Net;
using System.Net.Sockets;
using System.Management;

using Ixmebex.HubComms;
using Ixmebex.HubConfig;
using Ixmebex.HubHelper;
using Ixmebex.BthWrapper;
using Ixmebex.Helpers;
using Ixmebex.UIControls;
using Ixmebex.WpfControls;

using Ixmebex.CommsLib6G;
using System.Threading;

namespace Ixmebex.NshApi
{
    public partial class ucPortConfig : BaseUserControl
    {
        /// <summary>
        /// Holds the port list, baud list and default IP address and socket. The four properties
        /// below only forward to it, and its GetIpAddress and CompareIPAddress are used when
        /// filling and comparing the IP tab.
        /// </summary>
        private ucPortConfigLogic m_Logic = new ucPortConfigLogic();

        #region COM PORT / BAUDRATE / SOCKET / EMAIL DATA

            /// <summary>
            /// Port search results. PopulateDisplay turns each entry into one combo line and
            /// getNewConfig indexes this array with m_nSerialId, so the array and the combo must
            /// keep the same order.
            /// </summary>
            public PortAccumulator[] sPortList
            {
                get { return m_Logic.sPortList; }
                set { m_Logic.sPortList = value; }
            }

            /// <summary>
            /// Baud rate strings. m_nBaudId indexes this array directly, while PopulateSerial finds
            /// a saved rate by exact text in the already filled baud combo.
            /// </summary>
            public string[] sBaudList
            {
                get { return m_Logic.sBaudList; }
                set { m_Logic.sBaudList = value; }
            }

            public string DefaultIpAddress
            {
                get { return m_Logic.DefaultIpAddress; }
                set { m_Logic.DefaultIpAddress = value; }
            }

            public int DefaultSocket
            {
                get { return m_Logic.DefaultSocket; }
                set { m_Logic.DefaultSocket = value; }
            }
        #endregion

        #region CONFIGURATION VARIABLES

            bool m_bShowConnection = true;
            /// <summary>
            /// This setter and the display setters below call UpdateDisplay only when the value
            /// actually changes, so assigning the same value again does nothing.
            /// </summary>
            public bool ShowConnection
            {
                get { return m_bShowConnection; }
                set
                {
                    if (m_bShowConnection != value)
                    {
                        m_bShowConnection = value;
                        UpdateDisplay();
                    }
                }
            }

            //all serial configuration items are displayed.
            bool m_bShowSerial = true;
            /// <summary>
            /// Shows or hides only data bits, parity and stop bits; UpdateDisplay never touches the
            /// port list, so it stays visible either way.
            /// </summary>
            public bool ShowFullSerial
            {
                get { return m_bShowSerial; }
                set
                {
                    if (m_bShowSerial != value)
                    {
                        m_bShowSerial = value;
                        UpdateDisplay();
                    }
                }
            }
        

            #region Connection Tabs
            //  NSH tab displayed
            bool m_bShowNsh = false;
            /// <summary>
            /// Adds or removes the NSH tab in UpdateDisplay, and PopulateDisplay fills the NSH
            /// controls only while this is true.
            /// </summary>
            public bool ShowNsh
            {
                get { return m_bShowNsh; }
                set
                {
                    if (m_bShowNsh != value)
                    {
                        m_bShowNsh = value;
                        UpdateDisplay();
                    }
                }
            }

            bool m_bShowEmail = false;
            /// <summary>
            /// Adds or removes the Email tab in UpdateDisplay; no field on that tab takes part in
            /// IsChanged.
            /// </summary>
            public bool bShowEmail
            {
                get { return m_bShowEmail; }
                set
                {
                    if (m_bShowEmail != value)
                    {
                        m_bShowEmail = value;
                        UpdateDisplay();
                    }
                }
            }

            int m_nStartTab = 0;
            public int StartingTab
            {
                get { return m_nStartTab; }
                set
                {
                    if (m_nStartTab != value)
                    {
                        m_nStartTab = value;
                        UpdateDisplay();
                    }
                }
            }
            #endregion

            bool m_bShowAdvanced = false;
            public bool ShowAdvanced
            {
                get { return m_bShowAdvanced; }
                set { m_bShowAdvanced = value; }
            }

            bool m_bEnableBaud = true;
            /// <summary>
            /// Hides both the baud combo and its label. getNewConfig still reads a baud index for
            /// non-Bluetooth serial ports, falling back to index 2 when nothing is selected.
            /// </summary>
            public bool EnableBaud
            {
                get { return m_bEnableBaud; }
                set
                {
                    if (m_bEnableBaud != value)
                    {
                        m_bEnableBaud = value;
                        UpdateDisplay();
                    }
                }
            }

            StreamFormat m_sfBaseFormat = StreamFormat.UF;
            /// <summary>
            /// Format given to every config getNewConfig builds. On the NSH tab the NSH flag is
            /// OR-ed onto a local copy, so this field itself is not changed there.
            /// </summary>
            public StreamFormat BaseFormat
            {
                get { return m_sfBaseFormat; }
                set { m_sfBaseFormat = value; }
            }

            /// <summary>
            /// Write-only. The value must be non-null, since IsType is called on it. m_bNsh is set
            /// before SetCurrentTab runs because that method reads it to choose between the IP and
            /// NSH tabs.
            /// </summary>
            public IPortConfig PortCfg
            {
                set
                {
                    m_PortCfg = value;
                    m_bNsh = m_PortCfg.IsType(StreamFormat.NSH);
                    PopulateDisplay();
                    SetCurrentTab();
                }
            }

            /// <summary>
            /// Registers ConnectionStateHandler and pushes the current status through it at once,
            /// so the icon and button text match the new connection. It also clears
            /// m_bConnectionChanged.
            /// </summary>
            public Connection Connection
            {
                get { return m_Connection; }
                set
                {
                    m_Connection = value;
                    if (m_Connection != null)
                    {
                        m_Connection.AddConnectionStatus(new Action<ConnectionStatus>(ConnectionStateHandler));
                        ConnectionStateHandler(m_Connection.getStatus());                        
                    }
                    m_bConnectionChanged = false;
                }
            }
            #endregion

        #region USER MODIFIED SETTINGS

            /// <summary>
            /// Socket id taken from a saved NSH config; PopulateNsh selects the port whose data
            /// socket equals it.
            /// </summary>
            uint m_nNshSocket;
            private string m_sNshAddress = "";
            /// <summary>
            /// Index into m_NshPortArray and cmbNshPorts of the chosen NSH port. A value of -1
            /// means none chosen yet, which also lets PopulateNsh pick the first listed port.
            /// </summary>
            private int m_NshPortIndex = -1;

            int m_nSerialId = 0;
            public int SerialId
            {
                get { return m_nSerialId; }
                set { m_nSerialId = value; }
            }

            /// <summary>
            /// These defaults are combo indices, not values. Data bits index 1 is "8", parity index
            /// 0 is "None" and stop bits index 1 is "2" in the items the constructor adds, while
            /// baud index 3 points into sBaudList.
            /// </summary>
            int m_nBaudId = 3;
            public int BaudId
            {
                get { return m_nBaudId; }
                set { m_nBaudId = value; }
            }

            int m_nDataBits = 1;
            public int DataBitsId
            {
                get { return m_nDataBits; }
                set { m_nDataBits = value; }
            }

            int m_nParity = 0;
            public int ParityId
            {
                get { return m_nParity; }
                set { m_nParity = value; }
            }

            int m_nStopBits = 1;
            public int StopBits
            {
                get { return m_nStopBits; }
                set { m_nStopBits = value; }
            }

            // stores IP address to send/receive data on.
            string m_sIpAddress = "";
            public string sIpAddress
            {
                get { return m_sIpAddress; }
                set { m_sIpAddress = value;}
            }

            // stores socket id to send/receive data on.
            string m_sSocket = "";
            public string sSocket
            {
                get { return m_sSocket; }
                set { m_sSocket = value; }
            }

            // whether the connection is made through an NSH.
            bool m_bNsh= false;
            public bool bNsh
            {
                get { return m_bNsh; }
                set { m_bNsh = value; }
            }

            string m_sEmail = "";
            public string sEmail
            {
                get { return m_sEmail; }
                set { m_sEmail = value; }
            }
        #endregion

        #region LOCAL VARIABLES
            IPortConfig m_PortCfg;
            Connection m_Connection;
                      
            /// <summary>
            /// Tab that matched the config when it was loaded. IsChanged treats any other selected
            /// tab as a change.
            /// </summary>
            NavTabPage m_currentTab;            
            /// <summary>
            /// Set when btnConnect_Click builds its own stream and cleared again when Connection is
            /// assigned.
            /// </summary>
            bool m_bConnectionChanged = false;

            /// <summary>
            /// Obtained lazily by NshConnect. Its address and port list back the NSH tab.
            /// </summary>
            Controller m_NshCtrl;
            /// <summary>
            /// Ports returned by the controller, kept in the same order as cmbNshPorts so that
            /// m_NshPortIndex indexes both.
            /// </summary>
            NshPort[] m_NshPortArray;

        #endregion

        #region CONSTRUCT
            /// <summary>
            /// The fixed combo items are added before any PopulateDisplay call, because the saved
            /// data-bit, parity and stop-bit indices are range-checked against these counts and
            /// PopulateSerial searches their text.
            /// </summary>
            public ucPortConfig()
            {
                InitializeComponent();

                //member combo box stuff
                cmbStop.AddRange(new Object[] { "1", "2" });
                cmbParity.AddRange(new Object[] { "None", "Odd", "Even" });
                cmbDataBits.AddRange(new Object[] { "7", "8" });

                // Both USB and general search completions refresh the list. The subscriptions are
                // removed in ucPortConfig_Leave and restored in ucPortConfig_Enter.
                PortAccumulator.SubscribeToUsbSearchComplete(OnSearchComplete);
                PortAccumulator.SubscribeToSearchComplete(OnSearchComplete);
                Enter += ucPortConfig_Enter;

                // Starts a port search. The list read right after is whatever the accumulator
                // holds now, and OnSearchComplete replaces it when a search completes.
                PortAccumulator.FindPorts();

                sPortList = PortAccumulator.portList;
                // The refresh button stays disabled until OnSearchComplete sees a finished search.
                m_btnRefresh.Enabled = false;
            }

            /// <summary>
            /// Search callbacks may run on another thread, so the call is re-sent to the UI thread
            /// with a blocking Invoke before the lists are touched.
            /// </summary>
            private void OnSearchComplete()
            {
                if (InvokeRequired)
                {
                    Invoke(new Action(OnSearchComplete));
                    return;
                }

                CommsLib.Report(DbgLevel.SQL, "ucPortConfig", PortAccumulator.PortSearchStatus());
                sPortList = PortAccumulator.portList;

                PopulateDisplay();

                // Re-enabled only when the status text contains "done"; any other status keeps
                // refresh unavailable until a later completion.
                m_btnRefresh.Enabled = (PortAccumulator.PortSearchStatus().Contains("done"));



            }

        #endregion
        /// <summary>
        /// Set at the end of Load. Until then OnNshChanged ignores controller updates.
        /// </summary>
        private bool bControlsLoaded = false;

        #region DISPLAY ROUTINES
        /// <summary>
        /// Applies the Show and Enable flags to control visibility and tab membership. Tabs are
        /// only added or removed when their presence differs from the flag.
        /// </summary>
        public void UpdateDisplay()
        {
            //baud & com port & args
            cmbBaud.Visible = m_bEnableBaud;
            lblBaud.Visible = m_bEnableBaud;
            cmbDataBits.Visible = m_bShowSerial;
            cmbParity.Visible = m_bShowSerial;
            cmbStop.Visible = m_bShowSerial;
            lblDataBits.Visible = (m_bShowSerial);
            lblParity.Visible = (m_bShowSerial);
            lblStopBits.Visible = (m_bShowSerial);

            // are we doing the all connection stuff? Connect buttons etc.
            btnConnect.Visible = m_bShowConnection;

            // The icon's visibility is set before ConnectionStateHandler runs, because that
            // handler does nothing while the icon is hidden.
            if (m_Connection != null)
            {
                pbConnectionState.Visible = m_bShowConnection;

                // update the buttons.
                ConnectionStateHandler(m_Connection.getStatus());
            }

            // Show & Hide Email
            if (!m_bShowEmail
                && tcConnection.TabPages.Contains(tpEmail))
            {
                tcConnection.RemovePage(tpEmail);
            }
            else
                if (m_bShowEmail
                && !(tcConnection.TabPages.Contains(tpEmail)))
            {
                tcConnection.AddPage(tpEmail);
            }

            // show & hide NSH
            if (!m_bShowNsh
                && tcConnection.TabPages.Contains(tpNSH))
            {
                tcConnection.RemovePage(tpNSH);
            }
            else if (m_bShowNsh
                && !(tcConnection.Contains(tpNSH)))
            {
                tcConnection.AddPage(tpNSH);
            }
            
        }

        // selects the tab matching the current port configuration
        private void SetCurrentTab()
        {
            // Serial configs map to the Serial tab, and network clients map to NSH or IP by
            // m_bNsh. Any other config type leaves both the selection and m_currentTab as they
            // were.
            if (m_PortCfg is ISerialConfig)
            {
                tcConnection.SelectedTab = tpSerial;
                m_currentTab = tpSerial;
            }
            else if (m_PortCfg is INetClient)
            {
                if (m_bNsh)
                {
                    tcConnection.SelectedTab = tpNSH;
                    m_currentTab = tpNSH;
                }
                else
                {
                    tcConnection.SelectedTab = tpIP;
                    m_currentTab = tpIP;
                } 
            }
        }

        //check for changes when openning & closing the port
        //connection will cause bConnectionChanged to be updated on various loads & close+opens.
        public bool IsChanged()
        {
            // Example: a config loaded on Serial sets m_currentTab to tpSerial. If the user
            // switches to IP, the tabs differ and true is returned without comparing any fields.
            bool bChanged = m_bConnectionChanged || (m_currentTab != tcConnection.SelectedTab);

            // Only the selected tab's fields are compared; the Email tab has no field comparison.
            if (bChanged == false)
            {
                if (tcConnection.SelectedTab == tpSerial )
                {
                    // Compares combo indices with the values last stored by PopulateSerial or
                    // CollectSettings. For example, a stored m_nBaudId of 3 and a newly selected
                    // baud index of 4 gives true.
                    bChanged = (cmbPortList.SelectedIndex != m_nSerialId
                        || cmbDataBits.SelectedIndex != m_nDataBits
                        || cmbParity.SelectedIndex != m_nParity
                        || cmbStop.SelectedIndex != m_nStopBits
                        || cmbBaud.SelectedIndex != m_nBaudId);
                }
            }

            if (bChanged == false)
            {
                if (tcConnection.SelectedTab == tpIP)
                {
                    // Whatever CompareIPAddress returns true for counts as a change. The socket is
                    // compared as raw text, so "4000" and "04000" differ.
                    bChanged = m_Logic.CompareIPAddress(tbIpAddress.Text, m_sIpAddress)
                        || tbSocketId.Text != m_sSocket;
                }
            }

            if (bChanged == false)
            {
                if (tcConnection.SelectedTab == tpNSH)
                {
                    // Compares the typed address as text and the port by index, both against the
                    // values PopulateNsh or CollectSettings last stored.
                    bChanged = tbNshIP.Text != m_sNshAddress
                        || cmbNshPorts.SelectedIndex != m_NshPortIndex;
                }
            }

            return bChanged;
        }


        /// <summary>
        /// Copies every tab's control state into the fields, whichever tab is selected. This makes
        /// the current screen the new baseline for IsChanged.
        /// </summary>
        public void CollectSettings()
        {
            m_nSerialId = cmbPortList.SelectedIndex;
            m_nBaudId = cmbBaud.SelectedIndex;
            m_nDataBits = cmbDataBits.SelectedIndex;
            m_nParity = cmbParity.SelectedIndex;
            m_nStopBits = cmbStop.SelectedIndex;
            m_sIpAddress = tbIpAddress.Text;
            m_sSocket = tbSocketId.Text;
            m_sEmail = tbEmail.Text;

            m_sNshAddress = tbNshIP.Text;
            m_NshPortIndex = cmbNshPorts.SelectedIndex;
        }

        /// <summary>
        /// Returns null when the Email tab is selected or when the NSH tab has no controller or no
        /// port selection, because no branch builds a config in those cases.
        /// </summary>
        public IPortConfig getNewConfig()
        {
            CollectSettings();

            IPortConfig pc = null;
            StreamFormat sf = m_sfBaseFormat;

            // Serial
            if (tcConnection.SelectedTab == tpSerial)
            {
                // Bluetooth entries already carry a complete configuration. It is reused as is,
                // and the baud, data-bit, parity and stop-bit combos are ignored.
                if (sPortList[m_nSerialId].portType == "Bluetooth")
                {
                    pc = sPortList[m_nSerialId].PortConfiguration;
                }
                else
                {
                    SerialPortConfig spc = new SerialPortConfig();
                    spc.PortId = sPortList[m_nSerialId].ToString();
                    // A baud index of -1, meaning nothing is selected, falls back to sBaudList[2].
                    spc.BaudRate = sBaudList[m_nBaudId > -1 ? m_nBaudId : 2];
                    // Values are read from the selected item text of each combo; for example, data
                    // bits index 1 gives "8".
                    spc.DataBits = cmbDataBits.Items[cmbDataBits.SelectedIndex].ToString();
                    spc.Parity = cmbParity.Items[cmbParity.SelectedIndex].ToString();
                    spc.StopBits = cmbStop.Items[cmbStop.SelectedIndex].ToString();

                    pc = spc;
                }
            }
            // either IP or NSH
            else
            {
                // IP
                if (tcConnection.SelectedTab == tpIP)
                {
                    NetClient nc = new NetClient();
                    // Host names and literal addresses both go through DNS here, and a failed
                    // lookup throws to the caller. The first IPv4 result wins, and if none is
                    // returned the NetClient's IpAddress is not assigned.
                    IPAddress[] ips = Dns.GetHostAddresses(m_sIpAddress);
                    foreach (var ip in ips)
                    {
                        if (ip.AddressFamily == AddressFamily.InterNetwork)
                        {
                            nc.IpAddress = ip;
                            break;
                        }
                    }

                    // TryParse overwrites the 4000 initializer, so SocketId is assigned only when
                    // the text parses. "5000" gives 5000, while "abc" leaves the NetClient's own
                    // value.
                    UInt32 socket = 4000;
                    if (UInt32.TryParse(m_sSocket, out socket))
                    {
                        nc.SocketId = socket;
                    }

                    pc = nc;
                }
                // NSH
                else if (tcConnection.SelectedTab == tpNSH)
                {
                    NetClient nc = new NetClient();
                    if (m_NshCtrl != null
                        && cmbNshPorts.SelectedIndex > -1)
                    {
                        // The address comes from the controller, not from tbNshIP. The socket is
                        // the data socket of the chosen NSH port.
                        nc.IpAddress = m_NshCtrl.IpAddress;
                        nc.SocketId = m_NshPortArray[m_NshPortIndex].getDataConfig().GetSocketId();
                        sf |= StreamFormat.NSH;

                        pc = nc;
                    }
                }
            }

            if (pc != null)
            {
                // Logging settings are carried over from the config given through PortCfg, so that
                // property must have been set before this runs.
                pc.SetLogFlags(m_PortCfg.GetLogFlags());
                pc.bLogging = m_PortCfg.bLogging;
                pc.sLogPath = m_PortCfg.sLogPath;
                pc.nLogPeriod = m_PortCfg.nLogPeriod;
                pc.sLogSuffix = m_PortCfg.sLogSuffix;
                // The format is set last, after the logging settings, so both the Bluetooth config
                // and the new ones end with the same format rules.
                pc.SetFormat(sf);
            }

            return pc;
        }
        #endregion

        /// <summary>
        /// Example: an entry whose ToString is "COM3" with portType "Bluetooth" is shown as "COM3
        /// (Bluetooth)". getNewConfig relies on the combo index, not on this text.
        /// </summary>
        private string mapPortAccumulatorToString(PortAccumulator pa)
        {
            return (string.Format("{0} ({1})", pa.ToString(), pa.portType));
        }

        #region POPULATE

            /// <summary>
            /// Rebuilds both lists, then lets PopulateSerial or PopulateNetClient turn the saved
            /// config into field values. It then writes defaults and finally overlays the saved
            /// values. The baud combo must be filled before PopulateSerial, because that method
            /// searches the combo's text.
            /// </summary>
            public void PopulateDisplay()
            {
                cmbPortList.Clear();
                cmbBaud.Clear();

                if (sPortList != null)
                {
                    //provide the possibility of itterating the available comm ports.
                    var comPortsTypeName = sPortList.Select(mapPortAccumulatorToString).ToArray();
                    
                    try
                    {
                        // A failure while adding port names is logged and skipped, leaving the
                        // list partly or wholly empty rather than aborting the fill.
                        cmbPortList.AddRange(comPortsTypeName);
                    }
                    catch (Exception ex)
                    {
                        Helpers.WindowsEvent.Log(ex);
                    }
                }
                if (sBaudList != null)
                {
                    cmbBaud.AddRange(sBaudList);
                }

                if (m_PortCfg != null)
                {
                    if (m_PortCfg is ISerialConfig)
                    {
                        PopulateSerial(m_PortCfg as ISerialConfig);
                    }
                    else if (m_PortCfg is INetClient)
                    {
                        PopulateNetClient(m_PortCfg as INetClient);
                    }
                }

                // set default values 
                tbIpAddress.Text= m_Logic.GetIpAddress(null);
                // Defaults are written first, so the saved address and socket below replace them
                // only where present.
                tbSocketId.Text = m_Logic.DefaultSocket.ToString();
                tbEmail.Text = m_sEmail;

                if (m_bShowNsh)
                {
                    PopulateNsh();
                }

                // set the saved  values
                tbIpAddress.Text = m_Logic.GetIpAddress(m_sIpAddress);
                if (!String.IsNullOrEmpty(m_sSocket))
                    tbSocketId.Text = m_sSocket;

                // Saved indices of -1, as FindIndex returns when no match is found, or
                // indices past the list end leave the combo's selection untouched.
                if (sPortList != null
                    && m_nSerialId < sPortList.Length
                    && m_nSerialId > -1)
                {
                    cmbPortList.SelectedIndex = m_nSerialId;
                    cmbPortList.SelectedItem = sPortList[m_nSerialId];
                }
                if (sBaudList != null
                    && m_nBaudId < sBaudList.Length
                    && m_nBaudId > -1)
                {
                    cmbBaud.SelectedIndex = m_nBaudId;
                }
                // Data-bit, parity and stop-bit indices are checked only against the item count.
                if (m_nDataBits < cmbDataBits.Count)
                    cmbDataBits.SelectedIndex = m_nDataBits;                

                if (m_nParity < cmbParity.Count)
                    cmbParity.SelectedIndex = m_nParity;

                if (m_nStopBits < cmbStop.Count)
                    cmbStop.SelectedIndex = m_nStopBits;
            }

            /// <summary>
            /// Marshals itself to the UI thread with a non-blocking BeginInvoke, so a call from
            /// another thread returns before the list is rebuilt.
            /// </summary>
            private void PopulateNsh()
            {
                if (FormHelper.InvokeRequired(this))
                {
                    FormHelper.BeginInvoke(this, new Action(PopulateNsh));
                    return;
                }

                cmbNshPorts.Clear();

                try
                {
                    if (m_NshCtrl != null)
                    {
                        // we need to reset our control to update without the user being told again.
                        tbNshIP.UserModified = false;

                        m_NshPortArray = m_NshCtrl.GetPorts();

                        foreach (NshPort port in m_NshPortArray)
                        {
                            cmbNshPorts.Add(port.ToString());

                            // Example: with no port chosen (-1), port A on socket 10, port B on
                            // socket 20 and a saved socket of 20. A is picked first by the -1
                            // rule, setting the index to 0. B then matches the socket and the
                            // index becomes 1, so the last match wins.
                            if (m_nNshSocket == port.getDataConfig().GetSocketId()
                                || m_NshPortIndex == -1)
                            {
                                cmbNshPorts.SelectedItem = port.ToString();
                                m_NshPortIndex = cmbNshPorts.SelectedIndex;
                            }
                        }

                        // select the first item in the list by default.
                        if (cmbNshPorts.SelectedIndex == -1
                            && cmbNshPorts.Items.Count() > 0)
                        {
                            cmbNshPorts.SelectedIndex = 0;
                        }
                    }
                    else if (m_PortCfg is INetClient)
                    {
                        // Without a controller, a saved NSH config supplies the address and
                        // socket, and NshConnect starts the connection. The port list is filled
                        // later through OnNshChanged.
                        INetClient nc = m_PortCfg as INetClient;
                        m_bNsh = nc.IsType(StreamFormat.NSH);
                        if (m_bNsh)
                        {
                            tbNshIP.Text = nc.GetIpAddress().ToString();
                            m_sNshAddress = tbNshIP.Text;
                            m_nNshSocket = nc.GetSocketId();

                            /// Try to connect to the NSH if we can.
                            NshConnect();
                        }
                    }

                    // default the tbNshIP to 192.168.179.1 for new configurations
                    if (tbNshIP.Text == "")
                        tbNshIP.Text = "192.168.179.1";

                    // The port combo is usable only when a controller exists and has returned at
                    // least one port.
                    cmbNshPorts.Enabled = (m_NshCtrl != null
                        && cmbNshPorts.Items != null
                        && cmbNshPorts.Items.Count() > 0);
                }
                catch (Exception ex)
                {
                    // Any failure is logged and leaves the port combo disabled instead of
                    // propagating to the caller.
                    Helpers.WindowsEvent.Log(ex);

                    tbNshIP.UserModified = false;
                    cmbNshPorts.Enabled = false;
                }
            }

            /// <summary>
            /// Converts the saved serial settings into combo indices stored in the fields, which
            /// PopulateDisplay applies afterwards. Each lookup needs its combo already filled,
            /// which holds for the constructor's fixed items and for the baud list PopulateDisplay
            /// adds first.
            /// </summary>
            private void PopulateSerial(ISerialConfig sc)
            {
                if (sc != null)
                {
                    if (sPortList != null
                        && !String.IsNullOrEmpty(sc.GetPortId()))
                    {
                        // Array.FindIndex returns -1 when the saved port is not in the list. The
                        // range checks in PopulateDisplay then leave the combo unselected.
                        m_nSerialId = Array.FindIndex(sPortList, p => p.ToString() == sc.GetPortId());
                    }

                    if (sBaudList != null
                        && !String.IsNullOrEmpty(sc.GetBaudRate()))
                    {
                        m_nBaudId = cmbBaud.FindStringExact(sc.GetBaudRate());
                    }

                    if (!String.IsNullOrEmpty(sc.GetParity()))
                        m_nParity = cmbParity.FindStringExact(sc.GetParity());

                    if (!String.IsNullOrEmpty(sc.GetDataBits()))
                        m_nDataBits = cmbDataBits.FindStringExact(sc.GetDataBits());

                    if (!String.IsNullOrEmpty(sc.GetStopBits()))
                        m_nStopBits = cmbStop.FindStringExact(sc.GetStopBits());
                }
            }
            /// <summary>
            /// Only the text forms are kept; PopulateDisplay later shows them in the IP tab through
            /// m_Logic and tbSocketId.
            /// </summary>
            private void PopulateNetClient(INetClient nc)
            {
                if (nc != null)
                {
                    m_sIpAddress = nc.GetIpAddress().ToString();
                    m_sSocket = nc.GetSocketId().ToString();
                }
            }
        #endregion

        #region EVENT HANDLERS

        /// <summary>
        /// The loaded flag is set only after the first fill, so NSH change events before that point
        /// are ignored.
        /// </summary>
        private void ucPortConfig_Load(object sender, EventArgs e)
        {
            CommsLib.Report(DbgLevel.DIAGNOSTICS, "ucPortConfig", "control Loading");
            PopulateDisplay();
            bControlsLoaded = true;
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            // Trace: a status of Down or DownWithReconnectPending gives true, so the old stream is
            // closed and replaced before Open. A status of Up or Connecting gives false, and the
            // existing stream is closed below, which lets one button act as Connect, Disconnect
            // and Cancel.
            bool bConnect = ((m_Connection != null)
                && (m_Connection.getStatus() == ConnectionStatus.DownWithReconnectPending
                || m_Connection.getStatus() == ConnectionStatus.Down));

            // Clean out the old connection.
            if (m_Connection != null && bConnect)
            {
                m_Connection.Close();
                m_Connection.RemoveConnectionStatus(new Action<ConnectionStatus>(ConnectionStateHandler));
                m_Connection = null;
            }

            // A down connection was cleared above, so a fresh stream is built from the
            // current controls whenever there is none. Setting m_bConnectionChanged makes IsChanged report
            // true until Connection is assigned again.
            if (m_Connection == null)
            {
                CollectSettings();
                m_bConnectionChanged = true;

                m_Connection = HubConfigMain.CreateStream(getNewConfig());
                m_Connection.AddConnectionStatus(new Action<ConnectionStatus>(ConnectionStateHandler));
                bConnect = true;
            }

            if (bConnect)
            {
                // The icon is shown before Open, so status updates arriving afterwards pass
                // ConnectionStateHandler's visibility check.
                pbConnectionState.Visible = m_bShowConnection;
                m_Connection.Open();
            }
            else
            {
                m_Connection.Close();
            }
        }

        /// <summary>
        /// Status can be raised on any thread, so the call is re-posted to the UI thread with
        /// BeginInvoke. Image indices follow the key names set in the designer: 0 red, 1 amber, 2
        /// green.
        /// </summary>
        private void ConnectionStateHandler(ConnectionStatus conn)
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Communication.ConnectionStatusEvent(ConnectionStateHandler), conn);
                return;
            }
            // While the icon is hidden nothing is updated, including the button text and the
            // status label.
            if (pbConnectionState.Visible)
            {
                switch (conn)
                {
                    case ConnectionStatus.Up:
                        pbConnectionState.Image = ilConnectionStates.Images[2];
                        pbConnectionState.Visible = true;
                        btnConnect.Text = "Disconnect";
                        break;
                    case ConnectionStatus.Connecting:
                        pbConnectionState.Image = ilConnectionStates.Images[1];
                        pbConnectionState.Visible = true;
                        btnConnect.Text = "Cancel";
                        break;
                    case ConnectionStatus.Down:
                    case ConnectionStatus.DownWithReconnectPending:
                        pbConnectionState.Image = ilConnectionStates.Images[0];
                        pbConnectionState.Visible = true;
                        btnConnect.Text = "Connect";
                        break;
                    default:
                        // Any status other than the four handled ones hides the icon, which also
                        // makes later calls skip updates until it is shown again.
                        pbConnectionState.Visible = false;
                        break;
                }

                lblStatus.Text = conn.ToString();
            }
        }

        /// <summary>
        /// Obtains the controller once and subscribes OnNshChanged only on that first call, then
        /// connects the controller to the text in tbNshIP.
        /// </summary>
        private void NshConnect()
        {
            if (m_NshCtrl == null)
            {
                m_NshCtrl = Controller.getController();
                m_NshCtrl.SubscribeToChanged(OnNshChanged);
            }

            if (m_NshCtrl != null)
            {
                IPAddress ip;

                // When the box holds a parsable address and the controller is connected, the
                // controller is disconnected before reconnecting. Unparsable host text skips the
                // disconnect but is still passed to Connect.
                if (IPAddress.TryParse(tbNshIP.Text, out ip)
                    && ip != m_NshCtrl.IpAddress
                    && m_NshCtrl.isConnected)
                {
                    m_NshCtrl.Disconnect();
                }

                //do not access the thread too quickly.
                Thread.Sleep(100);

                // The old port list is cleared now, and OnNshChanged fills it again when the
                // controller reports a change.
                cmbNshPorts.Clear();
                m_NshCtrl.Connect(tbNshIP.Text);
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            NshConnect();
        }

        /// <summary>
        /// Posted rather than run directly, because controller events may come from another thread.
        /// </summary>
        private void OnNshChanged()
        {
            CommsLib.Report(DbgLevel.SQL, "ucPortConfig", string.Format("OnNshChanged {0}", bControlsLoaded));

            if (bControlsLoaded)
                FormHelper.BeginInvoke(this, new Action(PopulateNsh));

        }
        #endregion

        private void ucPortConfig_Leave(object sender, EventArgs e)
        {
            CommsLib.Report(DbgLevel.SQL, "ucPortConfig", "control Leaving");

            // After Leave, no further hub or port-search updates reach this control until
            // ucPortConfig_Enter subscribes again.
            if (m_NshCtrl != null)
                m_NshCtrl.UnsubscribeToChanged(OnNshChanged);

            PortAccumulator.UnsubscribeToSearchComplete(OnSearchComplete);
            PortAccumulator.UnsubscribeUsbToSearchComplete(OnSearchComplete);
            m_bListening = false;
            // Records whether a controller was actually unsubscribed, so Enter subscribes it again
            // only in that case.
            m_bNshUnsubscribed = (m_NshCtrl != null);
        }

        /// <summary>
        /// Starts true because the constructor has already subscribed. Enter returns early while it
        /// is true, so no subscription is added twice.
        /// </summary>
        private bool m_bListening = true;
        private bool m_bNshUnsubscribed = false;

        private void ucPortConfig_Enter(object sender, EventArgs e)
        {
            if (m_bListening)
                return;
            m_bListening = true;

            if (m_bNshUnsubscribed && m_NshCtrl != null)
                m_NshCtrl.SubscribeToChanged(OnNshChanged);
            m_bNshUnsubscribed = false;

            PortAccumulator.SubscribeToUsbSearchComplete(OnSearchComplete);
            PortAccumulator.SubscribeToSearchComplete(OnSearchComplete);
        }

        /// <summary>
        /// The button stays disabled until OnSearchComplete reports a finished search.
        /// </summary>
        private void m_btnRefresh_Click(object sender, EventArgs e)
        {
            //force com ports to list
            PortAccumulator.FindPorts();
            m_btnRefresh.Enabled = false;
        }
    }
}
