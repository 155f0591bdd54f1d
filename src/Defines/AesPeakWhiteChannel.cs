/*
 * Uses the same bit values as AesPeakChannel, which the Obsolete attribute points callers to.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    [Obsolete("Use AesPeakChannel instead.")]
    public enum AesPeakWhiteChannel : int
    {
        Red = 1,
        Green = 2,
        Blue = 4,
        Mono = 1
    }
}
