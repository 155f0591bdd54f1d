/*
 * Light source presets, one bit each, from 1 to 8.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum ColorTemperatureLscMode : int
    {
        AGL = 0x00000001,
        TL84 = 0x00000002,
        D50 = 0x00000004,
        D65 = 0x00000008
    }

}
