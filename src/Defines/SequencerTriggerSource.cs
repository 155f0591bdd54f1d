/*
 * Trigger sources take the values 0, 1, 2 and 4.
 */
namespace uEye.Defines
{
    public enum SequencerTriggerSource : int
    {
        Off = 0,
        FrameEnd = 1,
        FrameStart = 2,
        ExposureEnd = 4
    }
}
