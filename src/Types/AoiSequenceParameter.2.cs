using System;

namespace uEye.Types
{
    /// <summary>
    /// A class, so the same object can be shared and changed through any reference to it. Position
    /// is null until set.
    /// </summary>
    public class AoiSequenceParameter
    {
        public int Index { set; get; }
        public int NumberOfCycleRepetitions { set; get; }
        public Point<int> Position { set; get; }
        public double Exposure { set; get; }
        public int Gain { set; get; }
        public uEye.Defines.BinningMode BinningMode { set; get; }
        public uEye.Defines.SubsamplingMode SubsamplingMode { set; get; }
        public int DetachImageParameter { set; get; }
        public double ScalerFactor { set; get; }
        public bool InUse { set; get; }
    }
}
