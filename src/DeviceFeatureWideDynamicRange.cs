using System;


using System.Linq;




namespace uEye

{
    /// <summary>
    /// Sub-object for switching the sensor's wide dynamic range mode on and off and for reading its
    /// current and default state.
    /// </summary>
    public class DeviceFeatureWideDynamicRange : IBaseSubCamera

    {

        #region Internal

        /// <summary>

        /// Constructor

        /// </summary>

        /// <param name="camParent">uEye Camera instance</param>

        public DeviceFeatureWideDynamicRange(uEye.Camera camParent) : base(camParent)

        { }
        #endregion

        #region Internal method

        /// <summary>

        /// Internal constructor for internal usage from within the library

        /// </summary>

        internal DeviceFeatureWideDynamicRange() : base()

        { }



        #region Public method



        /// <summary>

        /// This function determines whether the sensor supports Wide Dynamic Range Mode.

        /// </summary>

        /// <param name="supported">Supported flag indicating whether the Wide Dynamic Range Mode is supported</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status GetSupported(out bool supported)

        {
            uEye.Defines.Status status = uEye.Defines.Status.Success;

            uint uiFeatureCaps = 0;

            uint uiCommand = (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES;

            uint uiSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uiFeatureCaps);

            status = (uEye.Defines.Status)uEye.Interface.DeviceFeature.Func(

                m_CameraHandle, uiCommand, (void*)(&uiFeatureCaps), uiSizeOfParam);
            // Support needs both a successful call and every bit of the SupportWdr capability set;
            // on error this is false.
            supported = (status == uEye.Defines.Status.Success) && ((uiFeatureCaps & (uint)(uEye.Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_WIDE_DYNAMIC_RANGE)) == (uint)(uEye.Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_WIDE_DYNAMIC_RANGE));
            return status;

        }



        /// <summary>

        /// This function enables or disables the Wide Dynamic Range Mode

        /// </summary>

        /// <param name="enable">Indicates whether the Wide Dynamic Range Mode is enabled or disabled</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status SetEnable(bool enable)

        {

            // The native side takes a 32-bit integer flag, 1 or 0, not a managed bool, so the size
            // sent is 4 bytes.
            uint uiWDRMode = enable ? (uint)1 : (uint)0;

            uint uiCommand = (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_WIDE_DYNAMIC_RANGE_MODE;

            uint uiSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uiWDRMode);



            return (Defines.Status)uEye.Interface.DeviceFeature.Func(m_CameraHandle,

                        uiCommand, (void*)(&uiWDRMode), uiSizeOfParam);

        }



        /// <summary>

        /// This function returns the current setting of the Wide Dynamic Range Mode.

        /// </summary>

        /// <param name="enable">Indicates whether the Wide Dynamic Range Mode is enabled or disabled</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status GetEnable(out bool enable)

        {

            uEye.Defines.Status status = uEye.Defines.Status.Success;

            uint uiWDRMode = 0;

            uint uiCommand = (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_WIDE_DYNAMIC_RANGE_MODE;

            uint uiSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uiWDRMode);



            status = (Defines.Status)uEye.Interface.DeviceFeature.Func(m_CameraHandle,

                uiCommand, (void*)(&uiWDRMode), uiSizeOfParam);



            // Any non-zero value reads as enabled; on failure the result is forced to false.
            enable = (status == uEye.Defines.Status.Success) ? (System.Convert.ToBoolean(uiWDRMode)) : false;



            return status;

        }

        /// <summary>

        /// This function returns the default setting (default_value) of the Wide Dynamic Range Mode.

        /// </summary>

        /// <param name="enable">Indicates whether the Wide Dynamic Range Mode is enabled or disabled by default</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status GetDefault(out bool enable)

        {

            uEye.Defines.Status status = uEye.Defines.Status.Success;

            uint uiWDRMode = 0;

            uint uiCommand = (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_WIDE_DYNAMIC_RANGE_MODE_DEFAULT;

            uint uiSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uiWDRMode);

            status = (Defines.Status)uEye.Interface.DeviceFeature.Func(m_CameraHandle,

                uiCommand, (void*)(&uiWDRMode), uiSizeOfParam);



            // The default is read the same way as the current state: non-zero means enabled, and a
            // failed call gives false.
            enable = (status == uEye.Defines.Status.Success) ? (System.Convert.ToBoolean(uiWDRMode)) : false;



            return status;

        }



        /// <summary>

        /// This function is a Value of Get Supported Function.

        /// </summary>

        public bool Supported

        {

            get

            {

                bool retVal;

                this.GetSupported(out retVal);

                return retVal;

            }

        }



        #endregion

        #endregion

    }

}
