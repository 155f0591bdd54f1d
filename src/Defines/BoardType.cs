namespace uEye.Defines
{
    /// <summary>
    /// Values group by interface: 0x40 to 0x45 for USB, 0x60 to 0x65 for USB3, 0x80 and up for
    /// Ethernet, with small numbers for the board types. Several names share one value, such as
    /// Usb, Usb_SE and Usb_RE at 64, so ToString and Enum.GetName return only one of the shared
    /// names.
    /// </summary>
    public enum BoardType : int
    {
        FALCON = 1,
        EAGLE = 2,
        FALCON2 = 3,
        FALCON_PLUS = 7,
        FALCON_QUATTRO = 9,
        FALCON_DUO = 10, // 0x0000000A
        EAGLE_QUATTRO = 11, // 0x0000000B
        EAGLE_DUO = 12, // 0x0000000C
        Usb = 64, // 0x00000040
        Usb_SE = 64, // 0x00000040
        Usb_RE = 64, // 0x00000040
        Usb_ME = 65, // 0x00000041
        Usb_LE = 66, // 0x00000042
        Usb_XS = 67, // 0x00000043
        Usb_ML = 69, // 0x00000045
        Usb3_SE = 96, // 0x00000060
        Usb3_LE = 98, // 0x00000062
        Usb3_XC = 99, // 0x00000063
        Usb3_CP = 100, // 0x00000064
        Usb3_ML = 101, // 0x00000065
        Eth = 128, // 0x00000080
        Eth_HE = 128, // 0x00000080
        Eth_SE = 129, // 0x00000081
        Eth_RE = 129, // 0x00000081
        Eth_CP = 132, // 0x00000084
        Eth_SEP = 134, // 0x00000086
        Eth_REP = 134, // 0x00000086
        Eth_LEET = 135, // 0x00000087
        Eth_TE = 136, // 0x00000088
        Eth_FA = 138, // 0x0000008A
        Eth_SE_R4 = 139, // 0x0000008B
        Eth_CP_R2 = 140, // 0x0000008C
    }
}
