using System;

namespace Ixmebex.Commands6G
{
    /// <summary>
    /// Wand LED Flags
    /// </summary>
    [Flags]
    public enum WandFlags
    {
        /// <summary>
        /// Bit flags, so several may be set together.
        /// </summary>
        eNone = 0,
        eLMF = (1 << 0),
        eMF = (1 << 1),
        eHMF = (1 << 2),
        eWBV2 = (1 << 3),
        eWB2P = (1 << 4),
        eWBV1 = (1 << 5),
    }
    
    /// <summary>
    /// Wand Backlight Intensity
    /// </summary>
    public enum BacklightIntensity
    {
        e25Percent,
        e50Percent,
        e75Percent,
        e100Percent
    }

    /// <summary>
    /// Wand Colour Scheme
    /// </summary>
    public enum WandColourScheme
    {
        eDefault,
        eHighColour,
        eHighGreen,
        eHighOrange
    }

    /// <summary>
    /// Wand Backlight sleep time
    /// </summary>
    public enum SleepTime
    {
        e1Minute,
        e2Minutes,
        e5Minutes,
        e30Minutes,
    }

    /// <summary>
    /// Wand Backlight stay on time
    /// </summary>
    public enum StayOn
    {
        e10Minutes,
        e30Minutes,
        e1Hour,
        e2Hours,
        e8Hours,
        eAlways
    }

    /// <summary>
    /// Wand Touch Screen Orientation
    /// </summary>
    public enum ScreenOrientation
    {
        eDisabled,
        e180Rotate,
        e90Rotate
    }

    /// <summary>
    /// Seastar Comms Status Flags
    /// </summary>
    [Flags]
    public enum CSflags
    {
        /// <summary>
        /// Bit values; combine them with | and test with HasFlag.
        /// </summary>
        none = 0,
        EU = (1 << 0),
        EC = (1 << 1),
        ME = (1 << 2),
        RSP = (1 << 3),
        PPR = (1 << 4),
        OFF = (1 << 5)
    }

    /// <summary>
    /// NotAvailable comes first, so a battery flag not present in the reply keeps it as its
    /// default.
    /// </summary>
    public enum ParameterFlag
    {
        NotAvailable,
        False,
        True
    }
}
