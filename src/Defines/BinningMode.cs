/*
 * Binning factors are bits, with each vertical factor one bit below its horizontal twin. ORing one
 * of each gives both directions, e.g. Vertical2X | Horizontal2X = 3.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum BinningMode : int
    {
        Disable = 0,
        Vertical2X = 1,
        Horizontal2X = 2,
        Vertical4X = 4,
        Horizontal4X = 8,
        Vertical3X = 16, // 0x00000010
        Horizontal3X = 32, // 0x00000020
        Vertical5X = 64, // 0x00000040
        Horizontal5X = 128, // 0x00000080
        Vertical6X = 256, // 0x00000100
        Horizontal6X = 512, // 0x00000200
        Vertical8X = 1024, // 0x00000400
        Horizontal8X = 2048, // 0x00000800
        Vertical16X = 4096, // 0x00001000
        Horizontal16X = 8192, // 0x00002000
    }

    /// <summary>
    /// A separate flag set, Color = 1 and Mono = 2, kept apart from the factor bits above.
    /// </summary>
    [Flags]
    public enum BinningType : int
    {
        Color = 1,
        Mono = 2,
    }
}
