using System;


using System.Linq;




namespace uEye

{
    /// <summary>
    /// Sub-object for the driver's direct rendering: sync position, copy format, target window,
    /// scaling, vsync and frame copying. Each call maps to one numbered command of the native
    /// is_DirectRenderer function.
    /// </summary>
    public class DirectRenderer : IBaseSubCamera

    {

        #region Internal

        /// <summary>

        /// Constructor

        /// </summary>

        /// <param name="camParent">uEye Camera instance</param>

        public DirectRenderer(uEye.Camera camParent) : base(camParent)

        { }
        #endregion

        #region Internal method

        /// <summary>

        /// Internal constructor for internal usage from within the library

        /// </summary>

        internal DirectRenderer() : base()

        { }



        #region Public method



        /// <summary>

        /// This function is used to delay the graphics output when using direct data transfer in fullscreen mode.

        /// It can be used to synchronize the output with an external signal.

        /// </summary>

        /// <param name="u32SyncPosition">New sync position.</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status SetUserSync(uint u32SyncPosition)

        {

            uint commandId = (uint)DirectRenderer.ApiWrapper.Command.DR_SET_USER_SYNC;

            // Size is 4 bytes for the uint position. The parameter itself is a local copy whose
            // address is handed to native code.
            uint paramSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(u32SyncPosition);

            uEye.Defines.Status retVal;

            retVal = (uEye.Defines.Status)uEye.DirectRenderer.ApiWrapper.Func(m_CameraHandle,

                         commandId,

                         (void*)(&u32SyncPosition),

                         paramSize);

            return retVal;



        }



        /// <summary>

        /// This function sets the color format of the image returned when Steal_Video.

        /// </summary>

        /// <param name="mode">Output format.</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status SetStealFormat(uEye.Defines.ColorMode mode)

        {

            int iStealMode = (int)mode;

            uint commandId = (uint)DirectRenderer.ApiWrapper.Command.DR_SET_STEAL_FORMAT;

            uint paramSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(iStealMode);

            uEye.Defines.Status retVal;

            retVal = (uEye.Defines.Status)uEye.DirectRenderer.ApiWrapper.Func(m_CameraHandle,

                         commandId,

                         (void*)(&iStealMode),

                         paramSize);

            return retVal;



        }



        /// <summary>

        /// This function sets the handle of the window to which the image is transferred when using Direct3D or direct memory access (ieSetDirectRenderer).

        /// </summary>

        /// <param name="hWnd">Window handle</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status SetWindowHandle(int hWnd)

        {

            uint commandId = (uint)DirectRenderer.ApiWrapper.Command.DR_SET_HWND;

            // The size sent is the pointer size, 8 bytes in a 64-bit process, so the handle is
            // widened to a pointer-sized value before its address is passed.
            IntPtr hWndPtr = new IntPtr(hWnd);

            uint paramSize = (uint)IntPtr.Size;

            uEye.Defines.Status retVal;

            retVal = (uEye.Defines.Status)uEye.DirectRenderer.ApiWrapper.Func(m_CameraHandle,

                         commandId,

                         (void*)(&hWndPtr),

                         paramSize);

            return retVal;



        }



        /// <summary>

        /// This function gets the current color format of the image returned when Steal_Video.

        /// </summary>

        /// <param name="mode">Output format.</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status GetStealFormat(out uEye.Defines.ColorMode mode)

        {

            // BGRA8Packed is what the caller gets back if the query fails.
            mode = uEye.Defines.ColorMode.BGRA8Packed;

            int iStealMode = 0;

            uint commandId = (uint)DirectRenderer.ApiWrapper.Command.DR_GET_STEAL_FORMAT;

            uint paramSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(iStealMode);

            int retVal = 0;

            retVal = DirectRenderer.ApiWrapper.Func(m_CameraHandle,

                         commandId,

                         (void*)(&iStealMode),

                         paramSize);

            if (retVal == (int)uEye.Defines.Status.Success)

                mode = (uEye.Defines.ColorMode)iStealMode;



            return (uEye.Defines.Status)retVal;



        }



        /// <summary>

        /// This function gets the range of the user sync position.

        /// </summary>

        /// <param name="u32PosMax">Returns the maximum possible position</param>

        /// <param name="u32PosMin">Returns the minimum possible position</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status GetUserSyncPosRange(out uint u32PosMin, out uint u32PosMax)

        {

            // The native call fills two values, minimum then maximum, so the buffer is 2 × 4 = 8
            // bytes.
            uint[] pRange = new uint[2];

            uint commandId = (uint)DirectRenderer.ApiWrapper.Command.DR_GET_USER_SYNC_POSITION_RANGE;

            uint paramSize;

            paramSize = (uint)(sizeof(uint) * pRange.Length);

            uEye.Defines.Status retVal;

            u32PosMax = u32PosMin = 0;



            // The array is pinned so the garbage collector cannot move it while the native code
            // writes into it.
            fixed (uint* p = pRange)

            {

                retVal = (uEye.Defines.Status)uEye.DirectRenderer.ApiWrapper.Func(m_CameraHandle,

                             commandId,

                             (void*)p,

                             paramSize);

                if (retVal == uEye.Defines.Status.Success)

                {

                    // Index 0 is the minimum and index 1 is the maximum; both stay 0 if the call
                    // fails.
                    u32PosMin = pRange[0];

                    u32PosMax = pRange[1];

                }

            }

            return retVal;



        }



        /// <summary>

        /// This function enables the scaling of the overlay in the current display mode.

        /// Depending on the export resolution made with is_ResampleImageBuffer, the overlay should be scaled up or down.

        /// Repetition of the function enables the scaling.

        /// </summary>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status EnableScaling()

        {

            uint commandId = (uint)DirectRenderer.ApiWrapper.Command.DR_ENABLE_SCALING;

            uEye.Defines.Status retVal;

            // This command takes no parameter, so a null pointer with size 0 is passed.
            retVal = (uEye.Defines.Status)uEye.DirectRenderer.ApiWrapper.Func(m_CameraHandle,

                                 commandId,

                                 null,

                                 0);

            return retVal;



        }



        /// <summary>

        /// This function enables the scaling of the image in the current display mode.

        /// </summary>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status EnableImageScaling()

        {

            uint commandId = (uint)DirectRenderer.ApiWrapper.Command.DR_ENABLE_IMAGE_SCALING;

            uEye.Defines.Status retVal;

            retVal = (uEye.Defines.Status)uEye.DirectRenderer.ApiWrapper.Func(m_CameraHandle,

                                 commandId,

                                 null,

                                 0);

            return retVal;



        }



        /// <summary>

        /// This function enables or disables the scaling of the overlay in the current display mode.

        /// </summary>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public uEye.Defines.Status SetScaling(bool bEnable)

        {

            // There is no single native command with an on/off flag, so this picks one of the two
            // separate commands.
            if (bEnable)

            {

                return this.EnableScaling();



            }

            else

            {

                return this.DisableScaling();

            }

        }



        /// <summary>

        /// This function turns scaling off.

        /// </summary>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status DisableScaling()

        {

            uint commandId = (uint)DirectRenderer.ApiWrapper.Command.DR_DISABLE_SCALING;

            uEye.Defines.Status retVal;

            retVal = (uEye.Defines.Status)uEye.DirectRenderer.ApiWrapper.Func(m_CameraHandle,

                                 commandId,

                                 null,

                                 0);

            return retVal;



        }



        /// <summary>

        /// This function alows to display the current memory with the settings valid for image transfer and rendering

        /// (is_AutoParameter, trigger, display resolution etc.).

        /// </summary>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status Update()

        {

            // DR_DISPLAY_BUFFER has the value 1002, well apart from the 1 to 30 range of the other
            // commands.
            uint commandId = (uint)DirectRenderer.ApiWrapper.Command.DR_DISPLAY_BUFFER;

            uEye.Defines.Status retVal;

            retVal = (uEye.Defines.Status)uEye.DirectRenderer.ApiWrapper.Func(m_CameraHandle,

                                 commandId,

                                 null,

                                 0);

            return retVal;



        }



        /// <summary>

        /// This function controls the Vsync flag.

        /// </summary>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status VsyncAuto()

        {

            uint commandId = (uint)DirectRenderer.ApiWrapper.Command.DR_SET_VSYNC_AUTO;

            uEye.Defines.Status retVal;

            retVal = (uEye.Defines.Status)uEye.DirectRenderer.ApiWrapper.Func(m_CameraHandle,

                                 commandId,

                                 null,

                                 0);

            return retVal;



        }



        /// <summary>

        /// This function controls the Vsync flag.

        /// </summary>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status VsyncOff()

        {

            uint commandId = (uint)DirectRenderer.ApiWrapper.Command.DR_SET_VSYNC_OFF;

            uEye.Defines.Status retVal;

            retVal = (uEye.Defines.Status)uEye.DirectRenderer.ApiWrapper.Func(m_CameraHandle,

                                 commandId,

                                 null,

                                 0);

            return retVal;



        }



        /// <summary>

        /// This function allows you to copy the buffer (frame grab) that was last detected by the ie_Device.

        /// </summary>

        /// <param name="s32Wait">In hi-speed mode, could be only IS_WAIT.</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status StealNextFrame(int s32Wait)

        {

            uint commandId = (uint)DirectRenderer.ApiWrapper.Command.DR_STEAL_NEXT_FRAME;

            // The wait value is passed by address as a 4-byte int.
            uint paramSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(s32Wait);

            uEye.Defines.Status retVal;

            retVal = (uEye.Defines.Status)uEye.DirectRenderer.ApiWrapper.Func(m_CameraHandle,

                                 commandId,

                                 (void*)(&s32Wait),

                                 paramSize);

            return retVal;



        }



        /// <summary>

        /// This function allows you to copy the buffer (frame grab) that was last detected by the ie_Device.

        /// </summary>

        /// <param name="mode">In hi-speed mode, could be only IS_WAIT.</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public uEye.Defines.Status StealNextFrame(uEye.Defines.DeviceParameter mode)

        {

            // The enum value is passed through as its integer value.
            return StealNextFrame((int)mode);

        }



        /// <summary>

        /// This function determines the display modes supported by the direct renderer.

        /// </summary>

        /// <param name="mode">Supported display modes.</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status GetSupported(out uEye.Defines.DisplayMode mode)

        {

            int paramId = 0;

            uint commandId = 0;

            uint paramSize = 0;

            mode = 0;



            // IS_SET_DM_DIRECT3D and IS_SET_DM_OPENGL are stored in the command enum but are sent
            // as parameters, not as commands. Each mode is probed with its own DR_GET_SUPPORTED
            // call.
            paramId = (int)DirectRenderer.ApiWrapper.Command.IS_SET_DM_DIRECT3D;

            commandId = (uint)DirectRenderer.ApiWrapper.Command.DR_GET_SUPPORTED;

            paramSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(paramId);

            int direct3DRetVal = uEye.DirectRenderer.ApiWrapper.Func(m_CameraHandle,

                         commandId,

                         (void*)(&paramId),

                         paramSize);

            if (direct3DRetVal == (int)uEye.Defines.Status.Success)

            {

                // A successful probe means the mode is supported; its flag is added to the result.
                mode = mode | uEye.Defines.DisplayMode.Direct3D;

            }



            paramId = (int)DirectRenderer.ApiWrapper.Command.IS_SET_DM_OPENGL;

            commandId = (uint)DirectRenderer.ApiWrapper.Command.DR_GET_SUPPORTED;

            paramSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(paramId);

            int openGLRetVal = uEye.DirectRenderer.ApiWrapper.Func(m_CameraHandle,

                         commandId,

                         (void*)(&paramId),

                         paramSize);

            if (openGLRetVal == (int)uEye.Defines.Status.Success)

            {

                mode = mode | uEye.Defines.DisplayMode.OpenGL;

            }

            // The call counts as a success if either probe succeeded. The individual errors are
            // dropped, so an error code from the driver is never passed on; only NoSuccess is
            // returned.
            if (direct3DRetVal == (int)uEye.Defines.Status.Success || openGLRetVal == (int)uEye.Defines.Status.Success)

            {

                return Defines.Status.Success;

            }

            else

            {

                return Defines.Status.NoSuccess;

            }



        }

        #endregion

        #endregion

        #region Internal wrapper method to get rid of the different OS API versions.

        private class ApiWrapper

        {



            /// <summary>

            /// Interface method declaration

            /// </summary>

            [System.Runtime.InteropServices.DllImport("ueye_api_64", EntryPoint = "is_DirectRenderer", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]

            public static extern unsafe int Func_64(int s32CamHandle,

                        uint u32Command,

                        void* pParam,

                        uint u32SizeOfParam);

            /// <summary>

            /// Interface method declaration

            /// </summary>

            [System.Runtime.InteropServices.DllImport("ueye_api", EntryPoint = "is_DirectRenderer", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]

            public static extern unsafe int Func_32(int s32CamHandle,

                        uint u32Command,

                        void* pParam,

                        uint u32SizeOfParam);



            /// <summary>

            /// Interface method call

            /// </summary>

            public static unsafe int Func(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)

            {

                // The 64-bit library is used when the pointer size is 8, otherwise the 32-bit one.
                if (System.IntPtr.Size == 8)

                {

                    return ApiWrapper.Func_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);

                }

                else

                {

                    return ApiWrapper.Func_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);

                }

            }



            /// <summary>

            /// Helping class for structures

            /// </summary>

            public class Types

            {



            }


            /// <summary>
            /// DirectRenderer commands
            /// </summary>
            public enum Command
            {
                /// <summary>
                /// Get overlay bitmap's DC for drawing
                /// </summary>
                DR_GET_OVERLAY_DC = 1,
                DR_GET_MAX_OVERLAY_SIZE = 2,
                DR_GET_OVERLAY_KEY_COLOR = 3,
                /// <summary>
                /// Release retrieved DC
                /// </summary>
                DR_RELEASE_OVERLAY_DC = 4,
                /// <summary>
                /// Show the overlay
                /// </summary>
                DR_SHOW_OVERLAY = 5,
                /// <summary>
                /// Hide the overlay
                /// </summary>
                DR_HIDE_OVERLAY = 6,
                /// <summary>
                /// Resize the overlay
                /// </summary>
                DR_SET_OVERLAY_SIZE = 7,
                DR_SET_OVERLAY_POSITION = 8,
                DR_SET_OVERLAY_KEY_COLOR = 9,
                /// <summary>
                /// Set window handle
                /// </summary>
                DR_SET_HWND = 10,
                /// <summary>
                /// scaling on
                /// </summary>
                DR_ENABLE_SCALING = 11,
                /// <summary>
                /// scaling off
                /// </summary>
                DR_DISABLE_SCALING = 12,
                DR_CLEAR_OVERLAY = 13,
                DR_ENABLE_SEMI_TRANSPARENT_OVERLAY = 14,
                DR_DISABLE_SEMI_TRANSPARENT_OVERLAY = 15,
                DR_CHECK_COMPATIBILITY = 16,
                /// <summary>
                /// Vsync flag
                /// </summary>
                DR_SET_VSYNC_OFF = 17,
                /// <summary>
                /// Vsync flag
                /// </summary>
                DR_SET_VSYNC_AUTO = 18,
                DR_SET_USER_SYNC = 19,
                DR_GET_USER_SYNC_POSITION_RANGE = 20,
                DR_LOAD_OVERLAY_FROM_FILE = 21,
                DR_STEAL_NEXT_FRAME = 22,
                DR_SET_STEAL_FORMAT = 23,
                DR_GET_STEAL_FORMAT = 24,
                /// <summary>
                /// scaling
                /// </summary>
                DR_ENABLE_IMAGE_SCALING = 25,
                DR_GET_OVERLAY_SIZE = 26,
                DR_CHECK_COLOR_MODE_SUPPORT = 27,
                DR_GET_OVERLAY_DATA = 28,
                DR_UPDATE_OVERLAY_DATA = 29,
                DR_GET_SUPPORTED = 30,
                /// <summary>
                /// This is a command ID, not a flag, and is far outside the 1 to 30 sequence.
                /// </summary>
                DR_DISPLAY_BUFFER = 1002,
                /// <summary>
                /// These three are display-mode flag values used as DR_GET_SUPPORTED parameters.
                /// They share the enum with the command IDs, so their numbers overlap those of
                /// commands 1, 4 and 8.
                /// </summary>
                IS_SET_DM_DIB = 0x0001,
                IS_SET_DM_DIRECT3D = 0x0004,
                IS_SET_DM_OPENGL = 0x0008,
            }


        }

        #endregion

    }

}
