/*
 * Flags marking multicast support by device and by firmware; both can combine.
 */
using System;

namespace uEye.Defines.Multicast
{
  [Flags]
  public enum Supported
  {
    Device = 0x01,
    Firmware = 0x02
  }
}
