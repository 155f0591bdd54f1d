using System;
using System.Runtime.InteropServices;

namespace uEye
{
    public partial class XSHSMode : IBaseSubCamera
    {
        /// <summary>
        /// Select which mode (XS or HS) to use for faster performance, if available.
        /// </summary>
        /// <param name="u32Mode">XS/HS mode</param>
        /// <returns></returns>
        public unsafe Defines.Status Set(UInt32 u32Mode)
        {
            int iRet = 0;

            // execute command
            iRet = ApiWrapper.DeviceFeature(m_CameraHandle,
                                            (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_SET_PREFER_XS_HS_MODE,
                                            &u32Mode, sizeof(uint));
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Select which mode (XS or HS) to use for faster performance, if available.
        /// </summary>
        /// <param name="mode">XS/HS mode</param>
        /// <returns></returns>
        public unsafe Defines.Status Set(Defines.XSMode mode)
        {
            return Set((uint)mode);
        }


        /// <summary>
        /// Gets the currently configured mode.
        /// </summary>
        /// <param name="u32Mode">XS/HS mode</param>
        /// <returns></returns>
        public unsafe Defines.Status Get(out uint u32Mode)
        {
            int iRet = 0;

            // execute command
            fixed (uint* pu32Mode = &u32Mode)
            {
                iRet = ApiWrapper.DeviceFeature(m_CameraHandle,
                                                (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_GET_PREFER_XS_HS_MODE,
                                                pu32Mode, (uint)Marshal.SizeOf(u32Mode));
            }
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Gets the currently configured mode.
        /// </summary>
        /// <param name="mode">XS/HS mode</param>
        /// <returns></returns>
        public unsafe Defines.Status Get(out Defines.XSMode mode)
        {
            Defines.Status ret = Defines.Status.Success;
            uint m = 0;
            mode = (Defines.XSMode)0;

            ret = Get(out m);
            if (ret == Defines.Status.Success)
            {
                // Values the enum does not define are kept as raw numbers rather than rejected.
                mode = (Defines.XSMode)Enum.ToObject(typeof(Defines.XSMode), m);
            }
            return ret;
        }


        /// <summary>
        /// Gets the default mode.
        /// </summary>
        /// <param name="u32DefMode">Default XS/HS mode.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetDefault(out uint u32DefMode)
        {
            int iRet = 0;

            // execute command            
            fixed (uint* pu32DefMode = &u32DefMode)
            {
                iRet = ApiWrapper.DeviceFeature(m_CameraHandle,
                                                (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_GET_DEFAULT_PREFER_XS_HS_MODE,
                                                pu32DefMode, (uint)Marshal.SizeOf(u32DefMode));
            }
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Gets the default mode.
        /// </summary>
        /// <param name="mode">Default XS/HS mode.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetDefault(out Defines.XSMode mode)
        {
            Defines.Status ret = Defines.Status.Success;
            uint m = 0;
            mode = (Defines.XSMode)0;

            ret = GetDefault(out m);
            if (ret == Defines.Status.Success)
            {
                mode = (Defines.XSMode)Enum.ToObject(typeof(Defines.XSMode), m);
            }
            return ret;
        }


        /// <summary>
        /// Gets the supported modes.
        /// </summary>
        /// <param name="u32Supported">Supported XS/HS mode.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetSupported(out uint u32Supported)
        {
            int iRet = 0;
            uint features = 0;

            u32Supported = 0;

            // execute command
            iRet = ApiWrapper.DeviceFeature(m_CameraHandle,
                                            (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES,
                                            &features, sizeof(uint));
            // Supported features stay zero when the driver call fails.
            if (iRet == (int)Defines.Status.Success)
            {
                // Removes the linescan bits so only shutter, XS/HS and other non-linescan
                // capabilities are reported. For example, 0x1C becomes 0x10.
                features &= ~((uint)ApiWrapper.Caps.IS_DEVICE_FEATURE_CAP_LINESCAN_MODE_FAST);
                features &= ~((uint)ApiWrapper.Caps.IS_DEVICE_FEATURE_CAP_LINESCAN_NUMBER);
                u32Supported = features;
            }
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Gets the supported modes.
        /// </summary>
        /// <param name="mode">Supported XS/HS mode.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetSupported(out Defines.XSMode mode)
        {
            Defines.Status ret = Defines.Status.Success;
            uint m = 0;
            mode = (Defines.XSMode)0;

            ret = GetSupported(out m);
            if (ret == Defines.Status.Success)
            {
                mode = (Defines.XSMode)Enum.ToObject(typeof(Defines.XSMode), m);
            }
            return ret;
        }


        /// <summary>
        /// Checks if the features are supported.
        /// </summary>
        /// <param name="mode">Check features.</param>
        /// <returns>Supported features.</returns>
        public bool IsSupported(Defines.XSMode mode)
        {
            Defines.Status ret = Defines.Status.Success;
            bool bRet = false;
            Defines.XSMode supported = 0;

            ret = GetSupported(out supported);

            if (ret == Defines.Status.Success)
            {
                // True only when every bit in mode is supported; an empty mode always gives true
                // when the query succeeds.
                bRet = (supported & mode) == mode;
            }
            return bRet;
        }
    }
}
