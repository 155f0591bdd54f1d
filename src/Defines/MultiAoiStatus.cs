/*
 * Status values are single bits from 1 to 32, with no Flags attribute.
 */
namespace uEye.Defines
{
    public enum MultiAoiStatus : int
    {
        SetByteUser = 1,
        Complement = 2,
        Valid = 4,
        Conflict = 8,
        Error = 16,
        Unused = 32, // 0x00000020
    }
}
