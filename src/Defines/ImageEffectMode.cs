/*
 * Effects are sequential codes 0 to 4, not bit flags.
 */
namespace uEye.Defines
{
    public enum ImageEffectMode : int
    {
        Disable = 0,
        Sepia = 1,
        Monochrome = 2,
        Negative = 3,
        Crosshair = 4
    }
}
