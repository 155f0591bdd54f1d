/*
 * Correction is off (0) or done in hardware (1).
 */
namespace uEye.Defines
{
    public enum FPNCorrectionMode : int
    {
        Off = 0,
        Hardware = 1,
    }
}
