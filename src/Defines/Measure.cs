/*
 * One member, AoiPreset1, with the value 1.
 */
namespace uEye.Defines
{
    public enum Measure : int
    {
        AoiPreset1 = 1,
    }
}
