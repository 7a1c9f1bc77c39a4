/*
 * Describes an ASCII stream format with an optional transmit terminator, held both as text and as
 * its ASCII bytes. The sTransmitTerminator setter keeps the two in step. The XML constructor loads
 * the base format and then TransmitTerminator, SetConfig writes it under the element makeRoot
 * builds, and isTerminated checks the tail of a byte array against the cached bytes.
 */
using System.Text;
using System.Xml;
using Ixmebex.HubHelper;
using HubComms;

namespace HubConfig
{
    public class AsciiFormat : BaseFormat, IAsciiFormat
    {
        //  Terminator Text
        protected string m_sTransmitTerminator = "";
        public string sTransmitTerminator
        {
            get { return m_sTransmitTerminator; }
            set
            {
                m_sTransmitTerminator = value;
                // An empty terminator stores null rather than an empty array, and isTerminated
                // never reads the array in that case.
                if (m_sTransmitTerminator.Length > 0)
                {
                    ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                    m_baTerminatingBytes = ascii.GetBytes(m_sTransmitTerminator);
                }
                else
                {
                    m_baTerminatingBytes = null;
                }
            }
        }


        protected byte[] m_baTerminatingBytes;

        public AsciiFormat()
        {
            m_sf = StreamFormat.Ascii;
            // Only the parameterless constructor adds these two; the XML constructor takes its
            // terminators from Terminator child elements in the base.
            m_lsTerminators.Add(10);    //  New format always has LINEFEED terminator ready for ASCII
            m_lsTerminators.Add(13);    //  New format always has CARRIAGE RETURN terminator ready for ASCII
        }

        public AsciiFormat(XmlElement xEl)
            : base(xEl)
        {
            sTransmitTerminator = base.GetXmlString(xEl, "TransmitTerminator", "");
        }

        public override void SetConfig(XmlDocument doc, XmlElement cEl)
        {
            XmlElement fEl = makeRoot(doc, cEl);
            SetXmlString(doc, fEl, "TransmitTerminator", m_sTransmitTerminator);
        }

        #region IAsciiFormat implementation

        public byte[] getTerminatingArray()
        {
            return m_baTerminatingBytes;
        }

        public bool isTerminated(byte[] bytes)
        {
            int len = m_sTransmitTerminator.Length;
            bool bResult = false;
            // ASCII gives one byte per character, so len matches the cached array, and the array
            // must be strictly longer than the terminator. With "\r\n" ({13,10}), the array
            // {65,13,10} matches index 1 to 13 and index 2 to 10 and returns true, but {13,10}
            // alone returns false. With an empty terminator, any non-empty array returns true.
            if (bytes.Length > len)
            {
                int k = 0;
                bResult = true;
                while ((bResult == true) && (k < len))
                {
                    bResult = (bytes[bytes.Length - len + k] == m_baTerminatingBytes[k]);
                    k++;
                }
            }
            return bResult;
        }

        #endregion
    }
}
