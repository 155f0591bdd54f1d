/*
 * Extended range off or on, as 0 and 1.
 */
namespace uEye.Defines
{
    public enum ExtendedRangeMode : int
    {
        Off = 0,
        On = 1,
    }
}
