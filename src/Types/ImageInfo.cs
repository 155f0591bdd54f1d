/*
 * Holds per-image metadata such as timestamps, AOI index and cycle, frame number, buffer usage and
 * image size as auto-implemented struct properties with no logic.
 */
using System;

namespace uEye.Types
{
    public struct ImageInfo
    {
        public ulong TimestampTick { set; get; }
        public DateTime TimestampSystem { set; get; }
        public int IoStatus { set; get; }
        public int AOIIndex { set; get; }
        public int AOICycle { set; get; }
        public ulong FrameNumber { set; get; }
        public int ImageBuffersCount { set; get; }
        public int ImageBuffersInUse { set; get; }
        /// <summary>
        /// Size&lt;int&gt; is a class, so this stays null unless set.
        /// </summary>
        public Size<int> ImageSize { set; get; }
        public int HostProcessTime { set; get; }
        public uint NumberOfResents { set; get; }
        public int SequencerIndex { set; get; }
    }
}
