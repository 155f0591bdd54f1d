/*
 * Reads and sets an image acquisition timeout through the native is_SetTimeout and is_GetTimeout
 * calls of the uEye library, choosing the 64- or 32-bit library by pointer size. Both public
 * methods send the IS_TRIGGER_TIMEOUT command, whatever TimeoutMode is passed.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Summary description for image acquisition timeouts.
    /// </summary>
    public class Timeout : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Timeout"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public Timeout(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="Timeout"/> class from being created.
        /// </summary>
        internal Timeout()
        {
        }

        #region Methods

        /// <summary>
        /// Sets a image aquisition timeout.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <param name="u32Timeout">The u32 timeout.</param>
        /// <returns></returns>
        public Defines.Status Set(Defines.TimeoutMode timeout, UInt32 u32Timeout)
        {
            // The timeout argument is not read; the command is fixed to IS_TRIGGER_TIMEOUT (0),
            // u32Timeout is forwarded unchanged, and the native status is returned as is.
            UInt32 mode = (UInt32)ApiWrapper.Command.IS_TRIGGER_TIMEOUT;
            return (Defines.Status)ApiWrapper.SetTimeout(m_CameraHandle, mode, u32Timeout);
        }

        /// <summary>
        /// Get current timeout value.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <param name="u32Timeout">[OUT] The u32 timeout.</param>
        /// <returns></returns>
        public Defines.Status Get(Defines.TimeoutMode timeout, out UInt32 u32Timeout)
        {
            // As in Set, only IS_TRIGGER_TIMEOUT is queried, so Get and Set address the same
            // setting regardless of the TimeoutMode argument.
            UInt32 mode = (UInt32)ApiWrapper.Command.IS_TRIGGER_TIMEOUT;
            return (Defines.Status)ApiWrapper.GetTimeout(m_CameraHandle, mode, out u32Timeout);
        }
        #endregion

        #region ApiWrapper

        private class ApiWrapper
        {
            public enum Command
            {
                IS_TRIGGER_TIMEOUT = 0,
            }

            public class Types
            {
                #region Enums
                #endregion
            }

            /// <summary>
            /// Mode and timeout reach the native call as unsigned 32-bit values even though the
            /// parameter names carry an s32 prefix.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_SetTimeout", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SetTimeout_64(Int32 s32Cam, UInt32 s32Mode, UInt32 s32Timeout);
            [DllImport("ueye_api", EntryPoint = "is_SetTimeout", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SetTimeout_32(Int32 s32Cam, UInt32 s32Mode, UInt32 s32Timeout);

            [DllImport("ueye_api_64", EntryPoint = "is_GetTimeout", CallingConvention = CallingConvention.Cdecl)]
            private unsafe static extern Int32 GetTimeout_64(Int32 s32Cam, UInt32 s32Mode, UInt32* s32Timeout);
            [DllImport("ueye_api", EntryPoint = "is_GetTimeout", CallingConvention = CallingConvention.Cdecl)]
            private unsafe static extern Int32 GetTimeout_32(Int32 s32Cam, UInt32 s32Mode, UInt32* s32Timeout);

            public static Int32 SetTimeout(Int32 s32Cam, UInt32 s32Mode, UInt32 s32Timeout)
            {
                Int32 nRet = 0;

                if (IntPtr.Size == 8)
                {
                    nRet = SetTimeout_64(s32Cam, s32Mode, s32Timeout);
                }
                else
                {
                    nRet = SetTimeout_32(s32Cam, s32Mode, s32Timeout);
                }

                return nRet;
            }

            public unsafe static Int32 GetTimeout(Int32 s32Cam, UInt32 s32Mode, out UInt32 s32Timeout)
            {
                Int32 nRet = 0;
                // The library writes into this local rather than into the out parameter, so no
                // pinning is needed: a local's address stays put for the duration of the call.
                UInt32 uiTimeout = 0;

                if (IntPtr.Size == 8)
                {
                    nRet = GetTimeout_64(s32Cam, s32Mode, &uiTimeout);
                }
                else
                {
                    nRet = GetTimeout_32(s32Cam, s32Mode, &uiTimeout);
                }

                // The out value is assigned after either branch, so callers receive it even when
                // the call fails; it stays 0 unless the library wrote to it.
                s32Timeout = uiTimeout;

                return nRet;
            }
        }
        #endregion
    }
}
