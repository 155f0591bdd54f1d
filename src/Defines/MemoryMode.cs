/*
 * Memory mode off (0) or on (1).
 */
namespace uEye.Defines
{
    public enum MemoryMode : int
    {
        Off = 0,
        On = 1,
    }
}
