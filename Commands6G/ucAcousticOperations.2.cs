namespace Commands6G
{
    /// <summary>
    /// Settings screen contract: read values from the device, compare them with the screen, send
    /// changes and notify listeners.
    /// </summary>
    public interface ucAcousticOperations
    {
        // Set the communications interface
        void setCommand(CommsLib6G.IComms6G cmd);

        // Set the Power Levels
        void setPowerLevels();

        // The Is Different Values
        bool isDifferent { get; }

        // Get the values
        ucAcousticValues Values { get; }

        // Get the values from the User Interface
        ucAcousticValues uiValues { get; }

        // Set the Power Ranges
        int[] PowerLevels { set; }

        // Address of the Powered Float
        string Address { get; set; }

        // UID of the UI
        string UID { get; set; }
        /// <summary>
        /// Timeout used when waiting for device replies.
        /// </summary>
        int Timeout { get; set; }

        // Running configuration strings
        string CurrentCS { get; }
        /// <summary>
        /// Last settings strings reported by the device, as received by ProcessCS, ProcessMS and
        /// ProcessPort.
        /// </summary>
        string CurrentMS { get; }
        string CurrentPort { get; }

        // Get the PF Firmware version
        string Firmware { get; }

        // Get the PF Firmware version
        string Version { get; }

        // Get the Configuration

        bool GetCfg();

        // Get the Limited TPRL Values
        string GetLimitedTPL();
        // Set the Configuration

        bool SetCfg(bool bSend, out string CS, out string MS, out string Port);

        // Process the answer for Config
        void ProcessFS(string sUid, string sAddress, string sParams);

        // Process the CS for Config
        void ProcessCS(string sParams);

        // Process the MS for Config
        void ProcessMS(string sParams);

        // Process the PT for Config
        void ProcessPort(string sParams);


        /// <summary>
        /// Subscribe and unsubscribe in pairs, handing over the same delegate, so a closed screen
        /// stops being notified when new values arrive.
        /// </summary>
        void SubscribeToShowFS(System.Action act);
        void UnsubscribeToShowFS(System.Action act);

        /// <summary>
        /// Raised after a CS reply has been processed.
        /// </summary>
        void SubscribeToShowCS(System.Action act);
        void UnsubscribeToShowCS(System.Action act);

        void SubscribeToShowMS(System.Action act);
        void UnsubscribeToShowMS(System.Action act);

        void SubscribeToShowPort(System.Action act);
        void UnsubscribeToShowPort(System.Action act);
    }
}
