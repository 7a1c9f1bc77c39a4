/*
 * Decodes an 18-byte record holding three velocity measurements, each with a standard deviation
 * and an amplitude, plus a status character and a sample count, into an Aquadopp1Data entry added
 * to the shared list in RecoveredData. The three items live in a fixed three-slot array. Decode
 * fills fresh items and passes them to the full constructor, and ToString and CsvData walk the
 * array in the same order as the CSV header columns. Node and times come from the static defaults
 * set by RecoveredData.setDefaults.
 */
using System;
using System.Text;

using Ixmebex.CommsLib6G;

namespace Ixmebex.DecodeData
{
    public class Aquadopp1Data : RecoveredData
    {
        public const SensorDataTypes s_Type = SensorDataTypes.eAquadopp1SDT;

        public const byte bType = 12;    // this is the type of data we parse

        /// <summary>
        /// One leading byte that is not read, then 3 × (2-byte velocity + 2-byte deviation), then 3
        /// one-byte amplitudes, a status byte and a samples byte, for 18 in total.
        /// </summary>
        public const int Size = 18;
        public const string sTypeString = "AQ1";

        byte m_Samples;
        /// <summary>
        /// 'Z' applies only to the parameterless constructor; the other constructors overwrite it.
        /// </summary>
        char m_Status = 'Z';

        public class AquadoppData
        {
            public short Velocity;
            public short StdDev;
            public byte Amplitude;
        }

        /// <summary>
        /// The field initializer runs before every constructor body, so each constructor only has
        /// to fill the three slots. Entries stay null only if null items are passed in.
        /// </summary>
        AquadoppData[] m_Data = new AquadoppData[3];

        public Aquadopp1Data() : base(SensorDataTypes.eAquadopp1SDT)
        {
            m_Data[0] = new AquadoppData();
            m_Data[1] = new AquadoppData();
            m_Data[2] = new AquadoppData();
        }

        /// <summary>
        /// Aquadopp1Data constructor.
        /// </summary>
        /// <param name="node">The node ID.</param>
        /// <param name="retrievaltime">The retrieval time of the reading.</param>
        /// <param name="recordtime">The record time of the reading.</param>
        public Aquadopp1Data(int node, DateTime retrievaltime, DateTime recordtime, AquadoppData Data1, AquadoppData Data2,
                                        AquadoppData Data3, char status, byte samples) : base(SensorDataTypes.eAquadopp1SDT, node, retrievaltime, recordtime)
        {
            m_Data[0] = Data1;
            m_Data[1] = Data2;
            m_Data[2] = Data3;
            m_Status = status;
            m_Samples = samples;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="aRec">The record to copy.</param>
        public Aquadopp1Data(Aquadopp1Data aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                // The items are classes, so the copy shares the same AquadoppData objects with
                // aRec: changing Velocity on one changes it on both.
                m_Data[0] = aRec.Data(0);
                m_Data[1] = aRec.Data(1);
                m_Data[2] = aRec.Data(2);
                m_Status = aRec.Status;
                m_Samples = aRec.Samples;
            }
        }

        /// <summary>
        /// Gets a velocity data item.
        /// </summary>
        /// <param name="n">The zero base velocity data item</param>
        /// <returns>reference to an AquadoppData item</returns>
        public   AquadoppData Data(int n)
        {
            AquadoppData oAD = null;

            // Indexes outside 0 to 2 return null instead of throwing.
            if ((0 <= n) && (n < 3))
            {
                oAD = m_Data[n];
            }

            return (oAD);
        }

        /// <summary>
        /// Gets or sets the current status.
        /// </summary>
        public   char Status
        {
            get { return (m_Status); }
            set { m_Status = value; }
        }

        /// <summary>
        /// Gets or sets the number of samples for each velocity instance
        /// </summary>
        public   byte Samples
        {
            get { return (m_Samples); }
            set { m_Samples = value; }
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

        public override int Decode(byte[] bData, int nPos)
        {
            RecoveredData.s_bValid = false;

            if (nPos + Size <= bData.Length)
            {
                AquadoppData VelocityOne = new AquadoppData();
                AquadoppData VelocityTwo = new AquadoppData();
                AquadoppData VelocityThree = new AquadoppData();

                // The velocity and deviation pairs are interleaved per item at offsets 1–12, while
                // the three amplitudes follow together at 13–15, so an item's fields are not
                // contiguous.
                VelocityOne.Velocity = CastConvertInt16(bData, nPos + 1);
                VelocityOne.StdDev = CastConvertInt16(bData, nPos + 3);

                VelocityTwo.Velocity = CastConvertInt16(bData, nPos + 5);
                VelocityTwo.StdDev = CastConvertInt16(bData, nPos + 7);

                VelocityThree.Velocity = CastConvertInt16(bData, nPos + 9);
                VelocityThree.StdDev = CastConvertInt16(bData, nPos + 11);

                VelocityOne.Amplitude = bData[nPos + 13];
                VelocityTwo.Amplitude = bData[nPos + 14];
                VelocityThree.Amplitude = bData[nPos + 15];

                // The byte is cast straight to a char, so 0x41 becomes 'A'; any value from 0 to
                // 255 is accepted.
                char cStatus = (char)bData[nPos + 16];
                byte bSamples = bData[nPos + 17];

                Add(new Aquadopp1Data(s_NodeId, s_RetrievalTime, s_RecordTime, VelocityOne, VelocityTwo, VelocityThree, cStatus, bSamples));
            }
            // This is returned even when the buffer was too short and nothing was added; isValid
            // then stays false.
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
                oSB.AppendFormat("NodeID[{0}]-Aquadopp Part 1 : ", NodeID);
                foreach (AquadoppData aq in m_Data)
                {
                    // Every item ends in a comma, including the last, before status and samples
                    // are appended.
                    oSB.AppendFormat("[[{0}mm/s],[{1}],[{2}]],", aq.Velocity, aq.StdDev, aq.Amplitude);
                }
                oSB.AppendFormat("[{0}],[{1}]", Status, Samples);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_DETAIL, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(),GetType()));
            }
            return (oSB.ToString());
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1}, Velocity1 mmps,StdDev1,Amplitude1,Velocity2 mmps,StdDev2,Amplitude2,Velocity3 mmps,StdDev3,Amplitude3,Status,Samples", sTypeString, RecoveredData.CsvColumns());
        }

        public override   String CsvData()
        {
            string sCSV = base.CsvData();


            // Appends nine values in array order to match the Velocity1…Amplitude3 header columns.
            // There is no catch here, so any exception reaches the caller.
            foreach (AquadoppData aq in m_Data)
            {
                sCSV += string.Format(",{0},{1},{2}", aq.Velocity, aq.StdDev, aq.Amplitude);
            }

            sCSV += string.Format(",{0},{1}", Status, Samples);

            return (sCSV);
        }
    }
}
