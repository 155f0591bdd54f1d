namespace uEye.Defines
{
    /// <summary>
    /// Matches the base value of each group in BoardType and CameraType.
    /// </summary>
    public enum InterfaceType : int
    {
        Usb = 64, // 0x00000040
        Usb3 = 96, // 0x00000060
        Eth = 128, // 0x00000080
        PMC = 240, // 0x000000F0
    }
}
