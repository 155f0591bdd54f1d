using System;

namespace uEye.Defines.IO
{
  /// <summary>
  /// Device GPIOs.
  /// </summary>
  /// <remarks>Cameras equipped with the deprecated 5-way jack connector (uc 480 series and gige uc 540/548) only support GPIO 1 and 2.</remarks>
  [Flags]
  public enum GPIO
  {
    /// <summary>
    /// Each GPIO is one bit, so several pins can be OR-combined into one mask.
    /// </summary>
    One   = 0x01,
    Two   = 0x02,
    Three = 0x04,
    Four  = 0x08,
    Five  = 0x10,
    Six   = 0x20,
  }
}
