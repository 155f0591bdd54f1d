/*
 * Detection modes 0, 1, 2 and 4, with no Flags attribute applied.
 */
namespace uEye.Defines
{
    public enum HotpixelAdaptiveCorrectionMode : int
    {
        DetectOnce = 0,
        DetectDynamic = 1,
        DetectOnceCluster = 2,
        DetectDynamicCluster = 4,
    }
}
