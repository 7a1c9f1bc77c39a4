/*
 * Links one hub connection to the shared DiscoveryComponent singleton. Open subscribes to the
 * singleton's connected and exception events and starts an asynchronous connect to the configured
 * address. When the connect completes, cbConnected wraps the client's stream in a BluetoothStream
 * that carries all reads and writes. The handlers are dropped once connected, on Close and in the
 * finalizer, because the singleton outlives each connection and would otherwise keep calling into
 * it.
 */
using System;
using Ixmebex.HubHelper;
using Ixmebex.HubComms;
using Ixmebex.Communication;
using Ixmebex.Helpers;
using InTheHand.Net.Sockets;
using InTheHand.Net;

namespace Ixmebex.BthWrapper
{
    public class BluetoothConnection : Connection
    {
        private IBluetoothConfig m_Config = null;
        private DiscoveryComponent discovery = DiscoveryComponent.getInstance();
        private BluetoothStream m_Port = null;
        private static int s_ref = 0;
        private int m_ref;

        public BluetoothConnection(IBluetoothConfig ibc)
            : base(ibc, null, null)
        {
            m_Config = ibc;
            // Numbers each instance in creation order, starting at 0, for the report written when
            // its stream is attached.
            m_ref = s_ref++;
        }

        ~BluetoothConnection()
        {
            if(discovery != null)
                discovery.UnsubscribeToConnected(cbConnected);
        }

        public override void GetCounters(ref int nReceivedBytes, ref int nSentBytes)
        {
            // Needs an attached stream: before cbConnected has run, or after Close, m_Port is
            // null.
            m_Port.GetCounters(ref nReceivedBytes, ref nSentBytes);
        }

        protected void ClearConnection()
        {
            if (discovery != null)
            {
                discovery.UnsubscribeToConnected(cbConnected);
                discovery.UnsubscribeToDeviceList(cbDeviceList);
                discovery.UnsubscribeToException(OnException);
            }
        }

        public override void Open()
        {
            // Without a config or an address, Open does nothing and the status stays as it was.
            if (m_Config != null && m_Config.Address != null)
            {
                try
                {
                    // Removing first keeps a repeated Open from adding the same handler twice,
                    // which would make each event run it twice.
                    discovery.UnsubscribeToConnected(cbConnected);
                    discovery.UnsubscribeToException(OnException);
                    ConnectionUpdate(ConnectionStatus.CONNECTING);

                    discovery.SubscribeToConnected(cbConnected);
                    discovery.SubscribeToException(OnException);
                    discovery.AsyncConnect(this, m_Config.Address);
                    // A connect that fails at once closes this connection, which drops its handlers, before
                    // the error is raised, so the error is taken up here.
                    if (m_Connected == ConnectionStatus.IDLE)
                    {
                        OnException(new Exception(discovery.LastError));
                    }
                }
                catch (Exception e)
                {
                    Helpers.Report(String.Format("Failed to connect Bluetooth {0}", e.ToString()));
                    m_sLastError = discovery.LastError;
                    ConnectionUpdate(ConnectionStatus.ERROR);
                }
            }
        }

        public override void Close()
        {
            base.Close();
            try
            {
                if (m_Port != null)
                {
                    m_Port.UnSubscribeForReception(DataReceived);
                    m_Port.UnsubscribeToExceptions(OnException);
                    m_Port.Close();
                    m_Port = null;
                }

                ClearConnection();
                // ClearConnection has already run, so the cancelled-connect error that closing the
                // shared client raises for a pending connect does not come back here.
                discovery.Close();
                ConnectionUpdate(ConnectionStatus.IDLE);
            }
            catch (Exception e)
            {
                Helpers.Report(string.Format("Close failed {0}", e.ToString()));
            }
        }

        public override void Write(ref byte[] data)
        {
            base.Write(ref data);
            m_Port.Transmit(data);
        }

        private void cbConnected(string sDevice)
        {
            Helpers.Report("Bluetooth Connection - cbConnected called");
            // After this, errors from the shared component no longer reach this connection; stream
            // errors arrive through m_Port's own exception event instead.
            ClearConnection();
            // A second connected event finds m_Port already set and is ignored.
            if (m_Port == null)
            {
                Helpers.Report(String.Format("Connect {0} to stream",m_ref));
                m_Port = new BluetoothStream(discovery.GetStream());
                m_Port.Init();

                m_Port.SubscribeForReception(DataReceived);
                m_Port.SubscribeToExceptions(OnException);
                m_Port.Open();

                ConnectionUpdate(ConnectionStatus.CONNECTED);

            }
        }

        private void cbDeviceList()
        {
            Helpers.Report("BluetoothConnection - cbDeviceList");
            // already dealt with in the component
        }

        private void OnException(Exception ex)
        {
            // The status is set to ERROR before subscribers to this connection hear of the
            // exception.
            m_sLastError = discovery.LastError;
            ConnectionUpdate(ConnectionStatus.ERROR);
            Helpers.Report(String.Format("Connection failed {0}", ex.ToString()));
            FireException(ex);
        }
    }
}
