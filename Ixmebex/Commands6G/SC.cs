using Ixmebex.CommsLib6G;
using System;

namespace Ixmebex.Commands6G
{
    /// <summary>
    /// GD (98) SC Command Definition
    /// </summary>
    public class SC : IType4Command
    {
        /// <summary>
        /// Unique Identifier of the Modem
        /// </summary>
        public string UID
        {
            get { return m_oUid.sUID; }
        }

        /// <summary>
        /// Modem Address
        /// </summary>
        public string AD
        {
            get { return m_oAD.sAddress; }
        }

        /// <summary>
        /// Working Transponder Type
        /// </summary>
        public Params.WKT WKT
        {
            get { return m_oWKT; }
        }

        /// <summary>
        /// Height Pressure Ratio
        /// </summary>
        public Params.HPR HPR
        {
            get { return m_oHPR; }
        }

        /// <summary>
        /// Battery Status
        /// </summary>
        public Params.BT BT
        {
            get { return m_oBT; }
        }

        /// <summary>
        /// Overheat Status
        /// </summary>
        public Params.OV OV
        {
            get { return m_oOV; }
        }

        /// <summary>
        /// Cover Open Switch Status
        /// </summary>
        public Params.CAS CAS
        {
            get { return m_oCAS; }
        }

        /// <summary>
        /// List of Stored Letters
        /// </summary>
        public Params.STR STR
        {
            get { return m_oSTR; }
        }

        private Params.UID m_oUid = new Params.UID();
        private Params.AD m_oAD = new Params.AD();
        private Params.WKT m_oWKT = new Params.WKT();
        private Params.HPR m_oHPR = new Params.HPR();
        private Params.BT m_oBT = new Params.BT();
        private Params.OV m_oOV = new Params.OV();
        private Params.CAS m_oCAS = new Params.CAS();
        private Params.STR m_oSTR = new Params.STR();

        /// <summary>
        /// Help name
        /// </summary>
        /// <param name="sParams">Secure response parameters</param>
        public SC(string sParams = "")
            : base("SC")
        {
            InitSC();
            if (!String.IsNullOrEmpty(sParams))
            {
                // This strips the "SC:..." header up to the first comma but keeps the comma,
                // because every pattern alternative starts with one. For example, "SC:1,AD123,BT5"
                // becomes ",AD123,BT5". A header with no comma is passed on unchanged.
                if (sParams.StartsWith("SC:"))
                {
                    int Index = sParams.IndexOf(',');
                    if (Index > -1)
                    {
                        sParams = sParams.Substring(Index);
                    }
                }

                DecodeString(sParams);
            }
        }

        /// <summary>
        /// Encodes a new secure command
        /// </summary>
        /// <returns>Secure String</returns>
        public override string ToString()
        {
            // The UID and AD parts shown end with a comma, and the final character is dropped on
            // the assumption that it is a trailing comma.
            string ReturnString = m_oUid.ToString() +
                                m_oAD.ToString() +
                                WKT.ToString() +
                                HPR.ToString() +
                                BT.ToString() +
                                OV.ToString() +
                                CAS.ToString() +
                                STR.ToString();
            return ReturnString.Substring(0, ReturnString.Length - 1);
        }

        private void InitSC()
        {
            // The group names must equal the names given to each parameter's base constructor. BT
            // accepts ';' and capitals so that flags such as "5;DIS1;CHG0" stay in one value.
            m_pCmd = new ParamSet(@"(,U(?<UID>[0-9A-F]+)|,AD(?<AD>[0-9]+)|,WKT(?<WKT>[1-4])|,HPR(?<HPR>[0-9]+)|,BT(?<BT>[0-9;A-Z]+)|,CAS(?<CAS>[0-1])|,OV(?<OV>[0-1])|,STR(?<STR>[;A-Z]+)|)+", "Secure Parameters");
            AddParam(m_oUid);
            AddParam(m_oAD);
            AddParam(m_oWKT);
            AddParam(m_oHPR);
            AddParam(m_oBT);
            AddParam(m_oCAS);
            AddParam(m_oOV);
            AddParam(m_oSTR);
        }

        /// <summary>
        /// A set of classes that represent all of the parameters in use for this class of Object.
        /// </summary>
        public class Params
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            public Params()
            {
            }

            /// <summary>
            /// Address of the Modem
            /// </summary>
            public class AD : IType4Parameter
            {
                public string sAddress { get { return m_sAddress; } }
                private string m_sAddress = "";

                /// <summary>
                /// Because setVal is overridden to store text, the 101..9999 range is not applied
                /// to the stored address.
                /// </summary>
                public AD()
                    : base("AD", 101, 9999, 1, 1)
                {
                }

                /// <summary>
                /// Set the value, but allow string values. 
                /// </summary>
                /// <param name="sVal">Value to set it to</param>
                /// <returns>true</returns>
                public override bool setVal(string sVal)
                {
                    // Any text is accepted as the address and kept as given.
                    m_sAddress = sVal;
                    return true;
                }

                public override string ToString()
                {
                    return "AD" + m_sAddress + ",";
                }
            }

            /// <summary>
            /// Unique Device Identifier.
            /// </summary>
            public class UID : IType4Parameter
            {
                public string sUID { get { return m_sUID; } }
                private string m_sUID = "";

                public UID()
                    : base("UID", 0, 0, 0, 0)
                {
                }

                /// <summary>
                /// Set the value, but allow string values. 
                /// </summary>
                /// <param name="sVal">Value to set it to</param>
                /// <returns>true</returns>
                public override bool setVal(string sVal)
                {
                    m_sUID = sVal;
                    return true;
                }

                public override string ToString()
                {
                    return "U" + m_sUID + ",";
                }
            }

            /// <summary>
            /// Working Transponder Type
            /// </summary>
            public class WKT : IType4Parameter
            {
                public WKT()
                    : base("WKT", 1, 4, 1, 1)
                {
                    // isSet tells a type reported by the modem apart from the default of 1.
                    isSet = false;
                }

                public bool isSet { get; private set; }

                /// <summary>
                /// Set the value, but allow string values. 
                /// </summary>
                /// <param name="sVal">Value to set it to</param>
                /// <returns>true</returns>
                public override bool setVal(string sVal)
                {
                    // isSet becomes true even if the base call rejects the value.
                    isSet = true;
                    return base.setVal(sVal);
                }
            }

            /// <summary>
            /// Height Pressure Ratio.
            /// </summary>
            public class HPR : IType4Parameter
            {
                public HPR()
                    : base("HPR", 0, 99, 1, 23)
                {
                }
            }

            /// <summary>
            /// Battery Status.
            /// </summary>
            public class BT : IType4Parameter
            {
                public ParameterFlag bDIS { get { return m_bDisconnected; } }
                public ParameterFlag bCHG { get { return m_bCharging; } }

                private ParameterFlag m_bDisconnected;
                private ParameterFlag m_bCharging;

                public BT()
                    : base("BT", 0, 9, 1, 0)
                {
                }

                /// <summary>
                /// Set the value, but allow string values. 
                /// </summary>
                /// <param name="sVal">Value to set it to</param>
                /// <returns>true</returns>
                public override bool setVal(string sVal)
                {
                    bool bRet = false;
                    // For example, "5;DIS1;CHG0" gives the level 5 and then the flags. Split
                    // always yields at least one element.
                    string[] sArray = sVal.Split(';');

                    if (sArray.Length > 0)
                    {
                        //Parse the ParameterValue out.
                        int nVal;
                        // A level outside 0..9 or one that is not numeric leaves ParameterValue
                        // unchanged and returns false, but the flags are still read.
                        if (int.TryParse(sArray[0], out nVal) == true && isValid(nVal))
                        {
                            bRet = true;
                            ParameterValue = nVal;
                        }

                        foreach (string sItem in sArray)
                        {
                            if (sItem.StartsWith("DIS"))
                            {
                                // The text after the three-letter prefix is converted; "DIS1"
                                // passes "1".
                                m_bDisconnected = ConvertParamFlag(sItem.Substring(3));
                            }
                            else if (sItem.StartsWith("CHG"))
                            {
                                m_bCharging = ConvertParamFlag(sItem.Substring(3));
                            }
                        }
                    }

                    return bRet;
                }
            }

            /// <summary>
            /// Overheat Status.
            /// </summary>
            public class OV : IType4Parameter
            {
                public OV()
                    : base("OV", 0, 1, 1, 0)
                {
                }
            }

            /// <summary>
            /// Cover Open Switch Status.
            /// </summary>
            public class CAS : IType4Parameter
            {
                public CAS()
                    : base("CAS", 0, 1, 1, 0)
                {
                }
            }

            /// <summary>
            /// List of Stored Letters.
            /// </summary>
            public class STR : IType4Parameter
            {
                public string sStored { get { return m_sStored; } }

                private string m_sStored = "";

                public STR()
                    : base("STR", 0, 0, 0, 0)
                {
                }

                /// <summary>
                /// Set the value, but allow string values. 
                /// </summary>
                /// <param name="sVal">Value to set it to</param>
                /// <returns>true</returns>
                public override bool setVal(string sVal)
                {
                    // The stored items are kept as raw text, e.g. "A;C".
                    m_sStored = sVal;
                    return true;
                }
            }
        }
    }
}
