/*
 * Describes how a port's byte stream is framed: the stream kind, the terminator bytes that end a
 * received telegram, an optional telegram filter and a set of format flags. The static
 * CreateFormat factories map a stream kind to AsciiFormat, BinaryFormat or a plain BaseFormat,
 * built either from an XML node or from a bare StreamFormat value. SetConfig writes the settings
 * back under a "Format" child, which the XML constructors read again. Subclasses add their own
 * values to that same child through makeRoot.
 */
namespace Ixmebex.HubConfig
{

    using Ixmebex.Helpers;
    using Ixmebex.HubComms;
    using Ixmebex.HubHelper;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class BaseFormat : IBaseFormat {
        public const string c_Name = "Format";

        /// <summary>
        /// Names that ConvertFormatFlags accepts as text; a flag missing from this array is
        /// recognised only in numeric form.
        /// </summary>
        public static FormatFlags[] s_FormatFlags = { FormatFlags.None, FormatFlags.RelayTime, FormatFlags.StripEmptyTelegrams };

        protected FormatFlags m_FormatFlags;
        public StreamFormat Format { get { return m_sf; } }

        public bool bStripEmptyTelegrams {
            get { return m_FormatFlags.HasFlag(FormatFlags.StripEmptyTelegrams); }
            set {
                if (value)
                    m_FormatFlags |= FormatFlags.StripEmptyTelegrams;
                else
                    m_FormatFlags &= ~FormatFlags.StripEmptyTelegrams;
            }
        }

        protected ITgFilter m_iFilter;

        /// <summary>
        /// Matching ignores case, and text not listed falls back to ASCII, so a misspelt name
        /// quietly yields an ASCII port. For example "NSHBinary" becomes Binary with
        /// NoSyncHeuristic set.
        /// </summary>
        public static StreamFormat ConvertStreamFormat(String s) {

            StreamFormat sf = StreamFormat.ASCII;

            switch (s.ToLower()) {
                case "a5": case "a55a": sf = StreamFormat.A55A; break;
                case "ascii": case "a": sf = StreamFormat.ASCII; break;
                case "bytestuffed": case "b": sf = StreamFormat.ByteStuffed; break;
                case "lsstuff": case "l": case "lsstuffed": sf = StreamFormat.LsStuffed; break;
                case "nshbinary": sf = StreamFormat.NoSyncHeuristic | StreamFormat.Binary; break;
                case "nshascii": sf = StreamFormat.NoSyncHeuristic | StreamFormat.ASCII; break;
                case "sfbinary": case "binary": sf = StreamFormat.Binary; break;
            }

            return sf;
        }

        private static StreamFormat getFormat(IXmlLoad xl) {

            return ConvertStreamFormat(xl.Load(c_Name, "ASCII"));
        }

        /// <summary>
        /// Picks the subclass from the node's "Format" value; NoSyncHeuristic does not affect the
        /// choice, and A55A, ByteStuffed and LsStuffed get a plain BaseFormat.
        /// </summary>
        public static BaseFormat CreateFormat(IXmlLoad xl) {

            BaseFormat bf = null;
            StreamFormat sf = getFormat(xl);

            switch (sf) {
                case StreamFormat.ASCII:
                case StreamFormat.ASCII | StreamFormat.NoSyncHeuristic:
                    bf = new AsciiFormat(xl);
                    break;
                case StreamFormat.Binary:
                case StreamFormat.Binary | StreamFormat.NoSyncHeuristic:
                    bf = new BinaryFormat(xl);
                    break;

                default:
                    bf = new BaseFormat(xl);
                    bf.m_sf = sf;
                    break;
            }

            return bf;
        }

        /// <summary>
        /// m_sf is assigned after construction because the subclass constructors store plain ASCII
        /// or Binary. For Binary|NoSyncHeuristic, BinaryFormat() stores Binary and the final
        /// assignment restores the NoSyncHeuristic bit.
        /// </summary>
        public static BaseFormat CreateFormat(StreamFormat sf) {

            BaseFormat bf = null;

            switch (sf) {
                case StreamFormat.ASCII:
                case StreamFormat.ASCII | StreamFormat.NoSyncHeuristic:
                    bf = new AsciiFormat();
                    break;
                case StreamFormat.Binary:
                case StreamFormat.Binary | StreamFormat.NoSyncHeuristic:
                    bf = new BinaryFormat();
                    break;

                default:
                    bf = new BaseFormat();
                    break;
            }
            bf.m_sf = sf;
            return bf;
        }

        protected StreamFormat m_sf = StreamFormat.ASCII;
        protected List<byte> m_lsTerminators = new List<byte>();

        protected BaseFormat() {
        }

        public BaseFormat(IXmlLoad xl) {

            m_sf = ConvertStreamFormat(xl.Load(c_Name, "ASCII"));

            IXmlLoad xlf=null;

            if (xl.TryGetChild("Filter", out xlf)) {
                m_iFilter = TgFilter.loadFilter(xlf);
            }

            // Each "Terminator" child adds one byte, in document order, and a child without a
            // value adds 0x0A; with no such children the list stays empty.
            IXmlLoad[] axl = xl.GetArray("Terminator");
            Byte bTerminator = 0x0A;

            foreach (IXmlLoad xlc in axl) {
                bTerminator = xlc.Load("Terminator", (Byte)0x0A);
                m_lsTerminators.Add(bTerminator);
            }

            // StripEmptyTelegrams is set unless the node turns it off.
            bStripEmptyTelegrams = xl.Load("StripEmptyTelegrams", true);
        }

        public virtual void SetConfig(IXmlSave xs) {
            makeRoot(xs);
        }

        /// <summary>
        /// Returns the "Format" child so that subclass overrides can append their values where
        /// their XML constructors look for them.
        /// </summary>
        protected IXmlSave makeRoot(IXmlSave xs) {
            xs = xs.GetChild(c_Name);
            xs.Save(c_Name, m_sf.ToString());

            foreach(Byte b in m_lsTerminators) {
                makeTerminator(xs, b);
            }

            if (m_iFilter != null)
                m_iFilter.SetConfig(xs);

            return xs;
        }

        private void makeTerminator(IXmlSave xs,Byte b) {
            xs = xs.GetChild("Terminator");
            xs.Save("Terminator", b);
        }

        /// <summary>
        /// Comma-separated parts are converted one by one and OR-ed together. A single part is used
        /// as a number if it parses, and otherwise is matched by name after trimming. Example:
        /// "RelayTime, StripEmptyTelegrams" splits into two parts, the second is trimmed before
        /// matching, and both bits are set. Text that matches nothing gives None.
        /// </summary>
        public FormatFlags ConvertFormatFlags(String sFlag) {

            FormatFlags ff = FormatFlags.None;
            String[] asFlag = sFlag.Split(',');

            if (asFlag.Count() > 1) {
                foreach (String s in asFlag) {
                    ff |= ConvertFormatFlags(s);
                }
            } else {
                int nFlag;

                if (Int32.TryParse(sFlag, out nFlag))
                    ff = (FormatFlags)nFlag;
                else {
                    foreach (FormatFlags flag in s_FormatFlags) {
                        if (flag.ToString() == sFlag.Trim())
                            ff = flag;
                    }
                }
            }
            return ff;
        }

        #region IBaseFormat

        public byte[] getTerminators() {
            return m_lsTerminators.ToArray();
        }

        public bool isTerminator(byte b) {
            return m_lsTerminators.Contains(b);
        }
        /// <summary>
        /// Replaces the list and returns true only if a new byte is missing from the current list
        /// or the counts differ. Order is ignored, so {0x0D,0x0A} against a current {0x0A,0x0D}
        /// returns false and leaves the list as it is.
        /// </summary>
        public bool setTerminators(byte[] bT) {
            bool bChanged = false;

            foreach(byte b in bT) {
                if (!m_lsTerminators.Contains(b)) {
                    bChanged = true;
                    break;
                }
            }
            if (bChanged==false) {
                bChanged = m_lsTerminators.Count != bT.Length;
            }
            if (bChanged) {
                m_lsTerminators.Clear();
                m_lsTerminators.AddRange(bT);
            }
            return bChanged;
        }

        public bool hasFilter() {
            return m_iFilter != null;
        }

        public ITgFilter getFilter() {
            return m_iFilter;
        }

        public FormatFlags GetFormatFlags() {
            return m_FormatFlags;
        }

        /// <summary>
        /// Returns whether the stored flags actually changed; PortConfig.UpdateDetails ORs this
        /// result into its own.
        /// </summary>
        public bool SetFormatFlags(FormatFlags f) {

            bool bChanged = false;

            if (m_FormatFlags != f) {
                bChanged = true;
                m_FormatFlags = f;
            }

            return bChanged;
        }

        /// <summary>
        /// True when any bit of ff is set, so a mask of several flags passes if just one of them is
        /// on.
        /// </summary>
        public bool bCheckFlag(FormatFlags ff) {
            return (m_FormatFlags & ff) == 0 ? false : true;
        }

        /// <summary>
        /// Writes only when the tested state differs from bSet, so setting a flag that is already
        /// set, or clearing one that is clear, does nothing.
        /// </summary>
        public void UpdateFlag(FormatFlags ff, bool bSet) {

            if (bCheckFlag(ff) != bSet) {
                if (bSet)
                    m_FormatFlags |= ff;
                else
                    m_FormatFlags &= ~ff;
            }
        }

        #endregion
    }

    public class AsciiFormat : BaseFormat, IAsciiFormat {

        protected Byte[] m_baTerminatingBytes;
        protected String m_sTransmitTerminator = "";

        /// <summary>
        /// The default instance treats LF (0x0A) and CR (0x0D) as receive terminators and has no
        /// transmit terminator.
        /// </summary>
        public AsciiFormat() {
            m_sf = StreamFormat.ASCII;
            m_lsTerminators.Add(0x0A);
            m_lsTerminators.Add(0x0D);
        }

        public AsciiFormat(IXmlLoad xl) : base(xl) {
            sTransmitTerminator = xl.Load("TransmitTerminator", "");
        }

        public override void SetConfig(IXmlSave xs) {
            xs = makeRoot(xs);
            xs.Save("TransmitTerminator", m_sTransmitTerminator);
        }

        #region IAsciiFormat

        /// <summary>
        /// Keeps the text and its ASCII bytes in step. An empty string sets the byte array to null,
        /// and getTerminatingArray then returns null.
        /// </summary>
        public String sTransmitTerminator {
            get { return m_sTransmitTerminator; }
            set {

                m_sTransmitTerminator = value;

                if (m_sTransmitTerminator.Length > 0) {
                    ASCIIEncoding ae = new ASCIIEncoding();
                    m_baTerminatingBytes = ae.GetBytes(m_sTransmitTerminator);
                } else
                    m_baTerminatingBytes = null;
            }
        }

        #endregion

        public Byte[] getTerminatingArray() {
            return m_baTerminatingBytes;
        }

        /// <summary>
        /// True when the array is strictly longer than the transmit terminator and ends with its
        /// bytes. The string length serves as the byte count because ASCII gives one byte per
        /// character. Example: with terminator "\r\n" and bytes {0x41,0x0D,0x0A}, 3 &gt; 2, so
        /// bytes[1] and bytes[2] are compared with 0x0D and 0x0A and the result is true. With no
        /// terminator, any non-empty array counts as terminated.
        /// </summary>
        public bool isTerminated(Byte[] bytes) {
            Int32 nLen = m_sTransmitTerminator.Length;

            bool bTerminated = bytes.Length > nLen;

            for (int n = 0; bTerminated && n < nLen; n++) {
                bTerminated = bytes[bytes.Length - nLen + n] == m_baTerminatingBytes[n];
            }

            return bTerminated;
        }
    }

    public class BinaryFormat : BaseFormat, IBinaryFormat {

        protected int m_nMaxSize;
        protected int m_nMaxDelay;

        /// <summary>
        /// MaxSize 1 and MaxDelay 0 are the same values the XML constructor uses when these are
        /// missing.
        /// </summary>
        public BinaryFormat() {
            m_sf = StreamFormat.Binary;
            m_nMaxSize = 1;
        }

        public BinaryFormat(IXmlLoad xl) : base(xl) {
            m_nMaxDelay = xl.Load("MaxDelay", 0);
            m_nMaxSize = xl.Load("MaxSize", 1);
        }

        /// <summary>
        /// Appends MaxDelay and MaxSize inside the "Format" child from makeRoot, where
        /// BinaryFormat(IXmlLoad) reads them back.
        /// </summary>
        public override void SetConfig(IXmlSave xs) {
            xs = makeRoot(xs);
            xs.Save("MaxDelay", m_nMaxDelay);
            xs.Save("MaxSize", m_nMaxSize);
        }
        #region IBinaryFormat

        int IBinaryFormat.nMaxSize { get { return m_nMaxSize; } set { m_nMaxSize = value; } }

        int IBinaryFormat.nMaxDelay { get { return m_nMaxDelay; } set { m_nMaxDelay = value; } }
        #endregion


    }
}
