/*
 * Default, or forcing hardware or software, as 0 to 2.
 */
namespace uEye.Defines
{
    public enum LutMode : int
    {
        Default = 0,
        ForceHardware = 1,
        ForceSoftware = 2,
    }
}
