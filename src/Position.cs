using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Internal camera rectified window position offset.
    /// </summary>
    public class Position : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Position"/> class.
        /// </summary>
        public Position(Camera camParent)
            : base(camParent)
        { }

        internal Position()
        { }

        private class ApiWrapper
        {
            public class Types
            {
            }

            public enum Command
            {
                IS_GET_DISPLAY_MODE = 0x8000
            }

            [DllImport("ueye_api_64.dll", EntryPoint = "is_SetDisplayPos")]
            private static extern Int32 SetDisplayPosition_64(Int32 s32CamHandle, Int32 s32X, Int32 s32Y);
            [DllImport("ueye_api.dll", EntryPoint = "is_SetDisplayPos", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SetDisplayPosition_32(Int32 s32CamHandle, Int32 s32X, Int32 s32Y);

            /// <summary>
            /// Dispatches to the library matching the process bitness.
            /// </summary>
            public static Int32 SetDisplayPosition(Int32 s32CamHandle, Int32 s32X, Int32 s32Y)
            {
                if (IntPtr.Size == 8)
                    return SetDisplayPosition_64(s32CamHandle, s32X, s32Y);
                else
                    return SetDisplayPosition_32(s32CamHandle, s32X, s32Y);
            }


        }

        /// <summary>
        /// Sets the internal rectified window position offset.
        /// </summary>
        /// <param name="s32X">x offset</param>
        /// <param name="s32Y">y offset</param>
        /// <returns>A Status code.</returns>
        public Defines.Status Set(Int32 s32X, Int32 s32Y)
        {
            Int32 s = 0;

            s = ApiWrapper.SetDisplayPosition(m_CameraHandle, s32X, s32Y);

            return (Defines.Status)s;
        }

        /// <summary>
        /// Sets the internal rectified window position offset.
        /// </summary>
        /// <param name="position"></param>
        /// <returns>A Status code.</returns>
        public Defines.Status Set(Types.Point<Int32> position)
        {
            // Forwards the point's X and Y unchanged to the two-value overload.
            return Set(position.X, position.Y);
        }
    }
}
