using System;

using System.Runtime.InteropServices;

using uEye.Defines;
using uEye.Types;

namespace uEye
{
    /// <summary>
    /// Summary description for image capture and control.
    /// </summary>
    public class Timing : IBaseSubCamera
    {
        private TimingExposure m_Exposure;
        private TimingFramerate m_Framerate;
        private TimingPixelClock m_PixelClock;
        private TimingVsyncCount m_VsyncCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="Timing"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public Timing(Camera camParent)
            : base(camParent)
        {
            // Create instances
            m_Exposure      = new TimingExposure(camParent);
            // Every sub-object shares the parent camera, so all of them act on the same handle.
            m_Framerate     = new TimingFramerate(camParent);
            m_PixelClock    = new TimingPixelClock(camParent);
            m_VsyncCount    = new TimingVsyncCount(camParent);
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="Timing"/> class from being created.
        /// </summary>
        internal Timing()
        {
            // Create instances
            m_Exposure = new TimingExposure();
            // Mirrors the public constructor so the properties are never null in an instance built
            // this way.
            m_Framerate = new TimingFramerate();
            m_PixelClock = new TimingPixelClock();
            m_VsyncCount = new TimingVsyncCount();
        }

        #region Properties
        
        /// <summary>
        /// Gets or sets the Exposure object.
        /// </summary>
        /// <value>The Exposure object.</value>
        public TimingExposure Exposure
        {
            get
            {
                return m_Exposure;
            }
            set
            {
                // No null check; assigning null makes later use of the property fail.
                m_Exposure = value;
            }
        }

        /// <summary>
        /// Gets or sets the framerate object.
        /// </summary>
        /// <value>The framerate object.</value>
        public TimingFramerate Framerate
        {
            get
            {
                return m_Framerate;
            }
            set
            {
                m_Framerate = value;
            }
        }

        /// <summary>
        /// Gets or sets the pixel clock object.
        /// </summary>
        /// <value>The pixel clock object.</value>
        public TimingPixelClock PixelClock
        {
            get
            {
                return m_PixelClock;
            }
            set
            {
                m_PixelClock = value;
            }
        }

        /// <summary>
        /// Gets or sets the vsync counter object.
        /// </summary>
        /// <value>The vsync count object.</value>
        public TimingVsyncCount VsyncCount
        {
            get
            {
                return m_VsyncCount;
            }
            set
            {
                m_VsyncCount = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Checks for mode and adopts framerate and camera pixel clock.
        /// </summary>
        /// <param name="s32Timeout">The s32 timeout.</param>
        /// <param name="s32MaxPclk">[OUT] The s32 max pclk.</param>
        /// <param name="f64MaxFramerate">[OUT] The f64 max framerate.</param>
        /// <returns></returns>
        public Status Optimal(Int32 s32Timeout, out Int32 s32MaxPclk, out double f64MaxFramerate)
        {
            Int32 s32Mode = (Int32)ApiWrapper.Command.IS_BEST_PCLK_RUN_ONCE;
            return (Status)ApiWrapper.SetOptimalCameraTiming(m_CameraHandle, 
                                                         s32Mode,
                                                         s32Timeout,
                                                         out s32MaxPclk,
                                                         out f64MaxFramerate);
        }
        #endregion

        #region ApiWrapper
        private class ApiWrapper
        {
            [DllImport("ueye_api_64", EntryPoint = "is_SetOptimalCameraTiming", CallingConvention = CallingConvention.Cdecl)]
            unsafe private static extern Int32 SetOptimalCameraTiming_64(Int32 s32CamHandle, 
                                                                         Int32 s32Mode, 
                                                                         Int32 s32Timeout,
                                                                         Int32* s32MaxPixelClock,
                                                                         double* f64Framerate);
            [DllImport("ueye_api", EntryPoint = "is_SetOptimalCameraTiming", CallingConvention = CallingConvention.Cdecl)]
            unsafe private static extern Int32 SetOptimalCameraTiming_32(Int32 s32CamHandle, 
                                                                         Int32 s32Mode, 
                                                                         Int32 s32Timeout,
                                                                         Int32* s32MaxPixelClock,
                                                                         double* f64Framerate);

            unsafe public static Int32 SetOptimalCameraTiming(
                Int32 s32CamHandle,
                Int32 s32Mode,
                Int32 s32Timeout,
                out Int32 s32MaxPixelClock,
                out double f64Framerate)
            {
                Int32 nRet = 0;

                // Locals receive the driver results so the out parameters are always assigned,
                // with 0 on failure unless the driver wrote them.
                Int32 maxPclk = 0;
                double maxFramerate = 0.0;

                // Chooses the driver library that matches the process bitness.
                if (IntPtr.Size == 8)
                {
                    nRet = SetOptimalCameraTiming_64(s32CamHandle, s32Mode, s32Timeout, &maxPclk, &maxFramerate);
                }
                else
                {
                    nRet = SetOptimalCameraTiming_32(s32CamHandle, s32Mode, s32Timeout, &maxPclk, &maxFramerate);
                }

                s32MaxPixelClock = maxPclk;
                f64Framerate = maxFramerate;

                return nRet;
            }

            public class Types
            {
                #region Enums
                #endregion
            }

            public enum Command
            {
                IS_BEST_PCLK_RUN_ONCE = 0,
            }
        }
        #endregion
    }
}
