/*
 * Autofocus states are bits; Undefined is 0, meaning no state bit is set.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum FocusStatus : int
    {
        Undefined = 0,
        Error = 1,
        Focused = 2,
        Focusing = 4,
        Timeout = 8,
        Cancel = 16
    }
}
