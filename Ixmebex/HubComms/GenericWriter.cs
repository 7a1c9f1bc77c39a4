/*
 * Base for file writers. A static list of every live instance lets Flush close all open files and
 * return their names, and getNow uses a replaceable clock. A subclass opens a FileStream and
 * passes it to CreateWriter, which wraps it in a BinaryWriter for binary files or a synchronized
 * StreamWriter otherwise. WriteData then writes raw bytes, ASCII text or a hex dump of 16 bytes
 * per line according to m_Type, flushing after each write and counting what was written. Locker
 * hands subclasses the active writer to lock on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Ixmebex.HubHelper;

namespace Ixmebex.HubComms
{
    public abstract class GenericWriter
    {
        /// <summary>
        /// Created by the first constructor call. Each instance adds itself, and the finalizer
        /// removes it.
        /// </summary>
        protected static List<GenericWriter> s_gwList;
        protected string m_strLogFile;
        protected EFileType m_Type;
        private System.IO.TextWriter m_tw;
        private System.IO.BinaryWriter m_bw;
        /// <summary>
        /// Bytes or characters written since CreateWriter. For text, line breaks are not counted.
        /// </summary>
        private ulong m_nLength=0;

        /// <summary>
        /// 0 means no prefix. Any other value is the number the next file name will use.
        /// </summary>
        protected uint m_nPrefixCount = 0;
        protected bool m_bSplitOnPipe = false;
        /// <summary>
        /// When null, getNow returns DateTime.UtcNow.
        /// </summary>
        protected static IDateTimeHandler s_iDateTimeHandler;
        /// <summary>
        /// Closes every open writer and returns only the names of the files that were open.
        /// </summary>
        public static String[] Flush()
        {
            List<string> lsLogNames = new List<string>();
            if (s_gwList != null)
            {
                foreach (GenericWriter gw in s_gwList)
                {
                    if (gw.IsOpen())
                    {
                        lsLogNames.Add(gw.m_strLogFile);
                        gw.CloseFile();
                    }
                }
            }
            return lsLogNames.ToArray();
        }
        public static DateTime getNow()
        {
            DateTime dt = DateTime.UtcNow;
            if (s_iDateTimeHandler != null)
            {
                dt = s_iDateTimeHandler.getNow();
            }
            return dt;
        }
        public static void setDateTimeHandler(IDateTimeHandler iDt)
        {
            s_iDateTimeHandler = iDt;
        }
        public GenericWriter()
        {
            if (s_gwList == null)
            {
                s_gwList = new List<GenericWriter>();
            }
            s_gwList.Add(this);
        }
        ~GenericWriter()
        {
            s_gwList.Remove(this);
        }

        /// <summary>
        /// Closing a writer also closes its FileStream. Both references are set to null so that
        /// IsOpen and Locker report no file, and close errors are ignored.
        /// </summary>
        protected void CloseFile()
        {
            try
            {
                if (m_tw != null)
                {
                    m_tw.Close();
                    m_tw = null;
                }
                if (m_bw != null)
                {
                    m_bw.Close();
                    m_bw = null;
                }
            }
            catch (System.Exception){}
        }
        protected void ChangeType(EFileType type)
        {
            if (type != this.m_Type)
            {
                this.m_Type = type;
            }
        }

        protected virtual string GetSuffix()
        {
            // Hex and text both give ".txt".
            string suffix = ".txt";
            if (m_Type == EFileType.BinaryData)
                suffix = ".bin";
            return suffix;
        }
        /// <summary>
        /// Each call uses up one number. For example, with the counter at 7 it returns "000007_"
        /// and leaves the counter at 8.
        /// </summary>
        protected virtual string GetPrefix()
        {
            string prefix = "";
            if (m_nPrefixCount > 0)
            {
                prefix = m_nPrefixCount.ToString("D6") + "_";
                m_nPrefixCount += 1;
            }
            return prefix;
        }
        /// <summary>
        /// The text writer is wrapped with TextWriter.Synchronized so that calls from several
        /// threads are serialized. The length count restarts at 0 for each new file.
        /// </summary>
        protected bool CreateWriter(FileStream fs)
        {
            bool bReturn = true;
            if (m_Type == EFileType.BinaryData)
            {
                m_bw = new System.IO.BinaryWriter(fs);
                bReturn = (m_bw!=null);
            }
            else
            {
                TextWriter tw = new StreamWriter(fs);
                m_tw = TextWriter.Synchronized(tw);
                bReturn = (m_tw!=null);
            }
            m_nLength = 0;
            return bReturn;
        }

        /// <summary>
        /// Returns the writer that matches m_Type, or null when no writer of that kind is open.
        /// </summary>
        protected Object Locker()
        {
            Object lck = null;
            if (m_Type == EFileType.BinaryData)
            {
                lck = m_bw;
            }
            else
            {
                lck = m_tw;
            }
            return lck;
        }

        public ulong getLength()
        {
            return m_nLength;
        }
        public virtual bool IsOpen()
        {
            return (m_bw != null || m_tw != null);
        }
        private void WriteB(byte[]Data)
        {
            if (m_bw != null)
            {
                m_bw.Write(Data);
                m_bw.Flush();
                m_nLength += (ulong)(Data.Length);
            }
        }
        protected void WriteText(string sMsg, bool bLF = false)
        {
            
            if (m_tw != null)
            {
                if (bLF)
                {
                    m_tw.WriteLine(sMsg);
                }
                else
                {
                    m_tw.Write(sMsg);
                }
                m_tw.Flush();
                // Grows by the number of characters, not encoded bytes.
                m_nLength = m_nLength + (ulong)(sMsg.Length);
            }
        }
        /// <summary>
        /// Decodes as ASCII, so bytes above 0x7F become '?'.
        /// </summary>
        private void WriteText(Byte[] Data, bool bLF = false)
        {
            if (m_tw != null)
            {
                string sMsg = "";
                ASCIIEncoding asen = new ASCIIEncoding();
                sMsg = asen.GetString(Data);
                if (bLF)
                {
                    m_tw.WriteLine(sMsg);
                }
                else
                {
                    m_tw.Write(sMsg);
                }
                m_tw.Flush();
                m_nLength = m_nLength + (ulong)(sMsg.Length);
            }
        }
        /// <summary>
        /// Formats 16 bytes starting at nOffset as two hex digits each, separated by one space,
        /// with two spaces after the eighth byte. Then comes one character per byte: letters and
        /// digits as they are, any other byte as '.'. Positions past the end of Data are padded
        /// with spaces. For example, 41 2C gives "41 2C" followed by padding, then " A.".
        /// </summary>
        private static string GetLineHex(Byte[] Data, int nOffset)
        {
            string strHex = "";
            string hex = "0123456789ABCDEF";
            byte lo, hi;
            string ascii = " ";
            int nIndex;
            string sAscii = "";
            char c = '.';
            for (int j = 0; j < 16; j++)
            {
                nIndex = nOffset + j;
                if (Data.Length > nIndex)
                {
                    lo = (byte)(Data[nIndex] & 0x0F);
                    hi = (byte)(Data[nIndex] >> 4);
                    strHex += String.Format("{0}{1}", hex[hi], hex[lo]);
                    c = (Char)(Data[nIndex]);
                    if (Char.IsLetterOrDigit(c))
                        sAscii = String.Format("{0}", c);
                    else
                        sAscii = ".";
                }
                else
                {
                    strHex += "  ";
                    sAscii = " ";
                }
                if (j == 7)
                    strHex += "  ";
                else
                    strHex += " ";
                ascii += sAscii;
            }
            strHex += ascii;
            return strHex;
        }
        /// <summary>
        /// Starts a new line every nLen bytes, and each line shows 16 bytes from its start.
        /// </summary>
        public static string[] ConvertToHex(Byte[] Data, int nLen)
        {
            List<string> lstrHex = new List<string>();
            for (int i = 0; i < Data.Length; i += nLen)
            {
                lstrHex.Add(GetLineHex(Data, i));
            }
            return lstrHex.ToArray();
        }
        /// <summary>
        /// Writes nothing when there is no text writer, such as in binary mode. The count grows by
        /// each line's length without its line break.
        /// </summary>
        private void WriteHex(Byte[] Data)
        {
            string strHex;
            if (m_tw == null)
                return;
            for (int i = 0; i < Data.Length; i += 16)
            {
                strHex = GetLineHex(Data, i);
                m_tw.WriteLine(strHex);
                m_tw.Flush();
                m_nLength = m_nLength + (ulong)(strHex.Length);
            }
        }
        private bool findPipe(Byte b)
        {
            return (b == '|');
        }
        /// <summary>
        /// Any other m_Type value writes nothing.
        /// </summary>
        protected virtual void WriteData(byte[] Data)
        {
            switch (m_Type)
            {
                case EFileType.BinaryData:
                    WriteB(Data);
                    break;
                case EFileType.HexData:
                    WriteHex(Data);
                    break;
                case EFileType.TextData:
                    WriteText(Data);
                    break;
            }
        }
    }
}
