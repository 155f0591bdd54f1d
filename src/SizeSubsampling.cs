using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Summary description for SizeSubsampling.
    /// </summary>
    public class SizeSubsampling : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SizeSubsampling"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public SizeSubsampling(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="SizeSubsampling"/> class from being created.
        /// </summary>
        internal SizeSubsampling()
        {
        }

        #region Methods
        /// <summary>
        /// Set subsampling.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns></returns>
        public Defines.Status Set(Defines.SubsamplingMode mode)
        {
            // The mode goes to the driver as its raw integer value.
            return (Defines.Status)ApiWrapper.SubSampling(m_CameraHandle, (int)mode);
        }

        /// <summary>
        /// Get current subsampling mode.
        /// </summary>
        /// <param name="mode">[OUT] The mode.</param>
        /// <returns></returns>
        public Defines.Status Get(out Defines.SubsamplingMode mode)
        {
            Int32 nRet = 0;
            // A query command makes the driver return the current mode as the result, not a
            // status.
            mode = (Defines.SubsamplingMode)ApiWrapper.SubSampling(m_CameraHandle,
                (int)ApiWrapper.Command.IS_GET_SUBSAMPLING);
            // Always reports success; errors can only show up in mode.
            return (Defines.Status)nRet;
        }
        /// <summary>
        /// Get Subsampling factor between sensor size and image size.
        /// <para>
        /// Example: A subsampling factor of 2 indicates different sizes in each direction:<br />
        /// 800x600 vertically, only halved. 1600x1200 horizontally, quartered.
        /// </para>
        /// </summary>
        /// <param name="s32Factor">[OUT] Factor.</param>
        /// <returns></returns>
        public Defines.Status GetFactorVertical(out int s32Factor)
        {
            int nRet = 0;
            // The factor is the driver's return value, so an error code would appear here as the
            // factor.
            s32Factor = ApiWrapper.SubSampling(m_CameraHandle,
                (int)ApiWrapper.Command.IS_GET_SUBSAMPLING_FACTOR_VERTICAL);
            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Same as above, just for the horizontal factor.
        /// </summary>
        /// <param name="s32Factor">[OUT] Factor.</param>
        /// <returns></returns>
        public Defines.Status GetFactorHorizontal(out int s32Factor)
        {
            int nRet = 0;
            s32Factor = ApiWrapper.SubSampling(m_CameraHandle,
                (int)ApiWrapper.Command.IS_GET_SUBSAMPLING_FACTOR_HORIZONTAL);
            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Gets supported subsampling modes.
        /// </summary>
        /// <param name="mode">[OUT] The mode.</param>
        /// <returns></returns>
        public Defines.Status GetSupported(out Defines.SubsamplingMode mode)
        {
            int nRet = 0;
            mode = (Defines.SubsamplingMode)ApiWrapper.SubSampling(m_CameraHandle,
                (int)ApiWrapper.Command.IS_GET_SUPPORTED_SUBSAMPLING);
            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Indicates if a certain subsampling mode is supported by the camera.
        /// </summary>
        /// <param name="mode">The subsampling mode.</param>
        /// <returns>true if this mode is supported; otherwise false</returns>
        public bool IsSupported(Defines.SubsamplingMode mode)
        {
            bool bRet = false;
            Defines.SubsamplingMode supportedModes = Defines.SubsamplingMode.Disable;
            if (this.GetSupported(out supportedModes) == Defines.Status.Success)
            {
                // All bits of the requested mode must be supported; Disable (zero) always passes.
                bRet = ((supportedModes & mode) == mode);
            }
            return bRet;
        }

        /// <summary>
        /// Returns the currently available subsampling option of hard- and software.
        /// </summary>
        /// <param name="mode">[OUT] The mode.</param>
        /// <returns></returns>
        public Defines.Status GetType(out Defines.SubsamplingType mode)
        {
            int nRet = 0;
            mode = (Defines.SubsamplingType)ApiWrapper.SubSampling(m_CameraHandle,
                (int)ApiWrapper.Command.IS_GET_SUBSAMPLING_TYPE);
            return (Defines.Status)nRet;
        }
        #endregion

        #region ApiWrapper

        private class ApiWrapper
        {
            public enum Command
            {
                IS_SUBSAMPLING_DISABLE = 0,
                /// <summary>
                /// Query commands set bit 0x8000 so they cannot collide with mode values.
                /// </summary>
                IS_GET_SUBSAMPLING = 0x8000,
                IS_GET_SUPPORTED_SUBSAMPLING = 0x8001,
                IS_GET_SUBSAMPLING_TYPE = 0x8002,
                IS_GET_SUBSAMPLING_FACTOR_HORIZONTAL = 0x8004,
                IS_GET_SUBSAMPLING_FACTOR_VERTICAL = 0x8008
            }

            public class Types
            {
                #region Enums
                #endregion
            }

            [DllImport("ueye_api_64", EntryPoint = "is_SetSubSampling", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SubSampling_64(Int32 s32Cam, Int32 s32Mode);
            [DllImport("ueye_api", EntryPoint = "is_SetSubSampling", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SubSampling_32(Int32 s32Cam, Int32 s32Mode);

            public static Int32 SubSampling(Int32 s32Cam, Int32 s32Mode)
            {
                Int32 nRet = 0;

                if (IntPtr.Size == 8)
                {
                    nRet = SubSampling_64(s32Cam, s32Mode);
                }
                else
                {
                    nRet = SubSampling_32(s32Cam, s32Mode);
                }

                return nRet;
            }
        }
        #endregion
    }
}
