namespace Ixmebex.HubHelper
{
    /// <summary>
    /// State of a connection. Names that mean the same state are aliases of one value, so a state
    /// set under one name matches a test under another.
    /// </summary>
    public enum ConnectionStatus
    {
        Disconnected,
        Connecting,
        Connected,
        Closing,
        ERROR,
        DownWithReconnectPending,
        ConnectionListening,
        ForceConnected,

        /// <summary>
        /// Duplex mode of a hub port, reported by HubPortReport.
        /// </summary>
        CS_UNDEFINED,
        CS_BROADCAST,
        CS_HALFDUPLEX,
        CS_FULLDUPLEX,

        DISCONNECTED = Disconnected, Closed = Disconnected, CLOSED = Disconnected, eClosed = Disconnected,
        Down = Disconnected, NOT_CONNECTED = Disconnected, IDLE = Disconnected, Unused = Disconnected,
        eConnNone = Disconnected,
        CONNECTING = Connecting, connInProgress = Connecting,
        CONNECTED = Connected, Open = Connected, StatusOpen = Connected, StatusConnected = Connected,
        eOpen = Connected, Up = Connected, connConnected = Connected,
        DISCONNECTING = Closing, eClosing = Closing,
        Failed = ERROR, connFailed = ERROR, NoResponse = ERROR,
        connFailPause = DownWithReconnectPending,
    }
}
