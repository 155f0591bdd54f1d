/*
 * Search algorithms take the separate bits 1, 2, 4 and 8, so they can be combined.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum AutoFocusPeakSearchAlgorithm : int
    {
        GoldenRationSearch = 1,
        HillClimbingSearch = 2,
        GlobalSearch = 4,
        FullScan = 8
    }
}
