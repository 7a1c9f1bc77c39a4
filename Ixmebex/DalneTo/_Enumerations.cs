namespace Ixmebex.DalneTo
{
    /// <summary>
    /// Members take implicit values from 0, so inserting one renumbers every member after it.
    /// </summary>
    public enum eTimeType
    {
        Configured,
        Checked,
        Retrieved,
        Pinged,
        First,
        eTimeProgram = Configured,
        eTimeTest = Checked, MODEM = Checked,
        eTimeRetrieve = Retrieved, Last = Retrieved,
        eTimePinged = Pinged, eTestLink = Pinged
    }

    public enum enumConnectionType
    {
        /// <summary>
        /// Listed first so it is value 0, the default for an uninitialised field of this type.
        /// </summary>
        eCtUnknown,
        /// <summary>
        /// Including Maestro DA
        /// </summary>
        eCtTransceiver,
        eCtTransponder,
        eCtIwand,
        USBL,
        None = eCtUnknown, NONE = eCtUnknown, NIL = eCtUnknown, eConnectAmt = eCtUnknown,
        transceiver = eCtTransceiver, Acoustic = eCtTransceiver, Beacon = eCtTransceiver, eConnectAcom = eCtTransceiver,
        modem = eCtTransponder, Modem = eCtTransponder, Direct = eCtTransponder, DIRECT = eCtTransponder, eDirect = eCtTransponder,
        Serial = eCtTransponder, RS232DAS = eCtTransponder, Memory = eCtTransponder, enumNSH = eCtTransponder, eConnectNsh = eCtTransponder,
        iWand = eCtIwand,
    }

    public enum enumAddressRange
    {
        eWBV1,      // Doesn't have per user access codes
        eWBV2,      // Normal transponders (though can be overwritten to WBV1)
        eWBV2p,     // Access is by individual access codes only (and therefore not enough on their own for MS/UHD).
        Actual = eWBV2, All = eWBV2
    }
}
