/*
 * Decodes a 5-byte sound speed record, a type byte plus a 4-byte unsigned value in thousandths,
 * into a SoundSpeedData and formats it for display and CSV. Decode scales the raw value by 1/1000,
 * stamps the result with the node and times from RecoveredData's static context, and passes it to
 * RecoveredData.Add.
 */
using System;

namespace Ixmebex.DecodeData
{
    public class SoundSpeedData : RecoveredData
    {


        #region Members
        /// <summary>
        /// SoundSpeed Decoded Constants.
        /// </summary>
        public const SensorDataTypes s_Type = SensorDataTypes.eSoundSpeedSDT;                  //Sensor Data Type value
        public const byte bType = 3;                                            //  SoundSpeed in ReCitta Network format!
        public const int Size = 1 + 4;                                          //type byte + 4 bytes
        public const string sTypeString = "SSP";                                //AlphaString for the Sound Speed Record

        /// <summary>
        /// SoundSpeed Decoded Members.
        /// </summary>
        private double m_SoundSpeed;                                            ///< the Sound Speed in m/s

        #endregion

        #region constructor
        public SoundSpeedData()
            : base(SensorDataTypes.eSoundSpeedSDT)
        {
            m_SoundSpeed = 0;
        }
        public SoundSpeedData(int node, DateTime retrievaltime, DateTime recordtime, double soundspeed)
            : base(SensorDataTypes.eSoundSpeedSDT, node, retrievaltime, recordtime)
        {
            m_SoundSpeed = soundspeed;
        }

        public SoundSpeedData(SoundSpeedData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                m_SoundSpeed = aRec.SoundSpeed;
            }
        }
        #endregion

        #region Properites

        public double SoundSpeed
        {
            get { return m_SoundSpeed; }
        }

        #endregion

        #region Subscriber Interface
        /// <summary>
        /// A record is added only when all 5 bytes fit; nPos + 5 is returned either way, so the
        /// next record is looked for after this one.
        /// </summary>
        public override int Decode(byte[] bData, int nPos)
        {
            RecoveredData.s_bValid = false; //need to reset
            if ((nPos + SoundSpeedData.Size) <= bData.Length)
            {
                byte[] bSoundSpeed = new byte[4];
                System.Array.Copy(bData, nPos + 1, bSoundSpeed, 0, 4);
                
                // Dividing by 1000.0 gives floating-point division, so a raw 1500250 becomes
                // 1500.25; the raw value is unsigned, so the result is never negative.
                double fSoundSpeed = RecoveredData.CastConvertUInt32(bSoundSpeed,0) / 1000.0;
                RecoveredData.Add(new SoundSpeedData(RecoveredData.s_NodeId,RecoveredData.s_RetrievalTime,RecoveredData.s_RecordTime,fSoundSpeed));
            }
            return nPos + SoundSpeedData.Size;
        }

        protected override string getType()
        {
            return SoundSpeedData.sTypeString;
        }

        public override int getSize()
        {
            return SoundSpeedData.Size;
        }
        public override string getColumnHeader()
        {
            return CsvColumns();
        }


        /// <summary>
        /// A formatting failure is reported through CommsLib and the text built so far is returned.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder ret = new System.Text.StringBuilder();
            try
            {
                // Three decimals keep the full thousandths resolution, so 1500.25 shows as
                // 1500.250m/s.
                ret.AppendFormat("NodeID[{0}]-Sound Speed Record: [{1:F3}m/s]", NodeID, SoundSpeed);
            }
            catch (System.Exception ex)
            {
                Ixmebex.CommsLib6G.CommsLib.Report(Ixmebex.CommsLib6G.DbgLevel.Error, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), this.GetType()));
            }
            return ret.ToString();
        }
        public static string CsvColumns()
        {
            return string.Format("{0},{1},SoundSpeed mps", SoundSpeedData.sTypeString, RecoveredData.CsvColumns());
        }
        public override string CsvData()
        {
            string rec = base.CsvData();
            // Uses the same three-decimal form, appended after the base columns to match
            // CsvColumns.
            return rec + string.Format(",{0:F3}", SoundSpeed);
        }
        #endregion
    }
}
