/*
 * Exports a node's stored data pages to a CSV file. ProcessData finds files named
 * Data_<address>_<page>_<timestamp>.dat in the data path. AddPage keeps one file per page number,
 * preferring the newest timestamp, and the kept files are ordered by page. A 512-byte frame is
 * read from each file and decoded by DecodeData using that file's timestamp. The decoded records
 * are gathered into one list, which is written to CSV and can also be shown. Pages whose decode
 * reported an error are listed at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CommsLib6G;
using DataVisualisation;
using DalneTo;

namespace MessageHandler
{
    public class ExportData : CommonHandling
    {
        public ExportData()
        {
            m_sName = "Export Data";
        }

        protected override void Abort()
        {
        }

        public void ProcessData(BaseNode bn, string sFile, bool bViewData)
        {
            Run();
            m_bn = bn;
            IEnumerable<string> directories = null;

            // A missing data folder ends the export with an error report. An existing folder with
            // no matching files only reports zero files and writes nothing.
            if (Directory.Exists(s_ns.getDataPath()))
            {
                var mask = String.Format("Data_{0}_*.dat", m_bn.getAddress());
                directories = Directory.EnumerateFiles(s_ns.getDataPath(), mask);
            }
            else
            {
                Report(DbgLevel.DBG_ERROR,"No data found");
                return;
            }

            var arFrames = new ArrayList();
            FileStream fs = null;
            BinaryReader br = null;
            // One frame buffer is reused for every file and cleared before each read, so a file
            // shorter than 512 bytes leaves zeros in the rest. An empty file makes ReadByte throw.
            var rawFrame = new byte[512];
            var dec = new DecodeData();
            var sReport = string.Format("Exporting {0} data files", directories.Count());
            DateTime dt;
            string sFilename;
            var nPageNum = 0;
            string[] allParts = null;

            Report(DbgLevel.DBG_INFO, sReport);
            if (directories.Count() > 0)
            {
                var arPages = new List<Tuple<String, DateTime, int>>();
                foreach (var filename in directories)
                {
                    sFilename = Path.GetFileNameWithoutExtension(filename);
                    allParts = sFilename.Split('_');
                    // Name parts must be exactly Data, address, page and timestamp. Example:
                    // "Data_17_42_240203140509" gives page 42 and 2024-02-03 14:05:09. A name with
                    // an extra underscore or an unparsable field is skipped.
                    if (allParts.Count() == 4 &&
                        int.TryParse(allParts[2], out nPageNum) &&
                        TryConvertStringToDT(allParts[3], out dt))
                    {
                        AddPage(ref arPages, new Tuple<String, DateTime, int>(filename, dt, nPageNum));
                    }
                }

                var encoding = new ASCIIEncoding();
                var nPart = (byte) 0;
                char cPart = '\x0000';
                var arErrors = new List<int>();
                var bError = false;

                // Sorts by page number only; duplicate pages were already dropped by AddPage.
                var arGood =
                    from x in arPages
                    orderby x.Item3
                    select x;

                sReport = string.Format("Removed duplicates, now {0} data files", arGood.Count());
                Report(DbgLevel.DBG_INFO, sReport);

                foreach (var f in arGood)
                {
                    dec.m_dtRetrievalTime = f.Item2;
                    dec.m_nNodeID = bn.Id;
                    fs = new FileStream(f.Item1, FileMode.Open);
                    br = new BinaryReader(fs);
                    Array.Clear(rawFrame, 0, rawFrame.Length);
                    // A leading '&' is dropped and the 512 bytes after it form the frame.
                    // Otherwise that first byte becomes frame byte 0 and up to 511 more follow it.
                    nPart = br.ReadByte();
                    cPart = Convert.ToChar(nPart);
                    if (cPart != '&')
                    {
                        rawFrame[0] = nPart;
                        br.Read(rawFrame, 1, 511);
                    }
                    else
                    {
                        br.Read(rawFrame, 0, 512);
                    }
                    // Closing the BinaryReader also closes the FileStream it wraps.
                    br.Close();
                    sReport = f.Item1;
                    // sReport goes in by ref holding the file path, and whatever it holds
                    // afterwards is what gets reported when bError is set.
                    arFrames.AddRange(dec.DecodeFrame(f.Item2, rawFrame, ref sReport, out bError));
                    if (bError)
                    {
                        Report(DbgLevel.DBG_ERROR, sReport);
                        arErrors.Add(f.Item3);
                    }
                }

                dec.CreateCSVExportFile(sFile, ref arFrames);
                if (bViewData)
                {
                    var sh = ShowForms.getShowForms();
                    sh.ViewData(ref arFrames);
                }

                sReport = string.Format("Saved {0} records", arFrames.Count);
                Report(DbgLevel.DBG_INFO, sReport);

                // Failing pages are reported by page number, not file name, together with the node
                // Id.
                if (arErrors.Count > 0)
                {
                    sReport = string.Format("Transponder {1}, Errors in pages:{0}", ConvertIntListToString(arErrors),
                        bn.Id);
                    Report(DbgLevel.DBG_ERROR, sReport);
                }
            }
        }

        /// <summary>
        /// Joins the numbers with commas and no spaces. Example: [3, 7, 12] gives "3,7,12", and an
        /// empty list gives "".
        /// </summary>
        private string ConvertIntListToString(List<int> lsI)
        {
            var sList = "";
            var sComma = "";
            if (lsI.Count > 0)
            {
                foreach (var i in lsI)
                {
                    sList = sList + sComma + i.ToString();
                    sComma = ",";
                }
            }

            return sList;
        }

        /// <summary>
        /// Reads six two-digit fields, yyMMddHHmmss, from the start of the string and adds 2000 to
        /// the year. Example: "240203140509" gives 2024-02-03 14:05:09. Characters after the
        /// twelfth are ignored. A string shorter than twelve characters makes Substring throw, and
        /// a field out of range, such as month 13, makes the DateTime constructor throw instead of
        /// returning false.
        /// </summary>
        private bool TryConvertStringToDT(string sTime, out DateTime dtOut)
        {
            var bRet = false;
            dtOut = DateTime.UtcNow;
            int hh;
            int mm;
            int ss;
            int dd;
            int MM;
            int yy;

            if (int.TryParse(sTime.Substring(0, 2), out yy) &&
                int.TryParse(sTime.Substring(2, 2), out MM) &&
                int.TryParse(sTime.Substring(4, 2), out dd) &&
                int.TryParse(sTime.Substring(6, 2), out hh) &&
                int.TryParse(sTime.Substring(8, 2), out mm) &&
                int.TryParse(sTime.Substring(10, 2), out ss))
            {
                dtOut = new DateTime(2000 + yy, MM, dd, hh, mm, ss);
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Keeps at most one entry per page number, and the search stops at the first entry with
        /// the same page. If that entry has an older timestamp it is removed and the new tuple
        /// appended. With the same or a newer timestamp the existing entry stays and the new tuple
        /// is dropped. A page not yet listed is simply appended.
        /// </summary>
        private void AddPage(ref List<Tuple<string, DateTime, int>> lsFiles, Tuple<string, DateTime, int> t)
        {
            Tuple<string, DateTime, int> rec = null;
            var bFound = false;
            var bAdd = true;
            var nSize = lsFiles.Count;
            var i = 0;
            for (i = 0; i < nSize && !bFound; i++)
            {
                rec = lsFiles[i];
                if (rec.Item3 == t.Item3)
                {
                    bFound = true;
                    if (rec.Item2 < t.Item2)
                    {
                        lsFiles.RemoveAt(i);
                    }
                    else
                    {
                        bAdd = false;
                    }
                }
            }

            if (bAdd)
                lsFiles.Add(t);
        }
    }
}
