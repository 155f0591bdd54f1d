/*
 * A single flag, Center = 1, for the autofocus AOI preset.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum AutoFocusAoiPreset : int
    {
        Center = 1,
    }
}
