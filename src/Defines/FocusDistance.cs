/*
 * Focus range bits for near, far and macro; None means no bit is set.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum FocusDistance : int
    {
        None = 0,
        Near = 1,
        Far = 2,
        Macro = 4,
    }
}
