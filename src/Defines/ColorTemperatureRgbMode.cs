/*
 * RGB color space and white point choices, each a single bit from 1 to 16.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum ColorTemperatureRgbMode : int
    {
        SRGB_D50 = 0x00000001,
        SRGB_D65 = 0x00000002,
        CIE_RGB_E = 0x00000004,
        ECI_RGB_D50 = 0x00000008,
        ADOBE_RGB_D65 = 0x00000010
    }
    
}
