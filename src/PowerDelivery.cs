using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Interface;

namespace uEye
{
    /// <summary>
    /// Holds power delivery related methods
    /// </summary> 
    public class PowerDelivery : IBaseSubCamera
    {
        public PowerDelivery(Camera camParent)
            : base(camParent)
        { }

        internal PowerDelivery()
        { }

        /// <summary>
        /// Get if power delivery is supported
        /// </summary>
        /// <param name="bSupported">True if feature is supported</param>
        /// <returns>Status Code</returns>
        public Status GetSupported(out bool bSupported)
        {
            int support = 0;

            Command cmd = Command.IS_POWER_DELIVERY_CMD_GET_SUPPORTED;

            // The size is taken from the 4-byte int the driver writes to.
            uint cbSize = (uint)Marshal.SizeOf(typeof(int));
            Status ret;
            unsafe
            {
                ret = Func(m_CameraHandle, (uint)cmd, &support, cbSize);
            }

            bSupported = support != 0;
            return ret;
        }

        /// <summary>
        /// Returns if given profile is supported
        /// </summary>
        /// <param name="profile">The profile to check</param>
        /// <returns>True if profile is supported. If no profile is supported or the profile is not supported, false returns</returns>
        public bool IsProfileSupported(PowerDeliveryProfile profile)
        {
            PowerDeliveryProfile nProfiles;
            // True only when the query succeeds and every bit of the given profile is among the
            // supported flags. A profile value of 0 therefore passes whenever the query succeeds.
            return GetSupportedProfiles(out nProfiles) == Status.Success && (nProfiles & profile) == profile;
        }

        /// <summary>
        /// Get Supported Profiles
        /// </summary>
        /// <param name="nProfiles">returned supported profiles</param>
        /// <returns>Status Code</returns>
        public Status GetSupportedProfiles(out PowerDeliveryProfile nProfiles)
        {
            uint pdp = 0;

            Command cmd = Command.IS_POWER_DELIVERY_CMD_GET_SUPPORTED_PROFILES;

            uint cbSize = (uint)Marshal.SizeOf(typeof(uint));
            Status ret;
            unsafe
            {
                ret = Func(m_CameraHandle, (uint)cmd, &pdp, cbSize);
            }

            nProfiles = (uEye.Defines.PowerDeliveryProfile)pdp;
            return ret;
        }

        /// <summary>
        /// Gets the current power delivery profile
        /// </summary>
        /// <param name="nProfile">Current profile</param>
        /// <returns>Status Code</returns>
        public Status GetProfile(out PowerDeliveryProfile nProfile)
        {
            uint pdp = 0;

            Command cmd = Command.IS_POWER_DELIVERY_CMD_GET_PROFILE;

            uint cbSize = (uint)Marshal.SizeOf(typeof(uint));
            Status ret;
            unsafe
            {
                ret = Func(m_CameraHandle, (uint)cmd, &pdp, cbSize);
            }

            nProfile = (uEye.Defines.PowerDeliveryProfile)pdp;
            return ret;
        }

        /// <summary>
        /// Sets the power delivery profile
        /// </summary>
        /// <param name="nProfile">Profile to set</param>
        /// <returns>Status Code</returns>
        public Status SetProfile(PowerDeliveryProfile nProfile)
        {
            uint pdp = (uint)nProfile;

            Command cmd = Command.IS_POWER_DELIVERY_CMD_SET_PROFILE;

            uint cbSize = (uint)Marshal.SizeOf(typeof(uint));
            Status ret;
            unsafe
            {
                ret = Func(m_CameraHandle, (uint)cmd, &pdp, cbSize);
            }

            return ret;
        }

        #region UnsageAPI Wrapper

        [DllImport("ueye_api_64", EntryPoint = "is_PowerDelivery", CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe int PowerDelivery_64(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

        [DllImport("ueye_api", EntryPoint = "is_PowerDelivery", CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe int PowerDelivery_32(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

        /// <summary>
        /// Wraps unsafe api call
        /// </summary>
        /// <param name="s32CamHandle">Camera Handle</param>
        /// <param name="u32Command">Command to perform</param>
        /// <param name="pParam">Buffer</param>
        /// <param name="u32SizeOfParam">Size</param>
        /// <returns>Status Code</returns>
        private unsafe static Status Func(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
        {
            int nRet = 0;
            if (IntPtr.Size == 8)
            {
                nRet = PowerDelivery_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            else
            {
                nRet = PowerDelivery_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }

            // The raw return code is mapped through the helper rather than cast straight to
            // Status, unlike the other wrappers.
            return InterfaceHelper.ConvertToStatusCode(nRet);
        }

        #endregion

        /// <summary>
        /// Power Delivery related constants
        /// </summary>
        private enum Command : int
        {
            /// <summary>
            /// Returns if the current camera supports Power Delivery
            /// </summary>
            IS_POWER_DELIVERY_CMD_GET_SUPPORTED = 0x0001,

            /// <summary>
            /// Get current profile
            /// </summary>
            IS_POWER_DELIVERY_CMD_GET_PROFILE = 0x0002,

            /// <summary>
            /// Get supported profiles
            /// </summary>
            IS_POWER_DELIVERY_CMD_GET_SUPPORTED_PROFILES = 0x0003,

             /// <summary>
             /// Set Power Delivery profile
             /// </summary>
            IS_POWER_DELIVERY_CMD_SET_PROFILE = 0x4,
        }
    }
}
