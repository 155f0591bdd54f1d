/*
 * Scene presets are bits; Invalid is 0, and the value 32 has no member.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum SceneMode : int
    {
        Invalid = 0,
        Automatic = 1,
        Portrait = 2,
        Sunny = 4,
        Entertainment = 8,
        Night = 16,
        Sports = 64, // 0x00000040
        Landscape = 128, // 0x00000080
    }
}
