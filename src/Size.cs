/*
 * Groups five size-related sub-objects of one camera behind a single object: AOI, binning,
 * subsampling, image format and sensor scaler. Each is held in a private field and exposed through
 * a read-write property. Both constructors create all five at once, so every property starts
 * non-null, though a setter can later replace any of them, null included.
 */
using uEye.Defines;
using uEye.Types;
using uEye.Interface;

namespace uEye
{
    public class Size : IBaseSubCamera
    {
        private SizeAOI m_AOI;
        private SizeBinning m_Binning;
        private SizeSubsampling m_Subsampling;
        private SizeImageFormat m_ImageFormat;
        private SizeSensorScaler m_SensorScaler;

        /// <summary>
        /// Hands the same parent camera to the base and to each of the five sub-objects, so they
        /// all share one camera.
        /// </summary>
        public Size(Camera camParent): base (camParent)
        {
            m_AOI = new SizeAOI(camParent);
            m_Binning = new SizeBinning(camParent);
            m_Subsampling = new SizeSubsampling(camParent);
            m_ImageFormat = new SizeImageFormat(camParent);
            m_SensorScaler = new SizeSensorScaler(camParent);
        }

        /// <summary>
        /// Builds the same five sub-objects through their parameterless constructors, with no
        /// camera attached.
        /// </summary>
        internal Size()
        {
            m_AOI = new SizeAOI();
            m_Binning = new SizeBinning();
            m_Subsampling = new SizeSubsampling();
            m_ImageFormat = new SizeImageFormat();
            m_SensorScaler = new SizeSensorScaler();
        }

        public SizeAOI AOI
        {
            get { return m_AOI; }
            set { m_AOI = value; }
        }

        public SizeBinning Binning
        {
            get { return m_Binning; }
            set { m_Binning = value; }
        }

        public SizeSubsampling Subsampling
        {
            get { return m_Subsampling; }
            set { m_Subsampling = value; }
        }

        public SizeImageFormat ImageFormat
        {
            get { return m_ImageFormat; }
            set { m_ImageFormat = value; }
        }

        public SizeSensorScaler SensorScaler
        {
            get { return m_SensorScaler; }
            set { m_SensorScaler = value; }
        }
    }
}
