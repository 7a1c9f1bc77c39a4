/*
 * Supplies the option lists a settings view can offer, plus shared defaults and power ranges.
 * ucAcousticModel reads TelemScheme and power from it. The RxGain list depends on TransceiverType.
 */
namespace Commands6G
{
	public interface ucAcousticInitInterface
	{
		#region properties
		// two types (HPT 0 dunker 1, or 2 for ROV)
		eTransceiver TransceiverType { get; set; }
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
		ucAcousticValues Defaults { get; }
		PowerRange power { get; }
		#endregion properties
	}
}
