/*
 * Data source codes 0 to 3: user data, a full timestamp, or one of two timestamp parts.
 */
namespace uEye.Defines
{
    public enum ExternalInterfaceData : int
    {
        User = 0,
        TimestampFull = 1,
        Timestamp_LowBye = 2,
        Timestamp_HighByte = 3
    }
}
