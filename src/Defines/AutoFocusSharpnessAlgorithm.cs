/*
 * Sharpness measures are bits; None is 0, meaning no bit is set.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum AutoFocusSharpnessAlgorithm : int
    {
        None = 0,
        Tenengrad = 1,
        MeanScore = 2,
        HistogramVariance = 4,
    }
    
}
