/*
 * Holds automatic peak exposure settings and the permitted bounds for three of them, as plain
 * property bags with no validation; each property only reads or writes its backing field. Two
 * obsolete classes sit beside their replacements: the replacement settings class has the same
 * members plus Mode and Granularity, and uses a different channel enum, while the two range
 * classes have identical members. Values written here are only stored, and nothing in these
 * classes checks a setting against the matching range object.
 */
using System;

namespace uEye.Types
{
    /// <summary>
    /// The Obsolete attribute makes each use of this type raise a compiler warning that points to
    /// AesPeakConfiguration; the build still succeeds.
    /// </summary>
    [Obsolete("Use AesPeakConfiguration instead.")]
    public class AesPeakWhiteConfiguration
    {
        public System.Drawing.Rectangle UserRect { set { _rectUser = value; } get { return _rectUser; } }
        public uint FrameSkip { set { _u32FrameSkip = value; } get { return _u32FrameSkip; } }
        public uint Hysteresis { set { _u32Hysteresis = value; } get { return _u32Hysteresis; } }
        public uint Reference { set { _u32Reference = value; } get { return _u32Reference; } }
        public uEye.Defines.AesPeakWhiteChannel Channel { set { _Channel = value; } get { return _Channel; } }
        /// <summary>
        /// Range&lt;double&gt; is a class, so this is null until assigned, while UserRect, a
        /// System.Drawing.Rectangle struct, starts as an empty rectangle.
        /// </summary>
        public Range<double> ShutterRange { set { _RangeExposure = value; } get { return _RangeExposure; } }

        System.Drawing.Rectangle _rectUser;
        uint _u32FrameSkip;
        uint _u32Hysteresis;
        uint _u32Reference;
        uEye.Defines.AesPeakWhiteChannel _Channel;
        Range<double> _RangeExposure;
    }

    public class AesPeakConfiguration
    {
        public System.Drawing.Rectangle UserRect { set { _rectUser = value; } get { return _rectUser; } }
        public uint FrameSkip { set { _u32FrameSkip = value; } get { return _u32FrameSkip; } }
        public uint Hysteresis { set { _u32Hysteresis = value; } get { return _u32Hysteresis; } }
        public uint Reference { set { _u32Reference = value; } get { return _u32Reference; } }
        public uEye.Defines.AesPeakChannel Channel { set { _Channel = value; } get { return _Channel; } }
        public Range<double> ShutterRange { set { _RangeExposure = value; } get { return _RangeExposure; } }
        /// <summary>
        /// Mode and Granularity have no counterpart in AesPeakWhiteConfiguration; a new instance
        /// leaves both at enum value 0 until they are set.
        /// </summary>
        public uEye.Defines.AesPeakMode Mode { set { _Mode = value; } get { return _Mode; } }
        public uEye.Defines.AesGranularity Granularity { set { _Granularity = value; } get { return _Granularity; } }


        System.Drawing.Rectangle _rectUser;
        uint _u32FrameSkip;
        uint _u32Hysteresis;
        uint _u32Reference;
        uEye.Defines.AesPeakChannel _Channel;
        Range<double> _RangeExposure;
        uEye.Defines.AesPeakMode _Mode;
        uEye.Defines.AesGranularity _Granularity;
    }


    [Obsolete("Use AesPeakConfigurationRange instead.")]
    public class AesPeakWhiteConfigurationRange
    {
        /// <summary>
        /// All three ranges are null on a new instance, so they must be assigned before members
        /// such as ContainsValue are called on them.
        /// </summary>
        public Range<uint> FrameSkipRange { set { _RangeFrameSkip = value; } get { return _RangeFrameSkip; } }
        public Range<uint> HysteresisRange { set { _RangeHysteresis = value; } get { return _RangeHysteresis; } }
        public Range<uint> ReferenceRange { set { _RangeReference = value; } get { return _RangeReference; } }

        Range<uint> _RangeFrameSkip;
        Range<uint> _RangeHysteresis;
        Range<uint> _RangeReference;
    }

    public class AesPeakConfigurationRange
    {
        /// <summary>
        /// As in the obsolete class, these start null and are not filled in by anything here.
        /// </summary>
        public Range<uint> FrameSkipRange { set { _RangeFrameSkip = value; } get { return _RangeFrameSkip; } }
        public Range<uint> HysteresisRange { set { _RangeHysteresis = value; } get { return _RangeHysteresis; } }
        public Range<uint> ReferenceRange { set { _RangeReference = value; } get { return _RangeReference; } }

        Range<uint> _RangeFrameSkip;
        Range<uint> _RangeHysteresis;
        Range<uint> _RangeReference;
    }
}
