/*
 * Declares small setting enums whose members are consecutive integers from zero. CSflags is the
 * exception: it is a bit set.
 */
using System;

namespace Commands6G
{
	public enum BacklightIntensity
	{
		e25Percent = 0,
		e50Percent = 1,
		e75Percent = 2,
		e100Percent = 3,
	}

	/// <summary>
	/// Each CSflags member owns one bit, so values combine with bitwise OR. For example, EU | ME is
	/// 1 + 4 = 5, and none (0) means no bit is set.
	/// </summary>
	[Flags]
	public enum CSflags
	{
		none = 0,
		EU = 1 << 0,
		EC = 1 << 1,
		ME = 1 << 2,
		RSP = 1 << 3,
		PPR = 1 << 4,
		OFF = 1 << 5,
	}

	public enum ParameterFlag
	{
		NotAvailable = 0,
		False = 1,
		True = 2,
	}

	public enum ScreenOrientation
	{
		eDisabled = 0,
		e180Rotate = 1,
		e90Rotate = 2,
	}

	public enum SleepTime
	{
		e1Minute = 0,
		e2Minutes = 1,
		e5Minutes = 2,
		e30Minutes = 3,
	}

	public enum StayOn
	{
		e10Minutes = 0,
		e30Minutes = 1,
		e1Hour = 2,
		e2Hours = 3,
		e8Hours = 4,
		eAlways = 5,
	}

	public enum WandColourScheme
	{
		eDefault = 0,
		eHighColour = 1,
		eHighGreen = 2,
		eHighOrange = 3,
	}
}
