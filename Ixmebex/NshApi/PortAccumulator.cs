using System;
using System.Collections.Generic;
using System.Management;
using Ixmebex.Communication;
using Ixmebex.HubComms;
using Ixmebex.HubConfig;
using Ixmebex.HubHelper;

namespace Ixmebex.NshApi
{
    /// <summary>
    /// An object with port details. Call FindPorts() to populate.
    /// </summary>
    public class PortAccumulator
    {
        private static void InitList()
        {
            // Runs once; later calls must not subscribe the callbacks again, or each search would
            // fire RefreshDeviceList and OnException more than once.
            if (s_ListOfPorts == null)
            {
                // Seeds the list with every COM name as Serial so portList has entries before any
                // search has finished; FindPorts clears this seed.
                s_ListOfPorts = InitialPopulateList();
                bluetoothSeeker.SubscribeToDeviceList(RefreshDeviceList);
                // When BT adaptor is off, BT search generates an exception. We want to catch it then call the method that'd succeed.
                bluetoothSeeker.SubscribeToException(OnException);
                BthWrapper.BluetoothConfig.RegisterConfiguration();
            }
        }

        private static List<PortAccumulator> InitialPopulateList()
        {
            List<PortAccumulator> list = new List<PortAccumulator>();
            foreach (string port in Serialport.GetPortNames())
            {
                list.Add(new PortAccumulator(port, PortType.Serial, null));
            }
            return list;
        }

        private static SearchState m_searchState = SearchState.idle;
        /// <summary>
        /// A state with only one bit set tells which half of the search has finished; states
        /// outside the enum give an empty string.
        /// </summary>
        public static String PortSearchStatus()
        {
            String msg = "";
            switch (m_searchState)
            {
                case SearchState.idle:
                    msg = "Identifying Ports";
                    break;
                case SearchState.BtComplete:
                    msg = "Bluetooth ports search complete\nSearching USB ports";
                    break;
                case SearchState.UsbComplete:
                    msg = "USB ports complete\nBluetooth in progress";
                    break;
                case SearchState.allDone:
                    msg = "Port search done";
                    break;
            }
            return msg;
        }

        /// <summary>
        /// Find all ports and their types (Serial, USB or Bluetooth).
        /// It'd be preferred to maintain the list as ports are added or removed, but sadly Windows 7 doesn't perform well.
        /// The current list is copied so it can still be handed out while the new search runs.
        /// </summary>
        public static void FindPorts()
        {
            InitList();

            lock (s_lock)
            {
                // Copy port list in case user tries to access it while we're searching.
                s_OldListOfPorts = s_ListOfPorts.ToArray();

                // Clear the list before the new search.
                s_ListOfPorts.Clear();

                m_searchState = SearchState.idle;
            }
            Report("FindPorts - search is idle");
            // The WMI query runs asynchronously; the USB and serial results arrive later in
            // results_Completed, possibly after the Bluetooth search has already finished.
            collectPortList();

            // If available, this'll invoke the action on completion, otherwise it'll throw exception.
            try
            {
                // The call is asynchronous; when the search cannot start, or no adapter is present,
                // the seeker only records the error, so completion is signalled here instead of
                // waiting for a callback that will not come.
                if (!bluetoothSeeker.DiscoverDevicesAsync() || (bluetoothSeeker.LastError != null && bluetoothSeeker.LastError.Contains("No suitable")))
                {
                    lock (s_lock) { m_searchState |= SearchState.BtComplete; }
                    Report(String.Format("BT unavailable: state is {0}", m_searchState));
                    FireSearchComplete();
                }
            }
            catch (Exception ex)
            {
                // FireSearchComplete sets BtComplete before it calls the listeners, so an exception
                // from a listener is not reported twice; only an earlier failure still needs completing.
                if ((m_searchState & SearchState.BtComplete) == 0)
                {
                    OnException(ex);
                }
            }
        }

        /// <summary>
        /// Callback for when we've discovered some uS-Ds
        /// </summary>
        private static void RefreshDeviceList()
        {
            foreach (InTheHand.Net.Sockets.BluetoothDeviceInfo device in bluetoothSeeker.CollectedDevices)
            {
                // Only devices whose name starts with IWAND, ignoring case, are offered as ports;
                // other discovered devices are ignored.
                if (device.DeviceName.ToUpper().StartsWith("IWAND"))
                {
                    UpdatePortInfo(device.DeviceName, PortType.Bluetooth, device.DeviceAddress);
                }
            }
            FireSearchComplete();
        }

        /// <summary>
        /// Update information about every port.
        /// Find in list, for each scanned port, add to list if not there
        /// </summary>
        private static void UpdatePortInfo(string sName, PortType portType, object oDetails)
        {
            lock (s_lock)
            {
                bool bAdd = true;
                foreach (PortAccumulator pa in s_ListOfPorts)
                {
                    // Names are matched exactly, so an existing entry is updated in place rather than
                    // duplicated when a name is reported by both searches.
                    if (pa.Name == sName)
                    {
                        pa.Type = portType;
                        pa.Details = oDetails;
                        bAdd = false;
                        break;
                    }
                }
                // if we didn't find the object in our list, put it there.
                if (bAdd)
                {
                    if ((portType == PortType.Serial) || (portType == PortType.USB))
                    {
                        Report(String.Format("found {0} of type {1}", sName, portType));
                        // Wired ports go to the front and Bluetooth entries to the back, so wired
                        // ports are listed first whichever search finishes first.
                        s_ListOfPorts.Insert(0, new PortAccumulator(sName, portType, oDetails));
                    }
                    else
                    {
                        s_ListOfPorts.Add(new PortAccumulator(sName, portType, oDetails));
                    }
                }
            }
        }

        private static void OnException(Exception ex)
        {
            // Listeners are told the list changed even though Bluetooth failed, so they can show
            // the wired ports already found.
            FireListUpdated();
            lock (s_lock) { m_searchState |= SearchState.BtComplete; }
            Report(String.Format("BT complete: state is {0}", m_searchState));
            FireSearchComplete();
        }

        private static readonly object s_lock = new object();
        private static List<PortAccumulator> s_ListOfPorts = null;
        private static PortAccumulator[] s_OldListOfPorts = null;
        /// <summary>
        /// List of ports and their details. If the user initiates an action while we're searching, they'll receive the old, copied list.
        /// </summary>
        public static PortAccumulator[] portList
        {
            get
            {
                InitList();
                lock (s_lock)
                {
                    // While a search is running the live list is empty, so the snapshot taken in
                    // FindPorts is handed out instead; an empty result is only possible before the
                    // first search or when no ports exist.
                    if ((s_ListOfPorts.Count == 0) && (s_OldListOfPorts != null))
                    {
                        Report(String.Format("PortAccumulator> List not ready, using old list {0} ports", s_OldListOfPorts.Length));
                        return s_OldListOfPorts;
                    }
                    Report(String.Format("Returning {0} ports", s_ListOfPorts.Count));
                    // A copy is returned so that callers never enumerate the live list while callbacks
                    // are inserting into it.
                    return s_ListOfPorts.ToArray();
                }
            }
        }

        /// <summary>
        /// Find port names and types
        /// </summary>
        private static void collectPortList()
        {
            s_lsPortTypes.Clear();
            IdentifySerialPorts();
        }

        private static List<Tuple<PortType, string>> s_lsPortTypes = new List<Tuple<PortType, string>>();
        private static Dictionary<string, string> s_dicSerialPorts = new Dictionary<string, string>();

        /// <summary>
        /// Query WMI asynchronously for the serial ports and their descriptions.
        /// </summary>
        private static void IdentifySerialPorts()
        {
            try
            {
                ManagementObjectSearcher query = new ManagementObjectSearcher
                    ("root\\CIMV2", "SELECT * FROM Win32_SerialPort");
                s_dicSerialPorts.Clear();

                ManagementOperationObserver observer = new ManagementOperationObserver();

                observer.ObjectReady += new ObjectReadyEventHandler(results_ObjectReady);
                observer.Completed += new CompletedEventHandler(results_Completed);
                query.Get(observer);
            }
            catch (Exception)
            {
                // Without WMI no port is described, so the port names are classified as they are.
                results_Completed(null, null);
            }
        }

        private static void results_Completed(object sender, CompletedEventArgs e)
        {
            string sDevType = "";

            // Collect the serial ports to which we know the device type (from WMI).
            // If there's an unknown we can't guarantee we can talk down it as we don't know the device type
            string[] serialPortNames = Serialport.GetPortNames();
            List<Tuple<PortType, string>> knownPorts = new List<Tuple<PortType, string>>();
            foreach (string portName in serialPortNames)
            {
                // Only ports that both the OS name list and WMI know about are classified from the
                // WMI description; Bluetooth virtual COM ports are skipped entirely because their
                // devices are added by the Bluetooth search.
                if (s_dicSerialPorts.ContainsKey(portName))
                {
                    sDevType = s_dicSerialPorts[portName];
                    if (!sDevType.Contains("Bluetooth"))
                    {
                        if (sDevType.Contains("USB"))
                        {
                            sDevType = "USB";
                            knownPorts.Add(new Tuple<PortType, string>(PortType.USB, portName));
                        }
                        else
                        {
                            bool available = IsPortAvailable(portName);
                            // A port that fails to open is kept as Discarded rather than dropped,
                            // so it still updates or adds an entry in the list.
                            knownPorts.Add(new Tuple<PortType, string>(available ? PortType.Serial : PortType.Discarded, portName));
                        }
                    }
                }
                else
                {
                    // Ports that WMI did not describe are still kept, but only if they can
                    // actually be opened.
                    bool available = IsPortAvailable(portName);
                    knownPorts.Add(new Tuple<PortType, string>(available ? PortType.Serial : PortType.Discarded, portName));
                }
            }
            foreach (Tuple<PortType, string> tuple in knownPorts)
            {
                // Details is set to an empty string for wired ports; only Bluetooth entries carry
                // an address in Details.
                UpdatePortInfo(tuple.Item2, tuple.Item1, "");
            }
            FireListUpdated();
            // Only the flag is ORed in, so the state reaches allDone only after both this and
            // BtComplete have been set, in either order.
            lock (s_lock) { m_searchState |= SearchState.UsbComplete; }
            Report(String.Format("USB ports search complete, state is {0}", m_searchState));
            FireUsbSearchComplete();
        }

        private static void results_ObjectReady(object sender, ObjectReadyEventArgs e)
        {
            // Throws if either property is null.
            string itemDetails = e.NewObject["Description"].ToString();
            string itemAddress = e.NewObject["DeviceID"].ToString();
            // Updating an existing key instead of calling Add avoids an exception if WMI reports
            // the same DeviceID twice.
            if (s_dicSerialPorts.ContainsKey(itemAddress))
            {
                s_dicSerialPorts[itemAddress] = itemDetails;
            }
            else
            {
                s_dicSerialPorts.Add(itemAddress, itemDetails);
            }
        }

        /// <summary>
        /// A serial port, for example COM1 on a PC is not nececssarily available. The serial port number is in the registry and is available during boot.
        /// Try to open the port; if it reports a connection, mark it available, else discard it.
        /// </summary>
        /// <param name="sPort">COM1...COM99</param>
        private static bool IsPortAvailable(string sPort)
        {
            bool isAvailable = false;

            // The using block disposes the port even when Open throws.
            using (Serialport port = new Serialport(sPort))
            {
                try
                {
                    port.Open();
                    // A port counts as available only if it opens and reports Connected; any
                    // exception while opening counts as unavailable.
                    isAvailable = port.Connected == ConnectionStatus.Connected;
                    port.Close();
                }
                catch (Exception)
                {
                    isAvailable = false;
                }
            }

            return isAvailable;
        }

        #region Callbacks
        private static System.Action actListUpdated = null;
        public static void SubscribeToListUpdated(System.Action act)
        {
            actListUpdated += act;
        }
        public static void UnsubscribeToListUpdated(System.Action act)
        {
            // Removing a handler from a null delegate would leave it null anyway; the check just
            // skips the call.
            if (actListUpdated != null)
            {
                actListUpdated -= act;
            }
        }
        private static void FireListUpdated()
        {
            if (actListUpdated != null)
            {
                actListUpdated();
            }
        }

        private static System.Action actSearchComplete = null;
        public static void SubscribeToSearchComplete(System.Action act)
        {
            actSearchComplete += act;
        }
        public static void UnsubscribeToSearchComplete(System.Action act)
        {
            if (actSearchComplete != null)
            {
                actSearchComplete -= act;
            }
        }
        private static void FireSearchComplete()
        {
            // Setting BtComplete here means every Bluetooth completion path, success or failure,
            // marks that half of the search done. Setting a flag twice is harmless.
            lock (s_lock) { m_searchState |= SearchState.BtComplete; }
            Report(String.Format("BT complete: state is {0}, {1} devices", m_searchState, s_ListOfPorts.Count));
            if (actSearchComplete != null)
            {
                actSearchComplete();
            }
        }

        private static BthWrapper.DiscoveryComponent bluetoothSeeker = BthWrapper.DiscoveryComponent.getInstance();
        #endregion
        #region Callbacks_USB
        private static System.Action actUsbSearchComplete = null;
        public static void SubscribeToUsbSearchComplete(System.Action act)
        {
            actUsbSearchComplete += act;
        }
        public static void UnsubscribeUsbToSearchComplete(System.Action act)
        {
            if (actUsbSearchComplete != null)
            {
                actUsbSearchComplete -= act;
            }
        }
        private static void FireUsbSearchComplete()
        {
            if (actUsbSearchComplete != null)
            {
                actUsbSearchComplete();
            }
        }
        #endregion

        #region Instance Details
        /// <summary>
        /// Flags let the two searches finish in either order; allDone is the value 0x03, reached
        /// when both bits are set.
        /// </summary>
        [Flags]
        private enum SearchState
        {
            idle = 0x00,
            BtComplete = 0x01,
            UsbComplete = 0x02,
            allDone = BtComplete | UsbComplete,
        }

        private String Name = "";
        private PortType Type = PortType.Serial;
        private Object Details;

        /// <summary>
        /// Private - only used by this class
        /// </summary>
        private PortAccumulator(string sName, PortType type, Object oDetails)
        {
            Name = sName;
            Type = type;
            Details = oDetails;
        }

        /// <summary>
        /// Returns null for Discarded ports, and for Bluetooth entries whose Details is not a
        /// BluetoothAddress.
        /// </summary>
        public IPortConfig PortConfiguration
        {
            get
            {
                IPortConfig config = null;
                switch (Type)
                {
                    case PortType.USB:
                    case PortType.Serial:
                        {
                            // USB ports are opened as serial ports; only the Name records which
                            // kind of port it was.
                            config = new SerialPortConfig { PortId = Name, Name = Type.ToString() };
                        }
                        break;
                    case PortType.Bluetooth:
                        {
                            BthWrapper.BluetoothConfig cfg = new BthWrapper.BluetoothConfig
                            {
                                Address = Details as InTheHand.Net.BluetoothAddress
                            };
                            if (cfg.Address != null)
                            {
                                config = cfg;
                            }
                        }
                        break;
                }
                return config;
            }
        }

        /// <summary>
        /// COM port name
        /// </summary>
        public override String ToString()
        {
            return Name;
        }

        /// <summary>
        /// Get details of port - type is of type Type PorType
        /// </summary>
        public String portType { get { return Type.ToString(); } }
        #endregion

        private static void Report(string sMsg)
        {
        }
    }
}
