/*
 * Declares the transceiver enum and the interface through which a telemetry-scheme control and
 * other acoustic configuration views get option texts, log-on defaults and transceiver flags. The
 * enum has only three distinct values, and every later name is an alias of eTsvrHPT (0) or
 * eTsvrDunker (1).
 */
using System;
using Ixmebex.UIControls;
using System.Windows.Forms;

namespace Ixmebex.Commands6G
{
    /// <summary>
    /// The enumeration for the telemetry transceiver
    /// </summary>
    public enum eTransceiver
    {
        eTsvrHPT,
        eTsvrDunker,
        eTsvrROV,
        /// <summary>
        /// Because these names share values with eTsvrHPT, a switch cannot give Unset, Master or
        /// HPT their own case labels, since the compiler rejects duplicates.
        /// </summary>
        Unset = eTsvrHPT, eGIBT = eTsvrHPT, Master = eTsvrHPT, HPT = eTsvrHPT, eTcvrHPT6000 = eTsvrHPT,
        Type7K = eTsvrHPT, eDunker = eTsvrDunker, Dunker6 = eTsvrDunker, eUSBL = eTsvrDunker,
    }

    public interface ucAcousticInitInterface
    {
        String[] Tats { get; }
        String[] BlockDelay { get; }
        String[] DataDelay { get; }
        String[] ModemDelay { get; }
        String[] Uplink { get; }
        /// <summary>
        /// ucTelemetryScheme reads indexes 0 to 7 of this array as radio button texts, so it must
        /// hold at least eight entries.
        /// </summary>
        String[] TelemScheme { get; }
        String[] PortCfg { get; }
        String[] Baud { get; }
        String[] NavPower { get; }
        String[] TelemPower { get; }
        String[] Rxw { get; }
        String[] ModemPackets { get; }
        String[] Ports { get; }
        String[] MasterRetries { get; }
        String[] RxGain { get; }

        /// <summary>
        /// Log On initial values
        /// </summary>
        ucAcousticValues Defaults { get; }

        eTransceiver TransceiverType { get; set; }

        PowerRange power { get; }

        bool bShowSimpleView { get; }

        bool IsTransceiver { get; set; }
        bool bTransceiverSupportsPV111 { get; set; }

    }
}
