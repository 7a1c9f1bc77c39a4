/*
 * Decodes a 9-byte page record (a type byte, a packed 4-byte time and a 4-byte page number) and
 * formats it for display and CSV. Decode also writes the page number and time into RecoveredData's
 * static current page and record time. Every record decoded after it is therefore stamped with
 * this page's time until another page record replaces it.
 */
using System;
using System.Text;

namespace Ixmebex.DecodeData
{
    public class PageNumData : RecoveredData
    {

        #region Members
        /// <summary>
        /// PageNum Decoded Constants.
        /// </summary>
        public const SensorDataTypes s_Type = SensorDataTypes.ePageSDT;
        public const byte bType = 252;// PageNum in ReCitta Network format!
        public const int Size = 1 + 8;
        public const string sTypeString = "PAG";

        /// <summary>
        /// PageNum Decoded Members.
        /// </summary>

        private UInt32  m_PageNum;/// Entered value for the Data.

        #endregion

        public PageNumData()
            : base(SensorDataTypes.ePageSDT)
        {
            m_PageNum = 0;
        }
        public PageNumData(int node, DateTime retrievaltime, DateTime recordtime, UInt32 pagenum)
            : base(SensorDataTypes.ePageSDT, node, retrievaltime, recordtime)
        {
            m_PageNum = pagenum;
        }

        public PageNumData(PageNumData aRec):base(aRec)
        {
            if(aRec!=null)
            {
                m_PageNum = aRec.PageNum;
            }
        }


        #region Properties

        public UInt32 PageNum
        {
            get { return m_PageNum; }
            set { m_PageNum = value; }
        }

        #endregion

        #region Subscriber Interface
        /// <summary>
        /// Returns nPos + 9 even when the record does not fit; in that case the static page and
        /// record time stay unchanged and no record is added.
        /// </summary>
        public override int Decode(byte[] bData, int nPos)
        {
            RecoveredData.s_bValid = false; //need to reset
            if ((nPos + PageNumData.Size) <= bData.Length)
            {

                byte[] bRecordTime = new byte[4];
                Array.Copy(bData, nPos + 1, bRecordTime, 0, 4);
                byte[] bPageNum = new byte[4];
                Array.Copy(bData, nPos + 5, bPageNum, 0, 4);

                DateTime recordTime = RecoveredData.DecodeCompressedTIMEDATE2DateTime(bRecordTime, 0);
                // The static values are updated before the new record is built, so the record
                // picks up its own page number and time from them.
                RecoveredData.s_nCurrentPage = RecoveredData.CastConvertUInt32(bPageNum, 0);
                RecoveredData.s_RecordTime = recordTime;

                RecoveredData.Add(new PageNumData(RecoveredData.s_NodeId, RecoveredData.s_RetrievalTime , RecoveredData.s_RecordTime , RecoveredData.s_nCurrentPage));
            }
            return nPos + PageNumData.Size;
        }

        protected override string getType()
        {
            return PageNumData.sTypeString;
        }

        public override int getSize()
        {
            return PageNumData.Size;
        }
        public override string getColumnHeader()
        {
            return CsvColumns();
        }


        /// <summary>
        /// A formatting failure is reported through CommsLib and the text built so far is returned,
        /// so the result can be empty.
        /// </summary>
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            try
            {
                ret.AppendFormat("NodeID[{0}]- Page Num Record.\t[Page Num{1}], [Page DateTime {2}]", NodeID, PageNum,RecordTime);
            }
            catch (System.Exception ex)
            {
                Ixmebex.CommsLib6G.CommsLib.Report(Ixmebex.CommsLib6G.DbgLevel.Error, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), this.GetType()));
            }
            return ret.ToString();
        }
        public static string CsvColumns()
        {
            return string.Format("{0},{1}, PageNum", PageNumData.sTypeString, RecoveredData.CsvColumns());
        }
        public override string CsvData()
        {
            string rec = base.CsvData();

            // The page number is written as a plain unsigned integer after the base columns,
            // matching the single PageNum header column.
            return rec + string.Format(",{0}", PageNum);
        }
        #endregion
    }
}
