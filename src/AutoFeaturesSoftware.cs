using System;

namespace uEye
{
    /// <summary>
    /// AutoFeatures class to encapsulate all software related 
    /// auto features
    /// </summary>
    public class AutoFeaturesSoftware : IBaseSubCamera
    {
        #region Fields (10)

        /// <summary>
        /// The white balance field uses an m_ prefix, unlike the others. The public property
        /// exposing it is named WhiteBalance.
        /// </summary>
        AutoFeaturesSoftwareWhitebalance m_Whitebalance;
        AutoFeaturesSoftwareFramerate _Framerate;
        AutoFeaturesSoftwareFrameSkip _FrameSkip;
        AutoFeaturesSoftwareGain _Gain;
        AutoFeaturesSoftwareHysteresis _Hysteresis;
        AutoFeaturesSoftwareReference _Reference;
        AutoFeaturesSoftwareShutter _Shutter;
        AutoFeaturesSoftwareSpeed _Speed;
        /// <summary>
        /// PeakWhite and Peak are separate objects. The obsolete PeakWhite property still returns
        /// its own instance, not Peak.
        /// </summary>
        AutoFeaturesSoftwarePeakWhite _PeakWhite;
        AutoFeaturesSoftwarePeak _Peak;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// Initializes a new instance of the AutoFeaturesSoftware class.
        /// </summary>
        /// <param name="camParent">hCam handle</param>
        public AutoFeaturesSoftware(Camera camParent)
            : base(camParent)
        {
            m_Whitebalance = new AutoFeaturesSoftwareWhitebalance(camParent);
            _Framerate = new AutoFeaturesSoftwareFramerate(camParent);
            _FrameSkip = new AutoFeaturesSoftwareFrameSkip(camParent);
            _Gain = new AutoFeaturesSoftwareGain(camParent);
            _Hysteresis = new AutoFeaturesSoftwareHysteresis(camParent);
            _Reference = new AutoFeaturesSoftwareReference(camParent);
            _Shutter = new AutoFeaturesSoftwareShutter(camParent);
            _Speed = new AutoFeaturesSoftwareSpeed(camParent);
            _PeakWhite = new AutoFeaturesSoftwarePeakWhite(camParent);
            _Peak = new AutoFeaturesSoftwarePeak(camParent);
        }
        /// <summary>
        /// Camera-less construction for all ten software features.
        /// </summary>
        internal AutoFeaturesSoftware()
        {
            m_Whitebalance = new AutoFeaturesSoftwareWhitebalance();
            _Framerate = new AutoFeaturesSoftwareFramerate();
            _FrameSkip = new AutoFeaturesSoftwareFrameSkip();
            _Gain = new AutoFeaturesSoftwareGain();
            _Hysteresis = new AutoFeaturesSoftwareHysteresis();
            _Reference = new AutoFeaturesSoftwareReference();
            _Shutter = new AutoFeaturesSoftwareShutter();
            _Speed = new AutoFeaturesSoftwareSpeed();
            _PeakWhite = new AutoFeaturesSoftwarePeakWhite();
            _Peak = new AutoFeaturesSoftwarePeak();
        }
        #endregion Constructors

        #region Properties (10)
        /// <summary>
        /// Gets or sets the AutoFeaturesSoftwareWhitebalance object
        /// </summary>
        public AutoFeaturesSoftwareWhitebalance WhiteBalance
        {
            get { return m_Whitebalance; }
            // Note the property name WhiteBalance differs in case from the sensor side's
            // Whitebalance.
            set { m_Whitebalance = value; }
        }

        /// <summary>
        /// Gets or sets the AutoFeaturesSoftwareFramerate
        /// </summary>
        public AutoFeaturesSoftwareFramerate Framerate
        {
            get { return _Framerate; }
            set { _Framerate = value; }
        }

        /// <summary>
        /// Gets or sets the AutoFeaturesSoftwareFrameSkip object
        /// </summary>
        public AutoFeaturesSoftwareFrameSkip FrameSkip
        {
            get { return _FrameSkip; }
            // The setter only replaces the held reference and sends nothing to the camera.
            set { _FrameSkip = value; }
        }

        /// <summary>
        /// Gets or sets the AutoFeaturesSoftwareGain object
        /// </summary>
        public AutoFeaturesSoftwareGain Gain
        {
            get { return _Gain; }
            set { _Gain = value; }
        }

        /// <summary>
        /// Gets or sets the AutoFeaturesSoftwareHysteresis object
        /// </summary>
        public AutoFeaturesSoftwareHysteresis Hysteresis
        {
            get { return _Hysteresis; }
            set { _Hysteresis = value; }
        }

        /// <summary>
        /// Gets or sets the AutoFeaturesSoftwareReference object
        /// </summary>
        public AutoFeaturesSoftwareReference Reference
        {
            get { return _Reference; }
            set { _Reference = value; }
        }

        /// <summary>
        /// Gets or sets the AutoFeaturesSoftwareShutter object
        /// </summary>
        public AutoFeaturesSoftwareShutter Shutter
        {
            get { return _Shutter; }
            set { _Shutter = value; }
        }

        /// <summary>
        /// Gets or sets the AutoFeaturesSoftwareSpeed object
        /// </summary>
        public AutoFeaturesSoftwareSpeed Speed
        {
            get { return _Speed; }
            set { _Speed = value; }
        }

        /// <summary>
        /// Gets or sets the AutoFeaturesSoftwarePeakWhite object
        /// </summary>
        [Obsolete("Use Peak instead.")]
        public AutoFeaturesSoftwarePeakWhite PeakWhite
        {
            get { return _PeakWhite; }
            set { _PeakWhite = value; }
        }

        /// <summary>
        /// Gets or sets the AutoFeaturesSoftwarePeak object
        /// </summary>
        public AutoFeaturesSoftwarePeak Peak
        {
            get { return _Peak; }
            // Replacing this object does not affect PeakWhite.
            set { _Peak = value; }
        }

        #endregion Properties
    }
}
