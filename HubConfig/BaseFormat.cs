using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ixmebex.HubHelper;
using System.Xml;
using HubComms;

namespace HubConfig
{
    /// <summary>
    /// This class may be instantiated in order to create a default ASCII display.
    /// 
    /// Here we define the boilerplate to support a format that doesn't have extra parameters
    /// This includes ASCII, SF-BINARY, Byte-Stuffed, LS-Stuffed, ONLINE. Examples of formats we don't currently use are NCTE, TCM, Sensors.
    /// 
    /// Additional formats should inherit from this class and add extra boilerplate
    /// </summary>
    public class BaseFormat : XmlHelper, IBaseFormat
    {
        public const string c_Name = "Format";

        protected List<byte> m_lsTerminators = new List<byte>();        //  Allowed TERMINATORS - Telegram can be terminated with any one of these
        protected FormatFlags m_FormatFlags;
        protected ITgFilter m_iFilter = null;

        public StreamFormat Format { get { return m_sf; } }

        //=============================================================================================================

        public static FormatFlags[] s_FormatFlags = new FormatFlags[]{FormatFlags.None,
                                            FormatFlags.DropInvalid, 
                                            FormatFlags.StripEmpty};

        public bool bStripEmptyTelegrams
        {
            get { return m_FormatFlags.HasFlag(FormatFlags.StripEmpty); }
            set { UpdateFlag(FormatFlags.StripEmpty, value); }
        }

        //=============================================================================================================

        /// <summary>
        /// Convert name of Dialog format back to reference a StreamFormat
        /// This also supports former naming
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        static public StreamFormat ConvertStreamFormat(string s)
        {
            // Any unrecognised or empty name falls back to Ascii rather than failing, so a typo in
            // the XML silently yields an ASCII port.
            StreamFormat sf = StreamFormat.Ascii;

            // ToLower makes the match case-insensitive, so both "ASCII" and "Ascii" map here; a
            // null string throws.
            switch (s.ToLower())
            {
                // The single-letter aliases accept the former short names still found in older
                // files.
                case "a5":
                case "a55a":
                    sf = StreamFormat.A55A;
                    break;
                case "ascii":
                case "a":
                    sf = StreamFormat.Ascii;
                    break;
                case "bytestuffed":
                case "b":
                    sf = StreamFormat.ByteStuffed;
                    break;
                case "lsstuff":
                case "lsstuffed":
                case "l":
                    sf = StreamFormat.LsStuffed;
                    break;
                case "nshbinary":
                case "binarynsh":
                    sf = StreamFormat.BinaryNSH;
                    break;
                case "nshascii":
                    sf = StreamFormat.NshAscii;
                    break;
                case "sfbinary":
                case "binary":
                    sf = StreamFormat.Binary;
                    break;
                default:
                    break;
            }
            return sf;
        }

        //=============================================================================================================

        private static StreamFormat getFormat(XmlElement xEl)
        {
            // A throwaway instance is needed only because GetXmlString is an instance member; it
            // reads the Format child with ASCII as the fallback.
            BaseFormat bf = new BaseFormat();    //  used (temporarily!) to load these significant format characteristics
            return ConvertStreamFormat(bf.GetXmlString(xEl, c_Name, "ASCII"));
        }

        /// <summary>
        /// Returns null when the node is not an element, so the caller must keep its own fallback
        /// format.
        /// </summary>
        public static BaseFormat CreateFormat(XmlNode xNode)
        {
            BaseFormat bf = null;
            if (xNode is XmlElement)
            {
                XmlElement xEl = xNode as XmlElement;
                StreamFormat sf = getFormat(xEl);
                // NshAscii and BinaryNSH share the Ascii and Binary classes, so the subclass alone
                // does not tell which variant was loaded.
                switch (sf)
                {
                    case StreamFormat.Ascii:
                    case StreamFormat.NshAscii:
                        bf = new AsciiFormat(xEl);
                        break;
                    case StreamFormat.Binary:
                    case StreamFormat.BinaryNSH:
                        bf = new BinaryFormat(xEl);
                        break;
                    default:
                        bf = new BaseFormat(xEl);
                        // Only this branch forces m_sf; the subclass branches keep whatever the
                        // base constructor parsed from the same Format value.
                        bf.m_sf = sf;   //  Override with the older (now deprecated) format type
                        break;
                }
            }
            return bf;
        }

        public static BaseFormat CreateFormat(StreamFormat sf)
        {
            BaseFormat bf = null;
            switch (sf)
            {
                case StreamFormat.Ascii:
                case StreamFormat.NshAscii:
                    bf = new AsciiFormat();
                    break;
                case StreamFormat.Binary:
                case StreamFormat.BinaryNSH:
                    bf = new BinaryFormat();
                    break;
                default:
                    bf = new BaseFormat();
                    break;
            }
            // Forced after construction because the AsciiFormat and BinaryFormat constructors set
            // Ascii or Binary, which would otherwise hide NshAscii or BinaryNSH.
            bf.m_sf = sf;   //  Override with the older (now deprecated) format type
            return bf;
        }

        //=============================================================================================================

        protected StreamFormat m_sf = StreamFormat.Ascii;       //  Deprecated - m_FormatFlags and Filter determine the actual format

        protected BaseFormat() { }

        public BaseFormat(XmlElement xEl)
        {
            m_sf = ConvertStreamFormat(GetXmlString(xEl, "Format", "ASCII"));

            #region        //  Load any Filters and Terminators from element spec
            // With no child nodes the terminator list stays empty, unlike the parameterless
            // AsciiFormat which starts with LF and CR.
            if (xEl.HasChildNodes == true)
            {
                byte t = 10;    //  Terminator defaults to linefeed

                foreach (XmlNode xnode in xEl.ChildNodes)
                {
                    switch (xnode.Name)
                    {
                        case "Terminator":
                            // Each Terminator element adds one byte, so duplicates are kept and a
                            // value above 255 is truncated by the byte cast.
                            t = (byte)GetXmlVal(xnode as XmlElement, "Terminator", (Int16)10);
                            m_lsTerminators.Add(t);
                            break;
                        case "Filter":
                            // A later Filter element replaces an earlier one; only the last
                            // survives.
                            m_iFilter = TgFilter.loadFilter(xnode);
                            break;
                        default:
                            break;
                    }
                }
            }
            #endregion

            // Flags are read back from the Flags value written by makeRoot; StripEmpty is then
            // restored on load, defaulting to set.
            m_FormatFlags = ConvertLogFlags(GetXmlString(xEl, "Flags", "None"));
            bStripEmptyTelegrams = GetXmlVal(xEl, "StripEmptyTelegrams", true); 
        }

        /// <summary>
        /// Used by decendants of this class, after they've gotten their additional parameters together (specific format details)
        /// This is now only called on the top most Format instance
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="cEl"></param>
        public override void SetConfig(XmlDocument doc, XmlElement cEl)
        {
            makeRoot(doc, cEl);
        }

        /// <summary>
        /// Ensures that this base element exists as a child node to the given element
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="cEl"></param>
        /// <returns></returns>
        protected XmlElement makeRoot(XmlDocument doc, XmlElement cEl)
        {
            // Appends a new Format child on every call, so calling it twice on the same element
            // produces duplicate Format nodes.
            XmlElement fEl = doc.CreateElement(c_Name);
            cEl.AppendChild(fEl);
            SetXmlString(doc, fEl, "Format", m_sf.ToString());

            foreach (byte t in m_lsTerminators)
            {
                makeTerminator(doc, fEl, t);
            }


            #region                     //  Conditionally save non-default flags
            // Omitting None keeps files small; a reader must treat a missing Flags value as None.
            if (m_FormatFlags != FormatFlags.None)
            {
                SetXmlString(doc, fEl, "Flags", m_FormatFlags.ToString());
            }
            #endregion

            if (m_iFilter != null)
            {
                m_iFilter.SetConfig(doc, fEl);
            }

            return fEl;
        }

        private void makeTerminator(XmlDocument doc, XmlElement cEl, byte b)
        {
            XmlElement tEl = doc.CreateElement("Terminator");
            cEl.AppendChild(tEl);
            SetXmlString(doc, tEl, "Terminator", b.ToString());
        }

        /// <summary>
        /// Accepts a comma list, a raw integer or a flag name; for example "DropInvalid,
        /// StripEmpty" ORs both, and "3" casts directly.
        /// </summary>
        public FormatFlags ConvertLogFlags(string sFlag)
        {
            FormatFlags ff = FormatFlags.None;

            string[] ss = sFlag.Split(',');
            if (ss.Count() > 1)
            {
                foreach (string sf in ss)
                {
                    ff |= (ConvertLogFlags(sf));     //  Recursively resolve each flag, and or it together
                }
            }
            else
            {
                int n;
                if (int.TryParse(sFlag, out n) == true)
                {
                    ff = (FormatFlags)n;
                }
                else
                {
                    // Unmatched names yield None rather than an error; the comparison is
                    // case-sensitive after trimming.
                    foreach (FormatFlags f in s_FormatFlags)
                    {
                        if (f.ToString() == sFlag.Trim())
                        {
                            ff = f;
                        }
                    }
                }
            }
            return ff;
        }

        #region IBaseFormat implementation
        public byte[] getTerminators()
        {
            return m_lsTerminators.ToArray();
        }
        public bool isTerminator(byte b)
        {
            return m_lsTerminators.Contains(b);
        }

        /// <summary>
        /// Returns true only when the contents differ, so callers can decide whether a restart is
        /// needed.
        /// </summary>
        public bool setTerminators(byte[] bT)
        {
            bool bFlag = false; //  Compare new array with existing terminators and only update if something's changed
            foreach (byte b in bT)  //  Make sure every item passed in is present...
            {
                if (m_lsTerminators.Contains(b) != true)    //  If not
                {
                    bFlag = true;   //  ...set update flag
                    break;
                }
            }
            if (bFlag == false)     //  If we already know there's an update needed, don't check this
            {
                // The count check catches removals, since the loop above only finds bytes missing
                // from the current list; duplicates can still make a changed list compare equal.
                if (m_lsTerminators.Count != bT.Length)
                {
                    bFlag = true;
                }
            }
            if (bFlag == true)
            {
                // Replaced wholesale so order and duplicates follow the caller's array.
                m_lsTerminators.Clear();    //  Completely replace current contents
                m_lsTerminators.AddRange(bT);
            }
            return bFlag;
        }

        public bool hasFilter()
        {
            return (m_iFilter != null ? true : false);
        }

        public ITgFilter getFilter()
        {
            return (m_iFilter);
        }

        #endregion

        public FormatFlags GetFormatFlags() { return m_FormatFlags; }
        public bool SetFormatFlags(FormatFlags f)
        {
            bool bResult = false;
            if (m_FormatFlags != f)
            {
                bResult = true;
                m_FormatFlags = f;
            }
            return bResult;
        }
        public bool bCheckFlag(FormatFlags ff)
        {
            return ((m_FormatFlags & ff) == 0 ? false : true);
        }
        /// <summary>
        /// The flag may span several bits; a partly set mask counts as set, so clearing removes all
        /// of its bits but setting is skipped when any bit is already on.
        /// </summary>
        public void UpdateFlag(FormatFlags ff, bool bSet)
        {
            if (bCheckFlag(ff) != bSet)
            {
                if (bSet == true)
                {
                    m_FormatFlags |= ff;
                }
                else
                {
                    m_FormatFlags &= ~ff;
                }
            }
        }
       
    }

}
