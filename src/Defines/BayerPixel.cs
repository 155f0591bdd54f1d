/*
 * Implicit values 0, 1 and 2 for red, green and blue Bayer positions.
 */
namespace uEye.Defines
{
    public enum BayerPixel : int
    {
        Red,
        Green,
        Blue
    }
}
