using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Sets and returns the display mode.
    /// </summary>
    public class DisplayMode : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayMode"/> class.
        /// </summary>
        /// <param name="camParent">Parent camera.</param>
        public DisplayMode(Camera camParent) : base(camParent) { }

        /// <summary>
        /// Avoid accessing the empty constructor from inside the classes.
        /// </summary>
        internal DisplayMode() { }

        /// <summary>
        /// Sets the display mode.
        /// </summary>
        /// <param name="mode">New display mode.</param>
        /// <returns>Returns any error code.</returns>
        public Defines.Status Set(Defines.DisplayMode mode)
        {
            // The enum value goes to the driver unchanged, so Defines.DisplayMode values must
            // match the native mode constants.
            return (Defines.Status)ApiWrapper.SetDisplayMode(m_CameraHandle, (Int32)mode);
        }

        /// <summary>
        /// Returns the current display mode.
        /// </summary>
        /// <param name="mode">Returns the current display mode.</param>
        /// <returns>Returns any error code.</returns>
        public Defines.Status Get(out Defines.DisplayMode mode)
        {
            Int32 s32Ret = 0;
            // With the query command, the native function returns the current mode instead of a
            // status, so that return value is cast to the mode.
            mode = (Defines.DisplayMode)ApiWrapper.SetDisplayMode(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_DISPLAY_MODE);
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
            /// <param name="s32Mode">Must be one ore more of the values from DisplayRenderMode.</param>
            /// <returns>Returns any error code.</returns>
            public static Int32 SetDisplayMode(Int32 s32CamHandle, Int32 s32Mode)
            {
                // IntPtr.Size is 8 in a 64-bit process, so the driver library matching the process
                // bitness is loaded at the first call.
                if (IntPtr.Size == 8)
                {
                    return SetDisplayMode_64(s32CamHandle, s32Mode);
                }
                else
                {
                    return SetDisplayMode_32(s32CamHandle, s32Mode);
                }
            }

            /// <summary>
            /// Types used by the API function.
            /// </summary>
            public class Types
            {
            }

            /// <summary>
            /// Possible commands for DisplayMode.
            /// </summary>
            public enum Command
            {
                /// <summary>
                /// Returns the current render mode.
                /// </summary>
                IS_GET_DISPLAY_MODE = 0x8000,
            }

            /// <summary>
            /// Executes the native is_SetDisplayMode function for 64 Bit architecture.
            /// </summary>
            /// <param name="s32CamHandle">Must contain the handle of an opened camera.</param>
            /// <param name="s32Mode">Must be one ore more of the values from DisplayRenderMode.</param>
            /// <returns>Returns any error code.</returns>
            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_SetDisplayMode")]
            private static extern Int32 SetDisplayMode_64(Int32 s32CamHandle, Int32 s32Mode);

            /// <summary>
            /// Executes the native is_SetDisplayMode function for 32 Bit architecture.
            /// </summary>
            /// <param name="s32CamHandle">Must contain the handle of an opened camera.</param>
            /// <param name="s32Mode">Must be one ore more of the values from DisplayRenderMode.</param>
            /// <returns>Returns any error code.</returns>
            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_SetDisplayMode")]
            private static extern Int32 SetDisplayMode_32(Int32 s32CamHandle, Int32 s32Mode);
        }
    }
}
