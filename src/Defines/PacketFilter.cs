/*
 * PassAll is 0; the other members follow implicitly as 1 and 2.
 */
namespace uEye.Defines
{
    public enum PacketFilter : int
    {
        PassAll = 0,
        BlockUEGET,
        BlockAll,
    }
}
