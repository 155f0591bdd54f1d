/*
 * Enable and EnableNormal share the value 1, so either name gives the same mode.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum ColorCorrectionMode : int
    {
        Disable = 0,
        Enable = 1,
        EnableNormal = 1,
        EnableBG40Enhanced = 2,
        EnableHqEnhanced = 4,
        IrAutomatic = 128, // 0x00000080
    }
}
