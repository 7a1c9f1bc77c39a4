using System.Linq;
using System.Xml;
using Ixmebex.HubHelper;
using HubComms;

namespace HubConfig
{
    /// <summary>
    /// This class permits the Hub to stream one Binary SF telegram at a time, without any intentional pauses.
    /// As the Hub cannot guarantee delivering or receiving complete-telegram aligned data across large network latency, this permits the full-size and timing of the telegrams to be controlled.
    /// 
    /// Refer to the HubComms package. Class BinaryStreamFormatter is used for Producing telegrams.
    /// Class BinaryStreamParser is used to recover telegrams. Note: there is no Tx interpretation of the Binary Send-to-Field format.
    /// </summary>
    public class BinaryFormat : BaseFormat, IBinaryFormat
    {
        /// <summary>
        /// MaxSize defaults to 1 both here and when absent from the XML.
        /// </summary>
        protected int m_nMaxSize;       //  The SF-BINARY protocol used to check data from the USBL when transmitting this telegram. Older units won't respond correctly.
        protected int m_nMaxDelay;      //  The SF-BINARY protocol used to wait for silence on the transmitting interface. Because we're programmatically streaming telegrams, no such wait period has been necessary.

        public BinaryFormat() 
        {
            m_sf = StreamFormat.Binary;
            m_nMaxSize = 1;     //  Can counter-intuitively, the MaxSize is always SET to bloody 1!
        }

        public BinaryFormat(XmlElement xEl)
            : base(xEl)
        {
            // Read after the base constructor so the Format child is already parsed; both values
            // sit on the Format element itself.
            m_nMaxDelay = GetXmlVal(xEl, "MaxDelay", 0);
            m_nMaxSize = GetXmlVal(xEl, "MaxSize", 1);     //  This is always (hard-coded in the GUI) to 1!
        }
        public override void SetConfig(XmlDocument doc, XmlElement cEl)
        {
            XmlElement fEl = makeRoot(doc, cEl);
            SetXmlString(doc, fEl, "MaxDelay", m_nMaxDelay.ToString());
            SetXmlString(doc, fEl, "MaxSize", m_nMaxSize.ToString());
        }

        #region IBinaryFormat implementation

        /// <summary>
        /// Implemented explicitly, so these are reachable only through IBinaryFormat.
        /// </summary>
        int IBinaryFormat.nMaxSize
        {
            get { return m_nMaxSize; }
            set { m_nMaxSize = value; }             //  The more modern USBLs respond even when the MaxSize is set to 1. By default this value is constrained to 1, by hard-coding in the GUI (the property grid doesn't allow this to be set externally). 
        }
        int IBinaryFormat.nMaxDelay
        {
            get { return m_nMaxDelay; }             //  The more modern USBLs don't require a Delay to be signalled
            set { m_nMaxDelay = value; }
        }
        #endregion
    }
}
