/*
 * Selects how peaks are taken: from selected channels, from the leading channel, or accumulated.
 */
namespace uEye.Defines
{
    public enum AesPeakMode : int
    {
        SelectedChannels = 0,
        LeadingChannel = 1,
        AccumulatedChannels = 2
    }
}
