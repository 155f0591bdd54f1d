/*
 * Flags for vertical AOI merge line trigger sources, one bit each.
 */
using System;

namespace uEye.Defines
{
  [Flags]
  public enum VerticalAoiMergeLineTriggerMode
  {
    Freerun = 0x01,
    Software = 0x02,
    Gpio = 0x04
  }
}
