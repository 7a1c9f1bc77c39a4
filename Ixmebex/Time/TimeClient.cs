using System;
using Ixmebex.Helpers;

namespace Ixmebex.Time
{
	#region Enumerations

	/// <summary>
	/// Gives code using a TimeClient some idea of the source of the time.
	/// </summary>
	public enum ETimeSource
	{
		/// <summary>
		/// No member has the value 1, so casting 1 gives an unnamed ETimeSource.
		/// </summary>
		SerialUTC = -2,
		Undefined = -1,
		Internal = 0,
		NSHwithTOD = 2,
		NSH = 3,

	}

	#endregion

	/// <summary>
	/// Interface between TimeClient and client software
	/// </summary>
	public interface ITimeClient
	{
		//
		// Functions converting between the different time bases. They're all approximate for varying reasons.
		//

		QPCDateTime GetQPCTime();
		// Approximation of the time: it depends on NTP or GPS time if either is being used or
		// on a clock manually or automatically set to UTC if not.
		PTPDateTime GetApproximatePTPTime();

		// Convert between the base time bases. They preserve time differences but not absolute times exactly.
		PTPDateTime ApproximateQPCToPTPTime(QPCDateTime qPCTime);
		/// <summary>
		/// A round trip through both conversions may not return the starting value. Compare
		/// intervals, not absolute stamps.
		/// </summary>
		QPCDateTime ApproximatePTPToQPCTime(PTPDateTime ptpTime);

		// Convert between the time used for display, including time zones, etc.
		PTPDateTime ConvertQPCTimeToDisplayTime(QPCDateTime qpcTime);
		/// <summary>
		/// Display time uses the PTPDateTime type but includes zone adjustment. Do not pass it
		/// where true PTP time is expected.
		/// </summary>
		QPCDateTime ConvertDisplayTimeToQPCTime(PTPDateTime displayTime);

		//
		// The functions familiar from the old timeclient.
		//

		// Source of the GPS time.
		ETimeSource GetTimeSource();

		// Current displayed time
		PTPDateTime GetDisplayTime();
	}
}
