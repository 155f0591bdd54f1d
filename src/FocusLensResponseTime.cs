namespace uEye
{
    /// <summary>
    /// Gets or sets the response time of the lens during continous focus operating.
    /// </summary>
    public class FocusLensResponseTime : uEye.IBaseSubCamera
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusLensResponseTime"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public FocusLensResponseTime(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusLensResponseTime"/> class.
        /// </summary>
        internal FocusLensResponseTime()
            : base()
        {
        }

        /// <summary>
        /// Sets istimated response time of the lens in milliseconds.
        /// </summary>
        /// <returns>The status of lens response time: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Set(ushort time)
        {
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_SET_AUTOFOCUS_LENS_RESPONSE_TIME;
            // The time is sent as a 2-byte ushort in milliseconds.
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(time);
            return (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &time,
                nSizeOfParam);
        }

        /// <summary>
        /// Gets istimated response time of the lens in milliseconds.
        /// </summary>
        /// <returns>The status of lens response time: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Get(out ushort time)
        {
            uEye.Defines.Status ret = uEye.Defines.Status.Success;
            ushort nParam = 0;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_LENS_RESPONSE_TIME;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(nParam);
            ret = (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &nParam,
                nSizeOfParam);
            // On failure the output is 0.
            time = (ret == uEye.Defines.Status.Success) ? nParam : (ushort)0;
            return ret;
        }

        /// <summary>
        /// Gets the default response time of the lens in milliseconds.
        /// </summary>
        /// <returns>The status of lens response time: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status GetDefault(out ushort time)
        {
            uEye.Defines.Status ret = uEye.Defines.Status.Success;
            ushort nParam = 0;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_LENS_RESPONSE_TIME_DEFAULT;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(nParam);
            ret = (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &nParam,
                nSizeOfParam);
            // On failure the output is 0.
            time = (ret == uEye.Defines.Status.Success) ? nParam : (ushort)0;
            return ret;
        }

        /// <summary>
        /// Gets the default response time of the lens in milliseconds.
        /// </summary>
        /// <value>The response time of the lens in milliseconds.</value>
        public ushort Default
        {
            // The property ignores the status; a failed query reads as 0.
            get { ushort val = 0; GetDefault(out val); return val; }
        }
    }
}
