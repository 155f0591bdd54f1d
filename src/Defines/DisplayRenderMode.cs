/*
 * Render option bits. Rotate_270 is 8192 and sits above the planar bits, while Rotate_90 and
 * Rotate_180 take 32 and 64, so the members do not follow value order.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum DisplayRenderMode : int
    {
        Normal = 1,
        FitToWindow = 2,
        DownScale_1_2 = 4,
        MirrorUpDown = 16, // 0x00000010
        PlanarColorRed = 128, // 0x00000080
        PlanarColorGreen = 256, // 0x00000100
        PlanarColorBlue = 512, // 0x00000200
        PlanarMonoRed = 1024, // 0x00000400
        PlanarMonoGreen = 2048, // 0x00000800
        PlanarMonoBlue = 4096, // 0x00001000
        Rotate_90 = 32, // 0x00000020
        Rotate_180 = 64, // 0x00000040
        Rotate_270 = 8192, // 0x00002000
    }
}
