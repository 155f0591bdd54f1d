/*
 * Capture modes are bits: free run, single, and software or hardware triggers, each single or
 * continuous.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum CaptureMode : int
    {
        Freerun = 1,
        Single = 2,
        TriggerSoftwareSingle = 16, // 0x00000010
        TriggerSoftwareContinuous = 32, // 0x00000020
        TriggerHardwareSingle = 256, // 0x00000100
        TriggerHardwareContinuous = 512, // 0x00000200
    }
}
