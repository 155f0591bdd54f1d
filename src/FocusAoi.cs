namespace uEye
{
    /// <summary>
    /// Sets and gets auto focus AOIs.
    /// </summary>
    public class FocusAoi : uEye.IBaseSubCamera
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusAoi"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public FocusAoi(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="FocusAoi"/> class.
        /// </summary>
        internal FocusAoi()
            : base()
        {
        }

        /// <summary>
        /// Gets the number of supported auto focus areas of interest.
        /// </summary>
        /// <param name="number">Number.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status GetNumberOfSupported(out uint number)
        {
            // Every call in these classes goes through uEye.Interface.Focus.Func with a command
            // code, a pointer to the parameter and its size in bytes; the size must match what
            // the command expects.
            int ret;
            // The out parameter is pinned so the native call can write the count straight into it;
            // on failure number holds whatever the call left there.
            fixed (uint* pParam = &number)
            {
                uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_NUMBER_OF_SUPPORTED_AOIS;
                // The size passed is 4 bytes, the size of a uint.
                uint nSizeOfParam = (uint)sizeof(uint);
                ret = uEye.Interface.Focus.Func(m_CameraHandle, nCommand, pParam, nSizeOfParam);
            }
            return (uEye.Defines.Status)ret;
        }

        /// <summary>
        /// Sets all parameters for the specified AOI number in a single function call.
        /// </summary>
        /// <param name="number">Number.</param>
        /// <param name="rect">Area rectangle.</param>
        /// <param name="weight">The weight of the specified auto focus AOI.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Set(uint number, System.Drawing.Rectangle rect, uEye.Defines.AutoFocusAoiWeight weight)
        {
            // The AOI struct is built field by field because the native layout uses its own
            // rectangle type, not System.Drawing.Rectangle.
            uEye.Interface.Focus.Types.AUTOFOCUS_AOI sAutoFocusAoi = new uEye.Interface.Focus.Types.AUTOFOCUS_AOI();
            sAutoFocusAoi.uNumberAOI = number;
            sAutoFocusAoi.rcAOI.s32X = rect.X;
            sAutoFocusAoi.rcAOI.s32Y = rect.Y;
            sAutoFocusAoi.rcAOI.s32Width = rect.Width;
            sAutoFocusAoi.rcAOI.s32Height = rect.Height;
            sAutoFocusAoi.eWeight = weight;

            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_SET_AUTOFOCUS_AOI;
            // The size comes from Marshal.SizeOf so it always matches the marshalled layout of
            // AUTOFOCUS_AOI, even if the struct changes.
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(sAutoFocusAoi);
            return (uEye.Defines.Status)uEye.Interface.Focus.Func(m_CameraHandle, nCommand, &sAutoFocusAoi, nSizeOfParam);
        }

        /// <summary>
        /// Sets all parameters for the specified AOI number in a single function call.
        /// </summary>
        /// <param name="number">Number.</param>
        /// <param name="s32PosX">X position.</param>
        /// <param name="s32PosY">Y position.</param>
        /// <param name="s32Width">Wdith.</param>
        /// <param name="s32Height">Height.</param>
        /// <param name="weight">Weight.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Set(uint number, int s32PosX, int s32PosY, int s32Width, int s32Height, uEye.Defines.AutoFocusAoiWeight weight)
        {
            // This overload only packs the four integers into a Rectangle and defers to the
            // Rectangle overload, so both send the same command.
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle();
            rect.X = s32PosX;
            rect.Y = s32PosY;
            rect.Width = s32Width;
            rect.Height = s32Height;

            return Set(number, rect, weight);
        }

        /// <summary>
        /// Gets all parameters for the specified AOI number in a single function call.
        /// </summary>
        /// <param name="number">ID of the AOI the auto focus is to use as a source for its focus calculation..</param>
        /// <param name="rect">Area rectangle.</param>
        /// <param name="weight">The weight of the specified auto focus AOI.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status Get(uint number, out System.Drawing.Rectangle rect, out uEye.Defines.AutoFocusAoiWeight weight)
        {
            // The outputs are set first so they hold defined values when the native call fails:
            // an empty rectangle and Middle weight.
            rect = new System.Drawing.Rectangle();
            weight = uEye.Defines.AutoFocusAoiWeight.Middle;

            uEye.Interface.Focus.Types.AUTOFOCUS_AOI sAutoFocusAoi = new uEye.Interface.Focus.Types.AUTOFOCUS_AOI();
            sAutoFocusAoi.uNumberAOI = number;

            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_AOI;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(sAutoFocusAoi);
            int ret = uEye.Interface.Focus.Func(m_CameraHandle, nCommand, &sAutoFocusAoi, nSizeOfParam);

            // The struct is copied out only on success; on any other status the caller sees the
            // defaults above.
            if (ret == (int)uEye.Defines.Status.Success)
            {
                rect.X = sAutoFocusAoi.rcAOI.s32X;
                rect.Y = sAutoFocusAoi.rcAOI.s32Y;
                rect.Width = sAutoFocusAoi.rcAOI.s32Width;
                rect.Height = sAutoFocusAoi.rcAOI.s32Height;
                weight = sAutoFocusAoi.eWeight;
            }

            return (uEye.Defines.Status)ret;
        }

        /// <summary>
        /// Gets all parameters for the specified AOI number in a single function call.
        /// </summary>
        /// <param name="number">number of the auto focus AOI whose parameter settings are to be queried.</param>
        /// <param name="s32PosX">X position.</param>
        /// <param name="s32PosY">Y position.</param>
        /// <param name="s32Width">Wdith.</param>
        /// <param name="s32Height">Height.</param>
        /// <param name="weight">Weight.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public uEye.Defines.Status Get(uint number, out int s32PosX, out int s32PosY, out int s32Width, out int s32Height, out uEye.Defines.AutoFocusAoiWeight weight)
        {
            // The four integers stay 0 unless the inner Get succeeds.
            s32PosX = s32PosY = s32Width = s32Height = 0;
            System.Drawing.Rectangle rect;
            uEye.Defines.Status status = Get(number, out rect, out weight);
            if (status == uEye.Defines.Status.Success)
            {
                s32PosX = rect.X;
                s32PosY = rect.Y;
                s32Width = rect.Width;
                s32Height = rect.Height;
            }

            return status;
        }

        /// <summary>
        /// Gets the minimum size of an auto focus area of interest.
        /// </summary>
        /// <param name="size">Size.</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status GetSizeMin(out System.Drawing.Size size)
        {
            size = new System.Drawing.Size();
            int ret;
            // Size is pinned and passed directly; the native call writes Width and Height into it.
            fixed (System.Drawing.Size* pParam = &size)
            {
                uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_AOI_SIZE_MIN;
                uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(size);
                ret = uEye.Interface.Focus.Func(m_CameraHandle, nCommand, pParam, nSizeOfParam);

                // These assignments copy the pinned value onto itself, so the result is the same
                // as reading size after the call.
                if (ret == (int)uEye.Defines.Status.Success)
                {
                    size.Width = pParam->Width;
                    size.Height = pParam->Height;
                }
            }

            return (uEye.Defines.Status)ret;
        }

        /// <summary>
        /// Gets the minimum size of an auto focus area of interest.
        /// </summary>
        /// <param name="s32Width">Wdith.</param>
        /// <param name="s32Height">Height.</param>
        /// <returns>The status of auto focus: <see cref="Defines.Status"/>.</returns>
        public uEye.Defines.Status GetSizeMin(out int s32Width, out int s32Height)
        {
            s32Width = s32Height = 0;
            System.Drawing.Size size;
            uEye.Defines.Status status = GetSizeMin(out size);
            if (status == uEye.Defines.Status.Success)
            {
                s32Width = size.Width;
                s32Height = size.Height;
            }

            return status;
        }

        /// <summary>
        /// Set preset of auto focus.
        /// </summary>
        /// <param name="preset">Preset.</param>
        /// <returns>The status of sensor focus: <see cref="Defines.Status"/>.</returns>
        public unsafe uEye.Defines.Status SetPreset(uEye.Defines.AutoFocusAoiPreset preset)
        {
            uEye.Defines.AutoFocusAoiPreset nPreset = preset;
            uint nCommand = (uint)uEye.Interface.Focus.Command.FOC_CMD_SET_AUTOFOCUS_AOI_PRESET;
            // The size is taken from the value cast to uint, which assumes the enum's underlying
            // type is 4 bytes wide.
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf((uint)nPreset);
            // The pointer passed is to the parameter preset, not to the local copy nPreset; both
            // hold the same value.
            return (uEye.Defines.Status)uEye.Interface.Focus.Func(m_CameraHandle, nCommand, &preset, nSizeOfParam);
        }

        /// <summary>
        /// Gets the number of supported auto focus areas of interest.
        /// </summary>
        /// <value>The number of supported auto focus areas of interest.</value>
        public uint NumberOfSupported
        {
            // The property ignores the status, so a failed query returns whatever the native call
            // left in the value.
            get { uint nValue; GetNumberOfSupported(out nValue); return nValue; }
        }

        /// <summary>
        /// Gets the minimum size of an auto focus area of interest.
        /// </summary>
        /// <value>The minimum size.</value>
        public System.Drawing.Size SizeMin
        {
            // The property ignores the status; on failure it returns an empty Size.
            get { System.Drawing.Size sizeMin; GetSizeMin(out sizeMin); return sizeMin; }
        }

        /// <summary>
        /// Sets the auto focus preset.
        /// </summary>
        /// <value>The auto focus preset.</value>
        public uEye.Defines.AutoFocusAoiPreset Preset
        {
            // The property has no getter and drops the status returned by SetPreset.
            set { SetPreset(value); }
        }
    }
}
