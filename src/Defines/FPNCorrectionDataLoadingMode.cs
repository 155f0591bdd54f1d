/*
 * Data loading is switched off (0) or on (1).
 */
namespace uEye.Defines
{
    public enum FPNCorrectionDataLoadingMode : int
    {
        Off = 0,
        On = 1,
    }
}
