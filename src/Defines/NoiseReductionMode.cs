/*
 * Noise reduction off (0) or adaptive (1).
 */
namespace uEye.Defines
{
    public enum NoiseReductionMode : int
    {
        Off = 0,
        Adaptive = 1,
    }
}
