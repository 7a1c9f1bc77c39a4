/*
 * Changes the baud rate behind a comms port and reports the outcome through a callback. On a
 * non-USB serial config it rewrites the rate in the config and applies it, reporting success at
 * once. On an NSH stream it writes a port baud command to the hub controller. If the controller
 * isn't connected, it subscribes to connection and port-list events, connects, and sends once this
 * link's port appears, or reports failure if the connection ends first. The NSH steps unsubscribe
 * from both events before calling back.
 */
using System;
using Ixmebex.CommsLib6G;
using Ixmebex.HubComms;
using Ixmebex.NshApi;

namespace Ixmebex.MessageHandler
{
    public class UpdateBaudRate
    {
        IComms6G m_CommPort;
        string m_sBaudRate = "";
        /// <summary>
        /// Kept so event handlers that run later can report the outcome; a new UpdateBaud call
        /// replaces it.
        /// </summary>
        private Action<bool> m_actOnBaudChangeComplete;

        public UpdateBaudRate(IComms6G comms6G)
        {
            m_CommPort = comms6G;
        }

        public bool isSerial()
        {
            var b = false;
            var cfg = m_CommPort.getConfig();
            // isSerial returns false for any USB port, even one with a serial config.
            if (!m_CommPort.isUSB && cfg is ISerialConfig)
            {
                b = true;
            }

            return b;
        }

        public bool isNsh()
        {
            var b = false;
            
            var cfg = m_CommPort.getConfig();
            if( cfg.IsType( StreamFormat.NSH))
            { 
                b = true;
            }

            return b;
        }

        public void UpdateBaud(string sBaud, Action<bool> OnBaudChangeComplete)
        {
            m_sBaudRate = sBaud;
            m_actOnBaudChangeComplete = OnBaudChangeComplete;

            var cfg = m_CommPort.getConfig();
            if (isSerial())
            {
                var serCfg = cfg as ISerialConfig;
                // Plain string comparison: an unchanged rate skips the reconnect but still reports
                // success.
                if (serCfg.GetBaudRate() != sBaud)
                {
                    // Disconnected before the config is changed, then the updated config is handed
                    // back to the port.
                    m_CommPort.Disconnect();

                    CommsLib.Report(DbgLevel.MED, m_CommPort.getConfig().getSummary(),
                      string.Format("Baud rate set to {0}", sBaud ));

                    serCfg.SetBaudRate(sBaud);

                    serCfg.UpdateFlag(LogFlags.UpperCase, true);

                    m_CommPort.UpdateConfig(serCfg);
                }
                OnBaudChangeComplete(true);
            }
            else if (isNsh())
            {
                var ctrl = Controller.getController();

                var netCfg = cfg as INetClient;
                // If either is missing nothing is sent and the callback isn't invoked.
                if (netCfg != null && ctrl != null)
                {
                    if (ctrl.isConnected)
                    {
                        UpdateNshBaudRate();
                    }
                    else
                    {
                        // Not yet connected: the change waits for a connection event, and a
                        // port-list change sends the baud command.
                        ctrl.SubscribeToConnected(OnNshConnectionChanged);
                        ctrl.SubscribeToChanged(OnNshPortListChanged);
                        // The baud command is sent from OnNshPortListChanged once the line of this
                        // link's port arrives after reconnecting.
                        ctrl.Connect(ctrl.IpAddress.ToString());
                    }
                }
            }
        }

        void OnNshPortListChanged()
        {
            // Each port line raises the event, so this waits for the line of this link's port.
            INetClient net = m_CommPort.getConfig() as INetClient;
            // Other ports' lines are ignored; the first event that finds this link's socket sends
            // the command.
            if (net != null && Controller.getController().findPort(net.GetSocketId()) != null)
            {
                UpdateNshBaudRate();
            }
        }

        void OnNshConnectionChanged(HubHelper.ConnectionStatus NshConnectionStatus)
        {
            // Only the no-connection status ends the wait; other statuses keep both subscriptions.
            if (NshConnectionStatus == HubHelper.ConnectionStatus.eConnNone)
            {
                UnsubscribeToNSH();
                m_actOnBaudChangeComplete(false);
            }
        }

        void UpdateNshBaudRate()
        {
            Controller ctrl = Controller.getController();
            INetClient net = m_CommPort.getConfig() as INetClient;
            // The callback gets the connection state, so connected with no matching port still
            // reports true without writing anything.
            bool b = ctrl.isConnected;
            if (b == true)
            {
                NshPort port = ctrl.findPort(net.GetSocketId());

                if (port != null)
                {
                    // e.g. port 2 with rate 9600 writes "port 2 baud 9600".
                    ctrl.Write(string.Format("port {0} baud {1}", port.sPort, m_sBaudRate));

                    CommsLib.Report(DbgLevel.MED, m_CommPort.getConfig().getSummary(),
                      string.Format("Baud rate set to {0}", m_sBaudRate));
                }
            }

            // Unsubscribing here means later port-list events can't send the command a second
            // time.
            UnsubscribeToNSH();
            m_actOnBaudChangeComplete(b);
        }

        void UnsubscribeToNSH()
        {
            Controller ctrl = Controller.getController();
            ctrl.UnsubscribeToConnected(OnNshConnectionChanged);
            ctrl.UnsubscribeToChanged(OnNshPortListChanged);
        }
    }
}
