using System;
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    /// <summary>
    /// Modem Settings/Parameters
    /// </summary>
    public class MS : IType4Command
    {
        /// <summary>
        /// Version Number of the Modem
        /// </summary>
        public string MV
        {
            get { return m_oMV.sVersion; }
        }

        /// <summary>
        /// Modem Dwell Duration
        /// </summary>
        public Params.DD DD
        {
            get { return m_oDD; }
        }

        /// <summary>
        /// Modem MD
        /// </summary>
        public Params.MD MD
        {
            get { return m_oMD; }
        }

        /// <summary>
        /// Modem UD
        /// </summary>
        public Params.UD UD
        {
            get { return m_oUD; }
        }

        /// <summary>
        /// Slot Duration
        /// </summary>
        public Params.TS TS
        {
            get { return m_oTS; }
        }

        /// <summary>
        /// Modem Power
        /// </summary>
        public Params.P P
        {
            get { return m_oP; }
        }

        /// <summary>
        /// Modem MR
        /// </summary>
        public Params.MR MR
        {
            get { return m_oMR; }
        }

        /// <summary>
        /// Modem Skip Misses
        /// </summary>
        public Params.SM SM
        {
            get { return m_oSM; }
        }

        /// <summary>
        /// Modem Threshold
        /// </summary>
        public Params.THR THR
        {
            get { return m_oTHR; }
        }

        /// <summary>
        /// Modem ICT
        /// </summary>
        public Params.ICT ICT
        {
            get { return m_oICT; }
        }

        /// <summary>
        /// Modem Frequency Test
        /// </summary>
        public Params.FQ FQ
        {
            get { return m_oFQ; }
        }

        /// <summary>
        /// Modem Multi Byte Response Packet Format
        /// </summary>
        public Params.MST MST
        {
            get { return m_oMST; }
        }

        /// <summary>
        /// Modem Frequency Selection Byte
        /// </summary>
        public Params.B B
        {
            get { return m_oB; }
        }


        private Params.MV m_oMV = new Params.MV();
        private Params.DD m_oDD = new Params.DD();
        private Params.MD m_oMD = new Params.MD();
        private Params.UD m_oUD = new Params.UD();
        private Params.TS m_oTS = new Params.TS();
        private Params.P m_oP = new Params.P();
        private Params.MR m_oMR = new Params.MR();
        private Params.SM m_oSM = new Params.SM();
        private Params.THR m_oTHR = new Params.THR();
        private Params.ICT m_oICT = new Params.ICT();
        private Params.FQ m_oFQ = new Params.FQ();
        private Params.MST m_oMST = new Params.MST();
        private Params.B m_oB = new Params.B();

        /// <summary>
        /// Modem Commands
        /// </summary>
        /// <param name="sParams">command response parameters</param>
        public MS(string sParams = "")
            : base("MS")
        {
            // InitMS must run before DecodeString, because it builds the pattern and registers the
            // parameters that the decode fills. A null or empty reply skips decoding, so every
            // parameter keeps its default.
            InitMS();
            if (!String.IsNullOrEmpty(sParams))
            {
                DecodeString(sParams);
            }
        }

        private void InitMS()
        {
            // Each alternative is a comma-prefixed tag followed by a named group. The group names
            // match the names passed to each parameter's base constructor, which is how a decoded
            // value reaches its parameter. The character ranges here (TS, P, MR and SM 0-7; FQ and
            // MST 0-1) match the min/max those parameters declare. B's value takes the form
            // count/used, e.g. ",B64/12.5".
            m_pCmd = new ParamSet(@"(,MV(?<MV>[0-9.]+)|,DD(?<DD>[0-9]+)|,MD(?<MD>[0-9]+)|,UD(?<UD>[0-9]+)|,TS(?<TS>[0-7])|,P(?<P>[0-7])|,MR(?<MR>[0-7])|,SM(?<SM>[0-7])|,THR(?<THR>[0-9]+)|,ICT(?<ICT>[0-9]+)|,FQ(?<FQ>[0-1])|,MST(?<MST>[0-1])|,B(?<B>[0-9]+/[0-9.]+))+", "Modem Parameters");
            // Only parameters registered here can receive a value from a decoded reply.
            AddParam(m_oMV);
            AddParam(m_oDD);
            AddParam(m_oMD);
            AddParam(m_oUD);
            AddParam(m_oTS);
            AddParam(m_oP);
            AddParam(m_oMR);
            AddParam(m_oSM);
            AddParam(m_oTHR);
            AddParam(m_oICT);
            AddParam(m_oFQ);
            AddParam(m_oMST);
            AddParam(m_oB);
        }


        /// <summary>
        /// A set of classes that represent all of the parameters in use for this class of Object.
        /// </summary>
        public class Params
        {
            /// <summary>
            /// Version of the modem.
            /// </summary>
            public class MV : IType4Parameter
            {
                /// <summary>
                /// The version is kept as text because a value such as "1.2" is not an integer.
                /// </summary>
                public string sVersion { get { return m_sVersion; } }
                private string m_sVersion = "";

                /// <summary>
                /// The range is all zero because the value is held as a string rather than in
                /// ParameterValue.
                /// </summary>
                public MV()
                    : base("MV", 0, 0, 0, 0)
                {
                }

                /// <summary>
                /// Set the value, but allow string values. 
                /// </summary>
                /// <param name="sVal">Value to set it to</param>
                /// <returns>true</returns>
                public override bool setVal(string sVal)
                {
                    // Any text is accepted and the call always reports success.
                    m_sVersion = sVal;
                    return true;
                }
            }

            /// <summary>
            /// Modem Dwell Duration
            /// </summary>
            public class DD : IType4Parameter
            {
                /// <summary>
                /// This allows 32..4096 in steps of 32, which is 128 values; the default of 256 is
                /// the 8th step.
                /// </summary>
                public const int CONST_DD_MIN = 32;
                public const int CONST_DD_MAX = 4096;
                public const int CONST_DD_STEP = 32;
                public const int CONST_DD_DEFAULT = 256;

                public DD()
                    : base("DD", CONST_DD_MIN, CONST_DD_MAX, CONST_DD_STEP, CONST_DD_DEFAULT)
                {
                }
            }

            /// <summary>
            /// Modem MD
            /// </summary>
            public class MD : IType4Parameter
            {
                /// <summary>
                /// This allows 32..32768 in steps of 32, which is 1024 values.
                /// </summary>
                public const int CONST_MD_MIN = 32;
                public const int CONST_MD_MAX = 32768;
                public const int CONST_MD_STEP = 32;
                public const int CONST_MD_DEFAULT = 512;

                public MD()
                    : base("MD", CONST_MD_MIN, CONST_MD_MAX, CONST_MD_STEP, CONST_MD_DEFAULT)
                {
                }
            }

            /// <summary>
            /// Modem UD
            /// </summary>
            public class UD : IType4Parameter
            {
                /// <summary>
                /// This is the same range as DD, but the default is 512, the 16th step.
                /// </summary>
                public const int CONST_UD_MIN = 32;
                public const int CONST_UD_MAX = 4096;
                public const int CONST_UD_STEP = 32;
                public const int CONST_UD_DEFAULT = 512;

                public UD()
                    : base("UD", CONST_UD_MIN, CONST_UD_MAX, CONST_UD_STEP, CONST_UD_DEFAULT)
                {
                }
            }

            /// <summary>
            /// Modem TS
            /// </summary>
            public class TS : IType4Parameter
            {
                /// <summary>
                /// The range 0..7 matches the [0-7] class in the reply pattern.
                /// </summary>
                public const int CONST_TS_MIN = 0;
                public const int CONST_TS_MAX = 7;
                public const int CONST_TS_STEP = 1;
                public const int CONST_TS_DEFAULT = 3;

                public TS()
                    : base("TS", CONST_TS_MIN, CONST_TS_MAX, CONST_TS_STEP, CONST_TS_DEFAULT)
                {
                }
            }

            /// <summary>
            /// Modem P
            /// </summary>
            public class P : IType4Parameter
            {
                public const int CONST_P_MIN = 0;
                public const int CONST_P_MAX = 7;
                public const int CONST_P_STEP = 1;
                public const int CONST_P_DEFAULT = 1;

                public P()
                    : base("P", CONST_P_MIN, CONST_P_MAX, CONST_P_STEP, CONST_P_DEFAULT)
                {
                }
            }

            /// <summary>
            /// Modem MR
            /// </summary>
            public class MR : IType4Parameter
            {
                public MR()
                    : base("MR", 0, 7, 1, 1)
                {
                }
            }

            /// <summary>
            /// Modem SM
            /// </summary>
            public class SM : IType4Parameter
            {
                public SM()
                    : base("SM", 0, 7, 1, 1)
                {
                }
            }

            /// <summary>
            /// Modem THR
            /// </summary>
            public class THR : IType4Parameter
            {
                /// <summary>
                /// The pattern accepts any digits, so values above 14 reach the base range check.
                /// </summary>
                public THR()
                    : base("THR", 0, 14, 1, 0)
                {
                }
            }

            /// <summary>
            /// Modem ICT
            /// </summary>
            public class ICT : IType4Parameter
            {
                /// <summary>
                /// This is the same range and step as MD, with the default at the minimum.
                /// </summary>
                public ICT()
                    : base("ICT", 32, 32768, 32, 32)
                {
                }
            }

            /// <summary>
            /// Modem Frequency Test
            /// </summary>
            public class FQ : IType4Parameter
            {
                public FQ()
                    : base("FQ", 0, 1, 1, 0)
                {
                }
            }

            /// <summary>
            /// Modem Multi Byte Response Packet Format
            /// </summary>
            public class MST : IType4Parameter
            {
                public MST()
                    : base("MST", 0, 1, 1, 0)
                {
                }
            }

            /// <summary>
            /// Modem/Acoustic Band selection
            /// </summary>
            public class B : IType4Parameter
            {
                public decimal Used { get { return m_dUsed; } }
                private decimal m_dUsed;

                /// <summary>
                /// This is the range for the first, integer part of the count/used pair.
                /// </summary>
                public B()
                    : base("B", 4, 512, 1, 512)
                {
                }

                /// <summary>
                /// Set the value, but allow string values. 
                /// </summary>
                /// <param name="sVal">Value to set it to</param>
                /// <returns>true if the value has two parts</returns>
                public override bool setVal(string sVal)
                {
                    bool bRet = false;
                    // For example, "64/12.5" splits into "64" and "12.5". Text with no slash, or
                    // with more than one, is rejected.
                    string[] sArray = sVal.Split('/');

                    bRet = sArray.Length == 2;
                    if (bRet)
                    {
                        //Parse the ParameterValue out.
                        int nVal;
                        // The integer part is stored only if it parses and is within 4..512;
                        // otherwise ParameterValue keeps its previous value.
                        if (Int32.TryParse(sArray[0], out nVal) == true && isValid(nVal) == true)
                        {
                            ParameterValue = nVal;
                            bRet = true;
                        }

                        // The second part is parsed as a decimal using the current culture, e.g.
                        // 12.5, and is stored independently of the first part.
                        decimal dVal;
                        if (Decimal.TryParse(sArray[1], out dVal) == true)
                        {
                            m_dUsed = dVal;
                        }
                    }

                    return bRet;
                }
            }

        }
    }
}
