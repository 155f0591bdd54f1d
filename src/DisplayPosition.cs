using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Sets the position of the image on the desktop.
    /// </summary>
    public class DisplayPosition : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayPosition"/> class.
        /// </summary>
        /// <param name="camParent">Parent camera.</param>
        public DisplayPosition(Camera camParent) : base(camParent) { }

        /// <summary>
        /// Avoid accessing the empty constructor from inside the classes.
        /// </summary>
        internal DisplayPosition() { }

        /// <summary>
        /// Sets the display position.
        /// </summary>
        /// <param name="s32X">Horizontal position of the desktop window.</param>
        /// <param name="s32Y">Vertical position of the desktop window.</param>
        /// <returns>Returns any error code.</returns>
        public Defines.Status Set(Int32 s32X, Int32 s32Y)
        {
            // Coordinates go to the driver unchanged; no range check is done here.
            return (Defines.Status)ApiWrapper.SetDisplayPosition(m_CameraHandle, s32X, s32Y);
        }

        /// <summary>
        /// Sets the display position.
        /// </summary>
        /// <param name="position">Position of the desktop window.</param>
        /// <returns>Returns any error code.</returns>
        public Defines.Status Set(Types.Point<Int32> position)
        {
            // Shorthand for the coordinate overload; no extra checks.
            return Set(position.X, position.Y);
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
            /// <param name="s32X">Horizontal position of the desktop window.</param>
            /// <param name="s32Y">Vertical position of the desktop window.</param>
            /// <returns>Returns any error code.</returns>
            public static Int32 SetDisplayPosition(Int32 s32CamHandle, Int32 s32X, Int32 s32Y)
            {
                // Picks the 64-bit or 32-bit library from the process pointer size; only the
                // chosen DLL has to exist.
                if (IntPtr.Size == 8)
                {
                    return SetDisplayPosition_64(s32CamHandle, s32X, s32Y);
                }
                else
                {
                    return SetDisplayPosition_32(s32CamHandle, s32X, s32Y);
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
            /// Executes the native is_SetDisplayPosition function for 64 Bit architecture.
            /// </summary>
            /// <param name="s32CamHandle">Must contain the handle of an opened camera.</param>
            /// <param name="s32X">Horizontal position of the desktop window.</param>
            /// <param name="s32Y">Vertical position of the desktop window.</param>
            /// <returns>Returns any error code.</returns>
            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_SetDisplayPos")]
            private static extern Int32 SetDisplayPosition_64(Int32 s32CamHandle, Int32 s32X, Int32 s32Y);

            /// <summary>
            /// Executes the native is_SetDisplayPosition function for 32 Bit architecture.
            /// </summary>
            /// <param name="s32CamHandle">Must contain the handle of an opened camera.</param>
            /// <param name="s32X">Horizontal position of the desktop window.</param>
            /// <param name="s32Y">Vertical position of the desktop window.</param>
            /// <returns>Returns any error code.</returns>
            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_SetDisplayPos")]
            private static extern Int32 SetDisplayPosition_32(Int32 s32CamHandle, Int32 s32X, Int32 s32Y);
        }
    }
}
