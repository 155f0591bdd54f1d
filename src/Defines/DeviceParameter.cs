/*
 * Wait is 1, DontWait 0 and Force 0x4000; the Obsolete attribute directs callers to Stop().
 */
using System;

namespace uEye.Defines
{
    [Obsolete("Use Stop() instead.")]
    public enum DeviceParameter : int
    {
        Wait = 1,
        DontWait = 0,
        Force = 0x4000
    }
}
