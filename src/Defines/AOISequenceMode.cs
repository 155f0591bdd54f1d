/*
 * Flag values for picking AOIs; IndexAoi_1 is 0, so it matches only when no other bit is set.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum AOISequenceMode : int
    {
        IndexAoi_1 = 0,
        IndexAoi_2 = 1,
        IndexAoi_3 = 2,
        IndexAoi_4 = 4
    }
}
