/*
 * Describes one image format entry: its ID, size, position, capture, binning and subsampling
 * modes, a display name and a sensor scaler factor. The struct only stores what it is given; Size
 * and Position refer to class objects that are null until set, and copying the struct copies those
 * references rather than the objects.
 */
using System.Drawing;

namespace uEye.Types
{
    public struct ImageFormatInfo
    {
        public int FormatID { set { m_s32FormatId = value; } get { return m_s32FormatId; } }
        /// <summary>
        /// Binds to uEye.Types.Size&lt;T&gt;, not System.Drawing.Size, because only the uEye type
        /// is generic.
        /// </summary>
        public Size<int> Size { set { m_Size = value; } get { return m_Size; } }

        public Point<int> Position { set { m_Position = value; } get { return m_Position; } }

        public uEye.Defines.CaptureMode CaptureMode { set { m_captureMode = value; } get { return m_captureMode; } }

        public uEye.Defines.BinningMode BinningMode { set { m_binningMode = value; } get { return m_binningMode; } }

        public uEye.Defines.SubsamplingMode SubsamplingMode
        {
            set { m_subsamplingMode = value; }
            get { return m_subsamplingMode; }
        }
        public string FormatName { set { m_strFormatName = value; } get { return m_strFormatName; } }

        /// <summary>
        /// A double stored as given; 0 on a default instance.
        /// </summary>
        public double SensorScalerFactor
        {
            set { m_f64SensorScalerFactor = value; }
            get { return m_f64SensorScalerFactor; }
        }

        private int m_s32FormatId;
        private Size<int> m_Size;
        private Point<int> m_Position;
        private uEye.Defines.CaptureMode m_captureMode;
        private uEye.Defines.BinningMode m_binningMode;
        private uEye.Defines.SubsamplingMode m_subsamplingMode;
        private string m_strFormatName;
        private double m_f64SensorScalerFactor;
    }
}
