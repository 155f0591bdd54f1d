/*
 * Algorithms are bits 1, 2, 4 and 16; the value 8 is skipped.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum MeasureSharpnessCalculationAlgorithm : int
    {
        Tenengrad = 0x1,
        MeanScore = 0x2,
        HistogramVariance = 0x4,
        Sobel = 0x10
    }
}
