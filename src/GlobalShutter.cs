/*
 * Turns the camera's global shutter on or off, and queries its state and availability, through one
 * native entry point, is_SetGlobalShutter, whose mode argument selects the action. The nested
 * wrapper chooses the 64-bit or 32-bit library by pointer size, and the Command values form that
 * mode argument. The Enabled and Supported properties forward to the Get and Set methods and
 * discard the returned status.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye
{
    internal class GlobalShutter : IBaseSubCamera
    {
        internal class ApiWrapper
        {
            public class Types
            {
            }

            [DllImport(@"ueye_api_64", EntryPoint = "is_SetGlobalShutter", CallingConvention = CallingConvention.Cdecl)]
            private static extern int GlobalShutter_64(int s32Cam, int s32Mode);
            [DllImport(@"ueye_api", EntryPoint = "is_SetGlobalShutter", CallingConvention = CallingConvention.Cdecl)]
            private static extern int GlobalShutter_32(int s32Cam, int s32Mode);

            /// <summary>
            /// Same library choice as the other wrappers: an 8-byte IntPtr loads ueye_api_64,
            /// otherwise ueye_api is used; the native int is returned as is.
            /// </summary>
            public static int GlobalShutter(int s32Cam, int s32Mode)
            {
                int returnValue = 0;
                if (IntPtr.Size == 8)
                { //64 bit

                    returnValue = GlobalShutter_64(s32Cam, s32Mode);
                }
                else
                { //32 bit

                    returnValue = GlobalShutter_32(s32Cam, s32Mode);
                }
                return returnValue;
            }

            /// <summary>
            /// Commands for SetGlobalShutter and GetGlobalShutter parameters.
            /// </summary>
            public enum Command : int
            {
                /// <summary>
                /// Enables the global shutter.
                /// </summary>
                IS_SET_GLOBAL_SHUTTER_ON = 1,

                /// <summary>
                /// Disables the global shutter.
                /// </summary>
                IS_SET_GLOBAL_SHUTTER_OFF = 0,

                /// <summary>
                /// Returns the state of the global shutter.
                /// </summary>
                IS_GET_GLOBAL_SHUTTER = 16,

                /// <summary>
                /// Returns the availability of the global shutter.
                /// </summary>
                IS_GET_SUPPORTED_GLOBAL_SHUTTER = 32,
            }
        }

        #region Constructors

        public GlobalShutter(Camera camParent)
            : base(camParent)
        {

        }

        internal GlobalShutter()
        {
        }
        #endregion Constructors

        #region Functions

        #region SetEnable
        public Status SetEnable(bool bEnable)
        {
            // true maps to mode 1 and false to mode 0; the native result is cast straight to
            // Status.
            int _s32Command = bEnable ? (int)GlobalShutter.ApiWrapper.Command.IS_SET_GLOBAL_SHUTTER_ON : (int)GlobalShutter.ApiWrapper.Command.IS_SET_GLOBAL_SHUTTER_OFF;
            return (Status)GlobalShutter.ApiWrapper.GlobalShutter(m_CameraHandle, _s32Command);
        }
        #endregion

        #region GetEnable
        public Status GetEnable(out bool bEnable)
        {
            int returnValue = 0;

            int getResult = 0;
            // For this query the native return value carries the answer itself rather than a
            // status code.
            getResult = GlobalShutter.ApiWrapper.GlobalShutter(m_CameraHandle, (int)GlobalShutter.ApiWrapper.Command.IS_GET_GLOBAL_SHUTTER);
            // Only a return of exactly 1 reads as enabled; 0 or any other value, error codes
            // included, gives false.
            bEnable = getResult == 1 ? true : false;
            return (Status)returnValue;
        }
        #endregion

        #region GetSupported
        public Status GetSupported(out bool bSupported)
        {
            int returnValue = 0;

            // The support query also answers through the return value: 1 means supported, and any
            // other value means not supported.
            if (GlobalShutter.ApiWrapper.GlobalShutter(m_CameraHandle, (int)GlobalShutter.ApiWrapper.Command.IS_GET_SUPPORTED_GLOBAL_SHUTTER) == 1)
            {
                bSupported = true;
                return (Status)returnValue;
            }
            else
            {
                bSupported = false;
                return (Status)returnValue;
            }

        }
        /// <summary>
        /// Each read issues a native query and ignores the returned status, so a failed query reads
        /// as false.
        /// </summary>
        public bool Supported
        {
            get
            {
                bool supported;
                GetSupported(out supported);
                return supported;
            }
        }
        public bool Enabled
        {
            get
            {
                bool enabled;
                GetEnable(out enabled);
                return enabled;
            }
            // The setter discards the status from SetEnable, so a rejected change is not reported
            // to the caller.
            set
            {
                SetEnable(value);
            }
        }
        #endregion
        #endregion Functions
    }
}
