/*
 * Off and on as 0 and 1, under a Flags attribute.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum AlternativeTriggerMode : int
    {
        Off = 0,
        On = 1
    }
}
