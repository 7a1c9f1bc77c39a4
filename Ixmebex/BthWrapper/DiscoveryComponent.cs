using System;
using System.Net.Sockets;
using System.Collections.Generic;
using InTheHand.Net.Bluetooth;
using InTheHand.Net;
using Ixmebex.HubComms;
using InTheHand.Net.Sockets;

namespace Ixmebex.BthWrapper
{
    public class DiscoveryComponent
    {
        /// <summary>
        /// A singleton: a single client, device list and set of subscribers serve the whole
        /// process.
        /// </summary>
        private DiscoveryComponent() { }
        private static DiscoveryComponent instance = new DiscoveryComponent();
        public static DiscoveryComponent getInstance()
        {
            return instance;
        }

        private BluetoothComponent Component = null;
        private BluetoothClient Client = null;
        private DateTime startTime;
        private List<BluetoothDeviceInfo> Devices = new List<BluetoothDeviceInfo>();
        private bool connecting;  // connect in progress

        private IConnection m_myConnection = null;

        private Action actDeviceListUpdated;
        private Action<string> actConnected;
        private Action<Exception> actException;

        private string sLastError = "";
        public string LastError
        {
            get { return sLastError; }
        }

        /// <summary>
        /// Returns null until a connect has created the Client, and GetStream works only on a
        /// connected client.
        /// </summary>
        public NetworkStream GetStream()
        {
            NetworkStream stream = null;
            if (Client != null)
            {
                stream = Client.GetStream();
            }
            return stream;
        }

        /// <summary>
        /// the devices collected in the discovery stage
        /// </summary>
        public BluetoothDeviceInfo[] CollectedDevices
        {
            get { return Devices.ToArray(); }
        }

        /// <summary>
        /// Try to discover devices, as long as there is a suitable bluetooth comp on the machine
        /// </summary>
        /// <returns>success or fail</returns>
        public bool DiscoverDevicesAsync()
        {
            // Returns false only when starting the search fails. The results come later through
            // the Complete event.
            bool bRet = true;
            startTime = DateTime.UtcNow;
            Helpers.Report("Starting to Discover Devices");
            try
            {
                // The event handlers are attached only when the component is first created, so a
                // repeated call does not attach them twice.
                if (Component != null)
                {
                    // Up to 255 devices. The arguments ask for authenticated and unknown devices,
                    // but not remembered ones.
                    Component.DiscoverDevicesAsync(255, true, false, true, true, null);    // this doesn't work out the Windows name
                }
                else
                {
                    // Creating the client here can throw when there is no supported Bluetooth
                    // stack. The outer catch reports that case.
                    Client = new BluetoothClient();
                    Component = new BluetoothComponent(Client);
                    Component.DiscoverDevicesProgress += new EventHandler<DiscoverDevicesEventArgs>(Component_DiscoverDevicesProgress);
                    Component.DiscoverDevicesComplete += new EventHandler<DiscoverDevicesEventArgs>(Component_DiscoverDevicesComplete);
                    try
                    {
                        Component.DiscoverDevicesAsync(255, true, false, true, true, null);    // this doesn't work out the Windows name
                    }
                    catch (Exception ex)
                    {
                        Helpers.Report(String.Format("Error whilst trying to discover Bluetooth devices: {0}", ex.ToString()));
                        sLastError = "Error trying to discover Bluetooth devices";
                        bRet = false;
                    }
                }
            }
            catch(Exception e)
            {
                Helpers.Report(String.Format("No suitable Bluetooth stack {0}",e.ToString()));
                sLastError = "No suitable Bluetooth stack found on this PC";
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// update a device so that we dont list it twice
        /// </summary>
        /// <param name="info">device info from discovery</param>
        private void UpdateDevice(BluetoothDeviceInfo info)
        {
            BluetoothDeviceInfo device = null;
            // if the device list already contains this device remove it first
            foreach (BluetoothDeviceInfo dev in Devices)
                if (dev.DeviceAddress.Equals(info.DeviceAddress))
                {
                    device = dev;
                    break;
                }

            if (device != null)
                Devices.Remove(device);

            Devices.Add(info);
            // Complete also fires after its loop, so a run with three devices notifies subscribers
            // four times.
            FireDeviceListUpdated();
        }


        /// <summary>
        /// if this is a bluetooth config, try to remove it
        /// </summary>
        /// <param name="ipc">bt config</param>
        /// <returns>device removed</returns>
        public static bool RemoveDevice(IPortConfig ipc)
        {
            bool bRet = false;
            try
            {
                IBluetoothConfig btcfg = ipc as IBluetoothConfig;
                if (btcfg != null)
                {
                    bRet = BluetoothSecurity.RemoveDevice(btcfg.Address);
                }
            }
            catch (Exception e)
            {
                DiscoveryComponent dc = DiscoveryComponent.getInstance();
                dc.FireException(e);
            }
            return bRet;
        }

        /// <summary>
        /// opens a bluetooth connection to a device asynchronously
        /// </summary>
        /// <param name="connection">use this connection to close the other end</param>
        /// <param name="address"></param>
        public void AsyncConnect(IConnection connection, BluetoothAddress address)
        {
            // The existing client is checked before a new one replaces it.
            if ((Client != null && Client.Connected) || connecting)
            {
                sLastError = "Already connected";
                FireException(new Exception("Already connected"));
                return;
            }

            Client = new BluetoothClient();
            m_myConnection = connection;

            if (address != null)
            {
                try
                {
                    Helpers.Report("DiscoveryComponent - AsyncConnect Connecting");
                    connecting = true;
                    // Connects to the serial port service. this is passed as state so that
                    // cbConnect reads the client that is current when it runs.
                    Client.BeginConnect(address, BluetoothService.SerialPort, new AsyncCallback(cbConnect), this);
                }
                catch (SocketException e)
                {
                    connecting = false;
                    SocketError error = (SocketError)e.ErrorCode;
                    switch (error)
                    {
                        case SocketError.NetworkUnreachable:
                            sLastError = "Device unreachable, try resetting the Bluetooth connection.";
                            break;
                        default:
                            sLastError = string.Format("Connect Failed: {0} ( {1} ) {2}", e.SocketErrorCode.ToString(), ((int)e.SocketErrorCode).ToString("D"), e.Message);
                            break;
                    }

                    // On a synchronous failure the caller's connection is closed before the
                    // exception is raised.
                    m_myConnection.Close();
                    FireException(e);
                }
            }
        }

        /// <summary>
        /// Disconnect the Client
        /// </summary>
        public void Close()
        {
            if (Client != null)
            {
                try
                {
                    // this will fire a null exception in the callback, because we're trying to use the Client object
                    Client.Close();
                    // Not reached if Close throws, so connecting stays true after a failed close.
                    connecting = false;
                }
                catch (ObjectDisposedException)
                {
                    // ignore this
                }
                catch (SocketException e)
                {
                    sLastError = string.Format("Connect Failed: {0} ( {1} ) {2}", e.SocketErrorCode.ToString(), ((int)e.SocketErrorCode).ToString("D"), e.Message);
                    FireException(e);
                }
            }
        }

        /// <summary>
        /// connecting is cleared before EndConnect, so a new connect is possible even when this one
        /// failed.
        /// </summary>
        private void cbConnect(IAsyncResult ar)
        {
            Helpers.Report("cbConnect called");
            DiscoveryComponent dc = (DiscoveryComponent)ar.AsyncState;
            if (dc != null)
            {
                try
                {
                    connecting = false;
                    dc.Client.EndConnect(ar);
                    // Connected subscribers receive the remote machine name, not the address.
                    FireConnected(dc.Client.RemoteMachineName);
                }
                catch (NullReferenceException e)
                {
                    // should be because its been closed
                    sLastError = "Connection Cancelled";
                    FireException(new Exception("Connect cancelled",e));
                }
                catch (ObjectDisposedException e)
                {
                    // should be because its been closed
                    sLastError = "Connection Cancelled";
                    FireException(new Exception("Connect Cancelled", e));
                }
                catch (SocketException e)
                {
                    // Only NetworkUnreachable gets its own message. Other errors show their name,
                    // number and message.
                    SocketError error = (SocketError)e.ErrorCode;
                    switch (error)
                    {
                        case SocketError.NetworkUnreachable:
                            sLastError = "Device unreachable, try resetting the Bluetooth connection.";
                            break;
                        default:
                            sLastError = string.Format("Connect Failed: {0} ( {1} ) {2}", e.SocketErrorCode.ToString(), ((int)e.SocketErrorCode).ToString("D"), e.Message);
                            break;
                    }
                    FireException(e);
                }
                catch (Exception e)
                {
                    FireException(e);
                }
            }
        }


        /// <summary>
        /// used by the calling list logic to update the device list with device names.
        /// must be unsubscribed if no longer interested, or as a minimum if the device handling logic (such as a form) is destroyed
        /// </summary>
        /// <param name="act">Device list updated action to update the ui</param>
        public void SubscribeToDeviceList(Action act)
        {
            actDeviceListUpdated += act;
        }

        /// <summary>
        /// used by the calling list logic to stop updating the device list with device names.
        /// </summary>
        /// <param name="act"></param>
        public void UnsubscribeToDeviceList(Action act)
        {
            if (actDeviceListUpdated != null)
                actDeviceListUpdated -= act;
        }

        private void FireDeviceListUpdated()
        {
            if (actDeviceListUpdated != null)
                actDeviceListUpdated();
        }

        public void SubscribeToConnected(Action<string> act)
        {
            actConnected += act;
        }

        public void UnsubscribeToConnected(Action<string> act)
        {
            // becomes too messy to init null, so dont care if we decrease this
            if (actConnected != null)
                actConnected -= act;
        }

        private void FireConnected(string sDevice)
        {
            if (actConnected != null)
                actConnected(sDevice);
        }

        /// <summary>
        /// subscribe to the exceptions fired from this connection
        /// </summary>
        /// <param name="act">Action to perform each exception</param>
        public void SubscribeToException(Action<Exception> act)
        {
            actException += act;
        }

        /// <summary>
        /// unsubscribe to the exceptions fired from this client
        /// </summary>
        /// <param name="act">Action to perform each exception</param>
        public void UnsubscribeToException(Action<Exception> act)
        {
            // becomes too messy to init null, so dont care if we decrease this
            if (actException != null)
                actException -= act;
        }

        private void FireException(Exception e)
        {
            if (actException != null)
                actException(e);
        }

        /// <summary>
        /// Devices are merged into the existing list rather than replacing it, so devices that have
        /// gone are never removed.
        /// </summary>
        private void Component_DiscoverDevicesComplete(object sender, DiscoverDevicesEventArgs e)
        {
            foreach (BluetoothDeviceInfo bdi in e.Devices)
            {
                UpdateDevice(bdi);
            }
            FireDeviceListUpdated();
        }

        private void Component_DiscoverDevicesProgress(object sender, DiscoverDevicesEventArgs e)
        {
            foreach (BluetoothDeviceInfo bdi in e.Devices)
            {
                Helpers.Report(string.Format("Found Device {0} : {1}, {2}", bdi.DeviceName, bdi.DeviceAddress, bdi.Rssi));
            }
        }

        /// <summary>
        /// Returns the first match by name, or null when the name is not in the collected list.
        /// </summary>
        public BluetoothAddress findAddressfromName(string sName)
        {
            BluetoothAddress address = null;
            foreach (BluetoothDeviceInfo bdi in Devices)
            {
                if (bdi.DeviceName == sName)
                {
                    address = bdi.DeviceAddress; break;
                }
            }

            return address;
        }

        /// <summary>
        /// Compares with ==, so the match depends on BluetoothAddress equality. Returns null when
        /// not found.
        /// </summary>
        public BluetoothDeviceInfo findDeviceFromAddress(BluetoothAddress address)
        {
            BluetoothDeviceInfo bdiRet = null;
            foreach (BluetoothDeviceInfo bdi in Devices)
            {
                if (bdi.DeviceAddress == address)
                {
                    bdiRet = bdi;
                    break;
                }
            }

            return bdiRet;
        }

    }
}
