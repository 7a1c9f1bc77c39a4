using System;
using System.Text;

using Ixmebex.CommsLib6G;

namespace Ixmebex.DecodeData
{
    /// <summary>
    /// Accelerometer record: 7 bytes, a leading byte followed by three 16-bit little-endian values
    /// in hundredths of a degree.
    /// </summary>
    public class AccelerometerData : RecoveredData
    {
        public const SensorDataTypes s_Type = SensorDataTypes.eAccelerometerSDT;

        public const byte bType = 5;    // this is the type of data we parse

        public const int Size = 7;
        public const string sTypeString = "ACC";

        private double m_Sway;
        private double m_Surge;
        private double m_Heave;

        public AccelerometerData() : base(SensorDataTypes.eAccelerometerSDT)
        {
            m_Sway = 0;
            m_Surge = 0;
            m_Heave = 0;
        }

        /// <summary>
        /// AccelerometerData constructor.
        /// </summary>
        /// <param name="node">The node ID.</param>
        /// <param name="retrievaltime">The retrieval time of the reading.</param>
        /// <param name="recordtime">The record time of the reading.</param>
        /// <param name="sway">The sway reading.</param>
        /// <param name="surge">The surge reading.</param>
        /// <param name="heave">The heave reading.</param>
        public AccelerometerData(int node, DateTime retrievaltime, DateTime recordtime, double sway, double surge, double heave) 
                                : base(SensorDataTypes.eAccelerometerSDT, node, retrievaltime, recordtime)
        {
            m_Sway = sway;
            m_Surge = surge;
            m_Heave = heave;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="aRec">The record to copy.</param>
        public AccelerometerData(AccelerometerData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                m_Sway = aRec.Sway;
                m_Surge = aRec.Surge;
                m_Heave = aRec.Heave;
            }
        }

        /// <summary>
        /// Gets or sets the sway in degrees.
        /// </summary>
        /// <value>The sway in degrees.</value>
        public   double Sway
        {
            get { return (m_Sway); }
            set { m_Sway = value; }
        }

        /// <summary>
        /// Gets or sets the surge in degrees.
        /// </summary>
        /// <value>The surge in degrees.</value>
        public   double Surge
        {
            get { return (m_Surge); }
            set { m_Surge = value; }
        }

        /// <summary>
        /// Gets or sets the heave in degrees.
        /// </summary>
        /// <value>The heave in degrees.</value>
        public   double Heave
        {
            get { return (m_Heave); }
            set { m_Heave = value; }
        }


        protected override string getType()
        {
            return (sTypeString);
        }

        public  override int getSize()
        {
            return (Size);
        }

        public  override String getColumnHeader()
        {
            return (CsvColumns());
        }

        /// <summary>
        /// Byte nPos is skipped here. When the buffer is too short, nothing is added, isValid stays
        /// false and the position still advances by Size, so the caller must check isValid.
        /// </summary>
        public override int Decode(byte[] bData, int nPos)
        {
            s_bValid = false;

            if (nPos + Size <= bData.Length)
            {
                byte[] sway = new byte[2];
                Array.Copy(bData, nPos + 1, sway, 0, 2);

                byte[] surge = new byte[2];
                Array.Copy(bData, nPos + 3, surge, 0, 2);

                byte[] heave = new byte[2];
                Array.Copy(bData, nPos + 5, heave, 0, 2);

                // Raw values are in hundredths: -1234 gives -12.34 degrees.
                double nVSway = CastConvertInt16(sway, 0) / 100.0;
                double nVSurge = CastConvertInt16(surge, 0) / 100.0;
                double nVHeave = CastConvertInt16(heave, 0) / 100.0;

                Add(new AccelerometerData(s_NodeId, s_RetrievalTime, s_RecordTime, nVSway, nVSurge, nVHeave));
            }

            return (nPos + Size);
        }

        /// <summary>
        /// Display as string
        /// </summary>
        public    override string ToString()
        {
            StringBuilder oSB = new StringBuilder();
            try
            {
                oSB.AppendFormat("NodeID[{0}]-Accelerometer Record : [Sway {1:F2} Deg], [Surge {2:F2} Deg], [Heave {3:F2} Deg]", NodeID, Sway, Surge, Heave);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_DETAIL, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(),GetType()));
            }
            return (oSB.ToString());
        }

        /// <summary>
        /// This hides RecoveredData.CsvColumns rather than overriding it; getColumnHeader is the
        /// virtual route to this header.
        /// </summary>
        public static string CsvColumns()
        {
            return string.Format("{0},{1}, Sway Deg, Surge Deg, Heave Deg", sTypeString, RecoveredData.CsvColumns());
        }

        public override   String CsvData()
        {
            // Appends the three values with no fixed format, after the columns from the base.
            return (base.CsvData() + string.Format(",{0},{1},{2}", Sway, Surge, Heave));
        }
    }
}
