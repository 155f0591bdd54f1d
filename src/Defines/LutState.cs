/*
 * Some state values combine others: HardwareLutAndGamma 784 is HardwareLut 528 | HardwareGamma
 * 272, and the software pair gives 544 | 288 = 800 the same way.
 */
namespace uEye.Defines
{
    public enum LutState : int
    {
        Inactive = 0,
        NotSupported = 1,
        HardwareLut = 528, // 0x00000210
        HardwareGamma = 272, // 0x00000110
        HardwareLutAndGamma = 784, // 0x00000310
        SoftwareLut = 544, // 0x00000220
        SoftwareGamma = 288, // 0x00000120
        SoftwareLutAndGamma = 800, // 0x00000320
    }
}
