/*
 * Assigns fixed integer codes to camera and device notifications; the int base lets a value be
 * cast straight to or from a native event number, and the enum is visible only inside this
 * assembly.
 */
namespace uEye
{
    internal enum CameraEvent : int
    {
        EventFrame = 2,
        EventExttrig = 3,
        EventAutoBrightnessFinished = 13, // 0x0000000D
        EventTransferFailed = 8,
        EventSteal = 6,
        EventSeq = 5,
        EventWhitebalanceFinished = 12, // 0x0000000C
        EventMemoryModeFinished = 10, // 0x0000000A
        EventCameraMemory = 17, // 0x00000011
        EventConnectionSpeedChanged = 18, // 0x00000012
        EventAutoFocusFinished = 19, // 0x00000013
        /// <summary>
        /// Members are not listed in numeric order, and the codes from 128 to 138 sit apart from
        /// the 2 to 26 block.
        /// </summary>
        EventRemove = 128, // 0x00000080
        EventFirstPacketReceived = 20, // 0x00000014
        EventDeviceReconnected = 9,
        EventEndOfExposure = 25, // 0x00000019
        EventFrameSkipped = 26, // 0x0000001A
        EventDeviceRemoval = 129, // 0x00000081
        EventDeviceNew = 130, // 0x00000082
        EventMulticastImageParamsChanged = 21, // 0x00000015
        EventDevicePluggedIn = 22, // 0x00000016
        EventDeviceUnPlugged = 23, // 0x00000017
        EventTemperatureStatus = 24, // 0x00000018
        EventDeviceRemovalUSB = 133, // 0x00000085
        EventDeviceNewUSB = 134, // 0x00000086
        EventDeviceRemovalETH = 137, // 0x00000089
        EventDeviceNewETH = 138, // 0x0000008A
        /// <summary>
        /// Begin (10000) and End (10200) bound a span of codes set well apart from every other
        /// member here.
        /// </summary>
        EventUserDefinedBegin = 10000, // 0x00002710
        EventUserDefinedEnd = 10200, // 0x000027D8
    }
}
