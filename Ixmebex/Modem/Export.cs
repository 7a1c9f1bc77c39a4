/*
 * Merges a node's downloaded .dat files into one text export with one line per record, and the
 * constructor does the whole job. It finds files named Data_<address>_*.dat in the store's data
 * path and reads the timestamp from each name through processFiles and TryConvertStringToDT. It
 * then sorts them and streams every byte through processByte. processByte gathers bytes in
 * m_lsBuffer until CR or LF, then calls processLine, which appends the record to the export file.
 * m_sRetrievalDate is set before each file is read, so a record takes the date of the file it ends
 * in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Ixmebex.CommsLib6G;
using Ixmebex.DalneTo;

namespace Ixmebex.Modem
{
    public class Export
    {
        protected void Report(DbgLevel lvl, String sMsg) { CommsLib.Report(lvl, "Export", sMsg); }

        IBaseNode m_bn = null;
        IBaseNodeStore m_ns = BaseNodeStore.getNodeStore();

        ASCIIEncoding m_enc = new ASCIIEncoding();
        /// <summary>
        /// Bytes of the record being built. It is not cleared between files.
        /// </summary>
        List<Byte> m_lsBuffer = new List<byte>();

        /// <summary>
        /// Minute-precision date of the file being read. When the option is on, it is prefixed to
        /// each record.
        /// </summary>
        String m_sRetrievalDate = "";
        String m_sExportFile = "";
        /// <summary>
        /// Counts only the lines actually written, so a failed write is not counted.
        /// </summary>
        int m_nRecords = 0;
        bool m_bInsertDate = false;


        /// <summary>
        /// The caller just constructs the object and gets nothing back. If the data path does not
        /// exist, nothing is written or reported.
        /// </summary>
        public Export(IBaseNode bn, String sFolder, String sName, bool bAddDate)
        {
            m_bn = bn;
            m_sExportFile = sName;
            m_bInsertDate = bAddDate;

            // For address 12 this gives Data_12_*.dat.
            String pat = String.Format("Data_{0}_*.dat", m_bn.getAddress());
            if (Directory.Exists(m_ns.getDataPath()))                   //check if directory exists...
            {
                var lsFiles = Directory.EnumerateFiles(m_ns.getDataPath(), pat);
                FileStream fs = null;
                BinaryReader br = null;
                

                //report start of operations
                String msg = String.Format("Exporting {0} data files", lsFiles.Count());
                Report(DbgLevel.DL_INFO, msg);

                if (lsFiles.Count() > 0)
                {
                    List<Tuple<String,DateTime>> lsDatedFiles = processFiles(lsFiles);
                    // Oldest download first. Files with equal timestamps follow their names,
                    // which carry the milliseconds.
                    var lsSorted = from m in lsDatedFiles orderby m.Item2 ascending, m.Item1 ascending select m;

                    String sNewFile = "";
                    foreach (Tuple<String,DateTime> file in lsSorted)
                    {
                        sNewFile = Path.Combine(m_ns.getDataPath(), file.Item1 + ".dat");
                        fs = new FileStream(sNewFile, FileMode.Open);
                        br = new BinaryReader(fs);
                        // Set before reading the bytes, so that processLine prefixes records with
                        // this file's date.
                        m_sRetrievalDate = file.Item2.ToString("yyyy-MM-dd HH:mm");
                        long nEnd = fs.Length;
                        for (long i = 0; i < nEnd; i++)
                        {
                            processByte(br.ReadByte());
                        }
                        br.Close();
                    }
                    // A record that the buffer reads split across two files goes on into the next
                    // file; one without a trailing newline at the end of the last file is still written.
                    processLine();
                    m_lsBuffer.Clear();

                    //report finished operations
                    msg = String.Format("Saved {0} records", m_nRecords);
                    Report(DbgLevel.DL_INFO, msg);
                }
            }



        }


        /// <summary>
        /// Keeps a file only if its name splits into exactly three parts on '_' and the third part
        /// parses as a time. Others are dropped silently; for example, Data_A_B_x has four parts
        /// and is skipped.
        /// </summary>
        List<Tuple<String, DateTime>> processFiles(IEnumerable<String> lsDataFiles)
        {
            List<Tuple<String, DateTime>> lsOut = new List<Tuple<string, DateTime>>();
            DateTime dtFile;
            String file;
            String[] lDataStrings = null;

            foreach (var filePath in lsDataFiles)
            {
                file = Path.GetFileNameWithoutExtension(filePath);
                lDataStrings = file.Split(new char[] { '_' });
                if (lDataStrings.Count() == 3)
                {
                    if (TryConvertStringToDT(lDataStrings[2], out dtFile))
                    {
                        lsOut.Add(new Tuple<string, DateTime>(file, dtFile));
                    }
                }
            }
            return lsOut;
        }

        void processByte(Byte b)
        {
            // CR and LF each end a record. For CRLF the LF finds an empty buffer, which
            // processLine ignores, so no blank lines appear.
            if((b == 0x0a) || (b == 0x0d))      //newline
            {
                processLine();
                m_lsBuffer.Clear();
            }
            else
            {
                m_lsBuffer.Add(b);
            }
        }

        void processLine()
        {
            // An empty buffer writes nothing.
            if (m_lsBuffer.Count > 0)
            {
                String s = "";

                if(m_bInsertDate)
                {
                    s += m_sRetrievalDate + ",";
                }

                // ASCIIEncoding turns bytes above 0x7F into '?'.
                s += m_enc.GetString(m_lsBuffer.ToArray());

                try
                {
                    // Opened in append mode for each record, so earlier content in the file is
                    // kept. A failure is reported, and that record is lost without stopping the
                    // export.
                    StreamWriter sw = new StreamWriter(m_sExportFile, true);
                    sw.WriteLine(s);
                    sw.Close();
                    m_nRecords++;
                }
                catch (Exception ex)
                {
                    Report(DbgLevel.DL_COMERR, ex.ToString());
                }
            }
        }


        /// <summary>
        /// Reads the first 12 characters as yyMMddHHmmss in two-digit fields and ignores anything
        /// after them. On failure it returns false with dtOut set to the current UTC time.
        /// </summary>
        bool TryConvertStringToDT(String sTime, out DateTime dtOut)
        {
            bool bSuccess = false;
            dtOut = DateTime.UtcNow;

            int year, mon, day, hr, min, sec;

            if(
                sTime != null && sTime.Length >= 12 &&
                int.TryParse(sTime.Substring(0,2), out year) && 
                int.TryParse(sTime.Substring(2,2), out mon) && 
                int.TryParse(sTime.Substring(4,2), out day) &&
                int.TryParse(sTime.Substring(6, 2), out hr) &&
                int.TryParse(sTime.Substring(8, 2), out min) &&
                int.TryParse(sTime.Substring(10, 2), out sec)
                )
            {
                // Two-digit years map to 2000–2099.
                dtOut = new DateTime(2000 + year, mon, day, hr, min, sec);
                bSuccess = true;
            }

            return bSuccess;
        }



    }
}
