/*
 * Builds a list of Bluetooth devices synchronously. InitLibrary resets the state text, then puts
 * the local radio first and appends whatever a blocking discovery returns. The list is rebuilt
 * from scratch on each call, and the call throws when no primary radio is found.
 */
using System;
using System.Collections.Generic;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;

namespace Ixmebex.BthWrapper
{
    /// <summary>
    /// A simple, none pretty discovery class to discover devices
    /// </summary>
    public class Discovery
    {
        public string DiscoveringState
        {
            get { return m_DiscoveringState; }
        }

        public string ClientDiscoveringState
        {
            get { return m_ClientDiscoveringState; }
        }

        public void InitLibrary()
        {
            SetDiscoveringState("");

            FillDevices();
        }

        private void SetDiscoveringState(string state)
        {
            if (string.IsNullOrEmpty(state))
            {
                m_DiscoveringState = "Devices:";
            }
            m_ClientDiscoveringState = m_DiscoveringState;
        }

        private string m_DiscoveringState = "";
        private string m_ClientDiscoveringState = "";

        private List<BluetoothDeviceInfo> Devices = new List<BluetoothDeviceInfo>();

        private void FillDevices()
        {
            InsertLocalDeviceInfo();
            CollectDevices();
        }

        private void InsertLocalDeviceInfo()
        {
            BluetoothRadio br = BluetoothRadio.PrimaryRadio;
            if (br == null)
            {
                // Thrown before the list is touched, so a machine without a usable radio leaves
                // the previous list unchanged.
                throw new Exception("There is no Bluetooth Hardware, or it uses unsupported software.");
            }

            BluetoothAddress addr = br.LocalAddress;

            BluetoothDeviceInfo localDevice = new BluetoothDeviceInfo(addr);
            localDevice.DeviceName = "- local device -";

            // Clearing here rather than in CollectDevices keeps the local entry at index 0, ahead
            // of the discovered ones.
            Devices.Clear();
            Devices.Add(localDevice);
        }

        private void CollectDevices()
        {
            BluetoothClient cli = new BluetoothClient();
            // DiscoverDevices blocks the calling thread until the inquiry ends.
            Devices.AddRange(cli.DiscoverDevices());
        }
    }
}
