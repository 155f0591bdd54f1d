using System;
using System.Runtime.InteropServices;

namespace uEye
{
    namespace Types
    {
    }
    #region Helper

    /// <summary>
    /// Registers window handles with the native is_EnableMessage, so that the camera posts event
    /// messages to that window.
    /// </summary>
    public class EnableMessage : IBaseSubCamera
    {
        public EnableMessage(Camera camParent) : base(camParent) { }
        internal EnableMessage() { }

        /// <summary>
        /// Activate to send a message.
        /// Has to be activated for WM_USER+3 to work.
        /// </summary>
        /// <param name="Msg">Message to activate.</param>
        /// <param name="hWnd">Handle of the window to receive the message.</param>
        public uEye.Defines.Status Enable(Int32 Msg, Int32 hWnd)
        {
            Int32 s = 0;
            s = ApiWrapper.EnableMessage(this.m_CameraHandle,
                                                Msg,
                                                hWnd);
            return ((uEye.Defines.Status)s);
        }

        /// <summary>
        /// Sends a message to the given handle after a new frame became available.
        /// </summary>
        /// <param name="hWnd">Handle of the window to receive the message.</param>
        public uEye.Defines.Status Frame(Int32 hWnd)
        {
            Int32 s = 0;
            s = ApiWrapper.EnableMessage(this.m_CameraHandle,
                                                (Int32)ApiWrapper.Types.WM_WRAPPER.FRAME,
                                                hWnd);
            return ((uEye.Defines.Status)s);
        }

        /// <summary>
        /// Sends a sequence message to the given handle.
        /// </summary>
        /// <param name="hWnd">Handle of the window to receive the message.</param>
        public uEye.Defines.Status Sequenz(Int32 hWnd)
        {
            Int32 s = 0;
            s = ApiWrapper.EnableMessage(this.m_CameraHandle,
                                                (Int32)ApiWrapper.Types.WM_WRAPPER.SEQUENCE,
                                                hWnd);
            return ((uEye.Defines.Status)s);
        }

        /// <summary>
        /// Sends a message to the given handle if a status message is available.
        /// </summary>
        /// <param name="hWnd">Handle of the window to receive the message.</param>
        public uEye.Defines.Status CaptureStatus(Int32 hWnd)
        {
            Int32 s = 0;
            s = ApiWrapper.EnableMessage(this.m_CameraHandle,
                                                (Int32)ApiWrapper.Types.WM_WRAPPER.CAPTURE_STATUS,
                                                hWnd);
            return ((uEye.Defines.Status)s);
        }

        /// <summary>
        /// Sends a message to the given handle after a trigger signal.
        /// </summary>
        /// <param name="hWnd">Handle of the window to receive the message.</param>
        public uEye.Defines.Status Trigger(Int32 hWnd)
        {
            Int32 s = 0;
            s = ApiWrapper.EnableMessage(this.m_CameraHandle,
                                                (Int32)ApiWrapper.Types.WM_WRAPPER.TRIGGER,
                                                hWnd);
            return ((uEye.Defines.Status)s);
        }

        /// <summary>
        /// Sends a message to the given handle when a connected camera becomes not respond after a error.
        /// </summary>
        /// <param name="hWnd">Handle of the window to receive the message.</param>
        public uEye.Defines.Status DeviceRemoved(Int32 hWnd)
        {
            Int32 s = 0;
            s = ApiWrapper.EnableMessage(this.m_CameraHandle,
                                                (Int32)ApiWrapper.Types.WM_WRAPPER.DEVICE_REMOVED,
                                                hWnd);
            return ((uEye.Defines.Status)s);
        }

        /// <summary>
        /// Sends a message to the given handle when a removed camera of this app becomes reconnected.
        /// </summary>
        /// <param name="hWnd">Handle of the window to receive the message.</param>
        public uEye.Defines.Status DeviceReconnected(Int32 hWnd)
        {
            Int32 s = 0;
            s = ApiWrapper.EnableMessage(this.m_CameraHandle,
                                                (Int32)ApiWrapper.Types.WM_WRAPPER.DEVICE_RECONNECTED,
                                                hWnd);
            return ((uEye.Defines.Status)s);
        }

        /// <summary>
        /// Sends a message to the given handle when a new/other camera was plugged in to the system.
        /// This is a system message, which can be handled by every program.
        /// </summary>
        /// <param name="hWnd">Handle of the window to receive the message.</param>
        public uEye.Defines.Status NewDevice(Int32 hWnd)
        {
            Int32 s = 0;
            s = ApiWrapper.EnableMessage(this.m_CameraHandle,
                                                (Int32)ApiWrapper.Types.WM_WRAPPER.NEW_DEVICE,
                                                hWnd);
            return ((uEye.Defines.Status)s);
        }

        /// <summary>
        /// Sends a message to the given handle when a new/other camera was plugged off from the system.
        /// This is a system message, which can be handled by every program.
        /// </summary>
        /// <param name="hWnd">Handle of the window to receive the message.</param>
        public uEye.Defines.Status DeviceRemoval(Int32 hWnd)
        {
            Int32 s = 0;
            s = ApiWrapper.EnableMessage(this.m_CameraHandle,
                                                (Int32)ApiWrapper.Types.WM_WRAPPER.DEVICE_REMOVAL,
                                                hWnd);
            return ((uEye.Defines.Status)s);
        }

        /// <summary>
        /// Send message, when automatic white balance has finished in passive mode.
        /// </summary>
        /// <param name="hWnd">Handle of the window to receive the message.</param>
        public uEye.Defines.Status AWBFinished(Int32 hWnd)
        {
            Int32 s = 0;
            s = ApiWrapper.EnableMessage(this.m_CameraHandle, (Int32)ApiWrapper.Types.WM_WRAPPER.AWB_FINISHED, hWnd);
            return ((uEye.Defines.Status)s);
        }

        /// <summary>
        /// Send message, when autoexpose has finished in passive mode.
        /// </summary>
        /// <param name="hWnd">Handle of the window to receive the message.</param>
        public uEye.Defines.Status AESFinished(Int32 hWnd)
        {
            Int32 s = 0;
            s = ApiWrapper.EnableMessage(this.m_CameraHandle, (Int32)ApiWrapper.Types.WM_WRAPPER.AUTEXPOSURE_FINISHED, hWnd);
            return ((uEye.Defines.Status)s);
        }

        #region ApiWrapper
        class ApiWrapper
        {
            // is_EnableMessage() is a not threadsafe, so you have to be sure, not to use the same Camera object in parallel.
            public static Int32 EnableMessage(Int32 s32Cam, Int32 s32Which, Int32 s32hWnd)
            {
                Int32 s = 0;
                // IntPtr.Size selects the DLL that matches the process bitness. Int32 is used for
                // hWnd in both cases.
                if (IntPtr.Size == 8)
                    s = EnableMessage_64(s32Cam, s32Which, s32hWnd);
                else
                    s = EnableMessage_32(s32Cam, s32Which, s32hWnd);
                return s;
            }

            [DllImport("ueye_api_64.dll", EntryPoint = "is_EnableMessage")]
            private static extern Int32 EnableMessage_64(Int32 s32Cam, Int32 s32Which, Int32 s32hWnd);

            [DllImport("ueye_api.dll", EntryPoint = "is_EnableMessage", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 EnableMessage_32(Int32 s32Cam, Int32 s32Which, Int32 s32hWnd);

            #region Types
            public class Types
            {
                /// <summary>
                /// The values must equal the native event codes. They are not sequential: 5 through
                /// 8 are absent, and the device codes sit at 0x1000 and above.
                /// </summary>
                public enum WM_WRAPPER
                {
                    FRAME = 0,
                    SEQUENCE = 1,
                    TRIGGER = 2,
                    CAPTURE_STATUS = 3,
                    DEVICE_RECONNECTED = 4,
                    /// <summary>
                    /// In numeric order DEVICE_REMOVED comes before DEVICE_REMOVAL (0x1001) and
                    /// NEW_DEVICE (0x1002), despite the order written here.
                    /// </summary>
                    DEVICE_REMOVED = 0x1000,
                    NEW_DEVICE = 0x1002,
                    DEVICE_REMOVAL = 0x1001,
                    AWB_FINISHED = 9,
                    AUTEXPOSURE_FINISHED = 10
                }

            }
            #endregion
        }
        #endregion
    }
    #endregion
}
