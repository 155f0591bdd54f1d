using System;
using System.Linq;


namespace uEye
{
    /// <summary>
    /// Sub-object for the preferred sensor speed mode. Unlike the other feature classes here, it
    /// calls the native entry point through its own private wrapper.
    /// </summary>
    public class DeviceFeatureXSHSMode : IBaseSubCamera
    {
        #region Internal
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="camParent">uEye Camera instance</param>
        public DeviceFeatureXSHSMode(uEye.Camera camParent) : base(camParent)
        { }

        /// <summary>
        /// Internal constructor for internal usage from within the library
        /// </summary>
        internal DeviceFeatureXSHSMode() : base()
        { }
        #endregion

        #region Public method

        /// <summary>
        /// This function sets a preference for a mode, XSMode or HSMode.
        /// It is recommended that this setting be made before capturing images.
        /// </summary>
        /// <param name="mode">The mode (XSMode or HSMode) to be set.</param>
        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>
        public unsafe uEye.Defines.Status Set(uEye.Defines.XSMode mode)
        {
            // The mode goes over as a 32-bit unsigned value, so the enum must fit in a uint.
            uint uiXSHSMode = (uint)mode;
            uint uiCommand = (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_PREFER_XS_HS_MODE;
            uint uiSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uiXSHSMode);
            // The call goes through the private wrapper, which picks the native library by process
            // bitness.
            return (uEye.Defines.Status)ApiWrapper.DeviceFeature(m_CameraHandle, uiCommand,(void*)(&uiXSHSMode), uiSizeOfParam);
        }

        /// <summary>
        /// This function gets the current XSMode or HSMode of sensor.
        /// </summary>
        /// <param name="mode">The current XSMode or HSMode.</param>
        /// <returns> Success: IS_SUCCESS, Error:IS_NO_SUCCESS</returns>
        public unsafe uEye.Defines.Status Get(out uEye.Defines.XSMode mode)
        {
            // Zero is the out value on any failure, which is also the value of an empty mode set.
            mode = 0;
            uint uiXSHSMode = 0;
            uint uiCommand = (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_PREFER_XS_HS_MODE;
            uint uiSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uiXSHSMode);
            int retVal = ApiWrapper.DeviceFeature(m_CameraHandle, uiCommand, (void*)(&uiXSHSMode), uiSizeOfParam);
            if (retVal == (int)uEye.Defines.Status.Success)
            {
                mode = (uEye.Defines.XSMode)uiXSHSMode;
            }
            return (Defines.Status)retVal;
        }

        /// <summary>
        /// This function returns the default mode of the sensor.
        /// </summary>
        /// <param name="mode">The default XSMode or HSMode of the sensor.</param>
        /// <returns> Success: IS_SUCCESS, Error:IS_NO_SUCCESS</returns>
        public unsafe uEye.Defines.Status GetDefault(out uEye.Defines.XSMode mode)
        {
            mode = 0;
            uint uiXSHSMode = 0;
            uint uiCommand = (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_DEFAULT_PREFER_XS_HS_MODE;
            uint uiSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uiXSHSMode);
            int retVal = ApiWrapper.DeviceFeature(m_CameraHandle,
                uiCommand, (void*)(&uiXSHSMode), uiSizeOfParam);
            if (retVal == (int)uEye.Defines.Status.Success)
            {
                mode = (uEye.Defines.XSMode)uiXSHSMode;
            }
            return (Defines.Status)retVal;
        }

        /// <summary>
        /// This function determines the supported XSMode or HSMode.
        /// </summary>
        /// <param name="mode">Returns the supported XSMode or HSMode.</param>
        /// <returns> Success: IS_SUCCESS, Error:IS_NO_SUCCESS</returns>
        public unsafe uEye.Defines.Status GetSupported(out uEye.Defines.XSMode mode)
        {
            mode = 0;
            uint uiXSHSMode = 0;
            uint uiCommand = (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES;
            uint uiSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uiXSHSMode);

            int retVal = ApiWrapper.DeviceFeature(m_CameraHandle, uiCommand, (void*)(&uiXSHSMode), uiSizeOfParam);
            if (retVal == (int)uEye.Defines.Status.Success)
            {
                // Only the SupportXsHsMode bits of the capability word are kept, so the result is
                // the set of supported modes as flags; other feature bits are dropped.
                mode = (uEye.Defines.XSMode)(uiXSHSMode & (uint)(uEye.Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_PREFER_XS_HS_MODE));
            }
            return (Defines.Status)retVal;
        }

        /// <summary>
        /// This function returns if a mode is supported.
        /// </summary>
        /// <param name="mode">XSMode or HSMode</param>
        /// <returns>Supported: True, non supported: False</returns>
        public bool IsSupported(uEye.Defines.XSMode mode)
        {
            bool retVal = false;
            uEye.Defines.XSMode supportedMode = 0;
            if(GetSupported(out supportedMode) == uEye.Defines.Status.Success)
            {
                // Every flag in the requested mode must be present, so asking for a combination of
                // modes is true only if all of them are supported. A query failure gives false.
                retVal = (supportedMode & mode) == mode ;
            }
            return retVal;
        }



        #endregion


        #region Internal wrapper method to get rid of the different OS API versions.

        /// <summary>
        /// Binds the same exported function from the 64-bit or the 32-bit native library. Both are
        /// declared, but only the one that matches the process is ever loaded.
        /// </summary>
        private class ApiWrapper
        {            

            /// <summary>
            /// Interface method declaration
            /// </summary>
            [System.Runtime.InteropServices.DllImport("ueye_api_64", EntryPoint = "is_DeviceFeature", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            private static extern unsafe int DeviceFeature_64(
                    int s32CamHandle,
                    uint u32Command,
                    void* pParam,
                    uint u32SizeOfParam);

            /// <summary>
            /// Interface method declaration
            /// </summary>
            [System.Runtime.InteropServices.DllImport("ueye_api", EntryPoint = "is_DeviceFeature", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            private static extern unsafe int DeviceFeature_32(
                    int s32CamHandle,
                    uint u32Command,
                    void* pParam,
                    uint u32SizeOfParam);
            /// <summary>
            /// Interface method call
            /// </summary>
            public static unsafe int DeviceFeature(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                // The pointer size gives the process bitness at run time: 8 bytes selects the
                // 64-bit library, and anything else selects the 32-bit one.
                if (System.IntPtr.Size == 8)
                {
                    return DeviceFeature_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return DeviceFeature_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }


            /// <summary>
            /// Helping class for structures
            /// </summary>
            public class Types
            {

            }


            /// <summary>
            /// Device feature capabilities 
            /// </summary>
            [Flags]
            public enum Caps
            {
                None = 0,
                IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_ROLLING = 0x00000001,
                IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_GLOBAL = 0x00000002,
                IS_DEVICE_FEATURE_CAP_LINESCAN_MODE_FAST = 0x00000004,
                IS_DEVICE_FEATURE_CAP_LINESCAN_NUMBER = 0x00000008,
                IS_DEVICE_FEATURE_CAP_PREFER_XS_HS_MODE = 0x00000010,
                IS_DEVICE_FEATURE_CAP_LOG_MODE = 0x00000020,
                IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_ROLLING_GLOBAL_START = 0x00000040,
                IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_GLOBAL_ALTERNATIVE_TIMING = 0x00000080,
            }


            /// <summary>
            /// Device feature command
            /// </summary>
            public enum Command
            {
                IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES = 1,
                IS_DEVICE_FEATURE_CMD_SET_LINESCAN_MODE = 2,
                IS_DEVICE_FEATURE_CMD_GET_LINESCAN_MODE = 3,
                IS_DEVICE_FEATURE_CMD_SET_LINESCAN_NUMBER = 4,
                IS_DEVICE_FEATURE_CMD_GET_LINESCAN_NUMBER = 5,
                IS_DEVICE_FEATURE_CMD_SET_SHUTTER_MODE = 6,
                IS_DEVICE_FEATURE_CMD_GET_SHUTTER_MODE = 7,
                IS_DEVICE_FEATURE_CMD_SET_PREFER_XS_HS_MODE = 8,
                IS_DEVICE_FEATURE_CMD_GET_PREFER_XS_HS_MODE = 9,
                IS_DEVICE_FEATURE_CMD_GET_DEFAULT_PREFER_XS_HS_MODE = 10,
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_DEFAULT = 11,
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE = 12,
                IS_DEVICE_FEATURE_CMD_SET_LOG_MODE = 13,
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE_DEFAULT = 14,
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE_RANGE = 15,
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE = 16,
                IS_DEVICE_FEATURE_CMD_SET_LOG_MODE_MANUAL_VALUE = 17,
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN_DEFAULT = 18,
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN_RANGE = 19,
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN = 20,
                IS_DEVICE_FEATURE_CMD_SET_LOG_MODE_MANUAL_GAIN = 21,
            }
        }

        #endregion
    }
}
