/*
 * Sensor color kinds are bits from 1 to 8; Invalid is 0.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum SensorColorMode : int
    {
        Invalid = 0,
        Monochrome = 1,
        Bayer = 2,
        CBYCRY = 4,
        Jpeg = 8
    }
}
