/*
 * Declares the option lists, default values, transceiver type and power range that an acoustic
 * setup provides; only the transceiver type can be set by callers.
 */
namespace Commands6G
{
    /// <summary>
    /// Each list is get-only, so callers cannot swap an array, though its elements stay writable.
    /// </summary>
    public interface ucAcousticInitInterface
    {
        // List properties
        string[] Tats { get; }
        string[] BlockDelay { get; }
        string[] DataDelay { get; }
        string[] ModemDelay { get; }
        string[] Uplink { get; }
        string[] TelemScheme { get; }
        string[] PortCfg { get; }
        string[] Baud { get; }
        string[] NavPower { get; }
        string[] TelemPower { get; }
        string[] Rxw { get; }
        string[] ModemPackets { get; }
        string[] Ports { get; }
        string[] MasterRetries { get; }
        string[] RxGain { get; }

        // Default values
        ucAcousticValues Defaults { get; }

        // Transceiver Type
        eTransceiver TransceiverType { get; set; }

        // Get the Power Parameters
        PowerRange power { get; }
    }
}
