using System;
using uEye.Defines;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Object containing functions accessible by Camera.Mode
    /// </summary>
    public partial class Mode : IBaseSubCamera
    {
        /// <summary>
        /// Constructor for the Mode object, taking the parent Camera object as a parameter
        /// </summary>
        /// <param name="camParent"></param>
        public Mode(Camera camParent)
            : base(camParent)
        {
        }
        
        /// <summary>
        /// Constructor only called internally
        /// </summary>
        internal Mode()
        {
        }


        /// <summary>
        /// Entry point for library internal imports
        /// </summary>
        private class ApiWrapper
        {
            #region profile code to .NET/C#
            /*
             * definitions for:
             *     
             * is_SetDisplayMode
             */

            /// <summary>
            /// [C++ to .NET C#] command
            /// </summary>
            public enum Command
            {
                /// <summary>
                /// Passing this value as the mode makes the driver return the current display mode
                /// instead of setting one, so it must not collide with any settable mode.
                /// </summary>
                IS_GET_DISPLAY_MODE = 0x8000
            }

            /// <summary>
            /// C data structures (C and C++ to .NET C# mapping)
            /// </summary>
            public class Types
            {
            }
            #endregion

            
            /// <summary>
            /// The 64-bit and 32-bit driver libraries export the same entry point, so both are
            /// declared and only the one matching the process bitness is ever called.
            /// </summary>
            [DllImport("ueye_api_64.dll", EntryPoint = "is_SetDisplayMode")]
            private static extern Int32 SetDisplayMode_64(Int32 s32CamHandle, Int32 s32Mode);
            [DllImport("ueye_api.dll", EntryPoint = "is_SetDisplayMode", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SetDisplayMode_32(Int32 s32CamHandle, Int32 s32Mode);
            /// <summary>
            /// The return value is either a status code or, for the get command, the mode itself,
            /// so callers must know which command they passed.
            /// </summary>
            public static Int32 SetDisplayMode(Int32 s32CamHandle, Int32 s32Mode)
            {
                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one; calling the other
                // library would fail to load in this process.
                if (IntPtr.Size == 8)
                {
                    return Mode.ApiWrapper.SetDisplayMode_64(s32CamHandle, s32Mode);
                }
                else
                {
                    return Mode.ApiWrapper.SetDisplayMode_32(s32CamHandle, s32Mode);
                }
            }
        }
    }
}
