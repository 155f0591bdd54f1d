using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye
{
    /// <summary>
    /// Represents image aquisition functions.
    /// </summary>
    public class Acquisition : IBaseSubCamera
    {
        #region Constructor

        /// <summary>
        /// Represents image aquisition functions.
        /// </summary>
        /// <param name="camParent">Camera-class for referencing.</param>
        public Acquisition(Camera camParent)
            : base(camParent)
        { }

        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        internal Acquisition()
        { }

        #endregion Constructor

        //--------------------------------------------------------------

        #region Methods

        /// <summary>
        /// Capture a video.
        /// </summary>
        /// <param name="wait">
        /// NOTE: If the uEye XS user interface is used, 
        /// uc480_CaptureVideo() will call uc480_stop_video() and wait for the end
        /// of the current operation.
        /// Timeout value in milliseconds.
        /// Possible values:
        /// * 0: Function call is not blocked, returns immediately.
        /// * 1...MaxInt: Function call is blocked for the specified duration.
        /// * IS_WAIT: Function call is blocked, returns when image is captured.
        /// </param>
        /// <returns>Returns the result of the command.</returns>
        public Status Capture(Int32 wait)
        {
            // The Status result is the raw driver code cast to the enum. The wait value passes
            // through unchanged.
            return (Status)ApiWrapper.CaptureVideo(m_CameraHandle, wait);
        }

        /// <summary>
        /// Capture a video.
        /// </summary>
        /// <param name="param">
        /// Timeout or IS_DONT_WAIT INT  Specifies the desired behaviour when the software algorithm
        /// that is currently in use is busy.
        /// Possible values:
        /// * IS_DONT_WAIT:  Function call is not blocked, the API terminates and returns IS_BAD_STRUCTURE_SIZE.
        /// * IS_WAIT: End of the current operation is awaited before the software algorithm is called.
        /// * 0: Timeout value in milliseconds, identical to IS_WAIT.
        /// * 1...MaxInt: Function call is blocked while the software algorithm is busy but 
        ///   not longer than the duration of the timeout that has been set.
        /// </param>
        /// <returns>Returns the result of the command.</returns>
        public Status Capture(DeviceParameter param)
        {
            // Convert.ToInt32 on the enum yields its underlying numeric value, which the driver
            // reads as the wait mode or timeout.
            return Capture(System.Convert.ToInt32(param));
        }

        /// <summary>
        /// Capture a video.
        /// </summary>
        /// <returns>Returns the result of the command.</returns>
        public Status Capture()
        {
            // 0 is passed as the wait value, so the outcome follows the driver's handling of 0
            // described above.
            return Capture(0);
        }

        /// <summary>
        /// Freezes the currently captured image. Any following call to
        /// is_StartLiveVideo function will result in a frame, that immediately
        /// over writes the previous one. 
        /// </summary>
        /// <param name="wait">
        /// The function will block until the requested image is captured or until
        /// the specifiedtime is elapsed, i.e. wait milliseconds have expired.
        /// s32FreezeMode can be the following values:
        /// * 0/IS_DONT_WAIT: function call will not block and return immediately.
        /// * IS_WAIT: wait until image is captured.
        /// * 0<x<=MaxInt: wait for x milliseconds.
        /// If s32FreezeMode is set to IS_WAIT or to a number greater than zero, the function
        /// will wait until an image has been captured or until the time is elapsed.
        /// In this case the return value is IS_SUCCESS if the image was successfully captured
        /// or IS_TIMED_OUT if the time was elapsed.
        /// </param>
        /// <returns>Returns the result of the command.</returns>
        public Status Freeze(Int32 wait)
        {
            // The result may be a timeout status when a positive wait expires before an image
            // arrives.
            return (Status)ApiWrapper.FreezeVideo(m_CameraHandle, wait);
        }

        /// <summary>
        /// Freezes the currently captured image. Any following call to
        /// is_StartLiveVideo function will result in a frame, that immediately
        /// over writes the previous one. 
        /// </summary>
        /// <param name="param">
        /// The function will block until the requested image is captured or until
        /// the specifiedtime is elapsed, i.e. <paramref name="param"/> milliseconds have expired.
        /// Possible values:
        /// Specifies the desired behaviour of the function.
        /// * 0/IS_DONT_WAIT: The function call is not blocked, the function terminates immediately 
        ///   and reports the error IS_BAD_STRUCTURE_SIZE. 
        ///   In the freerun mode, the function initiates the capturing of single
        ///   frames. In the trigger mode, an image buffer is being prepared in case the camera
        ///   receives a trigger signal.
        /// * IS_WAIT: The function will block until the requested image is captured.
        /// * 0<x<=MaxInt: Timeout value: The function will block until the image
        ///   is captured or until the time is elapsed as specified by <paramref name="param"/>
        /// </param>
        /// <returns>Returns the result of the command.</returns>
        public Status Freeze(DeviceParameter param)
        {
            return Freeze(System.Convert.ToInt32(param));
        }

        /// <summary>
        /// Freezes the currently captured image. Any following call to
        /// is_StartLiveVideo function will result in a frame, that immediately
        /// over writes the previous one. 
        /// </summary>
        /// <returns>Returns the result of the command.</returns>
        public Status Freeze()
        {
            // Waits until the frame is captured, so the image memory holds it on return.
            return Freeze(DeviceParameter.Wait);
        }

        /// <summary>
        /// Stops the live capture.
        /// Note: Only use this function if the image is displayed via OpenGL or DirectDraw.
        /// For Direct3D and GDI, please use <see cref="uEye.Acquisition.Freeze()"/>.
        /// </summary>
        /// <param name="wait">
        /// video is running, this function will wait until the currently 
        /// captured image is transferred before it will stop. 
        /// Please use one of these defines as parameter
        /// for Windows systems:
        /// * IS_DONT_WAIT:
        /// Function call is not blocked, returns immediately. missing
        /// * 0:                 
        /// Timeout  in milliseconds.  
        /// * IS_WAIT:                  
        /// Function blocked until function returns.
        /// </param>
        /// <returns>Returns the result of the command.</returns>
        [Obsolete("Use Stop() instead.")]
        public Status Stop(Int32 wait)
        {
            return (Status)ApiWrapper.StopLiveVideo(m_CameraHandle, wait);
        }

        /// <summary>
        /// Stops the live capture.
        /// Note: Only use this function if the image is displayed via OpenGL or DirectDraw.
        /// For Direct3D and GDI, please use <see cref="uEye.Acquisition.Freeze()"/>.
        /// </summary>
        /// <param name="param">
        /// video is running, this function will wait until the currently 
        /// captured image is transferred before it will stop. 
        /// Please use one of these defines as parameter
        /// for Windows systems:
        /// * IS_DONT_WAIT:
        /// Function call is not blocked, returns immediately. missing
        /// * 0:                 
        /// Timeout  in milliseconds.  
        /// * IS_WAIT:                  
        /// Function blocked until function returns.
        /// </param>
        /// <returns>Returns the result of the command.</returns>
        [Obsolete("Use Stop() instead.")]
        public Status Stop(DeviceParameter param)
        {
            return Stop(System.Convert.ToInt32(param));
        }

        /// <summary>
        /// Stops the live capture.
        /// Note: Only use this function if the image is displayed via OpenGL or DirectDraw.
        /// For Direct3D and GDI, please use <see cref="uEye.Acquisition.Freeze()"/>.
        /// </summary>
        /// <returns>Returns the result of the command.</returns>
        public Status Stop()
        {
            // The obsolete overloads take a caller-chosen value, but this one always passes the
            // fixed driver parameter 16384.
            return (Status)ApiWrapper.StopLiveVideo(m_CameraHandle, 16384);
        }

        /// <summary>
        /// Check if video has finished. This function returns the same
        /// value that is returned in the EventEndOfExposure that is called after exposure
        /// in video mode.
        /// </summary>
        /// <param name="finished">True if video has finished.</param>
        /// <returns>Returns the result of the command.</returns>
        public Status IsFinished(out Boolean finished)
        {
            Int32 s32Finished = 0;

            // The driver writes the flag through a pinned pointer. The initial 0 means false if
            // the call leaves it untouched.
            Int32 s32Status = ApiWrapper.HasVideoFinished(m_CameraHandle, out s32Finished);

            // Any nonzero value counts as true.
            finished = System.Convert.ToBoolean(s32Finished);

            return (Status)s32Status;
        }

        /// <summary>
        /// Check if video has started. 
        /// </summary>
        /// <param name="started">True if video has started.</param>
        /// <returns>Returns the result of the command.</returns>
        public Status HasStarted(out Boolean started)
        {
            Int32 s32Started = 0;

            // Same pattern as IsFinished. Only the status code says whether the flag is valid.
            Int32 s32Status = ApiWrapper.HasVideoStarted(m_CameraHandle, out s32Started);

            started = System.Convert.ToBoolean(s32Started);

            return (Status)s32Status;
        }

        #endregion Metods

        private class ApiWrapper
        {
            [DllImport("ueye_api_64", EntryPoint = "is_CaptureVideo", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 CaptureVideo_64(Int32 s32Cam, Int32 s32Param);

            [DllImport("ueye_api", EntryPoint = "is_CaptureVideo", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 CaptureVideo_32(Int32 s32Cam, Int32 s32Param);


            [DllImport("ueye_api_64", EntryPoint = "is_FreezeVideo", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 FreezeVideo_64(Int32 s32Cam, Int32 s32Param);

            [DllImport("ueye_api", EntryPoint = "is_FreezeVideo", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 FreezeVideo_32(Int32 s32Cam, Int32 s32Param);

            [DllImport("ueye_api_64", EntryPoint = "is_StopLiveVideo", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 StopLiveVideo_64(Int32 s32Cam, Int32 s32Param);

            [DllImport("ueye_api", EntryPoint = "is_StopLiveVideo", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 StopLiveVideo_32(Int32 s32Cam, Int32 s32Param);

            [DllImport("ueye_api_64", EntryPoint = "is_HasVideoStarted", CallingConvention = CallingConvention.Cdecl)]
            unsafe private static extern Int32 HasVideoStarted_64(Int32 s32Cam, Int32* s32Param);

            [DllImport("ueye_api", EntryPoint = "is_HasVideoStarted", CallingConvention = CallingConvention.Cdecl)]
            unsafe private static extern Int32 HasVideoStarted_32(Int32 s32Cam, Int32* s32Param);

            [DllImport("ueye_api_64", EntryPoint = "is_IsVideoFinish", CallingConvention = CallingConvention.Cdecl)]
            unsafe private static extern Int32 HasVideoFinished_64(Int32 s32Cam, Int32* s32Param);

            [DllImport("ueye_api", EntryPoint = "is_IsVideoFinish", CallingConvention = CallingConvention.Cdecl)]
            unsafe private static extern Int32 HasVideoFinished_32(Int32 s32Cam, Int32* s32Param);


            public static Int32 CaptureVideo(Int32 s32Cam, Int32 s32Param)
            {
                Int32 s32Status = 0;

                // Each wrapper selects the 64- or 32-bit library by IntPtr.Size. Both imports name
                // the same entry point.
                if (8 == IntPtr.Size)
                {
                    s32Status = CaptureVideo_64(s32Cam, s32Param);
                }
                else
                {
                    s32Status = CaptureVideo_32(s32Cam, s32Param);
                }

                return s32Status;
            }

            public static Int32 FreezeVideo(Int32 s32Cam, Int32 s32Param)
            {
                Int32 s32Status = 0;

                if (8 == IntPtr.Size)
                {
                    s32Status = FreezeVideo_64(s32Cam, s32Param);
                }
                else
                {
                    s32Status = FreezeVideo_32(s32Cam, s32Param);
                }

                return s32Status;
            }

            public static Int32 StopLiveVideo(Int32 s32Cam, Int32 s32Param)
            {
                Int32 s32Status = 0;

                if (8 == IntPtr.Size)
                {
                    s32Status = StopLiveVideo_64(s32Cam, s32Param);
                }
                else
                {
                    s32Status = StopLiveVideo_32(s32Cam, s32Param);
                }

                return s32Status;
            }

            unsafe public static Int32 HasVideoStarted(Int32 s32Cam, out Int32 s32Param)
            {
                Int32 s32Status = 0;

                if (8 == IntPtr.Size)
                {
                    // out parameters are pinned with fixed, because the native side writes through
                    // a raw pointer while the managed variable must not move.
                    fixed (Int32* ps32Param = &s32Param)
                    {
                        s32Status = HasVideoStarted_64(s32Cam, ps32Param);
                    }
                }
                else
                {
                    fixed (Int32* ps32Param = &s32Param)
                    {
                        s32Status = HasVideoStarted_32(s32Cam, ps32Param);
                    }
                }

                return s32Status;
            }

            unsafe public static Int32 HasVideoFinished(Int32 s32Cam, out Int32 s32Param)
            {
                Int32 s32Status = 0;

                if (8 == IntPtr.Size)
                {
                    fixed (Int32* ps32Param = &s32Param)
                    {
                        s32Status = HasVideoFinished_64(s32Cam, ps32Param);
                    }
                }
                else
                {
                    fixed (Int32* ps32Param = &s32Param)
                    {
                        s32Status = HasVideoFinished_32(s32Cam, ps32Param);
                    }
                }

                return s32Status;
            }



            /// <summary>
            /// Container for all the type def style enums and structs.
            /// </summary>
            public class Types
            {

            }
        }
    }//class Acquisition
}
