using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Represents a class that allows reading the image counters of the vertical and horizontal sync signals (VSYNC and FSYNC).
    /// </summary>
    public class VsyncCount : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VsyncCount"/> class.
        /// </summary>
        public VsyncCount(Camera camParent)
            : base(camParent)
        { }

        internal VsyncCount()
        { }

        private class ApiWrapper
        {
            public class Types
            {

            }

            /// <summary>
            /// Both counters are 64-bit and are written by native code through the two pointers.
            /// </summary>
            [DllImport("ueye_api_64.dll", EntryPoint = "is_GetVsyncCount")]
            private static extern unsafe Int32 GetVsyncCount_64(Int32 s32CamHandle, Int64* s64Vsync, Int64* s64Fsync);
            [DllImport("ueye_api.dll", EntryPoint = "is_GetVsyncCount", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetVsyncCount_32(Int32 s32CamHandle, Int64* s64Vsync, Int64* s64Fsync);

            /// <summary>
            /// Native code writes into locals whose addresses are taken. Their values are then
            /// copied to the out parameters.
            /// </summary>
            public static unsafe Int32 GetVsyncCount(Int32 s32CamHandle, out Int64 s64Vsync, out Int64 s64Fsync)
            {
                Int32 lRet = 0;
                Int64 val1, val2 = 0;

                if (IntPtr.Size == 8)
                    lRet = GetVsyncCount_64(s32CamHandle, &val1, &val2);
                else
                    lRet = GetVsyncCount_32(s32CamHandle, &val1, &val2);

                s64Vsync = val1;
                s64Fsync = val2;

                return lRet;
            }
        }

        /// <summary>
        /// Gets the image counters of the current vertical and horizontal sync signals (VSYNC and FSYNC).
        /// </summary>
        /// <param name="s64Vsync"></param>
        /// <param name="s64Fsync"></param>
        /// <returns></returns>
        public Defines.Status Get(out Int64 s64Vsync, out Int64 s64Fsync)
        {
            Int32 s = 0;

            s = ApiWrapper.GetVsyncCount(m_CameraHandle, out s64Vsync, out s64Fsync);

            return (Defines.Status)s;
        }
    }
}
