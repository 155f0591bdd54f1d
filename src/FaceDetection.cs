using System;
using System.Runtime.InteropServices;
using uEye.Interface;

namespace uEye
{
    /// <summary>
    /// Controls the face detection feature.
    /// </summary>
    public class FaceDetection : IBaseSubCamera
    {
        /// <summary>
        /// Size of a face list holding one element.
        /// </summary>
        private const UInt32 FaceListWithOneElementSize = 104;

        /// <summary>
        /// Size of one face list element.
        /// </summary>
        private const UInt32 FaceInfoElementSize = 72;

        /// <summary>
        /// Offset of the first element inside the face list.
        /// </summary>
        private const Int32 FaceListHeaderSize = 32;

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceDetection"/> class.
        /// </summary>
        /// <param name="camParent">Parent camera.</param>
        public FaceDetection(Camera camParent) : base(camParent) { }

        /// <summary>
        /// Avoid accessing the empty constructor from inside the classes.
        /// </summary>
        internal FaceDetection() { }

        /// <summary>
        /// Returns the supported face detection features.
        /// </summary>
        /// <param name="mode">Returns the supported features.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status GetSupported(out Defines.FaceDetectionMode mode)
        {
            // Reported as Invalid unless the driver call succeeds.
            mode = Defines.FaceDetectionMode.Invalid;
            Int32 s32Caps = 0;
            UInt32 u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_GET_CAPABILITIES;
            UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(Int32));
            // s32Caps is a local, so its address needs no pinning.
            Int32 s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command, &s32Caps, u32Size);
            if (s32Ret == (int)Defines.Status.Success)
            {
                // The capability bits are cast straight to the public enum, so its values must
                // match the driver's FDT_CAP flags.
                mode = (Defines.FaceDetectionMode)s32Caps;
            }
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Enables or disables the face detection.
        /// </summary>
        /// <param name="bEnable">Enables or disables the face detection.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status SetEnable(Boolean bEnable)
        {
            // Enable and disable are separate commands with no parameter, so a null pointer and
            // size 0 are passed.
            UInt32 u32Command = (UInt32)(bEnable ? ApiWrapper.Command.FDT_CMD_SET_ENABLE : ApiWrapper.Command.FDT_CMD_SET_DISABLE);
            return (Defines.Status)ApiWrapper.Func(m_CameraHandle, u32Command, null, 0);
        }

        /// <summary>
        /// Returns whether the face detection is enabled.
        /// </summary>
        /// <param name="bEnable">Returns the current state.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status GetEnable(out Boolean bEnable)
        {
            UInt32 u32Value = 0;
            bEnable = false;
            UInt32 u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_GET_ENABLE;
            UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(UInt32));
            Int32 s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command, &u32Value, u32Size);
            if (s32Ret == (int)Defines.Status.Success)
            {
                // Only the value 1 counts as enabled; any other value reads as false.
                bEnable = u32Value == 1;
            }
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the face detection is enabled.
        /// </summary>
        public Boolean Enabled
        {
            get
            {
                Boolean enable;
                // The status is ignored; on failure the property returns false.
                GetEnable(out enable);
                return enable;
            }
            set
            {
                SetEnable(value);
            }
        }

        /// <summary>
        /// Suspends or resumes the face detection.
        /// </summary>
        /// <param name="bSuspend">Suspends or resumes the face detection.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status SetSuspend(Boolean bSuspend)
        {
            // Suspend and resume are separate commands without a parameter.
            UInt32 u32Command = (UInt32)(bSuspend ? ApiWrapper.Command.FDT_CMD_SET_SUSPEND : ApiWrapper.Command.FDT_CMD_SET_RESUME);
            return (Defines.Status)ApiWrapper.Func(m_CameraHandle, u32Command, null, 0);
        }

        /// <summary>
        /// Returns whether the face detection is suspended.
        /// </summary>
        /// <param name="bSuspend">Returns the current state.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status GetSuspend(out Boolean bSuspend)
        {
            UInt32 u32Value = 0;
            bSuspend = false;
            UInt32 u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_GET_SUSPEND;
            UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(UInt32));
            Int32 s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command, &u32Value, u32Size);
            if (s32Ret == (int)Defines.Status.Success)
            {
                // Only the value 1 counts as suspended.
                bSuspend = u32Value == 1;
            }
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Sets the search angle.
        /// </summary>
        /// <param name="u32Angle">New search angle.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status SetSearchAngle(UInt32 u32Angle)
        {
            UInt32 u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_SET_SEARCH_ANGLE;
            UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(UInt32));
            // The angle is sent as a 4-byte unsigned value; this wrapper does no range check.
            return (Defines.Status)ApiWrapper.Func(m_CameraHandle, u32Command, &u32Angle, u32Size);
        }

        /// <summary>
        /// Returns the search angle.
        /// </summary>
        /// <param name="u32Angle">Returns the current search angle.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status GetSearchAngle(out UInt32 u32Angle)
        {
            Int32 s32Ret;
            // Pinned because the out target may live in movable memory; it has no value set if the
            // call fails.
            fixed (UInt32* pValue = &u32Angle)
            {
                UInt32 u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_GET_SEARCH_ANGLE;
                UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(UInt32));
                s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command, pValue, u32Size);
            }
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Enables or disables the search angle.
        /// </summary>
        /// <param name="bEnable">Enables or disables the search angle.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status SetSearchAngleEnable(Boolean bEnable)
        {
            UInt32 u32Command = (UInt32)(bEnable ? ApiWrapper.Command.FDT_CMD_SET_SEARCH_ANGLE_ENABLE : ApiWrapper.Command.FDT_CMD_SET_SEARCH_ANGLE_DISABLE);
            // Like enable and disable, these commands take no parameter.
            return (Defines.Status)ApiWrapper.Func(m_CameraHandle, u32Command, null, 0);
        }

        /// <summary>
        /// Returns whether the search angle is enabled.
        /// </summary>
        /// <param name="bEnable">Returns the current state.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status GetSearchAngleEnable(out Boolean bEnable)
        {
            UInt32 u32Value = 0;
            bEnable = false;
            UInt32 u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_GET_SEARCH_ANGLE_ENABLE;
            UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(UInt32));
            Int32 s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command, &u32Value, u32Size);
            if (s32Ret == (int)Defines.Status.Success)
            {
                bEnable = u32Value == 1;
            }
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Returns the list of detected faces.
        /// </summary>
        /// <param name="FaceInfoList">Returns the detected faces.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status GetFaceList(out Types.FaceDetectionInformation[] FaceInfoList)
        {
            Defines.Status status = Defines.Status.Success;
            UInt32 u32Size = 0;
            UInt32 u32NumFaces = 0;
            UInt32 u32Command = 0;
            FaceInfoList = null;

            // Counting first sizes the buffer; with zero faces no list call is made and
            // FaceInfoList stays null.
            status = GetNumOfFaces(out u32NumFaces);
            // The count must be above zero, otherwise the unsigned subtraction below would wrap
            // around.
            if (status == Defines.Status.Success && u32NumFaces > 0)
            {
                // The list already holds one element, further elements follow.
                u32Size = FaceListWithOneElementSize + (u32NumFaces - 1) * FaceInfoElementSize;
                // The list is one header plus one 72-byte element per face. With 3 faces: 104 + 2
                // × 72 = 248 bytes, which is 32 + 3 × 72.
                Byte[] buffer = new Byte[u32Size];
                // The header starts with the size of one element, at byte 0.
                Buffer.BlockCopy(BitConverter.GetBytes(FaceInfoElementSize), 0, buffer, 0, 4);
                // The number of elements the buffer can hold goes to byte 8, so the driver knows
                // how many slots it may fill.
                Buffer.BlockCopy(BitConverter.GetBytes(u32NumFaces), 0, buffer, 8, 4);

                fixed (Byte* pBuffer = &buffer[0])
                {
                    u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_GET_FACE_LIST;
                    // The full buffer size is passed, so the driver can check it against the
                    // element count in the header.
                    status = (Defines.Status)ApiWrapper.Func(m_CameraHandle, u32Command, pBuffer, u32Size);
                    if (status == Defines.Status.Success)
                    {
                        // The driver writes the number of filled elements at byte 4; this may be
                        // lower than the count requested.
                        UInt32 u32NumListElements = BitConverter.ToUInt32(buffer, 4);
                        FaceInfoList = new Types.FaceDetectionInformation[u32NumListElements];

                        // Elements start right after the 32-byte header.
                        Int32 offset = FaceListHeaderSize;
                        // Each pass reads exactly 72 bytes, so offset stays aligned with the next
                        // element.
                        for (Int32 i = 0; i < u32NumListElements; i++)
                        {
                            // Element layout: six Int32 values (position x and y, width, height,
                            // angle, posture) take 24 bytes.
                            Int32 s32PosX = BitConverter.ToInt32(buffer, offset);
                            offset += 4;
                            Int32 s32PosY = BitConverter.ToInt32(buffer, offset);
                            offset += 4;
                            Int32 s32Width = BitConverter.ToInt32(buffer, offset);
                            offset += 4;
                            Int32 s32Height = BitConverter.ToInt32(buffer, offset);
                            offset += 4;

                            // The array holds structs and is changed in place through the index,
                            // so no copy is lost.
                            FaceInfoList[i].FacePosition = new Types.Point<Int32>(s32PosX, s32PosY);
                            FaceInfoList[i].FaceSize = new Types.Size<Int32>(s32Width, s32Height);
                            FaceInfoList[i].FaceAngle = BitConverter.ToInt32(buffer, offset);
                            offset += 4;
                            FaceInfoList[i].FacePosture = BitConverter.ToInt32(buffer, offset);
                            offset += 4;

                            // The timestamp follows as seven UInt16 fields, 14 bytes.
                            Interface.Types.UEYETIME timestamp = new Interface.Types.UEYETIME();
                            timestamp.u16Year = BitConverter.ToUInt16(buffer, offset);
                            offset += 2;
                            timestamp.u16Month = BitConverter.ToUInt16(buffer, offset);
                            offset += 2;
                            timestamp.u16Day = BitConverter.ToUInt16(buffer, offset);
                            offset += 2;
                            timestamp.u16Hour = BitConverter.ToUInt16(buffer, offset);
                            offset += 2;
                            timestamp.u16Minute = BitConverter.ToUInt16(buffer, offset);
                            offset += 2;
                            timestamp.u16Second = BitConverter.ToUInt16(buffer, offset);
                            offset += 2;
                            timestamp.u16Milliseconds = BitConverter.ToUInt16(buffer, offset);
                            offset += 2;

                            // DateTime throws ArgumentOutOfRangeException if a field is out of
                            // range, for example month 0.
                            FaceInfoList[i].TimestampSystem = new DateTime(timestamp.u16Year, timestamp.u16Month, timestamp.u16Day,
                                timestamp.u16Hour, timestamp.u16Minute, timestamp.u16Second, timestamp.u16Milliseconds);

                            // Skip the reserved bytes of the timestamp and of the element.
                            offset += 10;
                            // 24 + 14 + 10 + 24 = 72 bytes per element, which matches
                            // FaceInfoElementSize.
                            offset += 24;
                        }
                    }
                }
            }

            // On failure of the count or list call this is the driver status, and FaceInfoList is
            // null.
            return status;
        }

        /// <summary>
        /// Returns the number of detected faces.
        /// </summary>
        /// <param name="u32Number">Returns the number of faces.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status GetNumOfFaces(out UInt32 u32Number)
        {
            Int32 s32Ret;
            // Pinned because the out target may be movable memory.
            fixed (UInt32* pValue = &u32Number)
            {
                UInt32 u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_GET_NUMBER_FACES;
                UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(UInt32));
                s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command, pValue, u32Size);
            }
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Returns the maximum number of faces.
        /// </summary>
        /// <param name="u32MaxNumber">Returns the maximum number of faces.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status GetMaxNumOfFaces(out UInt32 u32MaxNumber)
        {
            Int32 s32Ret;
            fixed (UInt32* pValue = &u32MaxNumber)
            {
                UInt32 u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_GET_MAX_NUM_FACES;
                UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(UInt32));
                s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command, pValue, u32Size);
            }
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Returns the horizontal resolution.
        /// </summary>
        /// <param name="u32Value">Returns the horizontal resolution.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status GetHorizontalResolution(out UInt32 u32Value)
        {
            Int32 s32Ret;
            fixed (UInt32* pValue = &u32Value)
            {
                UInt32 u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_GET_HORIZONTAL_RESOLUTION;
                UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(UInt32));
                s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command, pValue, u32Size);
            }
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Returns the vertical resolution.
        /// </summary>
        /// <param name="u32Value">Returns the vertical resolution.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status GetVerticalResolution(out UInt32 u32Value)
        {
            Int32 s32Ret;
            fixed (UInt32* pValue = &u32Value)
            {
                UInt32 u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_GET_VERTICAL_RESOLUTION;
                UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(UInt32));
                s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command, pValue, u32Size);
            }
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Sets the maximum number of overlays.
        /// </summary>
        /// <param name="u32MaxNumOvl">New maximum number of overlays.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status SetMaxNumOverlay(UInt32 u32MaxNumOvl)
        {
            UInt32 u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_SET_INFO_MAX_NUM_OVL;
            UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(UInt32));
            // Parameter address is a stack local, so it needs no fixed block.
            return (Defines.Status)ApiWrapper.Func(m_CameraHandle, u32Command, &u32MaxNumOvl, u32Size);
        }

        /// <summary>
        /// Returns the maximum number of overlays.
        /// </summary>
        /// <param name="u32MaxNumOvl">Returns the maximum number of overlays.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status GetMaxNumOverlay(out UInt32 u32MaxNumOvl)
        {
            Int32 s32Ret;
            fixed (UInt32* pValue = &u32MaxNumOvl)
            {
                UInt32 u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_GET_INFO_MAX_NUM_OVL;
                UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(UInt32));
                s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command, pValue, u32Size);
            }
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Sets the line width of the overlay.
        /// </summary>
        /// <param name="u32LineWidth">New line width.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status SetOverlayLineWidth(UInt32 u32LineWidth)
        {
            UInt32 u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_SET_INFO_OVL_LINE_WIDTH;
            UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(UInt32));
            // The line width is sent as a 4-byte unsigned value with no range check here.
            return (Defines.Status)ApiWrapper.Func(m_CameraHandle, u32Command, &u32LineWidth, u32Size);
        }

        /// <summary>
        /// Returns the line width of the overlay.
        /// </summary>
        /// <param name="u32LineWidth">Returns the line width.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status GetOverlayLineWidth(out UInt32 u32LineWidth)
        {
            Int32 s32Ret;
            fixed (UInt32* pValue = &u32LineWidth)
            {
                UInt32 u32Command = (UInt32)ApiWrapper.Command.FDT_CMD_GET_INFO_OVL_LINE_WIDTH;
                UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(UInt32));
                s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command, pValue, u32Size);
            }
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Internal wrapper to the is_API functions.
        /// </summary>
        private class ApiWrapper
        {
            /// <summary>
            /// Wrapper function, that decides, if the 64 or 32 Bit version should be executed.
            /// </summary>
            /// <param name="s32CamHandle">Must contain the handle of an opened camera.</param>
            /// <param name="u32Command">Command to be executed.</param>
            /// <param name="pParam">Pointer to the param structure or NULL (depends on u32Command).</param>
            /// <param name="u32SizeOfParam">Size of the param structure  or 0 (depends on u32Command).</param>
            /// <returns>Returns any error code.</returns>
            public static unsafe Int32 Func(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // Process bitness picks the library, so both 32-bit and 64-bit processes can use
                // this class.
                if (IntPtr.Size == 8)
                {
                    return Func_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return Func_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            /// <summary>
            /// Types used by the API function.
            /// </summary>
            public class Types
            {
            }

            /// <summary>
            /// Possible commands for FaceDetection.
            /// </summary>
            public enum Command
            {
                /// <summary>
                /// The numbers are passed straight to the native function and must keep these exact
                /// values.
                /// </summary>
                FDT_CMD_GET_CAPABILITIES            = 0,

                FDT_CMD_SET_DISABLE                 = 1,

                FDT_CMD_SET_ENABLE                  = 2,

                FDT_CMD_SET_SEARCH_ANGLE            = 3,

                FDT_CMD_GET_SEARCH_ANGLE            = 4,

                FDT_CMD_SET_SEARCH_ANGLE_ENABLE     = 5,

                FDT_CMD_SET_SEARCH_ANGLE_DISABLE    = 6,

                FDT_CMD_GET_SEARCH_ANGLE_ENABLE     = 7,

                /// <summary>
                /// deprecated, use is_FaceDetectionFDT_CMD_SET_AOI with the same functionality
                /// </summary>
                FDT_CMD_SET_SEARCH_AOI              = 8,

                /// <summary>
                /// deprecated, use is_FaceDetectionFDT_CMD_GET_AOI with the same functionality
                /// </summary>
                FDT_CMD_GET_SEARCH_AOI              = 9,

                FDT_CMD_GET_FACE_LIST               = 10,

                FDT_CMD_GET_NUMBER_FACES            = 11,

                FDT_CMD_SET_SUSPEND                 = 12,

                FDT_CMD_SET_RESUME                  = 13,

                FDT_CMD_GET_MAX_NUM_FACES           = 14,

                FDT_CMD_SET_INFO_MAX_NUM_OVL        = 15,

                FDT_CMD_GET_INFO_MAX_NUM_OVL        = 16,

                FDT_CMD_SET_INFO_OVL_LINE_WIDTH     = 17,

                FDT_CMD_GET_INFO_OVL_LINE_WIDTH     = 18,

                FDT_CMD_GET_ENABLE                  = 19,

                FDT_CMD_GET_SUSPEND                 = 20,

                FDT_CMD_GET_HORIZONTAL_RESOLUTION   = 21,

                FDT_CMD_GET_VERTICAL_RESOLUTION     = 22,
            }

            /// <summary>
            /// Caps for FaceDetection.
            /// </summary>
            public enum Caps
            {
                /// <summary>
                /// Bit flags; several can be set at once in the capability value.
                /// </summary>
                FDT_CAP_INVALID         = 0x00000000,

                FDT_CAP_SUPPORTED       = 0x00000001,

                FDT_CAP_SEARCH_ANGLE    = 0x00000002,

                FDT_CAP_SEARCH_AOI      = 0x00000004,

                FDT_CAP_INFO_POSX       = 0x00000010,

                FDT_CAP_INFO_POSY       = 0x00000020,

                FDT_CAP_INFO_WIDTH      = 0x00000040,

                FDT_CAP_INFO_HEIGHT     = 0x00000080,

                FDT_CAP_INFO_ANGLE      = 0x00000100,

                FDT_CAP_INFO_POSTURE    = 0x00000200,

                FDT_CAP_INFO_FACENUMBER = 0x00000400,

                FDT_CAP_INFO_OVL        = 0x00000800,

                FDT_CAP_INFO_NUM_OVL    = 0x00001000,

                FDT_CAP_INFO_OVL_LINEWIDTH = 0x00002000,
            }

            /// <summary>
            /// Executes the native is_FaceDetection function for 64 Bit architecture.
            /// </summary>
            /// <param name="s32CamHandle">Must contain the handle of an opened camera.</param>
            /// <param name="u32Command">Command to be executed.</param>
            /// <param name="pParam">Pointer to the param structure or NULL (depends on u32Command).</param>
            /// <param name="u32SizeOfParam">Size of the param structure  or 0 (depends on u32Command).</param>
            /// <returns>Returns any error code.</returns>
            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_FaceDetection")]
            private static extern unsafe Int32 Func_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            /// <summary>
            /// Executes the native is_FaceDetection function for 32 Bit architecture.
            /// </summary>
            /// <param name="s32CamHandle">Must contain the handle of an opened camera.</param>
            /// <param name="u32Command">Command to be executed.</param>
            /// <param name="pParam">Pointer to the param structure or NULL (depends on u32Command).</param>
            /// <param name="u32SizeOfParam">Size of the param structure  or 0 (depends on u32Command).</param>
            /// <returns>Returns any error code.</returns>
            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_FaceDetection")]
            private static extern unsafe Int32 Func_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
        }
    }
}
