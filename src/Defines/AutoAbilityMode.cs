/*
 * Bit flags for automatic control abilities. Each member is a distinct power of two, so any mix
 * can be ORed, e.g. Shutter | Gain = 3.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum AutoAbilityMode : int
    {
        Shutter = 1,
        Gain = 2,
        Whitebalance = 4,
        WbRedChannel = 8,
        WbGreenChannel = 16,
        WbBlueChannel = 32,
        Framerate = 64,
        /// <summary>
        /// The Sensor-prefixed members take bits from 128 upward, separate from the first seven.
        /// </summary>
        SensorShutter = 128,
        SensorGain = 256,
        SensorGainShutter = 512,
        SensorFramerate = 1024,
        SensorWhitebalance = 2048,
        SensorAutoReference = 4096,
        SensorAutoSpeed = 8192,
        SensorAutoHysteresis = 16384,
        SensorAutoSkipFrames = 32768,
        SensorAutoContrastCorrection = 65536,
        SensorAutoContrastFdtAoi = 131072,
        SensorAutoBlacklightComp = 262144
    }
}
