using System;
using System.Runtime.InteropServices;
using Drawing = System.Drawing;
using System.ComponentModel;

namespace Ixmebex.Security
{
	#region Simple type
	/// <summary>
	/// Size 44 holds eleven fields at 4-byte steps, the last at offset 40. A new field needs the
	/// next offset (44) and a larger Size.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size=44)]
	public struct Simple
	{
		/// <summary>
		/// eType takes the first four bytes because eProductMapType is int-based, so the first bool
		/// starts at offset 4.
		/// </summary>
		[FieldOffset(0)]  public eProductMapType	eType;

		[FieldOffset( 4)]  public bool			GdtSim;				// eSimple and eRanger
		[FieldOffset( 8)]  public bool			RayTrace;			// eSimple and eRanger

		// Note that compare function and reads/writer offsets match the eINSApps ENUM entry 
		[FieldOffset(12)]  public bool			Casius;
		[FieldOffset(16)]  public bool			MonTpdrLogger;
		[FieldOffset(20)]  public bool			HptTerminal;
		[FieldOffset(24)]  public bool			ArrayPlanningTool;
		[FieldOffset(28)]  public bool			DataAnalysisTool;
		[FieldOffset(32)]  public bool			Tsunami;
		[FieldOffset(36)]  public bool			GdtSimAdv;
		[FieldOffset(40)]  public bool			HiPAPBoxinTool;
	};
	#endregion		// Simple Product

	#region DeNovo Product
	/// <summary>
	/// Enumeration of DeNovo Product Variants.
	/// Note that the order of enum types must not change because 
	/// it affects the license-string used in the licence generation
	/// </summary>
	public enum eDeNovoProductType
	{
		[Description("Unknown")]
		UnknownDeNovoProduct = 0,

		/// <summary>
		/// Values are counted from UnknownDeNovoProduct = 0: MarksmanLUSBL is 1 and
		/// RangeAndReleaseTool is 10. New variants go at the end so existing numbers stay the same.
		/// </summary>
		[Description("Marksman LUSBL")] 		 MarksmanLUSBL,
		[Description("Marksman MRAMS")]			 MarksmanMRAMS,
		[Description("Marksman Dual-Redundant")] MarksmanDR,

		[Description("Ranger2 USBL")]			Ranger2USBL,
		[Description("Ranger2 Pro USBL")]		Ranger2ProUSBL,
		[Description("Ranger2 Dual-Redundant")]	Ranger2DR,

		[Description("Ranger2")] Ranger2,
		[Description("Marksman")] Marksman,
		[Description("PGT Release")]  PGTRelease,
		[Description("Beacon Range and Release Tool")]  RangeAndReleaseTool,
	};
	#endregion

	#region Enumeration of Product Map Types
	/// <summary>
	/// Enumeration of Product Map Types
	/// Note that the order of enum types must not change because 
	/// it affects the license-string used in the licence generation
	/// </summary>
	public enum eProductMapType
	{
		/// <summary>
		/// eUnknownType is -1 so that eSimple stays 0. The rest count up from it: eDeNovo 1, e4DNav
		/// 2, eFusion 3, eRanger 4, eINSApps 5, eSurveyTools 6.
		/// </summary>
		[Description("Unknown")] eUnknownType = -1,
		[Description("Simple")]  eSimple = 0,
		[Description("DeNovo")]  eDeNovo,
		[Description("ViewPoint")]  e4DNav,

		[Description("Fusion")]	 eFusion,

		[Description("Ranger")]  eRanger,

		[Description("INS Apps")]  eINSApps,
		[Description("Survey Tools")]  eSurveyTools
	};

	/// <summary>
	/// Enumeration of license expiration types.
	/// Note that the order of enum types must not change because 
	/// it affects the license-string used in the licence generation
	/// </summary>
	public enum eExpiryType : byte
	{
		/// <summary>
		/// Values 0 to 3 are stored in a byte.
		/// </summary>
		[Description("Never")] eNeverExpires = 0,
		[Description("Countdown")] eCountdownExpires,
		[Description("Date From Activation")] eDateFromActivationExpires,
		[Description("Fixed Date")] eFixedDateExpires,
	};

	/// <summary>
	/// Enumeration of license key types.
	/// Note that the order of enum types must not change because 
	/// it affects the license-string used in the licence generation
	/// </summary>
	public enum eKeyType : byte
	{
		[Description("Unknown")] eUnknownKey = 0,
		[Description("Primary")] ePrimary,
		[Description("Emergency")] eEmergency,
		[Description("Hire")] eHire,
		[Description("Evaluation")] eEvaluation
	};
	#endregion

	#region Enumeration of License Status Types
	/// <summary>
	/// Enumeration of license status.
	/// </summary>
	public enum eStatusType
	{
		// Note statuses are bit flags
		eStatusNone = 0x00, 
		/// <summary>
		/// Statuses combine with bitwise OR and are tested with AND. For example, Activated |
		/// NeverExpires is 0x14. Without [Flags], ToString on a combination gives the number.
		/// </summary>
		eStatusExpired = 0x01,
		eStatusNotActivated = 0x02, 
		eStatusActivated = 0x04,
		eStatusTampered = 0x08,
		eStatusNeverExpires = 0x10, 
	};
	#endregion
}
