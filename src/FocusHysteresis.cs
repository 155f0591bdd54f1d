namespace uEye
{
    /// <summary>
    /// Gets or sets the hysteresis.
    /// </summary>
    public class FocusHysteresis : uEye.IBaseSubCamera
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusHysteresis"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public FocusHysteresis(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusHysteresis"/> class.
        /// </summary>
        internal FocusHysteresis()
            : base()
        {
        }

        /// <summary>
        /// Sets the hysteresis of auto focus during continous focus operating.
        /// </summary>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Set(byte hysteresis)
        {
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_SET_AUTOFOCUS_HYSTERESIS;
            // The size is 1 byte, since the hysteresis is a byte.
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(hysteresis);
            return (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &hysteresis,
                nSizeOfParam);
        }

        /// <summary>
        /// Gets the hysteresis of auto focus during continous focus operating.
        /// </summary>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Get(out byte hysteresis)
        {
            uEye.Defines.Status ret = uEye.Defines.Status.Success;
            byte nParam = 0;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_HYSTERESIS;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(nParam);
            ret = (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &nParam, nSizeOfParam);
            // On failure the output is 0 rather than a partial native value.
            hysteresis = (ret == uEye.Defines.Status.Success) ? nParam : (byte)0;
            return ret;
        }

        /// <summary>
        /// Gets the default hysteresis of auto focus during continous focus operating.
        /// </summary>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status GetDefault(out byte hysteresis)
        {
            uEye.Defines.Status ret = uEye.Defines.Status.Success;
            byte nParam = 0;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_HYSTERESIS_DEFAULT;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(nParam);
            ret = (uEye.Defines.Status)uEye.Interface.Focus.Func(
                m_CameraHandle,
                nCommand,
                &nParam,
                nSizeOfParam);
            // On failure the output is 0.
            hysteresis = (ret == uEye.Defines.Status.Success) ? nParam : (byte)0;
            return ret;
        }

        /// <summary>
        /// Gets the default hysteresis of auto focus during continous focus operating.
        /// </summary>
        /// <value>The hysteresis.</value>
        public byte Default
        {
            // The property ignores the status; a failed query reads as 0.
            get { byte val = 0; GetDefault(out val); return val; }
        }
    }
}
