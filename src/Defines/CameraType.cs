namespace uEye.Defines
{
    /// <summary>
    /// Uses the same numeric ranges as BoardType for USB, USB3 and Ethernet, and adds PMC at 0xF1.
    /// Aliases share values, so converting back to a name gives only one of them, and members are
    /// not in numeric order.
    /// </summary>
    public enum CameraType : int
    {
        Usb = 64, // 0x00000040
        Usb_SE = 64, // 0x00000040
        Usb_RE = 64, // 0x00000040
        Usb_ME = 65, // 0x00000041
        Usb_LE = 66, // 0x00000042
        Usb_ML = 69, // 0x00000045
        Usb3_CP = 100, // 0x00000064
        Usb3_ML = 101, // 0x00000065
        Usb3_LE = 98, // 0x00000062
        Usb3_XC = 99, // 0x00000063
        Eth = 128, // 0x00000080
        Eth_HE = 128, // 0x00000080
        Eth_SE = 129, // 0x00000081
        Eth_RE = 129, // 0x00000081
        Eth_CP = 132, // 0x00000084
        Eth_SEP = 134, // 0x00000086
        Eth_REP = 134, // 0x00000086
        Eth_LEET = 135, // 0x00000087
        Eth_TE = 136, // 0x00000088
        Eth_CP_R2 = 140, // 0x0000008C
        Eth_FA = 138, // 0x0000008A
        Eth_SE_R4 = 139, // 0x0000008B
        PMC = 241, // 0x000000F1
    }
}
