namespace uEye
{
    using System;
    using uEye.Defines;
    using uEye.Types;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Summary description for Saturation.
    /// </summary>
    public class Saturation : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Saturation" /> class.
        /// </summary>
        /// <param name="camParent">The camera parent.</param>
        public Saturation(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        /// Parameterless constructor for internal use; it leaves m_CamParent unset, so every
        /// board-dependent method below returns NoSuccess until a parent is attached.
        /// </summary>
        internal Saturation()
            : base()
        {}

        /// <summary>
        /// Sets the specified 32-bit signed integer representing the saturation.
        /// </summary>
        /// <param name="s32ValueU">The 32-bit signed integer representing the saturation value for the u-component.</param>
        /// <param name="s32ValueV">The 32-bit signed integer representing the saturation value for the v-component.</param>
        public unsafe Status Set(int s32ValueU, int s32ValueV)
        {
            // Zero is the success code, so nRet starts as Success and stays that way unless a call
            // below overwrites it.
            int nRet = 0;
            if (m_CamParent != null)
            {
                // The board type is queried on every call so the native entry point can be chosen.
                // The status of GetCameraInfo is not checked, so a failed query leaves cameraInfo
                // at its default.
                Information infoCamera = new Information(m_CamParent);
                CameraInfo cameraInfo;
                infoCamera.GetCameraInfo(out cameraInfo);

                // Usb_XS and Usb3_XC boards use the command-based is_Saturation interface, which
                // takes one value through a pointer. All other boards take the separate U and V
                // values through is_SetSaturation.
                if (
                    (BoardType.Usb_XS == cameraInfo.BoardType) ||
                    (BoardType.Usb3_XC == cameraInfo.BoardType)
                    )
                {
                    // The UI1222x 2Gen2 should always set the saturation for U and V
                    // with the same value, so we ignore the second parameter, s32ValueV.
                    nRet = ApiWrapper.Saturation(m_CameraHandle, (uint)ApiWrapper.Command.SATURATION_CMD_SET_VALUE, &s32ValueU, (uint)Marshal.SizeOf(s32ValueV));
                }
                else
                {
                    // This overload binds to is_SetSaturation, not is_Saturation, because it
                    // passes two Int32 values instead of a command and a pointer.
                    nRet = ApiWrapper.Saturation(m_CameraHandle, s32ValueU, s32ValueV);
                }

            }
            else
            {
                nRet = (int)Status.NoSuccess;
            }
            // The native return code is cast straight to Status, so any driver error code reaches
            // the caller unchanged.
            return (Status)nRet;
        }

        /// <summary>
        /// Sets the specified 32-bit signed integer representing the saturation for both components U and V.
        /// </summary>
        /// <param name="s32Value">The 32-bit signed integer representing the saturation value for both components.</param>
        public unsafe Status Set(int s32Value)
        {
            // The single-value setter exists only on the command-based boards; every other board
            // gets INVALID_CAMERA_TYPE.
            int nRet = 0;
            if (m_CamParent != null)
            {
                Information infoCamera = new Information(m_CamParent);
                CameraInfo cameraInfo;
                infoCamera.GetCameraInfo(out cameraInfo);

                if (
                    (BoardType.Usb_XS == cameraInfo.BoardType) ||
                    (BoardType.Usb3_XC == cameraInfo.BoardType)
                    )
                {
                    // s32Value is a parameter on the stack, so its address can be taken without
                    // fixed. The size passed is 4 bytes.
                    nRet = ApiWrapper.Saturation(m_CameraHandle, (uint)ApiWrapper.Command.SATURATION_CMD_SET_VALUE, &s32Value, (uint)Marshal.SizeOf(s32Value));
                }
                else
                {
                    nRet = (int)Status.INVALID_CAMERA_TYPE;
                }

            }
            else
            {
                nRet = (int)Status.NoSuccess;
            }
            return (Status)nRet;
        }

        /// <summary>
        /// Gets the current 32-bit signed integer representing the saturation for both components U and V.
        /// </summary>
        /// <param name="s32ValueU">The 32-bit signed integer representing the saturation value for the u-component.</param>
        /// <param name="s32ValueV">The 32-bit signed integer representing the saturation value for the v-component.</param>
        public unsafe Status Get(out int s32ValueU, out int s32ValueV)
        {
            int nRet = 0;
            // Both outputs are zeroed first so they have a defined value on every return path,
            // including NoSuccess.
            s32ValueU = s32ValueV = 0;
            if (m_CamParent != null)
            {
                Information infoCamera = new Information(m_CamParent);
                CameraInfo cameraInfo;
                infoCamera.GetCameraInfo(out cameraInfo);

                if (
                    (BoardType.Usb_XS == cameraInfo.BoardType) ||
                    (BoardType.Usb3_XC == cameraInfo.BoardType)
                    )
                {
                    // out parameters may live on the heap, so fixed pins them while the driver
                    // writes through the pointer.
                    fixed (Int32* pU = &s32ValueU)
                    {
                        // On these boards only U is read. s32ValueV receives the same shared
                        // value after the read.
                        nRet = ApiWrapper.Saturation(m_CameraHandle, (uint)ApiWrapper.Command.SATURATION_CMD_GET_VALUE, pU, (uint)Marshal.SizeOf(s32ValueU));
                    }
                    s32ValueV = s32ValueU;
                }
                else
                {
                    // On older boards the value itself comes back as the function result, so nRet
                    // stays 0 and this path always reports Success. The GET flag is placed in the
                    // argument being queried: U first here, V second below.
                    s32ValueU = ApiWrapper.Saturation(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_SATURATION_U, 0);
                    s32ValueV = ApiWrapper.Saturation(m_CameraHandle, 0, (int)ApiWrapper.Command.IS_GET_SATURATION_V);
                }

            }
            else
            {
                nRet = (int)Status.NoSuccess;
            }
            return (Status)nRet;
        }

        /// <summary>
        /// Gets the current 32-bit signed integer representing the saturation for all color components.
        /// </summary>
        /// <param name="s32Value">The 32-bit signed integer representing the saturation value.</param>
        public unsafe Status Get(out int s32Value)
        {
            int nRet = 0;
            s32Value = 0;
            if (m_CamParent != null)
            {
                Information infoCamera = new Information(m_CamParent);
                CameraInfo cameraInfo;
                infoCamera.GetCameraInfo(out cameraInfo);

                if (
                    (BoardType.Usb_XS == cameraInfo.BoardType) ||
                    (BoardType.Usb3_XC == cameraInfo.BoardType)
                    )
                {
                    fixed (Int32* pU = &s32Value)
                    {
                        nRet = ApiWrapper.Saturation(m_CameraHandle, (uint)ApiWrapper.Command.SATURATION_CMD_GET_VALUE, pU, (uint)Marshal.SizeOf(s32Value));
                    }
                }
                else
                {
                    nRet = (int)Status.INVALID_CAMERA_TYPE;
                }

            }
            else
            {
                nRet = (int)Status.NoSuccess;
            }
            return (Status)nRet;
        }


        /// <summary>
        /// Gets the supported range, i.e. minimum, maximum and increment, for the saturation for both components U and V.
        /// </summary>
        /// <param name="s32Min">The 32-bit signed integer representing the minimum saturation value.</param>
        /// <param name="s32Max">The 32-bit signed integer representing the maximum saturation value.</param>
        /// <param name="s32Inc">The 32-bit signed integer representing the increment saturation value.</param>
        public unsafe Status GetRange(out int s32Min, out int s32Max, out int s32Inc)
        {
            // nRet is overwritten by each of the three calls below, so only the increment query's
            // status is returned. An earlier failure leaves its output at 0 without being
            // reported.
            int nRet = 0;
            s32Min = s32Max = s32Inc = 0;

            if (m_CamParent != null)
            {
                Information infoCamera = new Information(m_CamParent);
                CameraInfo cameraInfo;
                infoCamera.GetCameraInfo(out cameraInfo);

                if (
                    (BoardType.Usb_XS == cameraInfo.BoardType) ||
                    (BoardType.Usb3_XC == cameraInfo.BoardType)
                    )
                {
                    // Each output is pinned separately because fixed applies to a single variable.
                    fixed (Int32* pMin = &s32Min)
                    {
                        nRet = ApiWrapper.Saturation(m_CameraHandle, (uint)ApiWrapper.Command.SATURATION_CMD_GET_MIN_VALUE, pMin, (uint)Marshal.SizeOf(s32Min));
                    }
                    fixed (Int32* pMax = &s32Max)
                    {
                        nRet = ApiWrapper.Saturation(m_CameraHandle, (uint)ApiWrapper.Command.SATURATION_CMD_GET_MAX_VALUE, pMax, (uint)Marshal.SizeOf(s32Max));
                    }
                    fixed (Int32* pInc = &s32Inc)
                    {
                        nRet = ApiWrapper.Saturation(m_CameraHandle, (uint)ApiWrapper.Command.SATURATION_CMD_GET_INCREMENT, pInc, (uint)Marshal.SizeOf(s32Inc));
                    }
                }
                else
                {
                    nRet = (int)Status.INVALID_CAMERA_TYPE;
                }

            }
            else
            {
                nRet = (int)Status.NoSuccess;
            }
            return (Status)nRet;
        }

        /// <summary>
        /// Gets the supported range for U and V.
        /// </summary>
        /// <param name="rangeU">The range for U.</param>
        /// <param name="rangeV">The range for V.</param>
        public Status GetRange(out Range<int> rangeU, out Range<int> rangeV)
        {
            // Success is the starting value; only the null-parent branch or the delegated GetRange
            // can change it.
            Status ret = Status.Success;
            rangeU = null;
            rangeV = null;

            if (m_CamParent != null)
            {
                Information infoCamera = new Information(m_CamParent);
                CameraInfo cameraInfo;
                infoCamera.GetCameraInfo(out cameraInfo);

                // The condition is inverted here: non-XS and non-XC boards get fixed ranges from
                // constants and no driver call. For example, U and V each get 0..200 in steps of
                // 1.
                if (
                    (BoardType.Usb_XS != cameraInfo.BoardType) &&
                    (BoardType.Usb3_XC != cameraInfo.BoardType)
                    )
                {
                    rangeU = new Range<int>();
                    rangeU.Minimum = (int)ApiWrapper.Values.IS_MIN_SATURATION_U;
                    rangeU.Maximum = (int)ApiWrapper.Values.IS_MAX_SATURATION_U;
                    rangeU.Increment = 1;

                    rangeV = new Range<int>();
                    rangeV.Minimum = (int)ApiWrapper.Values.IS_MIN_SATURATION_V;
                    rangeV.Maximum = (int)ApiWrapper.Values.IS_MAX_SATURATION_V;
                    rangeV.Increment = 1;
                }
                else
                {
                    // for the USB2 and USB3 Color cameras
                    // UI122x (XS) UI149x(XC) cameras only have one 
                    // saturation value used for both U and V
                    ret = GetRange(out rangeU);
                    rangeV = rangeU;
                }

            }
            else
            {
                ret = Status.NoSuccess;
            }
            return ret;
        }
        /// <summary>
        /// Gets the supported range, i.e. minimum, maximum and increment, for the saturation for both components U and V.
        /// </summary>
        /// <param name="range">The range.</param>
        public Status GetRange(out Range<Int32> range)
        {
            Status ret = Status.Success;
            // range is never null, but it keeps default field values when the range query fails.
            range = new Range<int>();
            Int32 Min, Max, Inc;
            ret = GetRange(out Min, out Max, out Inc);
            if (ret == Status.Success)
            {
                range.Minimum = Min;
                range.Maximum = Max;
                range.Increment = Inc;
            }
            return ret;
        }

        /// <summary>
        /// Gets the default 32-bit unsigned integer representing the saturation.
        /// </summary>
        /// <param name="s32Default">The 32-bit unsigned integer representing the default saturation value for both components.</param>     
        public unsafe Status GetDefault(out int s32Default)
        {
            s32Default = 0;
            Status ret = Status.Success;

            if (m_CamParent != null)
            {
                Int32 nDefault = 0;
                // The size is taken from an Int32, giving 4 bytes, to match the pointer passed to
                // the driver.
                UInt32 nSizeOfParam = (UInt32)Marshal.SizeOf(nDefault);

                Information infoCamera = new Information(m_CamParent);
                CameraInfo cameraInfo;
                infoCamera.GetCameraInfo(out cameraInfo);

                if (
                    (BoardType.Usb_XS == cameraInfo.BoardType) ||
                    (BoardType.Usb3_XC == cameraInfo.BoardType)
                    )
                {
                    ret = (Status)ApiWrapper.Saturation(m_CameraHandle, (uint)ApiWrapper.Command.SATURATION_CMD_GET_DEFAULT_VALUE, &nDefault, nSizeOfParam);
                    // The default is copied out even when the call fails, so a failure yields
                    // whatever nDefault held, which starts at 0.
                    s32Default = nDefault;
                }
                else
                {
                    ret = Status.INVALID_CAMERA_TYPE;
                }
            }
            else
            {
                ret = Status.NoSuccess;
            }
            return ret;
        }

        /// <summary>
        /// Gets the default 32-bit unsigned integer representing the saturation for U and V.
        /// </summary>
        /// <param name="s32DefValueU">The default saturation value for U.</param>     
        /// <param name="s32DefValueV">The default saturation value for V.</param>     
        public Status GetDefault(out int s32DefValueU, out int s32DefValueV)
        {
            Status ret = Status.Success;
            s32DefValueU = s32DefValueV = 0;

            if (m_CamParent != null)
            {
                Information infoCamera = new Information(m_CamParent);
                CameraInfo cameraInfo;
                infoCamera.GetCameraInfo(out cameraInfo);

                if (
                    (BoardType.Usb_XS != cameraInfo.BoardType) &&
                    (BoardType.Usb3_XC != cameraInfo.BoardType)
                    )
                {
                    // Older boards report fixed compile-time defaults: 100 for both U and V.
                    s32DefValueU = (int)ApiWrapper.Values.IS_DEFAULT_SATURATION_U;
                    s32DefValueV = (int)ApiWrapper.Values.IS_DEFAULT_SATURATION_V;
                }
                else
                {
                    // On XS and XC boards only U is read. V takes the same shared value.
                    ret = GetDefault(out s32DefValueU);
                    s32DefValueV = s32DefValueU;
                }

            }
            else
            {
                ret = Status.NoSuccess;
            }
            return ret;
        }

        /// <summary>
        /// Gets whether the saturation is supported by the connected camera.
        /// </summary>
        /// <param name="bSupported">True if the saturation is supported; otherwise false.</param>     
        public unsafe Status GetSupported(out bool bSupported)
        {
            int nRet = 0;
            int nCapabilities = 0;
            bSupported = false;

            if (m_CamParent != null)
            {
                Information infoCamera = new Information(m_CamParent);
                CameraInfo cameraInfo;
                infoCamera.GetCameraInfo(out cameraInfo);

                if (
                    (BoardType.Usb_XS == cameraInfo.BoardType) ||
                    (BoardType.Usb3_XC == cameraInfo.BoardType)
                    )
                {
                    // Support depends both on a successful call and on the SATURATION_SUPPORTED
                    // bit being set in the returned capability mask.
                    nRet = ApiWrapper.Saturation(m_CameraHandle, (uint)ApiWrapper.Command.SATURATION_CMD_GET_CAPABILITIES, &nCapabilities, (uint)Marshal.SizeOf(nCapabilities));

                    if (
                        (nRet == 0) && ((nCapabilities & (UInt32)ApiWrapper.Caps.SATURATION_CAP_SATURATION_SUPPORTED) != 0)
                        )
                    {
                        bSupported = true;
                    }
                }
                else
                {
                    // The other camera types (1280, 1540, etc) support it.
                    bSupported = true;
                }
            }
            else
            {
                // With no parent, bSupported stays false and NoSuccess is returned.
                nRet = (int)Status.NoSuccess;
            }
            return (Status)nRet;
        }

        /// <summary>
        /// Convenience wrapper that discards the status; any failure reads as false.
        /// </summary>
        public bool Supported
        {
            get
            {
                bool bIsSupported;
                GetSupported(out bIsSupported);
                return bIsSupported;
            }
        }


        #region Wrapper for the unmanaged API access
        /// <summary>
        /// Chooses between the 64-bit and 32-bit native library at run time from the pointer size.
        /// </summary>
        private class ApiWrapper
        {
            #region unterschiedliky DLL-Import für 32 und 64


            /// <summary>
            /// Both imports share the is_Saturation entry point and differ only in the library
            /// name.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_Saturation", CallingConvention = CallingConvention.Cdecl)]
            unsafe private static extern Int32 Saturation_64(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            [DllImport("ueye_api", EntryPoint = "is_Saturation", CallingConvention = CallingConvention.Cdecl)]
            unsafe private static extern Int32 Saturation_32(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);


            /// <summary>
            /// Older-board setter that takes U and V directly. The same function also serves reads
            /// when passed the IS_GET_SATURATION_U or IS_GET_SATURATION_V flags.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_SetSaturation", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SetSaturation_64(Int32 s32CamHandle, Int32 s32ChromU, Int32 s32ChromV);

            [DllImport("ueye_api", EntryPoint = "is_SetSaturation", CallingConvention = CallingConvention.Cdecl)]
            unsafe private static extern Int32 SetSaturation_32(Int32 s32CamHandle, Int32 s32ChromU, Int32 s32ChromV);

            #endregion

            unsafe public static Int32 Saturation(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one.
                if (IntPtr.Size == 8)
                {
                    return Saturation_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return Saturation_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            /// <summary>
            /// Same name as the command overload but distinguished by its parameter types; this one
            /// calls is_SetSaturation.
            /// </summary>
            public static Int32 Saturation(Int32 s32CamHandle, Int32 s32ChromU, Int32 s32ChromV)
            {
                if (IntPtr.Size == 8)
                {
                    return SetSaturation_64(s32CamHandle, s32ChromU, s32ChromV);
                }
                else
                {
                    return SetSaturation_32(s32CamHandle, s32ChromU, s32ChromV);
                }
            }


            #region Decleration of Enumeration & Structure

            /// <summary>
            /// Values 0 to 6 are commands for is_Saturation. The 0x8000 and 0x8001 values are query
            /// flags passed in place of a value to is_SetSaturation.
            /// </summary>
            public enum Command
            {
                /// Get the camera capabilities
                SATURATION_CMD_GET_CAPABILITIES = 0,
                /// Get the current saturation value.
                SATURATION_CMD_GET_VALUE = 1,
                /// Get the minimum supported.
                SATURATION_CMD_GET_MIN_VALUE = 2,
                /// Get the maximum supported.
                SATURATION_CMD_GET_MAX_VALUE = 3,
                /// Get the supported increment.
                SATURATION_CMD_GET_INCREMENT = 4,
                /// Get the default saturation value.
                SATURATION_CMD_GET_DEFAULT_VALUE = 5,
                /// Set the saturation value.
                SATURATION_CMD_SET_VALUE = 6,


                /// <summary>
                ///Get saturation matrix information (u-component)
                ///</summary>
                IS_GET_SATURATION_U = 0x8000,
                /// <summary>
                /// Get saturation matrix information (v-component)
                /// </summary>
                IS_GET_SATURATION_V = 0x8001, /* get current setting         */
            }

            /// <summary>
            /// Bit flags tested against the capability mask returned by GET_CAPABILITIES.
            /// </summary>
            public enum Caps
            {
                SATURATION_CAP_INVALID = 0,
                /// Indicates if the camera supports saturation.
                SATURATION_CAP_SATURATION_SUPPORTED = 1
            }

            /// <summary>
            /// Fixed range and defaults used only for boards that are not XS or XC.
            /// </summary>
            public enum Values
            {
                IS_MIN_SATURATION_U = 0,
                IS_MAX_SATURATION_U = 200,
                IS_DEFAULT_SATURATION_U = 100,
                IS_MIN_SATURATION_V = 0,
                IS_MAX_SATURATION_V = 200,
                IS_DEFAULT_SATURATION_V = 100,
            }

            #endregion
            public class Types
            {

            }
        }
        #endregion //  Wrapper for the unmanaged API access  

    }

}
