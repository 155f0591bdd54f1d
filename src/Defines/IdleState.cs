/*
 * Idle state bits AC and DC; None is 0.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum IdleState : int
    {
        None = 0,
        AC = 1,
        DC = 2,
    }
}
