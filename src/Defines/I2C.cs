/*
 * Option values 0x00800000, 0x20000000 and 0x10000000, each a single bit.
 */
namespace uEye.Defines
{
    public enum I2C
    {        
        DontWait = 0x00800000,
        BitRegister0 = 0x20000000,
        BitRegister16 = 0x10000000

    }
}
