using System;

namespace uEye.Defines.IO
{
  /// <summary>
  /// In and Out are separate bits.
  /// </summary>
  [Flags]
  public enum Direction
  {
    In  = 0x01, // Set GPIO to input
    Out = 0x02, // Set GPIO to output
  }
}
