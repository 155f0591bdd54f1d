/*
 * Display backend bits, with Mono and Bayer bits that can be ORed on.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum DisplayMode : int
    {
        DiB = 1,
        Direct3D = 4,
        OpenGL = 8,
        Mono = 2048, // 0x00000800
        Bayer = 4096, // 0x00001000
    }
}
