/*
 * Byte-backed tracking enumerations for beacon calibration state, watch-circle transitions, and a
 * tracked state with a separate qualifier, each member carrying a Description text.
 */
#region Using Directives

using System.ComponentModel;

#endregion


namespace Ixmebex.Tracking
{
	#region BeaconCalibrationState
	/// <summary>
	/// Enumeration of beakon calibration state
	/// </summary>
	public enum BeaconCalibrationState : byte
	{
		/// <summary>
		/// Values start at 1, so a zero-initialised field of this type matches no named member.
		/// </summary>
		[Description("Fixed")]		Fixed = 1,
		[Description("Calibrating")] Calibrating = 2,
	}
	#endregion



	#region WatchCircleTransition
	/// <summary>
	/// Enumeration of watch-circle transition
	/// </summary>
	public enum WatchCircleTransition : byte
	{
		/// <summary>
		/// Also starts at 1, so zero is not a named member.
		/// </summary>
		[Description("Leaves")] Leaves = 1,
		[Description("Enters")] Enters = 2,
	}
	#endregion

	#region State
	public enum State : byte
	{
		[Description("Unknown")]	Unknown =			0x00,
		[Description("Off")]		NotTracked =	0x01,
		[Description("On")]			Tracked =			0x02,
	}

	public enum StateQualifier : byte
	{
		[Description("Unknown")]	Unknown =	0x00,
		[Description("Well")]		Well =		0x01,
		[Description("Bad")]		Bad =		0x02,
	}
	#endregion
}
