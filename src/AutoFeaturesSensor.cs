namespace uEye
{
    /// <summary>
    /// Class containing all sensor specific auto features
    /// </summary>
    public class AutoFeaturesSensor : IBaseSubCamera
    {
        #region Fields (8)

        /// <summary>
        /// Each field is one sensor-side feature. All of them are created in the constructors, so
        /// none is null unless a setter assigns null.
        /// </summary>
        AutoFeaturesSensorAntiFlicker _AntiFlicker;
        AutoFeaturesSensorBacklightCompensation _BacklightCompensation;
        AutoFeaturesSensorContrast _Contrast;
        AutoFeaturesSensorFramerate _Framerate;
        AutoFeaturesSensorGain _Gain;
        AutoFeaturesSensorGainShutter _GainShutter;
        AutoFeaturesSensorShutter _Shutter;
        AutoFeaturesSensorWhitebalance _Whitebalance;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// Initializes a new instance of the AutoFeaturesSensor class.
        /// </summary>
        /// <param name="camParent">hCam handle.</param>
        public AutoFeaturesSensor(Camera camParent)
            : base(camParent)
        {
            _AntiFlicker = new AutoFeaturesSensorAntiFlicker(camParent);
            _BacklightCompensation = new AutoFeaturesSensorBacklightCompensation(camParent);
            _Contrast = new AutoFeaturesSensorContrast(camParent);
            _Framerate = new AutoFeaturesSensorFramerate(camParent);
            _Gain = new AutoFeaturesSensorGain(camParent);
            _GainShutter = new AutoFeaturesSensorGainShutter(camParent);
            _Shutter = new AutoFeaturesSensorShutter(camParent);
            _Whitebalance = new AutoFeaturesSensorWhitebalance(camParent);
        }

        /// <summary>
        /// Camera-less construction that cascades to every sub-feature. Their calls then have no
        /// parent camera to query.
        /// </summary>
        internal AutoFeaturesSensor()
        {
            _AntiFlicker = new AutoFeaturesSensorAntiFlicker();
            _BacklightCompensation = new AutoFeaturesSensorBacklightCompensation();
            _Contrast = new AutoFeaturesSensorContrast();
            _Framerate = new AutoFeaturesSensorFramerate();
            _Gain = new AutoFeaturesSensorGain();
            _GainShutter = new AutoFeaturesSensorGainShutter();
            _Shutter = new AutoFeaturesSensorShutter();
            _Whitebalance = new AutoFeaturesSensorWhitebalance();
        }

        #endregion Constructors

        #region Properties (8)
        /// <summary>
        /// Gets or sets the AntiFlicker
        /// </summary>
        public AutoFeaturesSensorAntiFlicker AntiFlicker
        {
            get { return _AntiFlicker; }
            // The setter swaps only the reference. Any object assigned keeps whatever camera it
            // was built with.
            set { _AntiFlicker = value; }
        }

        /// <summary>
        /// Gets or sets the backlight compensation functions
        /// </summary>
        public AutoFeaturesSensorBacklightCompensation BacklightCompensation
        {
            get { return _BacklightCompensation; }
            set { _BacklightCompensation = value; }
        }

        /// <summary>
        /// Gets or sets the contrast auto features
        /// </summary>
        public AutoFeaturesSensorContrast Contrast
        {
            get { return _Contrast; }
            set { _Contrast = value; }
        }

        /// <summary>
        /// Gets or sets the frame rate control functions
        /// </summary>
        public AutoFeaturesSensorFramerate Framerate
        {
            get { return _Framerate; }
            set { _Framerate = value; }
        }

        /// <summary>
        /// Gets or sets the gain control functions
        /// </summary>
        public AutoFeaturesSensorGain Gain
        {
            get { return _Gain; }
            // Like the other setters, this does not reconfigure the camera.
            set { _Gain = value; }
        }

        /// <summary>
        /// Gets or sets the gain and shutter control functions
        /// </summary>
        public AutoFeaturesSensorGainShutter GainShutter
        {
            get { return _GainShutter; }
            // The gain/shutter combination is a separate feature object from Gain and Shutter,
            // with its own enable command.
            set { _GainShutter = value; }
        }

        /// <summary>
        /// Gets or sets the shutter control functions
        /// </summary>
        public AutoFeaturesSensorShutter Shutter
        {
            get { return _Shutter; }
            set { _Shutter = value; }
        }

        /// <summary>
        /// Gets or sets the whitebalance auto features
        /// </summary>
        public AutoFeaturesSensorWhitebalance Whitebalance
        {
            get { return _Whitebalance; }
            // Replacing this object does not change the white balance state on the sensor.
            set { _Whitebalance = value; }
        }
        #endregion Properties
    }
}
