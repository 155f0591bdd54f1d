namespace uEye
{
    /// <summary>
    /// Sets or gets algorithms for auto focus peak searching.
    /// </summary>
    public class FocusPeakSearchAlgorithm : uEye.IBaseSubCamera
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusPeakSearchAlgorithm"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public FocusPeakSearchAlgorithm(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusPeakSearchAlgorithm"/> class.
        /// </summary>
        internal FocusPeakSearchAlgorithm()
            : base()
        {
        }

        /// <summary>
        /// Gets the supported algorithm for auto focus peak search.
        /// </summary>
        /// <param name="algorithm">The auto focus peak search algorithm: <see cref="uEye.Defines.AutoFocusPeakSearchAlgorithm"/>.</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status GetSupported(out uEye.Defines.AutoFocusPeakSearchAlgorithm algorithm)
        {
            uEye.Defines.Status ret = uEye.Defines.Status.Success;
            uint nParam = 0;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ONCE_SUPPORTED_PEAK_SEARCH_ALGORITHM;
            uint nSizeOfParam = (uint)sizeof(uint);
            ret = (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &nParam,
                nSizeOfParam);
            // On failure the output is FULL, not the raw value, so only the returned status tells
            // a failed query apart.
            algorithm = (ret == uEye.Defines.Status.Success) ? (uEye.Defines.AutoFocusPeakSearchAlgorithm)nParam : uEye.Defines.AutoFocusPeakSearchAlgorithm.FullScan;
            return ret;
        }

        /// <summary>
        /// Sets the algorithm for auto focus peak search.
        /// </summary>
        /// <param name="algorithm">Algorithm.</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Set(uEye.Defines.AutoFocusPeakSearchAlgorithm algorithm)
        {
            // The enum is sent as a 4-byte uint.
            uint nParam = (uint)(algorithm);
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_SET_AUTOFOCUS_ONCE_PEAK_SEARCH_ALGORITHM;
            uint nSizeOfParam = (uint)sizeof(uint);
            return (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &nParam,
                nSizeOfParam);
        }

        /// <summary>
        /// Gets the algorithm for auto focus peak search.
        /// </summary>
        /// <param name="algorithm">Algorithm <see cref="uEye.Defines.AutoFocusPeakSearchAlgorithm"/>.</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Get(out uEye.Defines.AutoFocusPeakSearchAlgorithm algorithm)
        {
            uEye.Defines.Status ret = uEye.Defines.Status.Success;
            uint nParam = 0;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ONCE_PEAK_SEARCH_ALGORITHM;
            uint nSizeOfParam = (uint)sizeof(uint);
            ret = (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &nParam,
                nSizeOfParam);
            // On failure the output is FULL.
            algorithm = (ret == uEye.Defines.Status.Success) ? (uEye.Defines.AutoFocusPeakSearchAlgorithm)nParam : uEye.Defines.AutoFocusPeakSearchAlgorithm.FullScan;
            return ret;
        }

        /// <summary>
        /// Gets the default algorithm for auto focus peak search.
        /// </summary>
        /// <param name="algorithm">Algorithm.</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status GetDefault(out uEye.Defines.AutoFocusPeakSearchAlgorithm algorithm)
        {
            uEye.Defines.Status ret = uEye.Defines.Status.Success;
            uint nParam = 0;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ONCE_PEAK_SEARCH_ALGORITHM_DEFAULT;
            uint nSizeOfParam = (uint)sizeof(uint);
            ret = (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &nParam,
                nSizeOfParam);
            // On failure the output is FULL.
            algorithm = (ret == uEye.Defines.Status.Success) ? (uEye.Defines.AutoFocusPeakSearchAlgorithm)nParam : uEye.Defines.AutoFocusPeakSearchAlgorithm.FullScan;
            return ret;
        }

        /// <summary>
        /// Gets the supported algorithm for auto focus peak search.
        /// </summary>
        /// <value>The supported algorithm for auto focus peak search.</value>
        public uEye.Defines.AutoFocusPeakSearchAlgorithm Supported
        {
            // The property ignores the status; a failed query reads as FULL.
            get { uEye.Defines.AutoFocusPeakSearchAlgorithm val; GetSupported(out val); return val; }
        }

        /// <summary>
        /// Gets the default algorithm for auto focus peak search.
        /// </summary>
        /// <value>The default algorithm for auto focus peak search.</value>
        public uEye.Defines.AutoFocusPeakSearchAlgorithm Default
        {
            // The property ignores the status; a failed query reads as FULL.
            get { uEye.Defines.AutoFocusPeakSearchAlgorithm val; GetDefault(out val); return val; }
        }
    }
}
