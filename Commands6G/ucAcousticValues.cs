/*
 * Holds one full set of acoustic settings as public fields with starting values. ucAcousticModel
 * keeps two of these, one read from the device and one edited in the UI, and compares them field
 * by field to decide what to send.
 */
using System.Windows.Forms;

namespace Commands6G
{
	public class ucAcousticValues
	{
		#region variables

		public string Tat = "200";
		public string Baud0 = "9600";
		public string Baud1 = "9600";
		/// <summary>
		/// These are indexes into PortCfg ("Command", "Modem"), so port 0 starts as Command and
		/// port 1 as Modem.
		/// </summary>
		public int PortCfg0_Index = 0;
		public int PortCfg1_Index = 1;
		public string BlockDelay = "100";
		public string DataDelay = "1024";
		public string ModemDelay = "512";
		public string Uplink = "512";
		/// <summary>
		/// Index 4 of TelemScheme is "3000 bps".
		/// </summary>
		public int TelemSchem_Index = 4;
		public int NavPower_Index = 1;
		public int TelemPower_Index = 1;
		public string Rxw = "4800";
		public string ModemPackets = "1";
		public string Port = "1";
		public string MasterRetries = "1";
		public string RxGain = "26";

		#endregion variables

		#region public functions

		/// <summary>
		/// Copies all seventeen fields from val. A null val throws NullReferenceException.
		/// </summary>
		public void Copy(ucAcousticValues val)
		{
			this.Tat = val.Tat;
			this.Baud0 = val.Baud0;
			this.Baud1 = val.Baud1;
			this.PortCfg0_Index = val.PortCfg0_Index;
			this.PortCfg1_Index = val.PortCfg1_Index;
			this.BlockDelay = val.BlockDelay;
			this.DataDelay = val.DataDelay;
			this.ModemDelay = val.ModemDelay;
			this.Uplink = val.Uplink;
			this.TelemSchem_Index = val.TelemSchem_Index;
			this.NavPower_Index = val.NavPower_Index;
			this.TelemPower_Index = val.TelemPower_Index;
			this.Rxw = val.Rxw;
			this.ModemPackets = val.ModemPackets;
			this.Port = val.Port;
			this.MasterRetries = val.MasterRetries;
			this.RxGain = val.RxGain;
		}

		#endregion public functions

	}
}
