/*
 * Integer indices naming camera status entries. The values are sparse, jumping from 4 to 18, so
 * each must be used exactly as given rather than counted.
 */
namespace uEye.Defines
{
    public enum CameraStatus : int
    {
        ExternTriggerEventCount = 0,
        FiFoOverrunCount = 1,
        SequenceCount = 2,
        SequenceSize = 4,
        ExternalVrefMode = 18, // 0x00000012
        WaitTimeout = 19, // 0x00000013
        TriggerMissed = 20, // 0x00000014
        LastCaptureError = 21, // 0x00000015
        ParameterSet1 = 22, // 0x00000016
        ParameterSet2 = 23, // 0x00000017
        Standby = 24, // 0x00000018
        StandbySupported = 25, // 0x00000019
        QueuedImageEventCount = 26, // 0x0000001A
        ParameterExt = 27, // 0x0000001B
    }
}
