/*
 * Preset lookup tables as sequential codes 0 to 14. They are plain indices, not flags, so only one
 * preset is picked at a time.
 */
namespace uEye.Defines
{
    public enum LutPreset : int
    {
        Identity = 0,
        Negative = 1,
        Glow1 = 2,
        Glow2 = 3,
        Astro1 = 4,
        Rainbow1 = 5,
        Map1 = 6,
        Hot = 7,
        Sepic = 8,
        OnlyRed = 9,
        OnlyGreen = 10, // 0x0000000A
        OnlyBlue = 11, // 0x0000000B
        DigitalGain2x = 12, // 0x0000000C
        DigitalGain4x = 13, // 0x0000000D
        DigitalGain8x = 14, // 0x0000000E
    }
}
