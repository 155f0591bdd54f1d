/*
 * Integer choices for multi-AOI layout: none, along X and Y, or along Y only.
 */
namespace uEye.Defines
{
    public enum AOIMultiMode : int
    {
        None = 0,
        MultiModeAxes_X_Y = 1,
        MultiModeAxes_Y = 2
    }
}
