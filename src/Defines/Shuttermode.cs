/*
 * Shutter modes are the bits 1, 2, 64 and 128.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum Shuttermode : int
    {
        Rolling = 1,
        Global = 2,
        RollingGlobalStart = 64,
        GlobalAlternativeTiming = 128
    }
}
