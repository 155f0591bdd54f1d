namespace uEye
{
    /// <summary>
    /// Sets or gets algorithms for sharpness calculation.
    /// </summary>
    public class FocusSharpnessAlgorithm : uEye.IBaseSubCamera
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusSharpnessAlgorithm"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public FocusSharpnessAlgorithm(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusSharpnessAlgorithm"/> class.
        /// </summary>
        internal FocusSharpnessAlgorithm()
            : base()
        {
        }

        /// <summary>
        /// Gets supported algorithms for clarity calculation.
        /// </summary>
        /// <param name="algorithm">Algorithm.</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status GetSupported(out uEye.Defines.AutoFocusSharpnessAlgorithm algorithm)
        {
            uEye.Defines.Status ret = uEye.Defines.Status.Success;
            uint nParam = 0;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_SUPPORTED_SHARPNESS_ALGORITHM;
            uint nSizeOfParam = (uint)sizeof(uint);
            ret = (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &nParam,
                nSizeOfParam);
            // On failure the output is None rather than the raw value.
            algorithm = (ret == uEye.Defines.Status.Success) ? (uEye.Defines.AutoFocusSharpnessAlgorithm)nParam : uEye.Defines.AutoFocusSharpnessAlgorithm.None;
            return ret;
        }

        /// <summary>
        /// Sets an algorithm for clarity calculation.
        /// </summary>
        /// <param name="algorithm">Algorithm.</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Set(uEye.Defines.AutoFocusSharpnessAlgorithm algorithm)
        {
            // The enum is sent as a 4-byte uint.
            uint nParam = (uint)(algorithm);
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_SET_AUTOFOCUS_SHARPNESS_ALGORITHM;
            uint nSizeOfParam = (uint)sizeof(uint);
            return (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &nParam,
                nSizeOfParam);
        }

        /// <summary>
        /// Gets the current algorithm for clarity calculation.
        /// </summary>
        /// <param name="algorithm">Algorithm.</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Get(out uEye.Defines.AutoFocusSharpnessAlgorithm algorithm)
        {
            uEye.Defines.Status ret = uEye.Defines.Status.Success;
            uint nParam = 0;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_SHARPNESS_ALGORITHM;
            uint nSizeOfParam = (uint)sizeof(uint);
            ret = (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &nParam,
                nSizeOfParam);
            // On failure the output is None.
            algorithm = (ret == uEye.Defines.Status.Success) ? (uEye.Defines.AutoFocusSharpnessAlgorithm)nParam : uEye.Defines.AutoFocusSharpnessAlgorithm.None;
            return ret;
        }

        /// <summary>
        /// Gets default algorithm for clarity calculation.
        /// </summary>
        /// <param name="algorithm">Algorithm.</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status GetDefault(out uEye.Defines.AutoFocusSharpnessAlgorithm algorithm)
        {
            uEye.Defines.Status ret = uEye.Defines.Status.Success;
            uint nParam = 0;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_SHARPNESS_ALGORITHM_DEFAULT;
            uint nSizeOfParam = (uint)sizeof(uint);
            ret = (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &nParam,
                nSizeOfParam);
            // On failure the output is None.
            algorithm = (ret == uEye.Defines.Status.Success) ? (uEye.Defines.AutoFocusSharpnessAlgorithm)nParam : uEye.Defines.AutoFocusSharpnessAlgorithm.None;
            return ret;
        }

        /// <summary>
        /// Gets supported algorithm for clarity calculation.
        /// </summary>
        /// <value>The supported algorithm for clarity calculation.</value>
        public uEye.Defines.AutoFocusSharpnessAlgorithm Supported
        {
            // The property ignores the status; a failed query reads as None.
            get { uEye.Defines.AutoFocusSharpnessAlgorithm val; GetSupported(out val); return val; }
        }

        /// <summary>
        /// Gets default algorithm for clarity calculation.
        /// </summary>
        /// <value>The default algorithm for clarity calculation.</value>
        public uEye.Defines.AutoFocusSharpnessAlgorithm Default
        {
            // The property ignores the status; a failed query reads as None.
            get { uEye.Defines.AutoFocusSharpnessAlgorithm val; GetDefault(out val); return val; }
        }
    }
}
