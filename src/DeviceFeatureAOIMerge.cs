namespace uEye
{
    using System;
    using System.Runtime.InteropServices;
    using uEye.Defines;
    using uEye.Interface;
    using uEye.Types;

    /// <summary>
    /// AOI merge feature of a camera.
    /// </summary>
    public class DeviceFeatureAOIMerge : IBaseSubCamera
    {
        /// <summary>
        /// Vertical merge joins two image areas of the same height, one starting at Position and
        /// one at AdditionalPosition.
        /// </summary>
        private VerticalMerge _Vertical;

        public DeviceFeatureAOIMerge(Camera camParent)
            : base(camParent) //!<@brief Constructor calls parent constructor then creates DeviceFeatureAOIMerge Object.
        {
            // Position, additional position and height are sub-objects, all created for the same
            // parent camera.
            _Vertical = new VerticalMerge(camParent);
        }

        /// <summary>
        ///  Empty Constructor for an API misuse
        /// </summary>
        internal DeviceFeatureAOIMerge()
        {
            _Vertical = new VerticalMerge();
        }

        public VerticalMerge Vertical
        {
            set { _Vertical = value; }
            get { return _Vertical; }
        }

        /// <summary>
        /// Defines vertical merge
        /// </summary>
        public class VerticalMerge : IBaseSubCamera
        {
            private AoiMergePosition _Position;
            private AoiMergeAdditionalPosition _AdditionalPosition;
            private AoiMergeHeight _Height;

            public VerticalMerge(Camera camParent)
            : base(camParent) //!<@brief Constructor calls parent constructor then creates VerticalAoiMerge Object.
            {
                _Position = new AoiMergePosition(camParent);
                _AdditionalPosition = new AoiMergeAdditionalPosition(camParent);
                _Height = new AoiMergeHeight(camParent);
            }


            /// <summary>
            ///  Empty Constructor for an API misuse
            /// </summary>
            internal VerticalMerge()
            {
                _Position = new AoiMergePosition();
                _AdditionalPosition = new AoiMergeAdditionalPosition();
                _Height = new AoiMergeHeight();
            }

            /// <summary>
            ///  Sets the mode for a vertical AOI merge mode.
            /// </summary>
            /// <param name="mode">mode enum</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status Set(VerticalAoiMergeMode mode)
            {
                // Copied into a local uint so that its address can be passed as the 4-byte
                // parameter.
                uint dwMode = (uint)mode;

                return (Defines.Status)Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_VERTICAL_AOI_MERGE_MODE,
                    &dwMode,
                    (uint)Marshal.SizeOf(dwMode));
            }

            /// <summary>
            ///  Gets the mode for a vertical AOI merge mode.
            /// </summary>
            /// <param name="mode">out mode enum</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status Get(out VerticalAoiMergeMode mode)
            {
                uint dwMode = 0;
                // Set to Off first, so a failed call gives Off rather than a stale value.
                mode = VerticalAoiMergeMode.Off;

                int retVal = Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_MODE,
                    &dwMode,
                    (uint)Marshal.SizeOf(dwMode));

                // The mode is copied only on success; otherwise the caller sees Off.
                if (retVal == (int)Defines.Status.Success )
                {
                    mode = (VerticalAoiMergeMode)dwMode;
                }

                return (Defines.Status)retVal;
            }

            /// <summary>
            ///  Gets the vertical AOI merge default mode
            /// </summary>
            /// <param name="mode">out mode enum</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status GetDefault(out VerticalAoiMergeMode mode)
            {
                uint dwMode = 0;
                mode = VerticalAoiMergeMode.Off;

                int retVal = Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_MODE_DEFAULT,
                    &dwMode,
                    (uint)Marshal.SizeOf(dwMode));

                if (retVal == (int)Defines.Status.Success)
                {
                    mode = (VerticalAoiMergeMode)dwMode;
                }

                return (Defines.Status)retVal;
            }

            /// <summary>
            ///  Gets the vertical AOI merge supported mode
            /// </summary>
            /// <param name="supported">out indicating if the vertical AOI merge is supported or not</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status GetSupported(out bool supported)
            {
                Defines.Status retVal = Defines.Status.Success;
                uint supportedInfo = 0;
                retVal = (Defines.Status)Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES,
                    &supportedInfo,
                    (uint)Marshal.SizeOf(supportedInfo));

                // Supported is true only if the call succeeded and every bit of the
                // VerticalAOIMerge flag is set in the feature mask.
                supported = ((int)retVal == (int)Defines.Status.Success) && ((supportedInfo & (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_VERTICAL_AOI_MERGE) == (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_VERTICAL_AOI_MERGE);

                return retVal;
            }

            /// <summary>
            ///  Gets the supported line trigger mode for the vertical AOI merge
            /// </summary>
            /// <param name="supported">out VerticalAoiMergeLineTriggerModes</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status GetSupported(out VerticalAoiMergeLineTriggerMode supported)
            {
                Defines.Status retVal = Defines.Status.Success;
                uint Lines = 0;
                retVal = (Defines.Status)Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_MODE_SUPPORTED_LINE_MODES,
                    &Lines,
                    (uint)Marshal.SizeOf(Lines));

                // The driver returns a bitmask of trigger modes; on failure it becomes 0 (no
                // modes) rather than a partial value.
                supported = (VerticalAoiMergeLineTriggerMode)(retVal == Defines.Status.Success ?
                    Lines : 0);

                return retVal;
            }

            /// <summary>
            ///  Property Position 
            /// </summary>
            public AoiMergePosition Position
            {
                set { _Position = value; }
                get { return _Position; }
            }

            /// <summary>
            ///  Property AdditionalPosition 
            /// </summary>
            public AoiMergeAdditionalPosition AdditionalPosition
            {
                set { _AdditionalPosition = value; }
                get { return _AdditionalPosition; }
            }

            /// <summary>
            ///  Property Height 
            /// </summary>
            public AoiMergeHeight Height
            {
                set { _Height = value; }
                get { return _Height; }
            }

            /// <summary>
            /// Property indicating if the VerticalAOIMerge is suppported
            /// </summary>
            public bool Supported
            {
                get
                {
                    bool supported;
                    // The status is dropped, so a failed query simply reads as not supported.
                    GetSupported(out supported);
                    return supported;
                }
            }
        }

        /// <summary>
        /// AoiMergePosition class
        /// </summary>
        public class AoiMergePosition : IBaseSubCamera
        {
            public AoiMergePosition(Camera camParent)
            : base(camParent) { }
            internal AoiMergePosition() { }

            /// <summary>
            /// Sets the start of the first image area in the y direction. 
            /// </summary>
            /// <param name="position">start of the first image area in the y direction</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status Set(uint position)
            {
                // The parameter itself is passed by address; it is a by-value copy, so the
                // caller's variable is never written.
                return (Defines.Status)Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_VERTICAL_AOI_MERGE_POSITION,
                    &position,
                    (uint)Marshal.SizeOf(position));
            }

            /// <summary>
            /// Gets the start of the first image area in the y direction
            /// </summary>
            /// <param name="position">out start of the first image area in the y direction</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status Get(out uint position)
            {
                uint dwPosition = 0;
                position = 0;
                int retVal = Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_POSITION,
                    &dwPosition,
                    (uint)Marshal.SizeOf(dwPosition));

                if (retVal == (int)Defines.Status.Success)
                {
                    position = dwPosition;
                }

                return (Defines.Status)retVal;
            }

            /// <summary>
            /// Gets gets the default position.
            /// </summary>
            /// <param name="position">out start of the first image area in the y direction</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status GetDefault(out uint position)
            {
                uint dwPosition = 0;
                position = 0;
                int retVal = Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_POSITION_DEFAULT,
                    &dwPosition,
                    (uint)Marshal.SizeOf(dwPosition));

                if (retVal == (int)Defines.Status.Success)
                {
                    position = dwPosition;
                }

                return (Defines.Status)retVal;
            }

            /// <summary>
            /// Gets the min/max start-Y position of the first image area.
            /// </summary>
            /// <param name="range">out Start-Y range of the first image area</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status GetRange(out Types.Range<uint> range)
            {
                // Assigned so that the out parameter is set on every path.
                range = null;
                Interface.Types.IS_RANGE_S32 dwRange;
                int retVal = Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_POSITION_RANGE,
                    &dwRange,
                    (uint)Marshal.SizeOf(dwRange));

                // The range is built even when the call fails, from a struct the driver may not
                // have filled, so check the status before using it. The signed s32 values are cast
                // to uint, so a negative value becomes a large number.
                range = new Range<uint>();
                range.Minimum = (uint)dwRange.s32Min;
                range.Maximum = (uint)dwRange.s32Max;
                range.Increment = (uint)dwRange.s32Inc;

                return (Defines.Status)retVal;
            }


            /// <summary>
            /// Gets the min/max start-Y position of the first image area.
            /// </summary>
            /// <param name="min">out to minimum range</param>
            /// <param name="max">out to maximum range</param>
            /// <param name="inc">out to increment range</param>
            /// <returns>Defines.Status enum</returns>
            public Defines.Status GetRange(out uint min, out uint max, out uint inc)
            {
                Int32 minimum = 0;
                Int32 maximum = 0;
                Int32 increment = 0;

                // Zero defaults, kept when the range query fails.
                min = (uint)minimum;
                max = (uint)maximum;
                inc = (uint)increment;

                Range<uint> range;

                // Delegates to the struct overload and copies the fields only on success.
                Defines.Status status = GetRange(out range);

                if (status == Defines.Status.Success)
                {
                    min = range.Minimum;
                    max = range.Maximum;
                    inc = range.Increment;
                }

                return status;
            }
        }

        /// <summary>
        /// AoiMergeAdditionalPosition class
        /// </summary>
        public class AoiMergeAdditionalPosition : IBaseSubCamera
        {
            public AoiMergeAdditionalPosition(Camera camParent)
            : base(camParent) { }

            internal AoiMergeAdditionalPosition() { }

            /// <summary>
            /// Sets the start-Y position of the second image area
            /// </summary>
            /// <param name="position">start of the for the second image area in the y direction</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status Set(uint position)
            {
                return (Defines.Status)Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_VERTICAL_AOI_MERGE_ADDITIONAL_POSITION,
                    &position,
                    (uint)Marshal.SizeOf(position));
            }

            /// <summary>
            /// Gets the start-Y position of the second image area
            /// </summary>
            /// <param name="position">out start of the for the second image area in the y direction</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status Get(out uint position)
            {
                uint dwPosition = 0;
                position = 0;
                int retVal = Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_ADDITIONAL_POSITION,
                    &dwPosition,
                    (uint)Marshal.SizeOf(dwPosition));

                if (retVal == (int)Defines.Status.Success)
                {
                    position = dwPosition;
                }

                return (Defines.Status)retVal;
            }

            /// <summary>
            /// Gets gets the default position of the second image area
            /// </summary>
            /// <param name="position">out start of the for the second image area in the y direction</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status GetDefault(out uint position)
            {
                uint dwPosition = 0;
                position = 0;
                int retVal = Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_ADDITIONAL_POSITION_DEFAULT,
                    &dwPosition,
                    (uint)Marshal.SizeOf(dwPosition));

                if (retVal == (int)Defines.Status.Success)
                {
                    position = dwPosition;
                }

                return (Defines.Status)retVal;
            }

            /// <summary>
            /// Gets gets the min/max start-Y position of the second image area.
            /// </summary>
            /// <param name="range">out Start-Y range of the second image area</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status GetRange(out Types.Range<uint> range)
            {
                Interface.Types.IS_RANGE_S32 dwRange;
                range = null;
                int retVal = Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_ADDITIONAL_POSITION_RANGE,
                    &dwRange,
                    (uint)Marshal.SizeOf(dwRange));

                // Same as the first area: the result is filled in whatever the status, and signed
                // values are cast to uint.
                range = new Range<uint>();
                range.Minimum = (uint)dwRange.s32Min;
                range.Maximum = (uint)dwRange.s32Max;
                range.Increment = (uint)dwRange.s32Inc;

                return (Defines.Status)retVal;
            }

            /// <summary>
            /// Gets the min/max start-Y position of the second image area.
            /// </summary>
            /// <param name="min">out to minimum range</param>
            /// <param name="max">out to maximum range</param>
            /// <param name="inc">out to increment range</param>
            /// <returns>Defines.Status enum</returns>
            public Defines.Status GetRange(out uint min, out uint max, out uint inc)
            {
                Int32 minimum = 0;
                Int32 maximum = 0;
                Int32 increment = 0;

                min = (uint)minimum;
                max = (uint)maximum;
                inc = (uint)increment;

                Range<uint> range;

                // On failure min, max and inc stay 0.
                Defines.Status status = GetRange(out range);

                if (status == Defines.Status.Success)
                {
                    min = range.Minimum;
                    max = range.Maximum;
                    inc = range.Increment;
                }

                return status;
            }
        }

        /// <summary>
        /// AoiMergeHeight class
        /// </summary>
        public class AoiMergeHeight : IBaseSubCamera
        {
            /// <summary>
            /// The height applies to both merged areas together, not to each one separately.
            /// </summary>
            public AoiMergeHeight(Camera camParent)
            : base(camParent) { }

            internal AoiMergeHeight() { }

            /// <summary>
            /// Sets the Y-height of both image areas.
            /// </summary>
            /// <param name="height"> Y-height of both image areas</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status Set(uint height)
            {
                return (Defines.Status)Interface.DeviceFeature.Func(
                     m_CameraHandle,
                     (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_VERTICAL_AOI_MERGE_HEIGHT,
                     &height,
                     (uint)Marshal.SizeOf(height));
            }

            /// <summary>
            /// Gets the Y-height of both image areas.
            /// </summary>
            /// <param name="height">out Y-height of both image areas</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status Get(out uint height)
            {
                uint dwHeight = 0;
                height = 0;
                int retVal = Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_HEIGHT,
                    &dwHeight,
                    (uint)Marshal.SizeOf(dwHeight));

                if (retVal == (int)Defines.Status.Success)
                {
                    height = dwHeight;
                }

                return (Defines.Status)retVal;
            }

            /// <summary>
            /// Gets the default Y-height of both image areas.
            /// </summary>
            /// <param name="height">out Y-height of both image areas</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status GetDefault(out uint height)
            {
                uint dwHeight = 0;
                height = 0;
                int retVal = Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_HEIGHT_DEFAULT,
                    &dwHeight,
                    (uint)Marshal.SizeOf(dwHeight));

                if (retVal == (int)Defines.Status.Success)
                {
                    height = dwHeight;
                }

                return (Defines.Status)retVal;
            }

            /// <summary>
            /// Gets allowed valid height values within the specified range.
            /// </summary>
            /// <param name="height">out allowed values</param>
            /// <returns>Defines.Status enum</returns>
            public Defines.Status GetList(out uint[] height)
            {
                Defines.Status retval = Defines.Status.Success;
                uint number = 0;
                // The count must be read first so that the array passed to the driver is exactly
                // sized.
                retval = GetNumber(out number);
                height = null;

                // With a count of 0 or a failed count, height stays null and no list call is made;
                // callers must check for null.
                if (retval == Defines.Status.Success && number > 0)
                {
                    // For example, 5 allowed heights give a 5-element array and a buffer size of
                    // 20 bytes.
                    height = new uint[number];
                    unsafe
                    {
                        // Pinning stops the garbage collector from moving the array while the
                        // driver writes into it.
                        fixed (uint* srcPointer = height)
                        {
                            retval = (Defines.Status)Interface.DeviceFeature.Func(
                                    m_CameraHandle,
                                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_HEIGHT_LIST,
                                    srcPointer,
                                    (uint)(sizeof(uint) * number));
                        }
                    }
                }

                return retval;
            }

            /// <summary>
            /// Gets the number of allowed height values.
            /// </summary>
            /// <param name="number">number of allowed height values</param>
            /// <returns>Defines.Status enum</returns>
            public unsafe Defines.Status GetNumber(out uint number)
            {
                uint dwNumberr = 0;
                number = 0;
                int retVal = Interface.DeviceFeature.Func(
                    m_CameraHandle,
                    (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_HEIGHT_NUMBER,
                    &dwNumberr,
                    (uint)Marshal.SizeOf(dwNumberr));

                if (retVal == (int)Defines.Status.Success)
                {
                    number = dwNumberr;
                }

                return (Defines.Status)retVal;
            }

        }
    }
}
