/*
 * Implicit values 0, 1 and 2; None comes last, so it is 2, not 0.
 */
namespace uEye.Defines
{
    public enum ExternalInterfaceRegisterType : int
    {
        Bit_8,
        Bit_16,
        None
    }
}
