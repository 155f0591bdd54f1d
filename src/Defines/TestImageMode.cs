/*
 * Test image patterns as single-bit flags over a uint, with None being zero; each named pattern
 * owns its own bit, from 0x01 up to 0x80000000.
 */
using System;

namespace uEye.Defines
{
  [Flags]
  public enum TestImageMode : uint
  {
    None = 0x00,
    White = 0x01,
    Black = 0x02,
    HorizontalGreyscale = 0x04,
    VerticalGreyscale = 0x08,
    DiagonalGreyscale = 0x0010,
    WedgeGray = 0x020,
    WedgeColor = 0x040,
    AnimatedWedgeGray = 0x080,
    AnimatedWedgeColor = 0x100,
    MonoBars = 0x0200,
    ColorBars_1 = 0x0400,
    ColorBars_2 = 0x0800,
    Greyscale = 0x01000,
    GreyAndColorBars = 0x02000,
    MovingGreyAndColorBars = 0x04000,
    AnimatedLine = 0x08000,
    AlternatePattern = 0x010000,
    VariableGrey = 0x020000,
    MonochromeHorizontalBars = 0x040000,
    MonochromeVerticalBars = 0x080000,
    CursorH = 0x100000,
    CursorV = 0x200000,
    ColdpixelGrid = 0x400000,
    HotpixelGrid = 0x800000,
    VariableRedPart = 0x01000000,
    VariableGreenPart = 0x02000000,
    VariableBluePart = 0x04000000,
    ShadingImage = 0x08000000,
    WedgeGraySensor = 0x10000000,
    AnimatedWedgeGraySensor = 0x20000000,
    RampingPattern = 0x40000000,
    /// <summary>
    /// The top bit, 0x80000000, exceeds int.MaxValue, so it needs the uint base type.
    /// </summary>
    ChessPattern = 0x80000000
  }
}
