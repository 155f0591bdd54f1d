/*
 * Off, on, or a single run, as int codes 0 to 2.
 */
namespace uEye.Defines
{
    public enum ActivateMode : int
    {
        Disable = 0,
        Enable = 1,
        Once = 2
    }

}
