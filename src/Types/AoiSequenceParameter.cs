/*
 * Settings object that SizeAOISequence copies into and out of the native sequence parameter block.
 * Fields a caller leaves unset are sent with the defaults below.
 */
using System;

namespace uEye.Types
{
    using Defines;

    public class AoiSequenceParameter
    {
        public double Exposure { get; set; } = 11.6667;
        public double ScalerFactor { get; set; } = 1.0;
        /// <summary>
        /// -1 marks that no sequence index has been chosen. SetParams sends it unchanged unless the
        /// overload taking an index replaces it.
        /// </summary>
        public int Index { get; set; } = -1;

        // AOI
        public Point<int> Position { get; set; }

        // Gain
        public int Gain { get; set; } = 0;

        // Binning
        public BinningMode BinningMode { get; set; } = BinningMode.Disable;

        // Subsampling
        public SubsamplingMode SubsamplingMode { get; set; } = SubsamplingMode.Disable;

        // Detach Imageparameters
        public int DetachImageParameter { get; set; } = 0;

        // Number of repetitions for every exposure, 0 = infinite
        public int NumberOfCycleRepetitions { get; set; } = 10;

        public bool InUse { get; set; } = false;

        // Call before setting
        public Status ValidateParameters()
        {
            // Only the index is checked. No other field is validated here.
            var ret = Status.Success;

            if (Index == -1)
                ret = Status.AoiSequenceIndexNotAvailable;

            return ret;
        }
    }
}
