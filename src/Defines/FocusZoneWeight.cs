/*
 * Weights are plain numbers from 0 to 66, not bit flags.
 */
namespace uEye.Defines
{
    public enum FocusZoneWeight : int
    {
        Disable = 0,
        Weak = 33,
        Middle = 50,
        Strong = 66, // 0x00000042
    }
}
