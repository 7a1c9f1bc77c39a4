/*
 * Each function flag is a distinct power of two, so a device can set any mix of them.
 */
using System;

namespace Commands6G
{
	[Flags]
	public enum EFunctionFlags
	{
		flTransceiver = 1 << 0,
		flHPR400 = 1 << 1,
		flSMS = 1 << 2,
		flModem = 1 << 3,
		flNavigation = 1 << 4,
		flGen5Cmds = 1 << 5,
		flGen6Cmds = 1 << 6,
		flNotUsed = 1 << 7,
		flSonNav = 1 << 8,
		flSimpleNav = 1 << 9,
		flUSBL = 1 << 10,
		flAuthentication = 1 << 11,
		flLogging = 1 << 12
	};

	/// <summary>
	/// Members take default values 0, 1 and 2 in the order listed.
	/// </summary>
	public enum eTransceiver
	{
		eTsvrHPT,
		eTsvrDunker,
		eTsvrROV,
	}
}
