/*
 * Capability bits for black level, plus a separate Off/On mode enum.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum BlackLevelCap : int
    {
        Invalid = 0,
        Auto = 1,
        Offset = 2
    }
    public enum BlackLevelMode : int
    {
        Off = 0,
        On = 1,
    }

}
