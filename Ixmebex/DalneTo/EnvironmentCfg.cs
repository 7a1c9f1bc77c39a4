/*
 * Holds environment settings and converts them to and from XML. The XML constructor reads each key
 * with a default. It turns a stored eUSBL transceiver into eDunker, keeps DunkerDirectional only
 * for a dunker, and reads a hand-edited ReadOnly child. SetConfig writes the same keys back,
 * except ReadOnly. Enums are stored by name and matched back by exact string comparison.
 */
using System;
using Ixmebex.DecodeData;
using Ixmebex.Helpers;

namespace Ixmebex.DalneTo
{
	public class EnvironmentCfg : IEnvironmentCfg
	{
		public enum eVesselNoise {eVesselNoisy, eVesselNormal, eVesselQuiet};

		[Flags()]
		public enum eTransponderType {Unknown = 0, Omni = 0x01, Directional = 0x02, Both = Omni | Directional}

		// use constant for element tag name to avoid mistakes with spelling
		public const string c_Element = "EnvironmentCfg";

        // Static Instances of the constant enums
		static public object[] s_VesselNoise = new object[] { 	eVesselNoise.eVesselNoisy,
													eVesselNoise.eVesselNormal,
													eVesselNoise.eVesselQuiet
												 };
        static public object[] s_TransponderType = new object[] { eTransponderType.Unknown,
                                                    eTransponderType.Omni,
                                                    eTransponderType.Directional,
                                                    eTransponderType.Both
         };

		/// <summary>
		/// Exact, case-sensitive match against the enum names; null or an unknown name falls back
		/// to eVesselNormal.
		/// </summary>
		static public eVesselNoise CvtStringToVesselNoise(string s)
		{
			eVesselNoise noise = eVesselNoise.eVesselNormal;
			foreach (eVesselNoise n in s_VesselNoise)
			{
				if (n.ToString() == s)
				{
					noise = n;
					break;
				}
			}
			return noise;
		}

		// convert ordinals to the vessel noise enum
		static public eVesselNoise CvtIndexToVesselNoise(int n)
		{
			// Casts without checking, so 5 yields an undefined eVesselNoise value rather than an
			// error; 0, 1 and 2 follow declaration order.
			eVesselNoise noise = (eVesselNoise)n;
			return noise;
		}

		/// <summary>
		/// Because Both is a named value, its ToString is Both, so each saved value matches on
		/// load; any other string gives Unknown.
		/// </summary>
		static public eTransponderType CvtStringToTransponderType(string s)
		{
			eTransponderType type = eTransponderType.Unknown;
			foreach (eTransponderType n in s_TransponderType)
			{
				if (n.ToString() == s)
				{
					type = n;
					break;
				}
			}
			return type;
		}

        // public access
        public bool DirectionalTransponderRO { get { return m_bDirectionalTransponderRO; } }
        /// <summary>
        /// Set only from the ReadOnly child in the XML constructor; it is never saved or copied by
        /// Update.
        /// </summary>
        private bool m_bDirectionalTransponderRO = false;


		// Persistent Data
		public int m_Depth;
		public eVesselNoise m_VesselNoise = eVesselNoise.eVesselNormal;
		public Commands6G.eTransceiver m_TransceiverType;
		public bool m_bDunkerDirectional;
		public int m_MaxBaseLine;
		public bool m_bEnableBaselines = true;
		public eTransponderType m_eTransponderType;

		/// <summary>
		/// Baselines stay enabled here through the field initializer.
		/// </summary>
		public EnvironmentCfg() { m_Depth = 1; m_TransceiverType = Commands6G.eTransceiver.eGIBT; m_bDunkerDirectional = false; m_MaxBaseLine = 1; m_VesselNoise=eVesselNoise.eVesselNormal; m_eTransponderType = eTransponderType.Unknown;}
		public EnvironmentCfg(IXmlLoad xl)
		{
			m_Depth = xl.Load("Depth", 1);
			m_TransceiverType = Commands6G.Helpers.CvtStringToTransceiver(xl.Load("Transceiver",Commands6G.eTransceiver.eGIBT.ToString()));
            // An eUSBL value becomes eDunker before the next check, so such a file also reads
            // DunkerDirectional.
            if (m_TransceiverType == Commands6G.eTransceiver.eUSBL)
            {
                m_TransceiverType = Commands6G.eTransceiver.eDunker;
            }
            if (m_TransceiverType == Commands6G.eTransceiver.eDunker)
            {
                m_bDunkerDirectional = xl.Load("DunkerDirectional", false);
            }
            else
            {
                m_bDunkerDirectional = false;
            }
			m_MaxBaseLine = xl.Load("MaxBaseline", 1);
			m_VesselNoise = CvtStringToVesselNoise(xl.Load("VesselNoise", m_VesselNoise.ToString()));
			m_eTransponderType = CvtStringToTransponderType(xl.Load("TransponderType", "Unknown"));
			m_bEnableBaselines = xl.Load("Baselines", true);

            // Handle readOnly entities
            if (xl.TryGetChild("ReadOnly", out xl))
            {
                // Any read after this block would use whatever TryGetChild left in xl through its
                // out argument, so this step stays last.
                m_bDirectionalTransponderRO = xl.Load("TransponderDirectional", false);
            }

		}

		/// <summary>
		/// ReadOnly is never written, so it only comes from a hand-edited file.
		/// </summary>
		public void SetConfig(IXmlSave xs)
		{
			xs = xs.GetChild(c_Element);

			xs.Save("Depth",m_Depth);
			xs.Save("Transceiver",m_TransceiverType.ToString());
            // A non-dunker save omits this key, and the XML constructor forces the flag false for
            // non-dunker loads anyway.
            if (m_TransceiverType == Commands6G.eTransceiver.eDunker)
            {
                xs.Save("DunkerDirectional", m_bDunkerDirectional);
            }
			xs.Save("MaxBaseline", m_MaxBaseLine);
			xs.Save("VesselNoise", m_VesselNoise.ToString());
			xs.Save("Baselines", m_bEnableBaselines);
			xs.Save("TransponderType", m_eTransponderType.ToString());
		}

		/// <summary>
		/// Copies everything except the read-only flag, which keeps the value this instance
		/// already had.
		/// </summary>
		public void Update(EnvironmentCfg cfg)
		{
			// No eUSBL remapping happens here; only the XML constructor does that.
			m_Depth = cfg.m_Depth;
			m_TransceiverType = cfg.m_TransceiverType;
			m_bDunkerDirectional = cfg.m_bDunkerDirectional;
			m_MaxBaseLine = cfg.m_MaxBaseLine;
			m_VesselNoise = cfg.m_VesselNoise;
			m_bEnableBaselines = cfg.m_bEnableBaselines;
			m_eTransponderType = cfg.m_eTransponderType;
		}

		public bool AreBaselinesEnabled { get { return m_bEnableBaselines;}}

		public Commands6G.eTransceiver TransceiverType { get { return m_TransceiverType; } }

		public eTransponderType TransponderType { get { return m_eTransponderType; } }
        
        public bool IsDunkerDirectional { get { return m_bDunkerDirectional; } }

		public int MaxBaseLine { get { return m_MaxBaseLine; } }

		public int Depth {get { return m_Depth;}}
    }
}
