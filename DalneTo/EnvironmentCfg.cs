/*
 * Holds the acoustic environment settings of a job: depth, transceiver kind, maximum baseline,
 * vessel noise, transponder type and whether baselines are enabled. An instance is built either
 * with fixed defaults or from an XmlElement through the XmlHelper getters. SetConfig writes the
 * same values back under the same names, so a save followed by a load gives the same settings.
 * Update copies every setting from another instance into this one. String values are turned back
 * into enums by comparing them with the names of the listed enum values.
 */
using System;
using System.Xml;
using Ixmebex.HubHelper;
using HubConfig.Properties;
using Commands6G;

namespace DalneTo
{
    public class EnvironmentCfg : XmlHelper
    {
        public const string c_Element = "EnvironmentCfg";

        public int m_Depth;
        /// <summary>
        /// The dunker flag below is only read from or written to XML when this is eDunker.
        /// </summary>
        public eTransceiver m_TransceiverType;
        public bool m_bDunkerDirectional;
        public int m_MaxBaseLine;
        public eVesselNoise m_VesselNoise = eVesselNoise.eVesselNormal;
        public bool m_bEnableBaselines = true;
        public eTransponderType m_eTransponderType;

        /// <summary>
        /// Because of [Flags], Both has the value 3 (Omni 1 plus Directional 2), so it tests true
        /// for either single bit.
        /// </summary>
        [Flags]
        public enum eTransponderType
        {
            Unknown = 0,
            Omni = 1,
            Directional = 2,
            Both = Omni | Directional
        };
        /// <summary>
        /// Holds the candidates that CvtStringToTransponderType compares against by name.
        /// </summary>
        public static object[] s_TransponderType = new object[] { eTransponderType.Unknown, eTransponderType.Omni, eTransponderType.Directional, eTransponderType.Both };

        public enum eVesselNoise
        {
            eVesselNoisy, eVesselNormal, eVesselQuiet
        };
        /// <summary>
        /// Holds the candidates for CvtStringToVesselNoise, in declaration order.
        /// </summary>
        public static object[] s_VesselNoise = new object[]{eVesselNoise.eVesselNoisy, eVesselNoise.eVesselNormal, eVesselNoise.eVesselQuiet};
  
        /// <summary>
        /// The comparison is exact and case-sensitive, so "eVesselQuiet" matches but "quiet" does
        /// not. A null, empty or unknown string falls back to eVesselNormal.
        /// </summary>
        public static eVesselNoise CvtStringToVesselNoise(string s)
        {
            eVesselNoise eRes = eVesselNoise.eVesselNormal;
            foreach (eVesselNoise e in s_VesselNoise)
            {
                if (e.ToString() == s)
                {
                    eRes = e;
                    break;
                }
            }
            return eRes;
        }
		/// <summary>
		/// Casts with no range check. Following declaration order, 0 gives eVesselNoisy, 1 gives
		/// eVesselNormal and 2 gives eVesselQuiet.
		/// </summary>
		public static eVesselNoise CvtIndexToVesselNoise(int n)
        {
            eVesselNoise eRes = (eVesselNoise)n;
            return eRes;
        }
        /// <summary>
        /// Any string that matches none of the four names gives Unknown. The combined value is only
        /// found under its own name "Both", not as "Omni, Directional".
        /// </summary>
        public static eTransponderType CvtStringToTransponderType(string s)
        {
            eTransponderType eRes = eTransponderType.Unknown;
            foreach (eTransponderType e in s_TransponderType)
            {
                if (e.ToString() == s)
                {
                    eRes = e;
                    break;
                }
            }
            return eRes;
        }
    
        /// <summary>
        /// m_bEnableBaselines keeps its field initializer of true, because it is not set here.
        /// </summary>
        public EnvironmentCfg()
        {
            m_Depth = 1;
            m_TransceiverType = eTransceiver.eUnknown;
            m_bDunkerDirectional = false;
            m_MaxBaseLine = 1;
            m_VesselNoise = eVesselNoise.eVesselNormal;
            m_eTransponderType = eTransponderType.Unknown;
        }
        public EnvironmentCfg(XmlElement xEl)
        {
            // Each getter returns the default shown when the value is absent, so an empty element
            // gives the same values as the parameterless constructor.
            m_Depth = GetXmlVal(xEl, "Depth", 1);
            m_TransceiverType = Helpers.CvtStringToTransceiver(GetXmlString(xEl, "Transceiver", eTransceiver.eUnknown.ToString()));
            // The flag is only meaningful for a dunker. Any other transceiver forces it to false,
            // even if the XML holds true.
            if (m_TransceiverType == eTransceiver.eDunker)
                m_bDunkerDirectional = GetXmlVal(xEl, "DunkerDirectional", false);
            else
                m_bDunkerDirectional = false;

            m_MaxBaseLine = GetXmlVal(xEl, "MaxBaseline", 1);
            // Field initializers run before this body, so the default passed here is the name of
            // eVesselNormal.
            m_VesselNoise = CvtStringToVesselNoise(GetXmlString(xEl, "VesselNoise", m_VesselNoise.ToString()));
            m_eTransponderType = CvtStringToTransponderType(GetXmlString(xEl, "TransponderType", "Unknown"));
            m_bEnableBaselines = GetXmlVal(xEl, "Baselines", true);
        }
        public override void SetConfig(XmlDocument doc, XmlElement cEl)
        {
            SetXmlString(doc, cEl, "Depth", m_Depth.ToString());
            SetXmlString(doc, cEl, "Transceiver", m_TransceiverType.ToString());
            // This mirrors the reader, so non-dunker configs carry no DunkerDirectional value.
            if (m_TransceiverType == eTransceiver.eDunker)
                SetXmlString(doc, cEl, "DunkerDirectional", m_bDunkerDirectional.ToString());
            SetXmlString(doc, cEl, "MaxBaseline", m_MaxBaseLine.ToString());
            SetXmlString(doc, cEl, "VesselNoise", m_VesselNoise.ToString());
            SetXmlString(doc, cEl, "Baselines", m_bEnableBaselines.ToString());
            SetXmlString(doc, cEl, "TransponderType", m_eTransponderType.ToString());
        }

        /// <summary>
        /// Copies all seven settings, so this instance takes on cfg's values while callers keep
        /// their reference to it.
        /// </summary>
        public void Update(EnvironmentCfg cfg)
        {
            m_Depth = cfg.m_Depth;
            m_TransceiverType = cfg.m_TransceiverType;
            m_bDunkerDirectional = cfg.m_bDunkerDirectional;
            m_MaxBaseLine = cfg.m_MaxBaseLine;
            m_VesselNoise = cfg.m_VesselNoise;
            m_bEnableBaselines = cfg.m_bEnableBaselines;
            m_eTransponderType = cfg.m_eTransponderType;
        }
    }
}
