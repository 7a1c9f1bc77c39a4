namespace Ixmebex.DecodeData
{
	using Ixmebex.CommsLib6G;


    /// <summary>
    /// Dummy data wrapper object. 
    /// No data associated, just used to discount data that is not relevant in this applicaiton. 
    /// </summary>
    public class DummyData : RecoveredData
    {
        /// <summary>
        ///  Not used in this application
        /// </summary>
        public new const SensorDataTypes s_Type = SensorDataTypes.eDummySDT;

        /// <summary>
        /// <para>Not used in this application (Ixmebex Recovered Data Specification)</para>
        /// <para>BoosterType Tag Descriptor, 1 bytes</para>
        /// <para>0x00 - BoosterType tag, for internal use only.</para>
        /// <para>0xFE - Reserved for OBS/Prawler/ROV data records.</para>
        /// </summary>
        public const byte bType = 254;
        /// <summary>
        /// <para>Not used in this application (Ixmebex Recovered Data Specification)</para>
        /// </summary>
        public const byte bTypeBlank = 255;
        /// <summary>
        /// <para>Not used in this application (Ixmebex Recovered Data Specification)</para>
        /// </summary>
        public const byte bTypeNul = 0;
        /// <summary>
        /// The size (in bytes) of the type encoded by this wrapper = 1
        /// </summary>
        public new const int Size = 1;
        /// <summary>
        /// The 3 char type of this wrapper string (e.g used during export) = "DUM"
        /// </summary>
        public new const string sTypeString = "DUM";

        /// <summary>
        /// Exposed read only constructor with initialised based parameters
        /// </summary>
        public DummyData()
        {
        }

        // Inherited from RecoveredData
        public override int Decode(byte[] bData, int nPos)
        {
            // Skips exactly one byte; it never adds a record and never changes the validity flag.
            return (nPos + Size);
        }

        // Inherited from RecoveredData
        public override int getSize()
        {
            // Matches the one byte consumed by Decode.
            return Size;
        }

        // Inherited from RecoveredData
        public override string getColumnHeader()
        {
            // Dummy records carry no fields, so only the base columns are listed.
            return RecoveredData.CsvColumns();
        }
	}
}
