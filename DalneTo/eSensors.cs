/*
 * Bit flags for the sensors a node may carry; each member is one distinct bit, so sets combine
 * with | and None (0) means no sensor.
 */
namespace DalneTo
{
    using System;

    [Flags]
    public enum eSensors
    {
        None = 0,
        Temperature = 1,
        Pressure = 2,
        SoundSpeed = 4,
        Inclinometer = 8,
        Accelerometer = 0x10,
        Analogue = 0x20,
        Hrp = 0x40,
        Hrpss = 0x80,
        Baseline = 0x100,
        Pressure2 = 0x200,
        Aquadopp1 = 0x400,
        Aquadopp2 = 0x800,
        SVTemp = 0x1000
    }
}
