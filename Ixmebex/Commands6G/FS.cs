using System;
using System.Collections.Generic;
using System.Linq;
using Ixmebex.CommsLib6G;
using Ixmebex.AssetConversion;

namespace Ixmebex.Commands6G
{
	/// <summary>
	/// FFx    Fixed Profile Status
	/// 
	/// this indicates that the remote should send an FS status.  Response: 
	/// !FS,U001F78,FL4747,FV0.7,PV0.1.6,TDR;TD-27M;78;75;72;69;66;63;60;57;54;51;47;44;41;38;35;32;29;26;23;20;
	/// 17;14;11;8;5;2;-1;-4;-7;-10;-13;-16;-19;-22;-25;-28;-31;RRL;30;300,RH,RC,VSPL61,VNPL61,VTPL61,TSPL61,TNPL61,
	/// TTPL61,DC,INCX,INCY,DRC,T,HRP,SV,PR.
	/// 
	/// Number             Param	        Description
	/// 2	                Starts with     U	        Serial Number in HEX
	/// 3	                Starts with     FL	        Fixed Firmware Functionality Level, in HEX. This softcodes attributes in the fixed profile for the
	///                                                 transponder
	/// 4	                Starts with     FV	        Firmware Version
	/// 5	                Starts with     PV	        DSP Firmware Version
	/// 6	                Starts with     TDR	        This shows the name of a ‘Transducer Resonance Band’, followed by:
	///                                                 1. The centre frequency for the transducer, in Hz, minus 35000.
	///                                                 2. Upper frequency of this profile, in Hz
	///                                                 3. Lower frequency of this profile, in Hz
	///                                                 Followed by the number of power levels that will follow
	///                                                 This value is followed by a comma-separated list of power levels from highest to lowest.  The 
	///                                                 first power level is always present, whilst the remaining power levels may present
	///                                                 themselves as a comma-separated listed format or as a hyphenated start-end format - -1
	///                                                 will appear to the far right on some hyphenated entries if the range does not land on an
	///                                                 exact 3dB multiple.
	/// 7 thru n (n <= 31)	Starts with     R	        Surface Available Ranging Modes
	/// 7 thru n (n <= 31)	Starts with     R	        Transponder Available Ranging Modes
	/// 7 thru n (n <= 31)	Starts with     VSPL	    Voltage Spread Power Level
	/// 7 thru n (n <= 31)	Starts with     VNPL	    Voltage Narrowband Power Level
	/// 7 thru n (n <= 31)	Starts with     VTPL	    Voltage Transponder Power Level
	/// 7 thru n (n <= 31)	Starts with     TSPL	    Tolerance Spread Power Level
	/// 7 thru n (n <= 31)	Starts with     TNPL	    Tolerance Narrowband Power Level
	/// 7 thru n (n <= 31)	Starts with     TTPL	    Tolerance Transponder Power Level
	/// 7 thru n (n <= 31)	Starts with     DC	        Covers data storage functionality on remote. T=Can store data (range measurements/telemetry).
	///                                                 F=Cannot.
	/// 7 thru n (n <= 31)	Starts with     INCX	    Covers functionality on the remote where DSC commands 11 – Poll inclinometer, x and 12 –
	///                                                 Poll inclinometer, y are used to request inclinometer data. T if present, F if not
	/// 7 thru n (n <= 31)	Starts with     INCY	    Covers functionality on the remote where DSC commands 11 – Poll inclinometer, x and 12 –
	///                                                 Poll inclinometer, y are used to request inclinometer data. T if present, F if not
	/// 7 thru n (n <= 31)	Starts with     DRC 	    Space for custom commands on the remote. This module is set aside for any future requirements
	///                                                 or as a consideration to customers with specialist requirements.
	/// 7 thru n (n <= 31)	Starts with     T	        Covers the technology (sensor) enabled in the transponder software to shadow the internal
	///                                                 analogue sensor prior to the internal sensor being converted to digital form 
	/// 7 thru n (n <= 31)	Starts with     HRP	    Covers the Ixmebex Lodestar software functional component, converts a sonar ping into
	///                                                 relative position in 3 dimensions within a pre-defined area
	/// 7 thru n (n <= 31)	Starts with     SV	        Covers the technology (sensor) enabled in the transponder software to shadow sound velocity
	/// 7 thru n (n <= 31)	Starts with     PR	        Covers the technology (sensor) enabled in the transponder software to shadow the external
	///                                                 pressure Sensor 
	/// </summary>
	public partial class FS : IType4Command
	{
		private EFunctionFlags m_fFL;
		private int[] m_an32_PowerLevels;
		private string m_sTdr;
		private string m_sTdrType;
		private string m_sVersion;
		private string m_sPVersion;

		public string TdcrBand { get { return m_sTdr; } }
		public string TdcrType { get { return m_sTdrType; } }
		public int[] PowerLevels { get { return m_an32_PowerLevels; } }
		public EFunctionFlags FL { get { return m_fFL; } }
		public string DSPFirmwareVersion { get { return m_sVersion; } }
		public string ProtocolVersion { get { return m_sPVersion; } }
		public string sRelease { get { return m_sRelease; } }
		public string[] saSensors { get { return m_lsSensors.ToArray(); } }
		private string m_sRelease = "";		// Is of the form: RL;EN;TT;TF;RF;30;300
		private List<string> m_lsSensors = new List<string>();


		public FS(string sP = "")
			: base("FS")
		{
			InitFS();
			if (!String.IsNullOrEmpty(sP))
			{
				DecodeString(sP);
			}
		}


		private void InitFS()
		{
			m_pCmd = new ParamSet(@"(,U(?<UID>[0-9a-fA-F]{6})|,FL(?<FunctionalityLevel>[0-9a-fA-F]{4})|,FV(?<FirmwareVersion>[0-9.]+)|,PV(?<ProtocolVersion>[0-9.]+)|,TDR;(?<Tdr>[A-Z0-9;_-]+)|,(?<Params>.+))+", "Fixed Status Response");
			m_pCmd.m_lsParams.Add(new ParseCfgParam("UID"));
			m_pCmd.m_lsParams.Add(new ParseCfgParam("FunctionalityLevel"));
			m_pCmd.m_lsParams.Add(new ParseCfgParam("FirmwareVersion"));
			m_pCmd.m_lsParams.Add(new ParseCfgParam("ProtocolVersion"));
			m_pCmd.m_lsParams.Add(new ParseCfgParam("Tdr"));
			m_pCmd.m_lsParams.Add(new ParseCfgParam("Params"));
		}

		/// <summary>
		/// Used on a created ParamSet to assign the v_pcfg.sValue to the respecitve parameter.  To be overridden as necessary
		/// </summary>
		protected override bool SetParams()
		{
			foreach (ParseCfgParam pCfg in m_pCmd.m_lsParams)
			{
				switch (pCfg.m_sName)
				{
					case "FunctionalityLevel":
						m_fFL = FunctionFlags.getFunctionLevel(pCfg.sValue);
						break;

					case "FirmwareVersion":
						m_sVersion = pCfg.sValue;
						break;

					case "ProtocolVersion":
						m_sPVersion = pCfg.sValue;
						break;

					case "Params":
						if (!String.IsNullOrEmpty(pCfg.sValue))
						{
							ProcessParams(pCfg.sValue);
						}

						break;

					case "Tdr":
						if (String.IsNullOrEmpty(pCfg.sValue))
							break;

						ProcessTdr(pCfg.sValue);
						break;

					default:
						break;
				}
			}
			return true;
		}

		/// <summary>
		/// Post Filter on the Params, and separate out the Power Levels
		/// </summary>
		/// <param name="sP">TD-27M;78;75;72;69;66;63;60;57;54;51;47;44;41;38;35;32;29;26;23;20;17;14;11;8;5;2;-1;-4;-7;-10;-13;-16;-19;-22;-25;-28;-31;RRL;30;300</param>
		/// <returns></returns>
		protected bool ProcessTdr(string sP)
		{
			string[] saTemp = sP.Split(';');
			bool bThis = saTemp.Length > 2;

			if (bThis)
			{
				m_sTdr = saTemp[0];
				m_sTdrType = saTemp[1];

				if (saTemp[2].Contains('-'))
				{
					// A start/stop, like: "78-30"
					string[] saTemp2 = saTemp[2].Split('-');
					int nHigh, nLow;
					if (saTemp2.Length == 2 && int.TryParse(saTemp2[0], out nHigh) && int.TryParse(saTemp2[1], out nLow))
					{
						// Either order, first to last in 3 dB steps: "166-208" ascends, "78-30" descends.
						int nStep = (nLow < nHigh) ? -3 : 3;
						int nCount = (int)((Math.Abs((long)nLow - nHigh) / 3) + 1);
						m_an32_PowerLevels = new int[nCount];

						for (int n = 0; n < nCount; n++)
							m_an32_PowerLevels[n] = nHigh + (nStep * n);
					}
				}
				else
				{
					// A semicolon-separated list.
					m_an32_PowerLevels = new int[saTemp.Length - 2];
					for (int ib = 2, nThis = 0; ib < saTemp.Length; ib++)
					{
						if (int.TryParse(saTemp[ib], out nThis))
						{
							m_an32_PowerLevels[ib - 2] = nThis;
						}
						else
						{
							Array.Resize(ref m_an32_PowerLevels, ib - 2);
							bThis = false;
							break;
						}
					}
				}
			}

			return bThis;
		}



		/// <summary>
		/// Post Filter on the Params, and separate out the Analog range info and the Commands
		/// </summary>
		/// <param name="sP">RL;EN;TT;TF;RF;30;300,RH,RC,VSPL61,VNPL61,VTPL61,TSPL61,TNPL61,TTPL61,DC,INCX,INCY,DRC,T,HRP,SV,PR</param>
		/// <returns></returns>
		protected bool ProcessParams(string sP)
		{
			m_lsSensors.Clear();
			string[] saTemp = sP.Split(',');
			foreach (string sTemp in saTemp)
			{
				if (sTemp.StartsWith("RL;"))
				{
					// The inference on this is, only one of these RL entries.
					if (string.IsNullOrEmpty(m_sRelease))
					{
						m_sRelease = sTemp;
					}
					else
					{
						m_sRelease = m_sRelease + "," + sTemp;
					}
					continue;
				}
				else if (sTemp.StartsWith("R") && Char.IsDigit(sTemp[1]))
				{
					// The last of these Analog Range Discriptors
					ProcessRange(sTemp);
					break;
				}
				else
				{
					m_lsSensors.Add(sTemp);
				}
			}

			return true;
		}
	}
}
