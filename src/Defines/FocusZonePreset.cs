/*
 * Zone bits can be combined, but Center is 0, so it stands only for the value with no other zone
 * set.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum FocusZonePreset : int
    {
        Center = 0,
        UpperLeft = 1,
        BottomLeft = 2,
        UpperRight = 4,
        BottomRight = 8,
        UpperCenter = 16, // 0x00000010
        BottomCenter = 32, // 0x00000020
        CenterLeft = 64, // 0x00000040
        CenterRight = 128, // 0x00000080
    }
}
