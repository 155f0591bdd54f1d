namespace uEye
{
    /// <summary>
    /// Enables, disables or reads auto focus.
    /// </summary>
    public class FocusAuto : uEye.IBaseSubCamera
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusAuto"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public FocusAuto(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusAuto"/> class.
        /// </summary>
        internal FocusAuto()
            : base()
        {
        }

        /// <summary>
        /// Enables or disables auto focus.
        /// </summary>
        /// <param name="bEnable">true to enable, false to disable</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status SetEnable(bool bEnable)
        {
            // Enabling and disabling are separate commands with no parameter, so a null pointer
            // and size 0 are passed.
            uint nCommand = bEnable ? (uint)uEye.Interface.Focus.Command.FOC_CMD_SET_ENABLE_AUTOFOCUS : (uint)uEye.Interface.Focus.Command.FOC_CMD_SET_DISABLE_AUTOFOCUS;
            return (uEye.Defines.Status)uEye.Interface.Focus.Func(m_CameraHandle, nCommand, null, 0);
        }

        /// <summary>
        /// Gets the status of auto focus.
        /// </summary>
        /// <param name="bEnable">true or false</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status GetEnable(out bool bEnable)
        {
            uint nParam = 0;
            bEnable = false;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ENABLE;
            uint nSizeOfParam = (uint)sizeof(uint);
            int ret = uEye.Interface.Focus.Func(m_CameraHandle, nCommand, &nParam, nSizeOfParam);

            if (ret == (int)uEye.Defines.Status.Success)
            {
                // Only a reported value of exactly 1 counts as enabled; any other value reads as
                // disabled.
                bEnable = nParam == 1 ? true : false;
            }

            return (uEye.Defines.Status)ret;
        }

        /// <summary>
        /// Gets if auto focus is supported.
        /// </summary>
        /// <param name="bSupported">true or false</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status GetSupported(out bool bSupported)
        {
            uint nParam = 0;
            bSupported = false;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_CAPABILITIES;
            uint nSizeOfParam = (uint)sizeof(uint);
            int ret = uEye.Interface.Focus.Func(m_CameraHandle, nCommand, &nParam, nSizeOfParam);

            if (ret == (int)uEye.Defines.Status.Success)
            {
                // Only bit 0 of the reported value is tested; other set bits are ignored.
                if ((nParam & (uint)uEye.Interface.Focus.Caps.FOC_CAP_AUTOFOCUS_SUPPORTED) != 0)
                {
                    bSupported = true;
                }
            }

            return (uEye.Defines.Status)ret;
        }

        /// <summary>
        /// Gets the object distance.
        /// </summary>
        /// <param name="distance">The distance.</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status GetObjectDistance(out uEye.Defines.FocusDistance distance)
        {
            uint nParam = 0;
            distance = uEye.Defines.FocusDistance.None;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_DISTANCE;
            uint nSizeOfParam = (uint)sizeof(uint);
            int ret = uEye.Interface.Focus.Func(m_CameraHandle, nCommand, &nParam, nSizeOfParam);

            if (ret == (int)uEye.Defines.Status.Success)
            {
                // The raw value is cast to FocusDistance without checking that it is a defined
                // member.
                distance = (uEye.Defines.FocusDistance)nParam;
            }

            return (uEye.Defines.Status)ret;
        }

        /// <summary>
        /// Gets the status of the auto focus process.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status GetStatus(out uEye.Defines.FocusStatus status)
        {
            uEye.Defines.Status ret = uEye.Defines.Status.Success;
            uint nParam = 0;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_STATUS;
            uint nSizeOfParam = (uint)sizeof(uint);
            ret = (uEye.Defines.Status)uEye.Interface.Focus.Func(m_CameraHandle, nCommand, &nParam, nSizeOfParam);
            // On failure the status output is FAILED rather than the raw value, so callers can
            // tell it apart from a real reading only by the returned status.
            status = (ret == uEye.Defines.Status.Success ? (uEye.Defines.FocusStatus)nParam : uEye.Defines.FocusStatus.Error);
            return ret;
        }

        /// <summary>
        /// Gets a value indicating whether auto focus enabled.
        /// </summary>
        /// <value>true or false.</value>
        public bool Enabled
        {
            // The property ignores the status; a failed query reads as false.
            get { bool bEnabled; GetEnable(out bEnabled); return bEnabled; }
            // The setter drops the status, so a failed enable or disable goes unnoticed through
            // this property.
            set { SetEnable(value); }
        }

        /// <summary>
        /// Gets a value indicating whether auto focus supported.
        /// </summary>
        /// <value>true or false</value>
        public bool Supported
        {
            // The property ignores the status; a failed query reads as not supported.
            get { bool bSupported; GetSupported(out bSupported); return bSupported; }
        }
    }
}
