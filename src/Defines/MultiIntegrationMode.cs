/*
 * Off, software, or one of two GPIO sources, as 0 to 3.
 */
namespace uEye.Defines
{
    public enum MultiIntegrationMode : int
    {
        Off = 0,
        Software = 1,
        Gpio1 = 2,
        Gpio2 = 3
    }
}
