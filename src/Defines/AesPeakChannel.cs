/*
 * Channel bits combine, e.g. Red | Blue = 5; Mono shares the value 1 with Red.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum AesPeakChannel : int
    {
        Red = 1,
        Green = 2,
        Blue = 4,
        Mono = 1
    }
}
