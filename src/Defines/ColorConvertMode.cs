/*
 * Conversion methods are bits; None is 0, and the values skip 16 and 128.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum ColorConvertMode : int
    {
        None = 0,
        Software = 1,
        Software3X3 = 2,
        Software5X5 = 4,
        Hardware3X3 = 8,
        OpenCL3X3 = 32, // 0x00000020
        OpenCL5X5 = 64, // 0x00000040
        Jpeg = 256, // 0x00000100
    }
}
