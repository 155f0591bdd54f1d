/*
 * Reads two 64-bit counters, vsync and fsync, from the camera through the native is_GetVsyncCount.
 * The private ApiWrapper chooses ueye_api_64 or ueye_api by IntPtr.Size and copies the native
 * results into the out parameters.
 */
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Vsync and Fsync counter.
    /// </summary>
    public class TimingVsyncCount : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimingVsyncCount"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public TimingVsyncCount(Camera camParent) : base(camParent)
        {
        }

        internal TimingVsyncCount() : base()
        {
        }

        /// <summary>
        /// Gets the specified s64 vsync.
        /// </summary>
        /// <param name="s64Vsync">The s64 vsync.</param>
        /// <param name="s64Fsync">The s64 fsync.</param>
        public Defines.Status Get(out long s64Vsync, out long s64Fsync)
        {
            return (Defines.Status)ApiWrapper.GetVsyncCount(m_CameraHandle, out s64Vsync, out s64Fsync);
        }

        private class ApiWrapper
        {
            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_GetVsyncCount")]
            private static extern unsafe int GetVsyncCount_64(int s32CamHandle, long* s64Vsync, long* s64Fsync);


            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_GetVsyncCount")]
            private static extern unsafe int GetVsyncCount_32(int s32CamHandle, long* s64Vsync, long* s64Fsync);

            public static unsafe int GetVsyncCount(int s32CamHandle, out long s64Vsync, out long s64Fsync)
            {
                int ret = 0;

                // These locals live on the stack, so their addresses need no fixed; they are
                // copied to the out parameters after the call whatever its status.
                long l_s64Vsync;
                long l_s64Fsync = 0;

                // A pointer size of 8 means a 64-bit process, which selects the 64-bit library
                // import.
                if (System.IntPtr.Size == 8)
                {
                    ret = GetVsyncCount_64(s32CamHandle, &l_s64Vsync, &l_s64Fsync);
                }
                else
                {
                    ret = GetVsyncCount_32(s32CamHandle, &l_s64Vsync, &l_s64Fsync);
                }

                s64Vsync = l_s64Vsync;
                s64Fsync = l_s64Fsync;

                return ret;
            }

            public class Types
            {
            }
        }
    }
}
