/*
 * Profiles are single bits from 1 to 0x20 on the default int base; ProfileInvalid is 0.
 */
namespace uEye.Defines
{
    public enum PowerDeliveryProfile
    {
        ProfileInvalid = 0,
        Profile5VLowPower = 1,
        Profile5VHighPower = 2,
        Profile9V = 4,
        Profile12V = 8,
        Profile14V8 = 0x10,
        Profile15V = 0x20
    }
}
