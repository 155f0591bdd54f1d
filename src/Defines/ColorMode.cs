namespace uEye.Defines
{
    /// <summary>
    /// These are native format codes, not bit flags, and their order carries no meaning. The RGB
    /// forms mostly equal their BGR twin plus 0x80; for example BGR8Packed is 1 and RGB8Packed is
    /// 0x81. PreferPackedSourceFormat, at 0x4000, lies outside every format code, so it can be ORed
    /// onto one. BGRA8Packed is 0, so an unset value reads as that format.
    /// </summary>
    public enum ColorMode : int
    {
        Mono8 = 6,
        Mono10 = 34, // 0x00000022
        Mono12 = 26, // 0x0000001A
        Mono16 = 28, // 0x0000001C
        SensorRaw8 = 11, // 0x0000000B
        SensorRaw10 = 33, // 0x00000021
        SensorRaw12 = 27, // 0x0000001B
        SensorRaw16 = 29, // 0x0000001D
        BGR5Packed = 3,
        BGR565Packed = 2,
        RGB8Packed = 129, // 0x00000081
        BGR8Packed = 1,
        RGBA8Packed = 128, // 0x00000080
        BGRA8Packed = 0,
        RGBY8Packed = 152, // 0x00000098
        BGRY8Packed = 24, // 0x00000018
        RGB10Packed = 153, // 0x00000099
        BGR10Packed = 25, // 0x00000019
        RGB10Unpacked = 163, // 0x000000A3
        BGR10Unpacked = 35, // 0x00000023
        RGB12Unpacked = 158, // 0x0000009E
        BGR12Unpacked = 30, // 0x0000001E
        RGBA12Unpacked = 159, // 0x0000009F
        BGRA12Unpacked = 31, // 0x0000001F
        RGB8Planar = 8321, // 0x00002081
        UYVYPacked = 12,
        UYVYMonoPacked = 13,
        UYVYBayerPacked = 14,
        CBYCRYPacked = 23,
        Jpeg = 32, // 0x00000020
        PreferPackedSourceFormat = 16384, // 0x00004000
        
    }
}
