using System;
using System.Collections.Generic;
using System.Linq;
using InTheHand.Net.Sockets;

namespace Ixmebex.BthWrapper
{
    /// <summary>
    /// iOS currently seems to be using asyncronous, and its failing to complete its discovery (but discovering on the other thread works)
    /// </summary>
    public class AsyncDiscovery
    {
        private AsyncDiscovery() { }
        static AsyncDiscovery instance = new AsyncDiscovery();
        public static AsyncDiscovery getInstance()
        {
            return instance;
        }

        private Action actDeviceListUpdated;
        /// <summary>
        /// Starts as unknown only, so a discovery run before BackgroundDiscoverAndFill asks just
        /// for devices not yet known.
        /// </summary>
        private DiscoveryFlags detectionFlags = DiscoveryFlags.unknown;
        private List<BluetoothDeviceInfo> Devices = new List<BluetoothDeviceInfo>();
        private BluetoothClient Client = new BluetoothClient();

        public BluetoothDeviceInfo[] CollectedDevices
        {
            get { return Devices.ToArray(); }
        }

        /// <summary>
        /// With newOnly the search asks only for unknown devices, otherwise it also asks for
        /// authenticated and remembered ones. Discoverable-only is never set here.
        /// </summary>
        public void BackgroundDiscoverAndFill(bool newOnly)
        {
            if (newOnly) detectionFlags = DiscoveryFlags.unknown;
            else { detectionFlags = DiscoveryFlags.authenticated | DiscoveryFlags.remembered | DiscoveryFlags.unknown; ; }
            
            DiscoverAndFill();
        }

        /// <summary>
        /// BeginDiscoverDevices returns at once, and results arrive later in cbDiscovery on a
        /// library thread. The 10 is the upper limit on devices it collects.
        /// </summary>
        private void DiscoverAndFill()
        {
            DateTime dt = DateTime.UtcNow;
            Helpers.Report(String.Format("AsyncDiscovery started at {0}",dt.ToString("HH:mm:ss")));

            // this can timeout if there are no devices discovered         
            Client.BeginDiscoverDevices(10, detectionFlags.HasFlag(DiscoveryFlags.authenticated),
                detectionFlags.HasFlag(DiscoveryFlags.remembered),
                detectionFlags.HasFlag(DiscoveryFlags.unknown),
                detectionFlags.HasFlag(DiscoveryFlags.discoverableOnly),
                new AsyncCallback(cbDiscovery), this);    
        }

        /// <summary>
        /// Static callback, so it finds its instance through AsyncState, which DiscoverAndFill sets
        /// to this.
        /// </summary>
        static void cbDiscovery(IAsyncResult ar)
        {
            Helpers.Report("cdDiscovery called");
            AsyncDiscovery disc = (AsyncDiscovery)ar.AsyncState;
            if ((disc != null) && (disc.Client != null))
            {
                BluetoothDeviceInfo[] devices;
                try { devices = disc.Client.EndDiscoverDevices(ar); }
                catch (Exception ex)
                {
                    Helpers.Report(String.Format("AsyncDiscovery failed: {0}", ex.Message));
                    return;
                }
                Helpers.Report(String.Format("{0} devices found", devices.Length));
                foreach (BluetoothDeviceInfo di in devices)
                    disc.UpdateDevice(di);
            }
        }

        /// <summary>
        /// Devices are matched by address, so a renamed device replaces its earlier entry.
        /// </summary>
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
            // Fires once per device, so a run that finds five devices notifies subscribers five
            // times.
            FireDeviceListUpdated(); 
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
            // Removing a handler that was never added does nothing, so the null check only avoids
            // work.
            if (actDeviceListUpdated != null)
                actDeviceListUpdated -= act;
        }

        private void FireDeviceListUpdated()
        {
            if (actDeviceListUpdated != null)
                actDeviceListUpdated();
        }

    }
}
