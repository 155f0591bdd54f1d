namespace uEye
{
    /// <summary>
    /// Sets, reads and gets information about the focus to be set manually.
    /// </summary>
    public class FocusManual : uEye.IBaseSubCamera
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusManual"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public FocusManual(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusManual"/> class.
        /// </summary>
        internal FocusManual()
            : base()
        {
        }

        /// <summary>
        /// Sets the manual focus.
        /// </summary>
        /// <param name="u32Value">Value.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Set(uint u32Value)
        {
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_SET_MANUAL_FOCUS;
            // The value is sent as a 4-byte uint.
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(u32Value);
            return (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &u32Value,
                nSizeOfParam);
        }

        /// <summary>
        /// Gets the manual focus.
        /// </summary>
        /// <param name="u32Value">Value.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Get(out uint u32Value)
        {
            // The out parameter is pinned and written directly by the native call, with no
            // defaults set first.
            fixed (uint* pParam = &u32Value)
            {
                uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_MANUAL_FOCUS;
                uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(u32Value);
                return (uEye.Defines.Status)uEye.Interface.Focus.Func(
                    m_CameraHandle,
                    nCommand,
                    pParam,
                    nSizeOfParam);
            }
        }

        /// <summary>
        /// Gets the manual focus range.
        /// </summary>
        /// <param name="u32Min">Mininum.  Closest possible focus when using Manual Focus.</param>
        /// <param name="u32Max">Maximum.  Furthest possible focus when using Manual Focus.</param>
        /// <param name="u32Inc">Accuracy of the manually set focus.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status GetRange(out uint u32Min, out uint u32Max, out uint u32Inc)
        {
            // Minimum, maximum and increment are read with three separate commands in that order.
            int ret = 0;
            uint nCommand = 0;
            uint nSizeOfParam = 0;
            fixed (uint* pMin = &u32Min)
            {
                fixed (uint* pMax = &u32Max)
                {
                    fixed (uint* pInc = &u32Inc)
                    {
                        nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_MANUAL_FOCUS_MIN;
                        nSizeOfParam = (uint)sizeof(uint);
                        // Each step returns as soon as one fails, so the later outputs keep
                        // whatever they held before the call.
                        ret = uEye.Interface.Focus.Func(m_CameraHandle, nCommand, pMin, (uint)sizeof(uint));
                        if (ret != (int)uEye.Defines.Status.Success)
                        {
                            return (uEye.Defines.Status)ret;
                        }

                        nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_MANUAL_FOCUS_MAX;
                        nSizeOfParam = (uint)sizeof(uint);
                        ret = uEye.Interface.Focus.Func(m_CameraHandle, nCommand, pMax, nSizeOfParam);
                        if (ret != (int)uEye.Defines.Status.Success)
                        {
                            return (uEye.Defines.Status)ret;
                        }

                        nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_MANUAL_FOCUS_INC;
                        nSizeOfParam = (uint)sizeof(uint);
                        ret = uEye.Interface.Focus.Func(m_CameraHandle, nCommand, pInc, nSizeOfParam);
                        if (ret != (int)uEye.Defines.Status.Success)
                        {
                            return (uEye.Defines.Status)ret;
                        }
                    }
                }
            }

            return (uEye.Defines.Status)ret;
        }

        /// <summary>
        /// Gets manual focus range.
        /// </summary>
        /// <param name="range">
        /// Minimum.  Closest possible focus when using Manual Focus.
        /// Maximum.  Furthest possible focus when using Manual Focus.
        /// Accuracy of the manually set focus.
        /// </param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public uEye.Defines.Status GetRange(out uEye.Types.Range<uint> range)
        {
            // The range is set only when all three reads succeed; otherwise it stays
            // default-constructed.
            range = new uEye.Types.Range<uint>();
            uint min, max, inc;
            uEye.Defines.Status ret = GetRange(out min, out max, out inc);
            if (ret == uEye.Defines.Status.Success)
            {
                range.Maximum = max;
                range.Minimum = min;
                range.Increment = inc;
            }

            return ret;
        }
    }
}
