/*
 * Debounce flags; None is zero and each other mode owns one bit.
 */
using System;

namespace uEye.Defines
{
  [Flags]
  public enum TriggerDebounceMode
  {
    None = 0,
    FallingEdge = 0x1,
    RisingEdge = 0x2,
    BothEdges = 0x4,
    Automatic = 0x8
  }
}
