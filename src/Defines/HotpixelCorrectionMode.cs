/*
 * Correction stages are bits, e.g. SensorCorrection | SoftwareCorrection = 5; Disabled is 0.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum HotpixelCorrectionMode : int
    {
        Disabled = 0,
        SensorCorrection = 0x00000001,
        CameraCorrection = 0x00000002,
        SoftwareCorrection = 0x00000004
    }
}
