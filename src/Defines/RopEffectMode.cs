/*
 * Mirror bits combine, e.g. UpDown | LeftRight = 0x48; MirrorNone is 0.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum RopEffectMode : int
    {
        MirrorNone =     0x0000,
        UpDown =         0x0008,
        UpDown_Odd =     0x0010,
        UpDown_Even =    0x0020,
        LeftRight =      0x0040
    }
}
