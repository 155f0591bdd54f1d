/*
 * Log modes are sequential codes 0 to 3.
 */
namespace uEye.Defines
{
    public enum LogMode : int
    {
        Factory = 0,
        Off = 1,
        Manual = 2,
        Auto = 3
    }
}
