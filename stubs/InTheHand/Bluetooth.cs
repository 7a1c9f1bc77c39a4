// Stand-in for the 32feet Bluetooth library (InTheHand.Net), which NuGet does not serve. It holds
// only the members the program calls and behaves as a PC with a Bluetooth stack but no radio:
// there is no primary radio, discovery finds no device, and a connect fails in EndConnect with
// the socket error the real library gives when no radio is on (NetworkUnreachable).
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using InTheHand.Net.Sockets;

namespace InTheHand.Net
{
    public class BluetoothAddress
    {
        private readonly long m_nAddress;

        public BluetoothAddress(long nAddress)
        {
            m_nAddress = nAddress;
        }

        public long ToInt64()
        {
            return m_nAddress;
        }

        public override string ToString()
        {
            return m_nAddress.ToString("X12");
        }
    }

    internal static class NoRadio
    {
        /// <summary>
        /// An asynchronous call that completes at once, on a worker thread.
        /// </summary>
        public static IAsyncResult Complete(AsyncCallback callback, object state)
        {
            Task t = Task.Factory.StartNew(s => { }, state);
            if (callback != null)
                t.ContinueWith(x => callback(x));
            return t;
        }
    }
}

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        public BluetoothDeviceInfo(BluetoothAddress address)
        {
            DeviceAddress = address;
            DeviceName = address.ToString();
        }

        public BluetoothAddress DeviceAddress { get; private set; }
        public string DeviceName { get; set; }
        public int Rssi { get { return int.MinValue; } }
    }

    public class BluetoothClient
    {
        public bool Connected { get { return false; } }
        public string RemoteMachineName { get { return ""; } }

        public NetworkStream GetStream()
        {
            throw new InvalidOperationException("The operation is not allowed on non-connected sockets.");
        }

        public BluetoothDeviceInfo[] DiscoverDevices()
        {
            return new BluetoothDeviceInfo[0];
        }

        public IAsyncResult BeginDiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly, AsyncCallback callback, object state)
        {
            return NoRadio.Complete(callback, state);
        }

        public BluetoothDeviceInfo[] EndDiscoverDevices(IAsyncResult asyncResult)
        {
            return new BluetoothDeviceInfo[0];
        }

        public IAsyncResult BeginConnect(BluetoothAddress address, Guid service, AsyncCallback callback, object state)
        {
            return NoRadio.Complete(callback, state);
        }

        public void EndConnect(IAsyncResult asyncResult)
        {
            throw new SocketException((int)SocketError.NetworkUnreachable);
        }

        public void Close()
        {
        }
    }
}

namespace InTheHand.Net.Bluetooth
{
    public static class BluetoothService
    {
        public static readonly Guid SerialPort = new Guid(0x00001101, 0x0000, 0x1000, 0x80, 0x00, 0x00, 0x80, 0x5F, 0x9B, 0x34, 0xFB);
    }

    public static class BluetoothSecurity
    {
        /// <summary>
        /// No device is paired, so none can be removed.
        /// </summary>
        public static bool RemoveDevice(BluetoothAddress device)
        {
            return false;
        }
    }

    public class BluetoothRadio
    {
        public static BluetoothRadio PrimaryRadio { get { return null; } }
        public BluetoothAddress LocalAddress { get { return null; } }
    }

    public class DiscoverDevicesEventArgs : EventArgs
    {
        public DiscoverDevicesEventArgs(BluetoothDeviceInfo[] devices)
        {
            Devices = devices;
        }

        public BluetoothDeviceInfo[] Devices { get; private set; }
    }

    public class BluetoothComponent
    {
        private readonly BluetoothClient m_Client;

        public BluetoothComponent(BluetoothClient client)
        {
            m_Client = client;
        }

        public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesProgress;
        public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesComplete;

        /// <summary>
        /// Reports completion with the empty list the client finds.
        /// </summary>
        public void DiscoverDevicesAsync(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly, object state)
        {
            NoRadio.Complete(x =>
            {
                if (DiscoverDevicesComplete != null)
                    DiscoverDevicesComplete(this, new DiscoverDevicesEventArgs(m_Client.DiscoverDevices()));
            }, state);
        }
    }
}
