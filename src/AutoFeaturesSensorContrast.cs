namespace uEye
{
    /// <summary>
    /// Class that contains contrast control features.
    /// </summary>
    public class AutoFeaturesSensorContrast : IBaseSubCamera
    {
        #region Fields

        /// <summary>
        /// Groups the two contrast-related features. Both share the parent camera.
        /// </summary>
        AutoFeaturesSensorContrastCorrection _Correction;
        AutoFeaturesSensorContrastFaceDetectionAoi _FaceDetectionAoi;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the AutoFeaturesSensorContrast class.
        /// </summary>
        /// <param name="parent">hCam handle.</param>
        public AutoFeaturesSensorContrast(Camera parent)
            : base(parent)
        {
            _Correction = new AutoFeaturesSensorContrastCorrection(parent);
            _FaceDetectionAoi = new AutoFeaturesSensorContrastFaceDetectionAoi(parent);
        }

        /// <summary>
        /// Camera-less construction that cascades to both children.
        /// </summary>
        internal AutoFeaturesSensorContrast()
        {
            _Correction = new AutoFeaturesSensorContrastCorrection();
            _FaceDetectionAoi = new AutoFeaturesSensorContrastFaceDetectionAoi();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the correction function for contrast flickering
        /// </summary>
        public AutoFeaturesSensorContrastCorrection Correction
        {
            get { return _Correction; }
            // The setter replaces the reference only.
            set { _Correction = value; }
        }

        /// <summary>
        /// Gets or sets the face detection aoi function
        /// </summary>
        public AutoFeaturesSensorContrastFaceDetectionAoi FaceDetectionAoi
        {
            get { return _FaceDetectionAoi; }
            // The setter replaces the reference only. The camera state is unchanged.
            set { _FaceDetectionAoi = value; }
        }
        #endregion Properties
    }
}
