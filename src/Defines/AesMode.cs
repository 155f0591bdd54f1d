/*
 * The auto-exposure reference is either peak white (1) or mean (2).
 */
namespace uEye.Defines
{
    public enum AesMode : int
    {
        PeakWhite = 1,
        Mean = 2
    }
}
