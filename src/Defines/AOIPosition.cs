/*
 * A single value, 0x10000000, marking an AOI position as absolute.
 */
namespace uEye.Defines
{
    public enum AOIPosition : int
    {
        Absolute = 0x10000000
    }
}
