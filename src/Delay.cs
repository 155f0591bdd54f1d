using System;
using uEye.Defines;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Object containing functions accessible by Camera.Delay
    /// </summary>
    public partial class Delay : IBaseSubCamera
    {
        /// <summary>
        /// Constructor for the Delay object, taking the parent Camera object as a parameter
        /// </summary>
        /// <param name="camParent"></param>
        public Delay(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        /// Constructor only called internally
        /// </summary>
        internal Delay()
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
             * is_SetTriggerDelay
             * 
             * z.B:
                #include <uEye.h>

                is_SetTriggerDelay (hCam, 1000);
             */

            /// <summary>
            /// [C++ to .NET C#] command
            /// </summary>
            public enum Command
            {
                /// <summary>
                /// Passing one of these values as the delay makes the driver return a value instead
                /// of setting the delay, so they must stay out of the range of real delays.
                /// </summary>
                IS_GET_TRIGGER_DELAY = 0x8000,
                IS_GET_MIN_TRIGGER_DELAY = 0x8001,
                IS_GET_MAX_TRIGGER_DELAY = 0x8002,
                IS_GET_TRIGGER_DELAY_GRANULARITY = 0x8003,
            }

            /// <summary>
            /// C data structures (C and C++ to .NET C# mapping)
            /// </summary>
            public class Types
            {
            }
            #endregion

            [DllImport("ueye_api_64.dll", EntryPoint = "is_SetTriggerDelay", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 TriggerDelay_64(Int32 s32Cam, Int32 s32Delay);
            [DllImport("ueye_api.dll", EntryPoint = "is_SetTriggerDelay", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 TriggerDelay_32(Int32 s32Cam, Int32 s32Delay);
            /// <summary>
            /// The return value is a status for a set, or the requested value for the get commands.
            /// </summary>
            public static Int32 TriggerDelay(Int32 s32Cam, Int32 s32Delay)
            {
                Int32 iRet = 0;

                // Chooses the library matching the process bitness.
                if (IntPtr.Size == 8)
                {
                    iRet = ApiWrapper.TriggerDelay_64(s32Cam, s32Delay);
                }
                else
                {
                    iRet = ApiWrapper.TriggerDelay_32(s32Cam, s32Delay);
                }

                return iRet;
            }
        }
    }
}
