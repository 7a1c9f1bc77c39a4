/*
 * Holds the first part of a recovered Aquadopp record: three fixed slots of velocity, standard
 * deviation and amplitude, plus a status character and a sample count. ToString and CsvData both
 * walk the slots in index order, and CsvColumns lists matching Velocity1 to Amplitude3 headers.
 * The count of three is therefore fixed in four places: the array size, the bounds check in Data,
 * and both header and row layouts.
 */
using System;
using System.Text;

using CommsLib6G;
using HubHelper;

namespace DalneTo
{
    public class Aquadopp1RecoveredData : RecoveredData
    {
        /// <summary>
        /// One slot of raw values, stored as given with no validation.
        /// </summary>
        public class AquadoppData
        {
            public short Velocity;
            public short StdDev;
            public byte Amplitude;

            public AquadoppData()
            { }
        }

        private static SensorDataTypes s_Type = SensorDataTypes.eAquadopp1SDT;

        private AquadoppData[] m_Data = new AquadoppData[3];
        /// <summary>
        /// Status of a default-constructed record until Status is set or the full constructor
        /// supplies one.
        /// </summary>
        private char m_Status = 'Z';
        private byte m_Samples;

        public Aquadopp1RecoveredData()
            : base(s_Type)
        {
            // Fills every slot so ToString and CsvData never meet a null entry on a default
            // record.
            m_Data[0] = new AquadoppData();
            m_Data[1] = new AquadoppData();
            m_Data[2] = new AquadoppData();
        }

        /// <summary>
        /// Slots take the passed objects as they are. A null argument leaves a null slot, which
        /// CsvData hits as a NullReferenceException and ToString catches and reports.
        /// </summary>
        public Aquadopp1RecoveredData(int node, DateTime retrievaltime, DateTime recordtime, AquadoppData Data1, AquadoppData Data2, AquadoppData Data3, char status, byte samples)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_Data[0] = Data1;
            m_Data[1] = Data2;
            m_Data[2] = Data3;
            m_Status = status;
            m_Samples = samples;
        }

        public Aquadopp1RecoveredData(Aquadopp1RecoveredData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                // Copies element references, not values, so the copy and aRec share the same
                // AquadoppData objects, and a field change on one shows on the other.
                m_Data[0] = aRec.Data(0);
                m_Data[1] = aRec.Data(1);
                m_Data[2] = aRec.Data(2);
                m_Status = aRec.Status;
                m_Samples = aRec.Samples;
            }
        }

        /// <summary>
        /// Returns null instead of throwing for an index outside 0 to 2, for example Data(3) or
        /// Data(-1).
        /// </summary>
        public AquadoppData Data(int n)
        {
            AquadoppData aData = null;
            if (n >= 0 && n < 3)
            {
                aData = m_Data[n];
            }
            return aData;
        }

        public char Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }

        public byte Samples
        {
            get { return m_Samples; }
            set { m_Samples = value; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.AppendFormat("NodeID[{0}]-Aquadopp Part 1 : ", NodeID);
                foreach (AquadoppData ad in m_Data)
                {
                    // Each slot ends with a comma, so status and samples follow the third slot
                    // directly, as in ...[[0mm/s],[0],[0]],[Z],[0].
                    sb.AppendFormat("[[{0}mm/s],[{1}],[{2}]],", ad.Velocity, ad.StdDev, ad.Amplitude);
                }
                sb.AppendFormat("[{0}],[{1}]", Status, Samples);
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", string.Format("[RALREVAN]:[DATA] {1}. {0}", e.ToString(), this.GetType()));
            }
            return sb.ToString();
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1}, Velocity1 mmps,StdDev1,Amplitude1,Velocity2 mmps,StdDev2,Amplitude2,Velocity3 mmps,StdDev3,Amplitude3,Status,Samples", TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            string str = base.CsvData();
            foreach (AquadoppData ad in m_Data)
            {
                str += string.Format(",{0},{1},{2}", ad.Velocity, ad.StdDev, ad.Amplitude);
            }
            str += string.Format(",{0},{1}", Status, Samples);
            return str;
        }
    }
}
