/*
 * Available and Enable share the value 1.
 */
namespace uEye.Defines
{
    public enum SensorScalerMode : int
    {
        None = 0,
        Available = 1,
        Enable = 1,
        AntiAliasing = 2,
    }
}
