/*
 * Enumeration option bits 0x8000 and 0x10000, which combine with bitwise OR.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum DeviceEnumeration : int
    {
        UseDeviceID     = 32768, // 0x8000
        AllowStarterFwUpload = 65536, // 0x00010000
    }
}
