/*
 * Bit depth bits; Auto is 0, meaning no depth bit is set.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum SensorBitDepth : int
    {
        Auto = 0,
        Bit8 = 1,
        Bit10 = 2,
        Bit12 = 4
    }
}
