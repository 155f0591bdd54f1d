/*
 * One member, Off, with the value 0.
 */
namespace uEye.Defines
{
    public enum SequencerTriggerActivation : int
    {
        Off = 0
    }
}
