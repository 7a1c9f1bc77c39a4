using System;
using System.Runtime.InteropServices;
using System.Numerics;

using System.Xml;
using System.Xml.Serialization;
using Ixmebex.Helpers;

namespace Ixmebex.Time
{
    [Serializable]
    public class MachineTimeReference
    {

        #region Fields
        /// <summary>
        /// Memeber variable stores value for
        /// reference frequency
        /// </summary>
        long m_nFrequencyReference = -1;
        /// <summary>
        /// Member variable stores value for
        /// reference highperformance counter
        /// </summary>
        long m_nCounterReference = -1;

        /// <summary>
        /// Member variable stores value for
        /// UTC reference
        /// </summary>
        DateTime m_UTCReference = DateTime.MinValue;
        /// <summary>
        /// Time source for machine PTP reference...
        /// </summary>
        ETimeSource m_TimeSource = ETimeSource.Undefined;

        /// <summary>
        /// member variable stores value for
        /// M1-M2 time offset
        /// </summary>
        // defaults to that time reference are identical...
        double m_PCtoPCTimeOffsetSeconds = 0;
        /// <summary>
        /// Member variable stores value for
        /// reference is valid or not
        /// </summary>
        bool m_bIsValid = false;
        /// <summary>
        /// PTP Offset from UTC mapping
        /// </summary>
        long m_PTPOffsetTicks;
        #endregion Fields

        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="MachineTimeReference"/> class.
        /// </summary>
        public MachineTimeReference()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MachineTimeReference"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public MachineTimeReference(MachineTimeReference value)
        {
            IsValid = value.IsValid;
            FrequencyReference = value.FrequencyReference;
            CounterReference = value.CounterReference;
            UTCReference = value.UTCReference;
            PCtoPCTimeOffsetSeconds = value.PCtoPCTimeOffsetSeconds;
            TimeSource = value.TimeSource;
            // The cached QPC offset is copied from the source as it is, not recomputed from the
            // copied references.
            PTPOffsetTicks = value.PTPOffsetTicks;

            // This is calculated from the reference, not seperately stored
            m_QPCOffset = value.GetQPCOffsetTicks();
        }

        #endregion Init

        #region Time

        // link into native library
        [System.Runtime.InteropServices.DllImport("KERNEL32")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        // link into native library
        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);


        /// <summary>
        /// Initialize machine performance reference
        /// </summary>
        public void InitializeReferenceFieldsFromMachine()
        {
            // When QueryPerformanceFrequency fails, no field changes, so a new instance keeps its
            // -1 references and stays invalid.
            long nFrequency = 0;
            long nCounter = 0;

            // initialize reference...
            if (QueryPerformanceFrequency(out nFrequency))
            {
                // save tick timer...
                FrequencyReference = nFrequency;

                // save counter
                QueryPerformanceCounter(out nCounter);
                // The counter and the UTC clock are read one after the other so that the pair
                // describes the same instant. Any work placed between the two reads becomes a
                // fixed error in every later conversion.
                CounterReference = nCounter;

                // and machine time
                UTCReference = new DateTime(DateTime.UtcNow.Ticks, DateTimeKind.Utc);

                // these are the system clock's values, no WR or other adjustments, so set PC to PC offset to zero.
                this.PCtoPCTimeOffsetSeconds = 0;

                // The cached offset is UTC ticks minus counter × 10^7 / frequency. With frequency
                // 10,000,000 and counter 5,000,000,000, the offset is UTCReference.Ticks -
                // 5,000,000,000, so a later counter value c maps to c × 10^7 / frequency + offset.
                IsValid = true;

                m_QPCOffset = CalculateQPCOffset();
            }
        }

        /// <summary>
        /// Pre-computes the QPC offset from the references: utc = qpcTicks * 10^7/Freq + offset.
        /// </summary>
        private long CalculateQPCOffset()
        {
            return UTCReference.Ticks + MulDiv64(-CounterReference, 10000000, FrequencyReference);
        }
        #endregion Time

        #region PublicFields

        /// <summary>
        /// Gets or sets reference to PC HighPerformance Performance Frequency
        /// </summary>
        /// <value>The frequency reference.</value>
        [XmlElement("FRef")]
        public long FrequencyReference
        {
            get { return m_nFrequencyReference; }
            set { m_nFrequencyReference = value; }
        }

        /// <summary>
        /// Gets or sets reference to PC HivePerformance Counter
        /// </summary>
        /// <value>The counter reference.</value>
        [XmlElement("CRef")]
        public long CounterReference
        {
            get { return m_nCounterReference; }
            set { m_nCounterReference = value; }
        }

        /// <summary>
        /// Gets or sets UTC reference
        /// </summary>
        /// <value>The UTC reference.</value>
        [XmlElement("UTC")]
        public DateTime UTCReference
        {
            get { return m_UTCReference; }
            set { m_UTCReference = value; }
        }
        

        /// <summary>
        /// Gets or sets PC to PC time offset
        /// </summary>
        /// <value>M1 to M2 time offset.</value>
        [XmlElement("PCOff")]
        public double PCtoPCTimeOffsetSeconds
        {
            get { return m_PCtoPCTimeOffsetSeconds; }
            set { m_PCtoPCTimeOffsetSeconds = value; }
        }

        /// <summary>
        /// Gets or sets the is valid status.
        /// </summary>
        /// <value>Is valid.</value>
        [XmlElement("Valid")]
        public bool IsValid
        {
            get { return m_bIsValid; }
            set { m_bIsValid = value; }
        }

        /// <summary>
        /// Gets or sets the PTP time source.
        /// </summary>
        /// <value>Currrent time source.</value>
        [XmlElement("TSrc")]
        public ETimeSource TimeSource
        {
            get { return m_TimeSource; }
            set { m_TimeSource = value; }
        }

        /// <summary>
        /// Gets or sets the PTP reference offset in ticks.
        /// </summary>
        /// <value>Current PTP ticks offset.</value>
        [XmlElement("PTPOff")]
        public long PTPOffsetTicks
        {
            get { return m_PTPOffsetTicks; }
            set { m_PTPOffsetTicks = value; }
        }


        #endregion PublicFields

        #region Overrides

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            bool rval = false;

            // Because the exact runtime types must match, a derived instance never equals a base
            // instance even when all fields agree.
            if (obj == null || GetType() != obj.GetType())
            {
                return rval;
            }

            MachineTimeReference val = obj as MachineTimeReference;
            if (val != null)
            {
                // Only validity, frequency, counter and UTC are compared. The PC to PC offset,
                // time source, PTP offset and cached QPC offset do not affect equality.
                if (IsValid.Equals(val.IsValid))
                {
                    if (FrequencyReference.Equals(val.FrequencyReference))
                    {
                        if (CounterReference.Equals(val.CounterReference))
                        {
                            if (UTCReference.Equals(val.UTCReference))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="lhs">The left hand side operator.</param>
        /// <param name="rhs">The right hand side operator.</param>
        /// <returns>The results of the comparison</returns>
        public static bool operator ==(MachineTimeReference lhs, MachineTimeReference rhs)
        {
            bool rval = false;

            // Two null references are equal, exactly one null is not equal, and otherwise Equals
            // decides.
            if (ReferenceEquals(lhs, null) && ReferenceEquals(rhs, null))
            {
                rval = true;
            }
            else if (!ReferenceEquals(lhs, null) && !ReferenceEquals(rhs, null))
            {
                if (lhs.Equals(rhs))
                {
                    rval = true;
                }
                else
                {
                    rval = false;
                }
            }
            else
            {
                rval = false;
            }

            return rval;

        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="lhs">The left hand side operator.</param>
        /// <param name="rhs">The right hand side operator.</param>
        /// <returns>The results of the comparison</returns>
        public static bool operator !=(MachineTimeReference lhs, MachineTimeReference rhs)
        {
            bool rval = false;

            // This mirrors operator == with every result negated.
            if (ReferenceEquals(lhs, null) && ReferenceEquals(rhs, null))
            {
                rval = false;
            }
            else if (!ReferenceEquals(lhs, null) && !ReferenceEquals(rhs, null))
            {
                if (lhs.Equals(rhs))
                {
                    rval = false;
                }
                else
                {
                    rval = true;
                }
            }
            else
            {
                rval = true;
            }

            return rval;
        }


        /// <summary>
        /// Overrides the default
        /// </summary>
        public override string ToString()
        {
            string txtfmt = "IsValid={0}, Freq={1}, Counter={2}, UTC={3}, TimeSource={4}, PTPOffsetSeconds={5}";
            string txt = string.Format(txtfmt, IsValid.ToString(), FrequencyReference.ToString(),
                CounterReference.ToString(), UTCReference.ToString(), TimeSource.ToString(), PTPOffsetTicks.ToString());
            return txt;
        }

       


        #endregion Overrides

        #region Conversion methods

        /// <summary>
        /// Gets the current time.  Will take
        /// into account PC to PC time differences
        /// </summary>
        /// <returns>Corrected AMT</returns>
        public QPCDateTime GetDateTime()
        {
            QPCDateTime currenttime = QPCDateTime.MinValue;

            // An invalid reference returns QPCDateTime.MinValue without reading the counter, and
            // so does every method built on this one.
            if (IsValid)
            {
                // this gets time from master UTC reference, that at slaves should be synced to master
                // from PTP  messages...
                currenttime = GetQPCTimeWithoutPCToPCOffset();

                // there is an offset between master and slave time references,
                // add in PC to PC offset
                long nTicksPerSecond = 10000000;
                // The seconds offset becomes whole 100 ns ticks. For example, 0.0012345 s gives
                // 12,345 ticks, and anything below 50 ns is lost.
                currenttime += new TimeSpan((long)Math.Round(PCtoPCTimeOffsetSeconds * nTicksPerSecond));
            }

            return currenttime;

        }

        /// <summary>
        /// Gets the current time.  Will not take
        /// into account PC to PC time difference,
        /// should be used as basis for WR and PTP references...
        /// </summary>
        /// <returns>The current time not taking into account PC to PC time offset.</returns>
        public QPCDateTime GetQPCTimeWithoutPCToPCOffset()
        {
            QPCDateTime currenttime = QPCDateTime.MinValue;

            if (IsValid)
            {
                // get count
                long nCounter = 0;
                QueryPerformanceCounter(out nCounter);
                // Elapsed seconds since the reference. For example, the counter advanced
                // 30,000,000 at frequency 10,000,000 gives 3.0 s, which becomes 30,000,000 ticks
                // added to UTCReference.
                double nTimeDiffSeconds = (double)(nCounter - CounterReference) / (double)FrequencyReference;

                // convert to ticks
                long nTicksPerSecond = 10000000;
                // Math.Round uses round-half-to-even here, so an exact half tick goes to the even
                // neighbour.
                long nTicksOffset = (long)Math.Round(nTimeDiffSeconds * nTicksPerSecond);

                // AddTicks throws ArgumentOutOfRangeException if the result falls outside the
                // DateTime range.
                currenttime = new QPCDateTime(UTCReference.AddTicks(nTicksOffset));
            }

            return currenttime;
        }

        /// <summary>
        /// Offset to use to convert a QPC tick count into UTC time count
        /// 
        /// utc = qpcTicks * 10^7/Freq + offset
        /// </summary>
        /// <returns>The QPC offset in ticks.</returns>
        public long GetQPCOffsetTicks()
        { 
            return m_QPCOffset; 
        }

        /// <summary>
        /// This is set only by InitializeReferenceFieldsFromMachine, LoadXML and the copy constructor.
        /// </summary>
        private long m_QPCOffset;

        /// <summary>
        /// Prevents overflow on muliply by using BigInt.  Could use an 
        /// asm MUL instruction in an umnaged C++ dll using intel assembler syntax
        /// on MS platforms...
        /// </summary>
        /// <param name="Operant">The operand.</param>
        /// <param name="Multiplier">The multiplier.</param>
        /// <param name="Divisor">The divisor.</param>
        /// <returns>Operand x Multiplier / Divisor</returns>
        long MulDiv64(long Operant, long Multiplier, long Divisor)
        {
            BigInteger bOperand = (BigInteger)Operant;
            BigInteger bMultiplier = (BigInteger)Multiplier;
            BigInteger bDivisor = (BigInteger)Divisor;

            // Counter times 10^7 can exceed the long range once the counter passes about 9.2 ×
            // 10^11 (for example 10^13 × 10^7 = 10^20), so the product is formed as a BigInteger.
            // The division truncates toward zero, so a negative operand rounds up: -75 × 1 / 10
            // gives -7, not -8.
            BigInteger bResult = bOperand * bMultiplier / bDivisor;

            // The explicit BigInteger to long conversion throws OverflowException if the quotient
            // does not fit.
            return (long)bResult;
        }

        /// <summary>
        /// Gets time in OLE Date format
        /// </summary>
        /// <returns>Converted time to OLE double date format</returns>
        public double GetDATE()
        {
            // An invalid reference yields the OLE date of QPCDateTime.MinValue.
            return GetDateTime().ToOADate();
        }

        /// <summary>
        /// Gets the Querry Performance Counter Time
        /// </summary>
        /// <returns>Current PC Time according to Highperformance Querry Clock</returns>
        public QPCDateTime GetQPCTime()
        {
            return GetDateTime();
        }

        #endregion Conversion methods


        #region PTP Methods

 

        /// <summary>
        /// Approximate a PTP time to a QPC time. Not accounting for any drift or anything, 
        /// just used to get sensor times like whiskey compasses approximatly...
        /// </summary>
        /// <param name="ptpTime">The PTP time.</param>
        /// <returns>The approximate QPC time.</returns>
        public QPCDateTime ApproximatePTPToQPCTime(PTPDateTime ptpTime)
        {
            // Subtracting the PTP offset is the exact inverse of ApproximateQPCToPTPTime, except
            // where the clamp applies. Kind and validity are carried over from the input.
            return new QPCDateTime(FixTickRange(ptpTime.Ticks-PTPOffsetTicks), ptpTime.Kind)
            {
                IsValid = ptpTime.IsValid
            };
        }

        /// <summary>
        /// Approximate a QPC time to a PTP time. Not accounting for any drift or anything, 
        /// just used to get sensor times like whiskey compasses approximatly...
        /// </summary>
        /// <param name="qpcTime">The QPC time.</param>
        /// <returns>The approximate PTP time.</returns>
        public PTPDateTime ApproximateQPCToPTPTime(QPCDateTime qpcTime)
        {
            return new PTPDateTime(FixTickRange(qpcTime.Ticks+PTPOffsetTicks), qpcTime.Kind)
            {
                IsValid = qpcTime.IsValid
            };
        }

        /// <summary>
        /// Approximate a current time PTP time. Not accounting for any drift or anything, 
        /// just used to get sensor times like whiskey compasses approximatly...
        /// </summary>
        /// <returns>PTP time</returns>
        public PTPDateTime GetApproximatePTPTime()
        {
            // This goes through GetQPCTime, so the PC to PC offset is included before the PTP
            // offset is added.
            QPCDateTime qpcTime = this.GetQPCTime();
            return new PTPDateTime(FixTickRange(qpcTime.Ticks+PTPOffsetTicks), qpcTime.Kind)
            {
                IsValid = qpcTime.IsValid
            };
        }

        /// <summary>
        /// Results below DateTime.MinValue ticks are raised to that value, and results above
        /// DateTime.MaxValue ticks are lowered to QPCDateTime.MaxValue ticks, so the time
        /// constructors are always given an in-range count.
        /// </summary>
        long FixTickRange(long nTicks)
        {
            // clamp these to be good PTP times...
            if (nTicks < DateTime.MinValue.Ticks)
            {
                nTicks = DateTime.MinValue.Ticks;
            }
            else if (nTicks > DateTime.MaxValue.Ticks)
            {
                nTicks = QPCDateTime.MaxValue.Ticks;
            }

            return nTicks;
        }

        #endregion PTP Methods

        #region XML file methods

        /// <summary>
        /// Save Machine Reference to an element node
        /// </summary>
        /// <param name="doc">Parent XmlDocument</param>
        /// <param name="parent">Parent Element</param>
        /// <param name="name">Element NAme</param>
        public void SaveXML(XmlDocument doc, XmlElement parent, string name)
        {
            // save config local handle of parent xmlnode
            XmlElement el = doc.CreateElement(name); parent.AppendChild(el);

            // The attribute names match the XmlElement names on the properties, and LoadXML reads
            // the same names, so the two methods must change together.
            XMLHelper.SaveAttribute(ref doc,ref el,"FRef", this.FrequencyReference);
            XMLHelper.SaveAttribute(ref doc, ref el, "CRef", this.CounterReference);
            XMLHelper.SaveAttribute(ref doc, ref el, "UTC", this.UTCReference);
            XMLHelper.SaveAttribute(ref doc, ref el, "PCOff", this.PCtoPCTimeOffsetSeconds);
            XMLHelper.SaveAttribute(ref doc, ref el, "Valid", this.IsValid);
            XMLHelper.SaveEnumAttribute<ETimeSource>(ref doc, ref el, "TSrc", this.TimeSource);
            XMLHelper.SaveAttribute(ref doc, ref el, "PTPOff", this.PTPOffsetTicks);
        }

        /// <summary>
        /// Seturn true on success, false on failure
        /// </summary>
        /// <param name="parent">Parent Element</param>
        /// <param name="name">Element Name</param>
        /// <returns>True on success, false on failure</returns>
        public bool LoadXML(XmlElement parent, string name)
        {
            bool success = false;

            XmlNodeList nodes = parent.GetElementsByTagName(name);
            // GetElementsByTagName searches the whole subtree, not only direct children. Zero or
            // several matches return false and leave every field unchanged.
            if (nodes != null && nodes.Count == 1)
            {
                XmlElement node = nodes[0] as XmlElement;
                if (node != null)
                {
                    // Missing attributes fall back to the same -1 and MinValue values a new
                    // instance starts with. A missing PCOff becomes NaN rather than 0.
                    this.FrequencyReference = XMLHelper.LoadAttribute(node,"FRef", -1L);
                    this.CounterReference = XMLHelper.LoadAttribute(node,"CRef", -1L);
                    this.UTCReference = XMLHelper.LoadAttribute(node,"UTC", DateTime.MinValue);
                    this.PCtoPCTimeOffsetSeconds = XMLHelper.LoadAttribute(node,"PCOff", double.NaN);
                    // Validity is taken from the file as stored, not derived from the loaded
                    // references.
                    this.IsValid = XMLHelper.LoadAttribute(node,"Valid", false);
                    this.TimeSource = XMLHelper.LoadEnumAttribute<ETimeSource>(node, "TSrc", ETimeSource.Undefined);
                    // A missing PTPOff loads as -1 tick, while a new instance starts with 0.
                    this.PTPOffsetTicks = XMLHelper.LoadAttribute(node,"PTPOff", -1L);
                    m_QPCOffset = (this.IsValid && this.FrequencyReference > 0) ? CalculateQPCOffset() : 0;
                    success = true;
                }
            }
           

            return success;
        }

        #endregion XML file methods
    }
}
