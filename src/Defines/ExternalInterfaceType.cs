/*
 * Implicit values: None is 0 and I2C is 1.
 */
namespace uEye.Defines
{
    public enum ExternalInterfaceType : int
    {
        None,
        I2C
    }
}
