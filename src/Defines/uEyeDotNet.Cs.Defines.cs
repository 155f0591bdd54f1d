/*
 * Bit-flag RGB color models used by the camera's color-temperature calls.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum ColorModelMode : int
    {
        SRGB_D50 = 1,
        SRGB_D65 = 2,
        CIE_RGB_E = 4,
        ECI_RGB_D50 = 8,
        ADOBE_RGB_D65 = 16
    }
}
