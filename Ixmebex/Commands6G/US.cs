/*
 * Decodes a unit status reply into a serial number, DR and TDR values, a body style and a
 * material. InitUS builds a ParamSet from a regex with one named group per parameter and registers
 * the five parameter objects with AddParam. A non-empty constructor argument is then passed to
 * DecodeString from the IType4Command base. The public accessors read straight from the parameter
 * objects, so they return their initial values until a reply has set them.
 */
using Ixmebex.CommsLib6G;
using Ixmebex.AssetConversion;

namespace Ixmebex.Commands6G
{
    public class US : IType4Command
    {
        #region Unit Status Members

        public string SerialNumber { get { return m_oSN.SerialNumber; } }
        public Params.DR DR { get { return m_oDR; } }
        public Params.TDR TDR { get { return m_oTDR; } }

        public string Style { get { return m_oStyle.sVal; } }
 
        public string Material { get { return m_oMaterial.sVal; } }
        
        
 
        #endregion


        Params.SN m_oSN = new Params.SN();
        Params.DR m_oDR = new Params.DR();
        Params.TDR m_oTDR = new Params.TDR();
        Params.Style m_oStyle = new Params.Style();
        Params.Material m_oMaterial = new Params.Material();
 
        
        
        
        public US(string sParams = "") : base ("US")
        {
            // InitUS creates m_pCmd and registers the parameters, so it runs before any decode.
            InitUS();
            if (!string.IsNullOrEmpty(sParams))
                DecodeString(sParams);
        }
        

        private void InitUS()
        {
            // The pattern repeats comma-led items, e.g. ",SN12-34,DR250,MAX,TI"; Style and
            // Material match only the listed words, which carry no prefix.
            m_pCmd = new ParamSet("(,SN(?<SN>[0-9-]+)|,DR(?<DR>[0-9]+)|,TDR(?<TDR>[0-9]+)|,(?<Style>STD|MAX|MINI|MIDI|DUNKER|REMOTE|SPHERE)|,(?<Material>AL6082|AL7075|SDUPLEX|AL_BRONZE|TI|SS|COMP|GLASS))+",
                "Unit Status Parameters");

            // Each group name in the pattern equals the name given to that parameter's base
            // constructor, such as "SN" or "Style".
            AddParam(m_oSN);
            AddParam(m_oDR);
            AddParam(m_oTDR);
            AddParam(m_oStyle);
            AddParam(m_oMaterial);
        }


        #region Classes

        public class Params
        {
            /// <summary>
            /// Unit Serial Number
            /// </summary>
            public class SN : IType4Parameter
            {
                string m_sSN = "";
                public string SerialNumber { get { return m_sSN; } }
                
                public SN()
                    : base("SN", 0, 0, 0, 0)
                {
                }

                /// <summary>
                /// Stores the matched text unchanged and reports success, with no range check.
                /// </summary>
                public override bool setVal(string sVal)
                {
                    m_sSN = sVal;
                    return true;
                }
            }

            public class DR : IType4Parameter
            {
                public DR()
                    : base("DR", 0, 9999, 1, 0)
                {
                }
            }

            public class TDR : IType4Parameter
            {
                public TDR()
                    : base("TDR", 0, 9, 1, 0)
                {
                }
            }

            public class Style : IType4Parameter
            {
                string m_sStyle = "";
                public string sVal { get { return m_sStyle; } }

                
                public Style()
                    : base("Style", 0, 0, 0, 0)
                {
                }

                /// <summary>
                /// Keeps the matched style word as text; it always succeeds.
                /// </summary>
                public override bool setVal(string sVal)
                {
                    m_sStyle = sVal;
                    return true;
                }
            }

            public class Material : IType4Parameter
            {
                string m_sVal = "";
                public string sVal { get { return m_sVal; } }


                public Material()
                    : base("Material", 0, 0, 0, 0)
                {
                }

                public override bool setVal(string sVal)
                {
                    m_sVal = sVal;
                    return true;
                }
            }
            
        }
        #endregion

    }

}
