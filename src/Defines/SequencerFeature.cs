/*
 * Features the sequencer can vary, one bit each, e.g. Exposure | Gain = 3.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum SequencerFeature : int
    {
        Exposure = 0x00000001,
        Gain = 0x00000002,
        AoiOffset_X = 0x00000004,
        AoiOffset_Y = 0x00000008,
        Flash = 0x00000010
    }
}
