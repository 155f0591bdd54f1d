using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Summary description for SizeBinning.
    /// </summary>
    public class SizeBinning : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SizeBinning"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public SizeBinning(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="SizeBinning"/> class from being created.
        /// </summary>
        internal SizeBinning()
        {
        }

        #region Methods

        /// <summary>
        /// Set Pixel Binning.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns></returns>
        public Defines.Status Set(Defines.BinningMode mode)
        {
            // The mode is passed to the driver as its raw integer value, so the enum values must
            // match the driver's binning codes.
            return (Defines.Status)ApiWrapper.Binning(m_CameraHandle, (int)mode);
        }

        /// <summary>
        /// Get current binning mode.
        /// </summary>
        /// <param name="mode">[OUT] The mode.</param>
        /// <returns></returns>
        public Defines.Status Get(out Defines.BinningMode mode)
        {
            int nRet = 0;
            // The same native call both sets and queries; a query command makes the driver return
            // the current mode as its result instead of a status code.
            mode = (Defines.BinningMode)ApiWrapper.Binning(
                m_CameraHandle, (int)ApiWrapper.Command.IS_GET_BINNING);
            // nRet is never changed, so this always reports success even if the driver call
            // failed; the error, if any, arrives in mode.
            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Get Binning factor between sensor size and image size.<para>
        /// Example: A binning factor of 4 indicates a reduction of the image size by 4</para><para>
        /// The picture on the left has a resolution of 1600x1200 pixels</para><para>
        /// The picture on the right has a resolution of 400x300 pixels</para>
        /// </summary>
        /// <param name="s32Factor">[OUT] Factor.</param>
        /// <returns></returns>
        public Defines.Status GetFactorVertical(out int s32Factor)
        {
            int nRet = 0;
            // The driver returns the factor itself as the call's result, so a negative value here
            // would be an error code rather than a factor.
            s32Factor = ApiWrapper.Binning(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_BINNING_FACTOR_VERTICAL);
            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Same as above, but for horizontal.
        /// </summary>
        /// <param name="s32Factor">[OUT] The Factor.</param>
        /// <returns></returns>
        public Defines.Status GetFactorHorizontal(out int s32Factor)
        {
            int nRet = 0;
            s32Factor = ApiWrapper.Binning(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_BINNING_FACTOR_HORIZONTAL);
            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Get supported binning modes.
        /// </summary>
        /// <param name="mode">[OUT] The mode.</param>
        /// <returns></returns>
        public Defines.Status GetSupported(out Defines.BinningMode mode)
        {
            int nRet = 0;
            mode = (Defines.BinningMode)ApiWrapper.Binning(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_SUPPORTED_BINNING);
            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Indicates if a certain binning mode is supported by the camera.
        /// </summary>
        /// <param name="mode">The binning mode.</param>
        /// <returns>true if this mode is supported; otherwise false</returns>
        public bool IsSupported(Defines.BinningMode mode)
        {
            // Starts false so that any failure to read the supported modes reports the mode as
            // unsupported.
            bool bRet = false;
            Defines.BinningMode supportedModes = Defines.BinningMode.Disable;
            if (GetSupported(out supportedModes) == Defines.Status.Success)
            {
                // Supported modes form a bit mask; every bit of the requested mode must be
                // present. Asking for Disable (no bits) always yields true.
                bRet = ((supportedModes & mode) == mode);
            }
            return bRet;
        }

        /// <summary>
        /// Returns the currently available binning option of hard- and software.
        /// </summary>
        /// <param name="mode">[OUT] The mode.</param>
        /// <returns></returns>
        public Defines.Status GetType(out Defines.BinningType mode)
        {
            int nRet = 0;
            // The result is the binning type reported by the driver, cast straight to the enum
            // without a range check.
            mode = (Defines.BinningType)ApiWrapper.Binning(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_BINNING_TYPE);
            return (Defines.Status)nRet;
        }
        #endregion

        #region ApiWrapper

        private class ApiWrapper
        {
            public enum Command
            {
                IS_BINNING_DISABLE = 0,
                /// <summary>
                /// The query commands all have bit 0x8000 set, which keeps them apart from the mode
                /// values passed to Set.
                /// </summary>
                IS_GET_BINNING = 0x8000,
                IS_GET_SUPPORTED_BINNING = 0x8001,
                IS_GET_BINNING_TYPE = 0x8002,
                IS_GET_BINNING_FACTOR_HORIZONTAL = 0x8004,  // Returns the horzontal BINNING factor
                IS_GET_BINNING_FACTOR_VERTICAL = 0x8008
            }

            public class Types
            {
                #region Enums
                #endregion
            }

            /// <summary>
            /// Two imports of the same entry point differ only in library name; the wrapper below
            /// chooses one by process bitness.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_SetBinning", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 Binning_64(Int32 s32Cam, Int32 s32Mode);
            [DllImport("ueye_api", EntryPoint = "is_SetBinning", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 Binning_32(Int32 s32Cam, Int32 s32Mode);

            /// <summary>
            /// Sets or queries the binning of the camera.
            /// </summary>
            /// <param name="s32Cam">The s32 cam.</param>
            /// <param name="s32Mode">The s32 mode.</param>
            /// <returns></returns>
            public static Int32 Binning(Int32 s32Cam, Int32 s32Mode)
            {
                Int32 nRet = 0;

                // An 8-byte pointer means a 64-bit process, which can only load the 64-bit driver
                // library.
                if (IntPtr.Size == 8)
                {
                    nRet = Binning_64(s32Cam, s32Mode);
                }
                else
                {
                    nRet = Binning_32(s32Cam, s32Mode);
                }

                return nRet;
            }
        }
        #endregion
    }
}
