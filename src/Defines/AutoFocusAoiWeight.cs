/*
 * A single weight value, 66, for the autofocus AOI.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum AutoFocusAoiWeight : int
    {
        Middle = 66,
    }
}
