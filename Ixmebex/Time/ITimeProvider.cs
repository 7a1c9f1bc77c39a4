using System;
using System.Linq;
using Ixmebex.Helpers;

namespace Ixmebex.Time
{
	/// <summary>
	/// Interface to the time synchronising provider
	/// </summary>
	public interface ITimeProvider
	{
		/// <summary>
		/// This is the monotonic base. Use it for ordering and intervals, because PTP time can step
		/// backwards.
		/// </summary>
		QPCDateTime GetQPCTime();
		//
		// There are two time bases associated with each log message sent.
		// PTP time gives true time that's accurate to within a few tens of microseconds and is tied to absolute physical time even in the absence of GPS.
		// However, tests have shown that it can step backwards from time to time. As a result, we use a monotonic time as well. It won't be accurate or tied to physical time but will
		// always get larger. Usually it'll run at the same rate as UTC, with a fixed offset of a number of hours, but at the moment of prevention of backward jumps by the PTP client and there after it'll
		// run at whatever rate the local clock runs at. On top of that there can be m,arked discontinuities in the time. Those are the synchronisation events where time can momentarily run faster or
		// slower than the local clock rate but to keep it on track. They're usually announced a second or so in advance. 
		//
		PTPDateTime GetPTPTime();

		// 
		// Convert between QPC and PTP time bases.
		//
		PTPDateTime QPCToPTPTime(QPCDateTime QPCTime);

		QPCDateTime PTPToQPCTime(PTPDateTime PTPTime);

		//
		// Monotonic time has an offset applied to it by the PTP client to prevent negative jumps in monotonic time.
		// These functions provide that offset so it can be applied to monotonic and QPC timestamps.
		//
		bool GetPTPSourceAndOffset(ref ETimeSource ptpSource, ref long ptpOffsetTicks);
		/// <summary>
		/// Both arguments are ref and are filled in by the provider. The offset is in ticks and is
		/// applied to the QPC stamp it comes with.
		/// </summary>
		void GetQPCAndPTPOffset( ref QPCDateTime QPCTime, ref long ptpOffsetTicks);
		
		// Return TRUE if PTP has been established, FALSE if not, e,g, after log playback has started
		bool IsPTPEstablished();

		//
		// Get the source of synchronised time: receiver board, GPS port timestamp, GPS master port timestamp, Commodore GPS master (HiPAP) or other non-GPS masters like PTP masters, UTC masters, N/H or internal clock.
		// 
		ETimeSource GetStratum();

		// 
		// Interface to be used by the INS DLL only.
		//
		void SetINSToPTPOffset(double dOffset);
		/// <summary>
		/// This value is a double, unlike the long tick offsets returned by the PTP methods. Only
		/// the INS DLL should set it.
		/// </summary>
		double GetINSToPTPOffset();

		// 
		// These two allow us to indicate that software know to be synchronised with UTC has fixed the last log file or whatever and
		// and we should report dates and times in UTC again. They default to FALSE.
		//
		void SetUTCSynchronisedFlag(bool bUTCSynchronised);
		/// <summary>
		/// The flag can be set either way at any time, so check it each time output chooses UTC.
		/// </summary>
		bool IsUTCSynchronised();
	}
}
