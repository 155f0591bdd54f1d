/*
 * Line scan options are bits; Disable is 0.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum LinescanMode : int
    {
        Disable = 0,
        Fast = 4,
        Number = 8,
    }
}
