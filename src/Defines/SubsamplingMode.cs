using System;

namespace uEye.Defines
{
  /// <summary> Frame subsampling mode. </summary>
  [Flags]
  public enum SubsamplingMode
  {
    /// <summary> Subsampling turned off </summary>
    Disable = 0x00,

    /// <summary> Vertical pixel halving </summary>
    Vertical2X = 0x01,

    /// <summary> Horizontal pixel halving </summary>
    Horizontal2X = 0x02,

    /// <summary> Vertical pixel quartering </summary>
    Vertical4X = 0x04,

    /// <summary> Horizontal pixel quartering </summary>
    Horizontal4X = 0x08,

    /// <summary> Vertical pixel skipping </summary>
    Vertical3X = 0x10,

    /// <summary> Horizontal pixel skipping </summary>
    Horizontal3X = 0x20,

    /// <summary> Vertical pixel skipping </summary>
    Vertical5X = 0x40,

    /// <summary> Horizontal pixel skipping </summary>
    Horizontal5X = 0x80,

    /// <summary> Vertical pixel skipping </summary>
    Vertical6X = 0x0100,

    /// <summary> Horizontal pixel skipping </summary>
    Horizontal6X = 0x0200,

    /// <summary> Vertical pixel skipping </summary>
    Vertical8X = 0x0400,

    /// <summary> Horizontal pixel skipping </summary>
    Horizontal8X = 0x0800,

    /// <summary> Vertical pixel skipping </summary>
    Vertical16X = 0x1000,

    /// <summary> Horizontal pixel skipping </summary>
    Horizontal16X = 0x2000
  }
}
