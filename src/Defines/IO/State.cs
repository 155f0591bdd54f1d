/*
 * Flag values for a signal level: High is bit 0, Low is bit 1.
 */
using System;

namespace uEye.Defines.IO
{
  [Flags]
  public enum State
  {
    High = 1,
    Low = 2,
  }
}
