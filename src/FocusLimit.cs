namespace uEye
{
    /// <summary>
    /// Sets or reads auto focus limits for Manual Focus.
    /// </summary>
    public class FocusLimit : uEye.IBaseSubCamera
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusLimit"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public FocusLimit(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusLimit"/> class.
        /// </summary>
        internal FocusLimit()
            : base()
        {
        }

        /// <summary>
        /// Sets the auto focus limits. Manual Focus is subsequently limited to the range between the limits.
        /// </summary>
        /// <param name="limit">The limit.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Set(uEye.Types.Focus.Limit limit)
        {
            // The limits are copied into the native struct; no check is made here that Min is not
            // above Max.
            uEye.Interface.Focus.Types.AUTOFOCUS_LIMIT sLimit = new uEye.Interface.Focus.Types.AUTOFOCUS_LIMIT();

            sLimit.sMin = limit.Min;
            sLimit.sMax = limit.Max;

            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_SET_AUTOFOCUS_LIMIT;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(sLimit);
            return (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &sLimit,
                nSizeOfParam);
        }

        /// <summary>
        /// Sets the auto focus limits. Manual Focus is subsequently limited to the range between the limits.
        /// </summary>
        /// <param name="min">Minimum.</param>
        /// <param name="max">Maximum.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public uEye.Defines.Status Set(int min, int max)
        {
            uEye.Types.Focus.Limit limit = new uEye.Types.Focus.Limit();
            limit.Min = min;
            limit.Max = max;

            return Set(limit);
        }

        /// <summary>
        /// Gets the auto focus limits. Manual Focus is subsequently limited to the range between the limits.
        /// </summary>
        /// <param name="limit">The limit.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Get(out uEye.Types.Focus.Limit limit)
        {
            limit = new uEye.Types.Focus.Limit();
            // Both limits start at -1, so a failed query leaves -1 in the Limit output.
            limit.Min = -1;
            limit.Max = -1;
            uEye.Interface.Focus.Types.AUTOFOCUS_LIMIT sLimit = new uEye.Interface.Focus.Types.AUTOFOCUS_LIMIT();

            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_LIMIT;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(sLimit);
            int ret = uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &sLimit,
                nSizeOfParam);

            if (ret == (int)uEye.Defines.Status.Success)
            {
                limit.Min = sLimit.sMin;
                limit.Max = sLimit.sMax;
            }

            return (uEye.Defines.Status)ret;
        }

        /// <summary>
        /// Gets the auto focus limits. Manual Focus is subsequently limited to the range between the limits.
        /// </summary>
        /// <param name="min">Minimum.</param>
        /// <param name="max">Maximum.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public uEye.Defines.Status Get(out int min, out int max)
        {
            // This overload reports 0 for both values on failure, not the -1 left in the Limit
            // overload.
            min = max = 0;
            uEye.Types.Focus.Limit limit;
            uEye.Defines.Status status = Get(out limit);
            if (status == uEye.Defines.Status.Success)
            {
                min = limit.Min;
                max = limit.Max;
            }

            return status;
        }

        /// <summary>
        /// Gets the default auto focus limits.
        /// </summary>
        /// <param name="limit">The limit.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status GetDefault(out uEye.Types.Focus.Limit limit)
        {
            limit = new uEye.Types.Focus.Limit();
            // As in Get, -1 marks limits left unread after a failed call.
            limit.Min = -1;
            limit.Max = -1;
            uEye.Interface.Focus.Types.AUTOFOCUS_LIMIT sLimit = new uEye.Interface.Focus.Types.AUTOFOCUS_LIMIT();

            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_LIMIT_DEFAULT;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(sLimit);
            int ret = uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &sLimit,
                nSizeOfParam);

            if (ret == (int)uEye.Defines.Status.Success)
            {
                limit.Min = sLimit.sMin;
                limit.Max = sLimit.sMax;
            }

            return (uEye.Defines.Status)ret;
        }

        /// <summary>
        /// Gets the default auto focus limits.
        /// </summary>
        /// <param name="min">Minimum.</param>
        /// <param name="max">Maximum.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public uEye.Defines.Status GetDefault(out int min, out int max)
        {
            min = max = 0;
            uEye.Types.Focus.Limit limit;
            uEye.Defines.Status status = GetDefault(out limit);
            if (status == uEye.Defines.Status.Success)
            {
                min = limit.Min;
                max = limit.Max;
            }

            return status;
        }

        /// <summary>
        /// Gets the default auto focus limits.
        /// </summary>
        /// <value>The limit.</value>
        public uEye.Types.Focus.Limit Default
        {
            // The property ignores the status; a failed query returns -1 for both limits.
            get { uEye.Types.Focus.Limit val; GetDefault(out val); return val; }
        }
    }
}
