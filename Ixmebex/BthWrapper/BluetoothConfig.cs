/*
 * Holds the Bluetooth address for a port configuration and registers a factory with the hub
 * configuration under the name "Bluetooth", which builds a blank config or one read from saved
 * XML. The address is saved as the text of its 64-bit integer and read back with Int64.TryParse.
 * isSet records whether an address is held, and the class-typed getSummary shows it.
 * CreateConnection hands this config to a BluetoothConnection, which reads Address when it opens.
 */
using System;
using Ixmebex.HubConfig;
using InTheHand.Net;
using Ixmebex.Helpers;
using Ixmebex.HubComms;

namespace Ixmebex.BthWrapper
{
    public interface IBluetoothConfig : IPortConfig, ILogging
    {
        BluetoothAddress Address { get; set; }        
    }

    public class BluetoothConfig : PortConfig, IBluetoothConfig
    {
        private const string s_Name = "Bluetooth";

        private BluetoothAddress btAddress;
        private bool isSet = false;

        public static void RegisterConfiguration()
        {
            HubConfigMain.RegisterCustomConfigurations(s_Name, Factory);
        }

        private static PortConfig Factory(IXmlLoad el)
        {
            PortConfig pc = null;

            if (el == null)
            {
                pc = new BluetoothConfig();
            }
            else
            {
                pc = new BluetoothConfig(el);
            }
            return pc;
        }

        public BluetoothConfig()
            : base()
        {
        }

        public BluetoothConfig(IXmlLoad el)
            : base(el)
        {
            Int64 nAddress = 0;
            // A saved "Not Set", or any text that is not a whole number, fails the parse and
            // leaves the address null and isSet false.
            string address = el.Load("Address", "Not Set");
            if (Int64.TryParse(address, out nAddress))
            {
                btAddress = new BluetoothAddress(nAddress);
                isSet = true;
            }
        }

        public override string getSummary()
        {
            string address = "Not Set";
            if (isSet)
                address = btAddress.ToString();

            return address;
        }

        public override void SetConfig(IXmlSave iSave)
        {
            IXmlSave child = iSave.GetChild(s_Name);
            base.SetConfig(child);
            child.Save("Address", btAddress != null ? btAddress.ToInt64().ToString() : "Not Set");
        }

        public override string ToString()
        {
            return s_Name;
        }

        public override bool UpdateDetails(IPortConfig pc)
        {
            m_bChanged = base.UpdateDetails(pc);

            try
            {
                // Only an IBluetoothConfig source supplies an address; any other kind of config
                // leaves the address and isSet as they were.
                IBluetoothConfig ubc = pc as IBluetoothConfig;
                if (ubc != null)
                {
                    if (ubc.Address != btAddress)
                    {
                        btAddress = ubc.Address;
                    }
                    isSet = (btAddress != null);
                }
            }
            catch (Exception e)
            {
                Helpers.Report(String.Format("Failed to update Bluetooth config: {0}", e.ToString()));
            }

            return m_bChanged;
        }

        public BluetoothAddress Address
        {
            get { return btAddress; }
            set
            {
                // Only a different address marks the config changed, but isSet is recomputed even
                // when the same value is set again.
                if (btAddress != value)
                {
                    btAddress = value;
                    m_bChanged = true;
                }
                isSet = (btAddress != null);
            }
        }

        public override IConnection CreateConnection()
        {
            return new BluetoothConnection(this);
        }

        /// <summary>
        /// Calls made through an IPortConfig reference reach this and get the name "Bluetooth";
        /// calls through the class or a PortConfig reference reach the override and get the address
        /// text.
        /// </summary>
        string IPortConfig.getSummary()
        {
            return s_Name;
        }
    }
}
