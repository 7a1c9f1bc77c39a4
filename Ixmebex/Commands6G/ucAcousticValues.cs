/*
 * Holds one full set of acoustic settings as plain public fields. Text values are sent as given,
 * and the _Index fields are positions in a choice list. ucAcousticModel keeps two of these, one
 * read and one edited, and compares them field by field.
 */
namespace Ixmebex.Commands6G
{
    /// <summary>
    /// Values for various entries on Acoustic commands
    /// </summary>
    public class ucAcousticValues
    {
        /// <summary>
        /// Copies every field from val. The strings are immutable, so afterwards neither object
        /// shares anything that can be changed through the other.
        /// </summary>
        public void Copy(ucAcousticValues val)
        {
            Tat = val.Tat;
            Baud0 = val.Baud0;
            Baud1 = val.Baud1;
            PortCfg0_Index = val.PortCfg0_Index;
            PortCfg1_Index = val.PortCfg1_Index;
            BlockDelay = val.BlockDelay;
            DataDelay = val.DataDelay;
            ModemDelay = val.ModemDelay;
            Uplink = val.Uplink;
            TelemSchem_Index = val.TelemSchem_Index;
            NavPower_Index = val.NavPower_Index;
            TelemPower_Index = val.TelemPower_Index;
            Rxw = val.Rxw;
            ModemPackets = val.ModemPackets;
            Port = val.Port;
            MasterRetries = val.MasterRetries;
            RxGain = val.RxGain;
        }

        public string Tat = "200";
        public string Baud0 = "9600";
        public string Baud1 = "9600";
        /// <summary>
        /// Indexes 0 and 1 match "Command" and "Modem" in the port configuration list, so port 0
        /// defaults to Command and port 1 to Modem.
        /// </summary>
        public int PortCfg0_Index = 0;
        public int PortCfg1_Index = 1;
        public string BlockDelay = "100";
        public string DataDelay = "1024";
        public string ModemDelay = "512";
        public string Uplink = "512";
        /// <summary>
        /// Index 3 is "900 bps" in the default telemetry scheme list.
        /// </summary>
        public int TelemSchem_Index = 3;
        public int NavPower_Index = 1;
        public int TelemPower_Index = 1;
        public string Rxw = "4800"; // D default for HPT16.
        public string ModemPackets = "1";
        public string Port = "1";
        public string MasterRetries = "1";
        public string RxGain = "26";
    }
}
