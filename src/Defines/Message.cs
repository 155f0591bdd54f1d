namespace uEye.Defines
{
    /// <summary>
    /// Message codes are plain integers, not flags. Most run from 0 to 18, but DeviceRemoved (4096)
    /// and NewDevice (4098) sit far above, and the values 5 to 8 and 11 have no member.
    /// </summary>
    public enum Message : int
    {
        Frame = 0,
        Sequence = 1,
        Trigger = 2,
        CaptureStatus = 3,
        DeviceReconnected = 4,
        DeviceRemoved = 4096, // 0x00001000
        NewDevice = 4098, // 0x00001002
        WhitebalanceFinished = 9,
        AutoBrightnessFinished = 10, // 0x0000000A
        CameraMemory = 12, // 0x0000000C
        ConnectionSpeedChanged = 13, // 0x0000000D
        AutoFocusFinished = 14, // 0x0000000E
        FirstPacketReceived = 15, // 0x0000000F
        PassiveMultiCastImageParamChanged = 16, // 0x00000010
        DevicePluggedIn = 17, // 0x00000011
        DeviceUnplugged = 18, // 0x00000012
    }
}
