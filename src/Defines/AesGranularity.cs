/*
 * Values are implicit, 0, 1 and 2 in declaration order, so reordering the members changes them.
 */
namespace uEye.Defines
{
    public enum AesGranularity : int
    {
        Per100,
        Per1000,
        Per10000
    }
}
