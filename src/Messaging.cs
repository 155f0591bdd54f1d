using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Types;

namespace uEye
{
    /// <summary>
    /// Holds messaging related methods
    /// </summary> 
    public class Messaging : IBaseSubCamera
    {
        public Messaging(Camera camParent)
            : base(camParent)
        { }

        internal Messaging()
        { }


        /// <summary>
        /// This method activates the available uEye events. The events send messages. The messages are set to a window. These messages can be received by the windows message function. An example calling this command is EnableMessage(IS_DEVICE_REMOVED, IntPtr):
        /// </summary>
        /// <param name="msg">The message to enable</param>
        /// <param name="ptr">The handle of the window that receives the messages</param>
        /// <returns>Status Code</returns>
        public Status Enable(Message msg, IntPtr ptr)
        {
            return (Status)ApiWrapper.EnableMessage(m_CameraHandle, (int)msg, (int)(ptr));
        }

        /// <summary>
        /// This method deactivates the available uEye events.
        /// </summary>
        /// <param name="msg">The message to disable</param>
        /// <returns>Status Code</returns>
        public Status Disable(Message msg)
        {
            // Passing 0 as the window handle is what turns the message off.
            return (Status)ApiWrapper.EnableMessage(m_CameraHandle, (int)msg, 0);
        }

        /// <summary>
        /// This wrapper class calls the unsafe API functions from the uEye DLL
        /// </summary>
        private class ApiWrapper
        {
            #region Types

            /// <summary>
            /// Holds specified constants
            /// </summary>
            public class Types
            {
            }
            #endregion

            /// <summary>
            /// This method calls the uEye API function is_EnableMessage
            /// </summary>
            /// <param name="s32Cam">Camera handle to be used</param>
            /// <param name="s32Which">The message to enable or disable</param>
            /// <param name="s32hWnd">The window handle the represents the view</param>
            /// <returns>Status</returns>
            public static int EnableMessage(int s32Cam, int s32Which, int s32hWnd)
            {
                int s32Ret = 0;

                if (IntPtr.Size == 8)
                {
                    s32Ret = EnableMessage_64(s32Cam, s32Which, s32hWnd);
                }
                else
                {
                    s32Ret = EnableMessage_32(s32Cam, s32Which, s32hWnd);
                }

                return s32Ret;
            }


            #region API declaration

            #region Non-unsafe API declaration

            [DllImport("ueye_api_64", EntryPoint = "is_EnableMessage", CallingConvention = CallingConvention.Cdecl)]
            static extern int EnableMessage_64(int s32Cam, int s32Which, int s32hWnd);

            [DllImport("ueye_api", EntryPoint = "is_EnableMessage", CallingConvention = CallingConvention.Cdecl)]
            static extern int EnableMessage_32(int s32Cam, int s32Which, int s32hWnd);
            #endregion

            #endregion
        }
    }
}
