using System;
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
	/// <summary>
	/// Configuration Status Response Command.
	/// 
	/// ?CS	Configuration Status
	/// 
	/// this command tells the master to send a CS.  Response: !CS,TAT200,BLK100,RXW4800,TXW100,
	/// LG26,NPL156,TPL156,SPL156,CIS0,DET48,EU1,EC1,ME0,RSP0,PPR0,TRP0,AT8,FS0.
	/// 
	/// Each configuration parameter and its value are separated by commas.  The following table
	/// explains the parameters for this command:
	/// Param    Description
	/// TAT	Target Acknowledgement Time, in ms
	/// BLK	Block Length, in ms
	/// RXW	Receive window, in ms
	/// TXW	Transmit window, in ms
	/// LG	Lockout Guard Period, in ms
	/// NPL	Narrowband Power Level, in dB
	/// SPL	Spread Power Level for 6G and FM, in dB
	/// TPL	Transponder Power Level for 6G transponders, in dB
	/// CIS	Chip-in-Sync, in us
	/// DET	Detection Threshold, in dB
	/// EU 	Enable Universal Reply Behavior, in boolean true or false (1 or 0 respectively).
	/// EC	Enable Command Restrictions, in boolean true or false (1 or 0 respectively)
	/// ME 	Enable Marker Results, in boolean true or false (1 or 0 respectively)
	/// RSP	Respond to Sync Ping, in boolean true or false (1 or 0 respectively)
	/// PPR	6G Pre-Ping Reformat state (0-4)
	/// TRP	Transactional Ping, in boolean true or false (1 or 0 respectively)
	/// AT	Activity Time, in s
	/// FS	Favored Standard Mode (0 or 1)
	/// 
	/// The lack of any of the above parameters indicates that feature is missing from the current firmware.
	/// </summary>
	public class CS : IType4Command
	{
		/// <summary>
		/// Filled on the first call to ConvertActivityTimeIndex and reused after that. Its 15
		/// entries line up with AT's range of 0 to 14.
		/// </summary>
		static string[] s_saActivityTime = null;
		/// <summary>
		/// Converts the supplied index into an activity time string. (Spec 1.7)
		///
		/// In ‘CS’ replies, the command details response maps 0 to 14 to
		/// English where most appropriate, according to Table 8.2.5.
		/// Activity Time Value Meaning
		/// 0 2 seconds
		/// 1 30 seconds
		/// 2 1 minute
		/// 3 4 minutes
		/// 4 8 minutes
		/// 5 16 minutes
		/// 6 1 hour
		/// 7 4 hours
		/// 8 16 hours
		/// 9 2 days
		/// 10 4 days
		/// 11 8 days
		/// 12 16 days
		/// 13 32 days
		/// 14 Permanently on
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public static string ConvertActivityTimeIndex(int index)
		{
			string sActivityTime;
			if(s_saActivityTime == null)
				s_saActivityTime = new String[]{"2 seconds","30 seconds","1 minute","4 minutes","8 minutes","16 minutes",
												"1 hour","4 hours","16 hours","2 days","4 days","8 days","16 days","32 days","Permanently on"};

			sActivityTime = "";
			// Out-of-range indexes produce text rather than an exception, so 15 returns "invalid
			// index 15" and -1 returns "invalid index -1".
			if((index > -1) && (index < s_saActivityTime.Length))
			{
				sActivityTime = s_saActivityTime[index];
			}
			else
			{
				sActivityTime = String.Format("invalid index {0}", index);
			}
			return sActivityTime;
		}

		public CS.Params.TAT TAT { get { return m_oTAT; } }
		public CS.Params.BLK BLK { get { return m_oBLK; } }
		public CS.Params.RXW RXW { get { return m_oRXW; } }
		public CS.Params.TXW TXW { get { return m_oTXW; } }
		public CS.Params.LG LG {get { return m_oLG; } }
		public CS.Params.NPL NPL { get { return m_oNPL; } }
		public CS.Params.TPL TPL { get { return m_oTPL; } }
		public CS.Params.SPL SPL { get { return m_oSPL; } }
		public CS.Params.DET DET { get { return m_oDET; } }
		public CS.Params.CIS CIS { get { return m_oCIS; } }
		public CS.Params.EU EU { get { return m_oEU; } }
		public CS.Params.EC EC { get { return m_oEC; } }
		public CS.Params.ME ME { get { return m_oME; } }
		public CS.Params.RSP RSP { get { return m_oRSP; } }
		public CS.Params.PPR PPR { get { return m_oPPR; } }
		public CS.Params.TRP TRP { get { return m_oTRP; } }
		public CS.Params.AT AT { get { return m_oAT; } }
		public CS.Params.FS FS { get { return m_oFS; } }

		// These Setters will just return what is passed in if it's within specification, but will snap to a valid value if possible
		public int SetLG(int n32_LG) { m_oLG.ParameterValue = IType4Command.ParameterSnap(m_oLG, n32_LG); return m_oLG.ParameterValue; }
		public int SetTAT(int n32_TAT) { m_oTAT.ParameterValue = IType4Command.ParameterSnap(m_oTAT, n32_TAT); return m_oTAT.ParameterValue; }
		public int SetBLK(int n32_BLK) { m_oBLK.ParameterValue = IType4Command.ParameterSnap(m_oBLK, n32_BLK); return m_oBLK.ParameterValue; }
		public int SetRXW(int n32_RXW) { m_oRXW.ParameterValue = IType4Command.ParameterSnap(m_oRXW, n32_RXW); return m_oRXW.ParameterValue; }
		public int SetTXW(int n32_TXW) { m_oTXW.ParameterValue = IType4Command.ParameterSnap(m_oTXW, n32_TXW); return m_oTXW.ParameterValue; }
		public int SetNPL(int n32_NPL) { m_oNPL.ParameterValue = IType4Command.ParameterSnap(m_oNPL, n32_NPL); return m_oNPL.ParameterValue; }
		public int SetTPL(int n32_TPL) { m_oTPL.ParameterValue = IType4Command.ParameterSnap(m_oTPL, n32_TPL); return m_oTPL.ParameterValue; }
		public int SetSPL(int n32_SPL) { m_oSPL.ParameterValue = IType4Command.ParameterSnap(m_oSPL, n32_SPL); return m_oSPL.ParameterValue; }
		public int SetCIS(int n32_CIS) { m_oCIS.ParameterValue = IType4Command.ParameterSnap(m_oCIS, n32_CIS); return m_oCIS.ParameterValue; }
		public int SetDET(int n32_DET) { m_oDET.ParameterValue = IType4Command.ParameterSnap(m_oDET, n32_DET); return m_oDET.ParameterValue; }

		// Local Parameter Instances
		private CS.Params.TAT m_oTAT = new CS.Params.TAT(); 
		private CS.Params.BLK m_oBLK = new CS.Params.BLK(); 
		private CS.Params.RXW m_oRXW = new CS.Params.RXW(); 
		private CS.Params.TXW m_oTXW = new CS.Params.TXW(); 
		/// <summary>
		/// These are the stepped fallbacks. Both constructors may swap NPL, TPL and SPL for
		/// discrete-list instances before InitCS runs.
		/// </summary>
		private CS.Params.NPL m_oNPL = new CS.Params.NPL(); 
		private CS.Params.TPL m_oTPL = new CS.Params.TPL();
		private CS.Params.SPL m_oSPL = new CS.Params.SPL();
		private CS.Params.LG m_oLG = new CS.Params.LG();
		private CS.Params.DET m_oDET = new CS.Params.DET(); 
		private CS.Params.CIS m_oCIS = new CS.Params.CIS();
		private CS.Params.EU m_oEU = new CS.Params.EU();
		private CS.Params.EC m_oEC = new CS.Params.EC();
		private CS.Params.ME m_oME = new CS.Params.ME();
		private CS.Params.RSP m_oRSP = new CS.Params.RSP();
		private CS.Params.PPR m_oPPR = new CS.Params.PPR();
		private CS.Params.TRP m_oTRP = new CS.Params.TRP();
		private CS.Params.AT m_oAT = new CS.Params.AT();
		private CS.Params.FS m_oFS = new CS.Params.FS();

		/// <summary>
		/// Always use this constructor before a call to Connect or Find, as it will tell the 
		/// other side if you need an 'enhanced' mode where you get more features, fewer activities.
		/// Note that format of the Power Level contents: each item needs to be an integer number of dB, ascending.
		/// </summary>
		/// <param name="an32_PowerLevels">Example list of Power Levels: -166, -148, -130, -112, -94, -76, -58, -40, -22, -4</param>
		/// <param name="n32_DefaultNPL">Default NPL: Example, -58</param>
		/// <param name="n32_DefaultTPL">Default TPL: Example, -58</param>
		/// <param name="n32_DefaultSPL">Default SPL: Example, -58</param>
		public CS(int[] an32_PowerLevels, int n32_DefaultNPL, int n32_DefaultTPL, int n32_DefaultSPL) : base("CS")
		{
			// Those paramers that are stepped in discrete steps
			m_oNPL = new CS.Params.NPL(an32_PowerLevels, n32_DefaultNPL);
			// All three parameters keep the same an32_PowerLevels array, and the default given for
			// each is stored without being checked against it.
			m_oTPL = new CS.Params.TPL(an32_PowerLevels, n32_DefaultTPL);
			m_oSPL = new CS.Params.SPL(an32_PowerLevels, n32_DefaultSPL);

			// InitCS registers whichever NPL, TPL and SPL instances the fields hold at this
			// moment, so the discrete replacements above must be made before it runs.
			InitCS();
		}


		/// <summary>
		/// Note that format of the ValidPowerLevels Contents: each item needs to be an integer number of dB, ascending.
		/// </summary>
		/// <param name="sParams">This is the r_Radio.CommandParams string of a CS response</param>
		/// <param name="ValidPowerLevels">EXPECTED IN DESCENDING ORDER</param>
		public CS(string sParams = "", int[] ValidPowerLevels = null) : base("CS")
		{
			// Without a list, NPL, TPL and SPL keep the stepped 166 to 208 range from the field
			// initialisers. With a list, its first element becomes the default of all three, so an
			// empty array throws here. For {-4, -22, -40} the default is -4.
			if (ValidPowerLevels != null)
			{
				m_oNPL = new CS.Params.NPL(ValidPowerLevels, ValidPowerLevels[0]);
				m_oTPL = new CS.Params.TPL(ValidPowerLevels, ValidPowerLevels[0]);
				m_oSPL = new CS.Params.SPL(ValidPowerLevels, ValidPowerLevels[0]);
			}
			InitCS();

			// Decoding comes after InitCS so that the pattern in m_pCmd and the registered
			// parameters exist when sParams is read.
			DecodeString(sParams);

			// Enforcing SPL piggy-backing onto *3 systems as well
			if(sParams.Contains("TPL") && !sParams.Contains("SPL"))
			{
				// A reply that reports TPL without SPL leaves SPL holding TPL's value instead of
				// its default. Both checks are plain substring tests on the whole reply, and they
				// need a non-null sParams.
				m_oSPL.ParameterValue = m_oTPL.ParameterValue;
			}
		}


		public override string ToString()
		{
			string sThis = "";
			// Each parameter's ToString ends in a comma, and the last comma is cut below. With all
			// defaults and no power level list this gives
			// "TAT200,BLK100,RXW4800,TXW100,NPL166,SPL166,TPL166,LG26,DET45,CIS0,EU1,EC1,ME0,RSP0,PPR0,TRP0,AT8".
			sThis = TAT.ToString() + 
							BLK.ToString() +
							RXW.ToString() +
							TXW.ToString() +
							NPL.ToString() +
							SPL.ToString() +
							TPL.ToString() +
							LG.ToString() +
							DET.ToString() +
							CIS.ToString() +
							EU.ToString() +
							EC.ToString() +
							ME.ToString() +
							RSP.ToString() +
							PPR.ToString() +
							TRP.ToString() +
							AT.ToString();

			// Truncate the last comma
			return sThis.Substring(0, sThis.Length - 1);
		}

		private void InitCS()
		{
			// Each key must follow a comma, as in "!CS,TAT200,BLK100", and the outer group repeats
			// so the keys can come in any order. Numeric values are unsigned digits only. EU, EC,
			// ME, RSP, TRP and FS take a single 0 or 1, and PPR takes a single 0 to 4. Every group
			// name is the same text as the Name of a parameter registered below.
			m_pCmd = new ParamSet(@"(,TAT(?<TAT>[0-9]+)|,LG(?<LG>[0-9]+)|,BLK(?<BLK>[0-9]+)|,RXW(?<RXW>[0-9]+)|,TXW(?<TXW>[0-9]+)|" +
										@",NPL(?<NPL>[0-9]+)|,SPL(?<SPL>[0-9]+)|,TPL(?<TPL>[0-9]+)|,DET(?<DET>[0-9]+)|,CIS(?<CIS>[0-9]+)|" +
										@",EU(?<EU>[0-1])|,EC(?<EC>[0-1])|,ME(?<ME>[0-1])|,RSP(?<RSP>[0-1])" +
										@"|,PPR(?<PPR>[0-4])|,TRP(?<TRP>[0-1])" +
										@"|,FS(?<FS>[0-1])" +
										@"|,AT(?<AT>[0-9]+))+"
										, "Configuration Status Response");

			// Each call registers the instance currently held in the field. This order differs
			// from the order ToString writes.
			AddParam(m_oTAT);
			AddParam(m_oRXW);
			AddParam(m_oTXW);
			AddParam(m_oNPL);
			AddParam(m_oSPL);
			AddParam(m_oTPL);
			AddParam(m_oDET);
			AddParam(m_oCIS);
			AddParam(m_oEU);
			AddParam(m_oEC);
			AddParam(m_oME);
			AddParam(m_oRSP);
			AddParam(m_oPPR);
			AddParam(m_oTRP);
			AddParam(m_oFS);
			AddParam(m_oAT);
			AddParam(m_oLG);
			AddParam(m_oBLK);
		}

		public class Params
		{
			public Params()
			{
			}

			public class TAT : IType4Parameter
			{
				#region Param Defines
				/// <summary>
				/// Valid values are 80, 120, 160 ... 640, which is 15 values. The default 200 is
				/// the fourth.
				/// </summary>
				public const int CONST_TAT_MIN = 80;
				public const int CONST_TAT_MAX = 640;
				public const int CONST_TAT_STEP = 40;
				public const int CONST_TAT_DEFAULT = 200;
				#endregion

				public TAT()
					: base("TAT", CONST_TAT_MIN, CONST_TAT_MAX, CONST_TAT_STEP, CONST_TAT_DEFAULT)
				{
				}
			}

			public class BLK : IType4Parameter
			{
				#region Param Defines
				/// <summary>
				/// Steps start at 20, so valid values are 20, 100, 180 ... 1140, which is 15
				/// values. The default 100 is the second.
				/// </summary>
				public const int CONST_BLK_MIN = 20;
				public const int CONST_BLK_MAX = 1140;
				public const int CONST_BLK_STEP = 80;
				public const int CONST_BLK_DEFAULT = 100;
				#endregion

				public BLK()
					: base("BLK", CONST_BLK_MIN, CONST_BLK_MAX, CONST_BLK_STEP, CONST_BLK_DEFAULT)
				{
				}
			}

			public class RXW : IType4Parameter
			{
				#region Param Defines
				/// <summary>
				/// 400 to 25200 in steps of 400 gives 63 valid values. The default 4800 is the
				/// twelfth.
				/// </summary>
				public const int CONST_RXW_MIN = 400;
				public const int CONST_RXW_MAX = 25200;
				public const int CONST_RXW_STEP = 400;
				public const int CONST_RXW_DEFAULT = 4800;
				#endregion

				public RXW()
					: base("RXW", CONST_RXW_MIN, CONST_RXW_MAX, CONST_RXW_STEP, CONST_RXW_DEFAULT)
				{
				}
			}

			public class TXW : IType4Parameter
			{
				#region Param Defines
				/// <summary>
				/// Same grid as BLK: 20, 100, 180 ... 1140.
				/// </summary>
				public const int CONST_TXW_MIN = 20;
				public const int CONST_TXW_MAX = 1140;
				public const int CONST_TXW_STEP = 80;
				public const int CONST_TXW_DEFAULT = 100;
				#endregion

				public TXW()
					: base("TXW", CONST_TXW_MIN, CONST_TXW_MAX, CONST_TXW_STEP, CONST_TXW_DEFAULT)
				{
				}
			}

			public class LG : IType4Parameter
			{
				#region Param Defines
				public const int CONST_LG_MIN = 0;
				public const int CONST_LG_MAX = 80;
				public const int CONST_LG_STEP = 1;
				public const int CONST_LG_DEFAULT = 26;
				#endregion

				public LG()
					: base("LG", CONST_LG_MIN, CONST_LG_MAX, CONST_LG_STEP, CONST_LG_DEFAULT)
				{
				}
			}

			public class NPL : IType4Parameter
			{
				#region Param Defines
				/// <summary>
				/// 166, 169 ... 208 gives 15 values. This range applies only when no power level
				/// list is given, and the default is the minimum, 166.
				/// </summary>
				public const int CONST_NPL_MIN = 166;
				public const int CONST_NPL_MAX = 208;
				public const int CONST_NPL_STEP = 3;
				#endregion

				/// <summary>
				/// n32_Default becomes the starting value without a check that it is in the list.
				/// </summary>
				public NPL(int[] an32_PowerLevels, int n32_Default)
					: base("NPL", an32_PowerLevels, n32_Default)
				{
				}

				/// <summary>
				/// Only here for the purposes of matching the IType4Parameter
				/// </summary>
				public NPL()
					: base("NPL", CONST_NPL_MIN, CONST_NPL_MAX, CONST_NPL_STEP, CONST_NPL_MIN)
				{
				}

			}

			public class TPL : IType4Parameter
			{
				#region Param Defines
				/// <summary>
				/// Same 166 to 208 grid as NPL.
				/// </summary>
				public const int CONST_TPL_MIN = 166;
				public const int CONST_TPL_MAX = 208;
				public const int CONST_TPL_STEP = 3;
				#endregion

				public TPL(int[] an32_PowerLevels, int n32_Default)
					: base("TPL", an32_PowerLevels, n32_Default)
				{
				}

				/// <summary>
				/// Only here for the purposes of matching the IType4Parameter
				/// </summary>
				public TPL()
					: base("TPL", CONST_TPL_MIN, CONST_TPL_MAX, CONST_TPL_STEP, CONST_TPL_MIN)
				{
				}
			}

			public class SPL : IType4Parameter
			{
				#region Param Defines
				/// <summary>
				/// Same 166 to 208 grid as NPL.
				/// </summary>
				public const int CONST_SPL_MIN = 166;
				public const int CONST_SPL_MAX = 208;
				public const int CONST_SPL_STEP = 3;
				#endregion

				public SPL(int[] an32_PowerLevels, int n32_Default)
					: base("SPL", an32_PowerLevels, n32_Default)
				{
				}

				/// <summary>
				/// Only here for the purposes of matching the IType4Parameter
				/// </summary>
				public SPL()
					: base("SPL", CONST_SPL_MIN, CONST_SPL_MAX, CONST_SPL_STEP, CONST_SPL_MIN)
				{
				}
			}

			public class CIS : IType4Parameter
			{
				#region Param Defines
				public const int CONST_CIS_MIN = 0;
				public const int CONST_CIS_MAX = 14;
				public const int CONST_CIS_STEP = 1;
				public const int CONST_CIS_DEFAULT = 0;
				#endregion

				public CIS()
					: base("CIS", CONST_CIS_MIN, CONST_CIS_MAX, CONST_CIS_STEP, CONST_CIS_DEFAULT)
				{
				}
			}

			public class DET : IType4Parameter
			{
				#region Param Defines
				public const int CONST_DET_MIN = 25;
				public const int CONST_DET_MAX = 90;
				public const int CONST_DET_STEP = 1;
				public const int CONST_DET_DEFAULT = 45;
				#endregion

				public DET()
					: base("DET", CONST_DET_MIN, CONST_DET_MAX, CONST_DET_STEP, CONST_DET_DEFAULT)
				{
				}
			}

			public class EU : IType4Parameter
			{
				#region Param Defines
				public const int CONST_EU_MIN = 0;
				public const int CONST_EU_MAX = 1;
				public const int CONST_EU_STEP = 1;
				public const int CONST_EU_DEFAULT = 1;
				#endregion

				public EU()
					: base("EU", CONST_EU_MIN, CONST_EU_MAX, CONST_EU_STEP, CONST_EU_DEFAULT)
				{
				}
			}

			public class EC : IType4Parameter
			{
				#region Param Defines
				public const int CONST_EC_MIN = 0;
				public const int CONST_EC_MAX = 1;
				public const int CONST_EC_STEP = 1;
				public const int CONST_EC_DEFAULT = 1;
				#endregion

				public EC()
					: base("EC", CONST_EC_MIN, CONST_EC_MAX, CONST_EC_STEP, CONST_EC_DEFAULT)
				{
				}
			}

			public class ME : IType4Parameter
			{
				#region Param Defines
				public const int CONST_ME_MIN = 0;
				public const int CONST_ME_MAX = 1;
				public const int CONST_ME_STEP = 1;
				public const int CONST_ME_DEFAULT = 0;
				#endregion

				public ME()
					: base("ME", CONST_ME_MIN, CONST_ME_MAX, CONST_ME_STEP, CONST_ME_DEFAULT)
				{
				}
			}

			public class RSP : IType4Parameter
			{
				#region Param Defines
				public const int CONST_RSP_MIN = 0;
				public const int CONST_RSP_MAX = 1;
				public const int CONST_RSP_STEP = 1;
				public const int CONST_RSP_DEFAULT = 0;
				#endregion

				public RSP()
					: base("RSP", CONST_RSP_MIN, CONST_RSP_MAX, CONST_RSP_STEP, CONST_RSP_DEFAULT)
				{
				}
			}

			public class PPR : IType4Parameter
			{
				#region Param Defines
				/// <summary>
				/// The range 0 to 4 matches the single digit [0-4] that the reply pattern in InitCS
				/// allows.
				/// </summary>
				public const int CONST_PPR_MIN = 0;
				public const int CONST_PPR_MAX = 4;
				public const int CONST_PPR_STEP = 1;
				public const int CONST_PPR_DEFAULT = 0;
				#endregion

				public PPR()
					: base("PPR", CONST_PPR_MIN, CONST_PPR_MAX, CONST_PPR_STEP, CONST_PPR_DEFAULT)
				{
				}
			}

			public class TRP : IType4Parameter
			{
				#region Param Defines
				public const int CONST_TRP_MIN = 0;
				public const int CONST_TRP_MAX = 1;
				public const int CONST_TRP_STEP = 1;
				public const int CONST_TRP_DEFAULT = 0;
				#endregion

				public TRP()
					: base("TRP", CONST_TRP_MIN, CONST_TRP_MAX, CONST_TRP_STEP, CONST_TRP_DEFAULT)
				{
				}
			}

			public class AT : IType4Parameter
			{
				#region Param Defines
				/// <summary>
				/// 0 to 14 indexes the table in ConvertActivityTimeIndex. The default 8 reads as
				/// "16 hours".
				/// </summary>
				public const int CONST_AT_MIN = 0;
				public const int CONST_AT_MAX = 14;
				public const int CONST_AT_STEP = 1;
				public const int CONST_AT_DEFAULT = 8;
				#endregion

				public AT()
					: base("AT", CONST_AT_MIN, CONST_AT_MAX, CONST_AT_STEP, CONST_AT_DEFAULT)
				{
				}
			}

			public class FS : IType4Parameter
			{
				#region Param Defines
				public const int CONST_FS_MIN = 0;
				public const int CONST_FS_MAX = 1;
				public const int CONST_FS_STEP = 1;
				public const int CONST_FS_DEFAULT = 0;
				#endregion

				public FS()
					: base("FS", CONST_FS_MIN, CONST_FS_MAX, CONST_FS_STEP, CONST_FS_DEFAULT)
				{
				}
			}
		}
	}
}
