/*
 * Exports a node's saved data files to a CSV file. It finds files in the data path whose names
 * hold the node's address, a page number and a timestamp. It keeps only the newest file for each
 * page and orders them by page. It decodes up to 512 bytes from each file into records, writes
 * them to CSV, and can display them. Pages whose decoding reported an error are listed in one
 * closing error report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Ixmebex.CommsLib6G;
using Ixmebex.CommandsDAS;
using Ixmebex.DataVisualisation;
using Ixmebex.DecodeData;
using Ixmebex.DalneTo;

namespace Ixmebex.MessageHandler
{
    /// <summary>
    /// CommonHandling instance to read binary data from the specified node.
    /// </summary>
    public class ExportData : CommonHandling
    {
        /// <summary>
        /// Init instance
        /// </summary>
        public ExportData()
        {
           m_sName = "Export Data";
        }

        /// <summary>
        /// Abort processing 
        /// </summary>
        protected override void Abort()
        {
        }

        /// <summary>
        /// Search through the files in the folder and select the correct versions for merging together.
        /// </summary>
        /// <param name="sFile"></param>
        public void ProcessData(IBaseNode bn, String sFile, bool bViewData)
        {
            Run();
            m_bn = bn;
            IEnumerable<string> files = null;
            string sMsg;
            // If the data folder is missing, the method reports an error and returns, so the file
            // enumeration below only runs when the folder exists.
            if (Directory.Exists(s_ns.getDataPath()))
            {
                // For address "12" the pattern is "Data_12_*.dat".
                string sFind = String.Format("Data_{0}_*.dat", m_bn.getAddress());
                files = Directory.EnumerateFiles(s_ns.getDataPath(), sFind);
            }
            else
            {
                Report(DbgLevel.DBG_ERROR, "No data found");
                return;
            }
            List<RecoveredData> recs = new List<RecoveredData>();
            FileStream fs = null;
            BinaryReader brFile=null;
            byte[] bFile = new byte[512];
            DecodeFrame rd = new DecodeFrameWithBaselines();
            sMsg = String.Format("Exporting {0} data files", files.Count());
            DateTime dt;
            string sFileName;
            int nPage=0;
            String[] sBits=null;
            
            Report(DbgLevel.DBG_NORMAL, sMsg);
            if (files.Count() > 0) //we have some work to do
            {
                List<Tuple<string,DateTime,int>> lsFiles = new List<Tuple<string,DateTime,int>>();
                foreach (String sF in files)
                {
                    sFileName = Path.GetFileNameWithoutExtension(sF);
                    // Only names with exactly four underscore-separated parts are used. For
                    // example "Data_12_5_230114093000" gives page 5 at 2023-01-14 09:30:00. An
                    // address that contains an underscore gives more parts, so the file is
                    // skipped.
                    sBits = sFileName.Split(new char[]{'_'});
                    if (sBits.Count() == 4)
                    {
                        if (Int32.TryParse(sBits[2],out nPage) && TryConvertStringToDT(sBits[3], out dt))
                        {
                                // AddPage keeps at most one entry per page number, so a later file
                                // for the same page replaces an earlier one.
                                AddPage(ref lsFiles, new Tuple<string, DateTime, int>(sF, dt, nPage));
                        }
                    }
                }
                // The query is deferred, so it is evaluated once for the count and again by the
                // foreach below.
                var lsOrdered = from m in lsFiles orderby m.Item3 ascending select m;
                sMsg = String.Format("Removed duplicates, now {0} data files", lsOrdered.Count());
                Report(DbgLevel.DBG_NORMAL, sMsg);
                //if we have files to process then they will be all unique and in order
                List<int> lsErrPage = new List<int>(); //error information
                ASCIIEncoding ascii = new ASCIIEncoding();

    
                foreach (var tF in lsOrdered)
                {
                    RecoveredData.setDefaults(bn.Id, tF.Item2, tF.Item2); //store the correct time here

                    fs = new FileStream(tF.Item1, FileMode.Open);
                    brFile = new BinaryReader(fs);
                    // The buffer is zeroed so that a file shorter than 512 bytes leaves zeros in
                    // the tail rather than bytes from the previous file.
                    Array.Clear(bFile, 0, bFile.Length);
                    byte bIn = brFile.ReadByte();
                    // A leading '&' is treated as a marker and dropped, and the next 512 bytes are
                    // read. Any other first byte is data, so it is kept at index 0 and 511 more
                    // bytes are read.
                    if (Convert.ToChar(bIn) != '&')
                    {
                        bFile[0] = bIn;
                        brFile.Read(bFile, 1, 511);
                    }
                    else
                    {
                        brFile.Read(bFile, 0, 512);
                    }
                    brFile.Close();
                    sMsg = tF.Item1;
                    //for data extraction
                    recs.AddRange(rd.decodeData(bFile));
                    if (rd.isError)
                    {
                        sMsg = rd.sError;
                        Report(DbgLevel.DBG_ERROR, sMsg);
                        // Errors are tracked by page number, not file name, for the summary
                        // report.
                        lsErrPage.Add(tF.Item3);
                    }
                }
                //save file and show results
                rd.CreateCSVExportFile(sFile, recs.ToArray());
                if (bViewData)
                {
                    ShowForms sf = ShowForms.getShowForms();
                    sf.ViewData(recs.ToArray());
                }
                sMsg = String.Format("Saved {0} records",recs.Count);
                Report(DbgLevel.DBG_NORMAL, sMsg);
                if (lsErrPage.Count > 0)
                {
                    // The placeholders are out of order on purpose: {1} is the node Id and {0} is
                    // the page list, giving for example "Transponder 7, Errors in pages:3,5".
                    sMsg = String.Format("Transponder {1}, Errors in pages:{0}", ConvertIntListToString(lsErrPage), bn.Id);
                    Report(DbgLevel.DBG_ERROR, sMsg);
                }
            }

            
            
        }
        /// <summary>
        /// Convert a list of integers into a comma separated string
        /// </summary>
        /// <param name="lsI"></param>
        /// <returns></returns>
        private string ConvertIntListToString(List<int> lsI)
        {
            string sReturn = "";
            string sSep = "";
            if (lsI.Count > 0)
            {
                // The separator is empty before the first item and a comma afterwards. So [3,5,9]
                // gives "3,5,9", and an empty list gives "".
                foreach (int I in lsI)
                {
                    sReturn = sReturn + sSep + I.ToString();
                    sSep = ",";
                }
            }
            return sReturn;
        }

        /// <summary>
        /// Convert a filename time format into datetime object
        /// </summary>
        /// <param name="sTime"></param>
        /// <param name="dtOut"></param>
        /// <returns></returns>
        private bool TryConvertStringToDT(string sTime, out DateTime dtOut)
        {
            bool bReturn = false;
            // On failure dtOut still holds the current UTC time, so callers must check the return
            // value.
            dtOut = DateTime.UtcNow;
            // Expects YYMMDDHHmmss in the first 12 characters, with the year offset from 2000. Any
            // extra characters, such as milliseconds, are ignored.
            if (sTime.Length >= 12)
            {
                int nYY, nMM, nDD, nHH, nMin, nSS;
                if ((Int32.TryParse(sTime.Substring(0, 2), out nYY)) && 
                    (Int32.TryParse(sTime.Substring(2, 2), out nMM)) &&
                    (Int32.TryParse(sTime.Substring(4, 2), out nDD)) &&
                    (Int32.TryParse(sTime.Substring(6, 2), out nHH)) &&
                    (Int32.TryParse(sTime.Substring(8, 2), out nMin)) &&
                    (Int32.TryParse(sTime.Substring(10, 2), out nSS)))

                {
                    dtOut = new DateTime(2000 + nYY, nMM, nDD, nHH, nMin, nSS);
                    bReturn = true;
                }
            }
            return bReturn;
        }

        /// <summary>
        /// Add the passed tuple to the list. Only update if later
        /// </summary>
        /// <param name="lsFiles"></param>
        /// <param name="t"></param>
        private void AddPage(ref List<Tuple<string, DateTime, int>> lsFiles, Tuple<string, DateTime, int> t)
        {
            bool bDone = false;
            bool bAdd = true;
            int nL = lsFiles.Count;
            Tuple<string, DateTime, int> tR = null;
            // The scan stops at the first entry with the same page, which is the only one because
            // of the rule kept here.
            for (int i = 0; (i < nL) && !bDone; i++)
            {
                tR = lsFiles[i];
                if (tR.Item3 == t.Item3)
                {
                    bDone = true;
                    // A strictly newer file replaces the stored one: the old entry is removed and
                    // the new one is appended below. With an equal or older time the stored entry
                    // is kept. For example, page 5 stored at 09:30 and offered again at 10:00 ends
                    // up holding the 10:00 file.
                    if (tR.Item2 < t.Item2)
                    {
                        lsFiles.RemoveAt(i);
                    }
                    else
                    {
                        bAdd = false; //ignore this older file
                    }
                }
            }
            if (bAdd)
                lsFiles.Add(t);
        }
    }
}
