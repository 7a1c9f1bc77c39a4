/*
 * Decodes a volatile-status reply into WKT and HPR values, four on/off flags and a list of battery
 * records. InitVS builds a regex with named groups, registers the WKT, HPR and Flags parameters,
 * and adds the battery group as a bare ParseCfgParam named "BT" because its text covers several
 * batteries. SetParams walks the parsed entries: registered names go to their parameter's setVal,
 * while the BT text is split on commas into one BT object per battery, each decoding its own
 * semicolon-separated fields. The battery list is cleared at the start of each SetParams, so it
 * holds only the latest reply's batteries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class VS : IType4Command
    {
        #region enumerations/Flags


        /// <summary>
        /// Each flag is its own bit, so a reply with ",EXT,CAS" gives 1 | 8 = 9.
        /// </summary>
        [Flags]
        public enum FlagsVS
        {
            none = 0,
            EXT = (1 << 0),
            TILT = (1 << 1),
            OV = (1 << 2),
            CAS = (1 << 3),
        }

        #endregion


        #region ACF Members

        public Params.WKT WKT { get { return m_oWKT; } }
        public Params.HPR HPR { get { return m_oHPR; } }

        /// <summary>
        /// These read the Flags parameter, so all four are false until a reply containing a flags
        /// group is decoded.
        /// </summary>
        public bool EXT { get { return m_oFlags.HasFlag(FlagsVS.EXT); } }
        public bool TILT { get { return m_oFlags.HasFlag(FlagsVS.TILT); } }
        public bool OV { get { return m_oFlags.HasFlag(FlagsVS.OV); } }
        public bool CAS { get { return m_oFlags.HasFlag(FlagsVS.CAS); } }
        public int numBatteries { get { return m_lsBT.Count; } }
        public IEnumerable<Params.BT> BatteryList { get { return m_lsBT; } }
        /// <summary>
        /// Returns null when nIndex is at or past the battery count, e.g. index 2 with two
        /// batteries.
        /// </summary>
        public Params.BT Battery(int nIndex)
        {
            Params.BT oBT = null;
            if (nIndex < m_lsBT.Count)
                oBT = m_lsBT[nIndex];
            return oBT;
        }
        

        #endregion


        Params.WKT m_oWKT = new Params.WKT();
        Params.HPR m_oHPR = new Params.HPR();
        Params.Flags m_oFlags = new Params.Flags();
        List<Params.BT> m_lsBT = new List<Params.BT>();

        
        public VS(string sParams = "") : base ("VS")
        {

            InitVS();
 
            if (!String.IsNullOrEmpty(sParams))
                DecodeString(sParams);
        }

        /// <summary>
        /// Maps the known battery type codes to display names; any other code, including an empty
        /// one, is returned unchanged.
        /// </summary>
        public static string TypeToString(string sType)
        {
            string sRetVal = "";

            switch (sType)
            {
                case "LI":
                    sRetVal = "Lithium";
                    break;
                case "LI_ION":
                    sRetVal = "Lithium-Ion";
                    break;
                case "ALK":
                    sRetVal = "Alkaline";
                    break;
                default:
                    sRetVal = sType;
                    break;
            }


            return sRetVal;

        }

        private void InitVS()
        {

            // The Flags group captures the whole run with its commas, e.g. ",EXT,TILT". The greedy
            // BT group takes everything after the first ",BT", so for
            // ",WKT2,HPR23,EXT,BT0;VLT=6.0,BT1;VLT=6.0" it holds "0;VLT=6.0,BT1;VLT=6.0", and any
            // item after it is part of that text.
            m_pCmd = new ParamSet("(,WKT(?<WKT>[1-4])|,HPR(?<HPR>[0-9]+)|(?<Flags>(,EXT|,TILT|,OV|,CAS)+)|,BT(?<BT>.+))+",
                "Volatile Parameters");


            AddParam(m_oWKT);
            AddParam(m_oHPR);
            // Registered as "Flags" to match the regex group, so SetParams routes the flag text
            // here.
            AddParam(m_oFlags);
 
            // wand battery parameters will be specified as a single long thing...
            m_pCmd.m_lsParams.Add(new ParseCfgParam("BT"));

        }

        /// <summary>
        /// bRetVal keeps only the result of the last registered parameter's setVal; battery parsing
        /// never changes it, so a reply holding only BT data returns false.
        /// </summary>
        protected override bool SetParams()
        {
            bool bRetVal = false;
            IType4Parameter oParam = null;
            Params.BT oBT = null;

            // Cleared first so batteries from an earlier reply do not remain when the new one has
            // fewer or none.
            m_lsBT.Clear();
            
            foreach (ParseCfgParam oCfg in m_pCmd.m_lsParams)
            {
                // Only entries the regex matched (m_bSet) are applied; a parameter absent from
                // this reply keeps its previous value.
                if(m_lsParams.Keys.Contains(oCfg.m_sName) && oCfg.m_bSet)
                {
                    oParam = m_lsParams[oCfg.m_sName];
                    if (oParam != null)
                        bRetVal = oParam.setVal(oCfg.sValue);
                }
                else if(oCfg.m_sName.StartsWith("BT") && oCfg.m_bSet)
                {
                    /// this is what we need to decode...
                    /// BattList="BT0;VLT=6.0;IDC=0.0;T=30.0;CAP=100.0,BT1;VLT=6.0;IDC=0.0;T=30.0;CAP=100.0"
                    
                    /// first add the initial "BT" to the value read from the xml...  This will allow it to be recognised as starting with BT below...
                    string sBT = "BT"+oCfg.sValue;
                    
                    // Splitting the re-prefixed text on commas gives one "BTn;..." chunk per
                    // battery, e.g. "BT0;VLT=6.0" and "BT1;VLT=6.0"; chunks not starting with BT
                    // are skipped.
                    foreach (string sSubBT in sBT.Split(','))
                    {
                        if(sSubBT.StartsWith("BT"))
                        {
                            oBT = new Params.BT();
                            // The result of setVal is ignored, so a chunk with an invalid battery
                            // ID is still added to the list.
                            oBT.setVal(sSubBT);
                            m_lsBT.Add(oBT);
                        }
                    }
                    

                }

            }



            return bRetVal;
        }

        #region Classes

        public class Params
        {
            public class WKT : IType4Parameter
            {
                public WKT()
                    : base("WKT", 1, 4, 1, 1)
                {
                    isSet = false;
                }

                /// <summary>
                /// Starts false and becomes true on the first setVal, even when base.setVal rejects
                /// the value.
                /// </summary>
                public bool isSet { get; private set; }

                public override bool setVal(string sVal)
                {
                    isSet = true;
                    return base.setVal(sVal);
                }

            }

            public class HPR : IType4Parameter
            {
                public HPR()
                    : base("HPR", 0, 99, 1, 23)                        
                {
                }
                
            }

            /// <summary>
            /// Holds the four flags as one FlagsVS value built from the comma-separated text the
            /// regex captured.
            /// </summary>
            public class Flags : IType4Parameter
            {
                FlagsVS m_fVal;
                

                public Flags()
                    : base("Flags", 0, 1, 1, 0)                   
                {

                }

                public bool HasFlag(FlagsVS f)
                {
                  
                    return m_fVal.HasFlag(f);
                }

                    
                // string value required is the same as the command returned, need to change it so that's obvious.
                public override bool setVal(string sVal)
                {
                    
                    // Reset first, so flags absent from this reply are cleared rather than kept.
                    m_fVal = FlagsVS.none;
                    // For ",EXT,OV" the split yields "", "EXT" and "OV"; the empty item and any
                    // unknown word fall to the default case and are ignored.
                    string[] sComma = sVal.Split(',');

                    foreach (string sCmd in sComma)
                    {
                        switch (sCmd)
                        {
                            case "EXT":
                                m_fVal |= FlagsVS.EXT;
                                break;
                            case "TILT":
                                m_fVal |= FlagsVS.TILT;
                                break;
                            case "OV":
                                m_fVal |= FlagsVS.OV;
                                break;
                            case "CAS":
                                m_fVal |= FlagsVS.CAS;
                                break;
                            default:
                                break;
                        }

                    }
                    // Always reports success, even when no known flag was found.
                    return true;
                }

            }

            public class BT : IType4Parameter
            {
                #region Constants
                private const string c_sNotReported = "Not Reported";
                
                #endregion
                
                #region Properties

                public ParameterFlag bDIS { get { return m_bDisconnected; } }
                public ParameterFlag bCHG { get { return m_bCharging; } }
                public decimal dVoltage { get { return m_dVLT; } }
                /// <summary>
                /// Each numeric field starts at -1 and any negative value shows as Not Reported;
                /// otherwise the unit is appended, e.g. 6.0 gives "6.0V".
                /// </summary>
                public string sVoltage { get { return (m_dVLT < 0) ? c_sNotReported : m_dVLT.ToString() + "V"; } }
                public decimal dCurrentDrain { get { return m_dIDC; } }
                public string sCurrentDrain { get { return (m_dIDC < 0) ? c_sNotReported : m_dIDC.ToString() + "A"; } }
                public decimal dCapacity { get { return m_dCAP; } }
                public string sCapacity { get { return (m_dCAP < 0) ? c_sNotReported : m_dCAP.ToString() + "AHr"; } }
                public decimal dRemaining { get { return m_dRemaining; } }
                public string sRemaining { get { return (m_dRemaining < 0) ? c_sNotReported : m_dRemaining.ToString() + "%"; } }
                public decimal dTemperature { get { return m_dTemp; } }
                public string sTemperature { get { return (m_dTemp < 0) ? c_sNotReported : m_dTemp.ToString() + "Deg C"; } }
                public string sType { get { return m_sType; } }

                #endregion

                #region Members
                /// <summary>
                /// These default to NotAvailable, the zero member of ParameterFlag, until a DIS or
                /// CHG field is decoded.
                /// </summary>
                ParameterFlag m_bDisconnected;
                ParameterFlag m_bCharging;
                decimal m_dVLT = -1M;
                decimal m_dIDC = -1M;
                decimal m_dCAP = -1M;
                decimal m_dRemaining = -1M;
                decimal m_dTemp = -1M;
                string m_sType = "";

                #endregion

                public BT()
                    : base("BT", 0, 9, 1, 0)                        
                {
                }

                /// <summary>
                /// Fields are not reset here, but SetParams creates a fresh BT per battery, so
                /// missing fields stay -1 or NotAvailable. Returns true only when a "BTn" item with
                /// an ID accepted by isValid was found.
                /// </summary>
                public override bool setVal(string sVal)
                {
                    bool bIDValid = false;
                    int nVal = 0;
                    decimal dVal = 0;

                    /// string looks something like this:
                    /// DIS=N;CHG=N;T=-100;VLT=10.0;IDC=5.000;CAP=10.0/100;LI
                    /// need to break it up with ; , and / as separators
                    string[] semiColon = sVal.Split(';');

                    if (semiColon.Length > 0)
                    {
                        foreach (string sSubCmd in semiColon)
                        {
                            // battery ID is first item in comma separate strings after the ;
                            if (sSubCmd.StartsWith("BT") && Int32.TryParse(sSubCmd.Substring(2), out nVal))
                            {
                                if(isValid(nVal))
                                {
                                    bIDValid = true;
                                    ParameterValue = nVal;
                                }
                                
                            }
                            // the information may be invalid, which is the case for a wand where there's no battery, so we still need to test for -1...
                            // but don't want to report anything if we didn't get a valid battery id.
                            else if (sSubCmd.StartsWith("DIS"))
                            {
                                // Passes the text after "DIS", e.g. "=N", to ConvertParamFlag.
                                m_bDisconnected = ConvertParamFlag(sSubCmd.Substring(3));
                            }
                            else if (sSubCmd.StartsWith("CHG"))
                            {
                                m_bCharging = ConvertParamFlag(sSubCmd.Substring(3));
                            }
                            else if (TryParse(sSubCmd, "VLT", out dVal))
                            {
                                m_dVLT = dVal;
                            }
                            else if (TryParse(sSubCmd, "IDC", out dVal))
                            {
                                m_dIDC = dVal;
                            }
                            else if (TryParse(sSubCmd, "T", out dVal))      // Note - T must be tested after the battery as it's in the BT0 (etc)
                            {
                                m_dTemp = dVal;
                            }
                            else if (sSubCmd.StartsWith("CAP"))
                            {
                                // Gets the text after "CAP", with any leading "=" removed before
                                // the value is parsed.
                                ParseCapacity(sSubCmd.Substring(3).TrimStart('='));
                            }
                            else if(!string.IsNullOrEmpty(sSubCmd))         // the last value is the type
                            {
                                // When several items match none of the tests above, the last one
                                // becomes the type.
                                m_sType = sSubCmd;
                            }
                        }
                    }

                    return bIDValid;

                }

                /// <summary>
                /// The capacity is returned as time used/total capacity (in AHrs)
                /// </summary>
                /// <param name="sParam"></param>
                protected void ParseCapacity(string sParam)
                {
                    // sparam will look something like this: 
                    // CAP=10.0/100;


                    
                    string[] slash = sParam.Split('/');
                    decimal dVal;

                    // For "10.0/100" the first part gives m_dCAP 10.0 and the second gives
                    // m_dRemaining 100; a part that fails to parse leaves its field unchanged.
                    if (slash.Length > 0)
                    {
                        if (decimal.TryParse(slash[0], out dVal))
                            m_dCAP = dVal;

                    }

                    // Without a slash, m_dRemaining stays -1 and its text shows Not Reported.
                    if(slash.Length > 1)
                    {
                        if (decimal.TryParse(slash[1], out dVal))
                            m_dRemaining = dVal;
                    }

                
                }
            }
        }
        #endregion
    }
}
