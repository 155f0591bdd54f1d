using System;


using System.Linq;




namespace uEye

{
    /// <summary>
    /// Sub-object for the camera's coarse temperature status, as opposed to the numeric reading.
    /// </summary>
    public class DeviceFeatureTemperatureStatus : IBaseSubCamera

    {

        #region Internal

        /// <summary>

        /// Constructor

        /// </summary>

        /// <param name="camParent">uEye Camera instance</param>

        public DeviceFeatureTemperatureStatus(uEye.Camera camParent) : base(camParent)

        { }
        #endregion

        #region Internal method

        /// <summary>

        /// Internal constructor for internal usage from within the library

        /// </summary>

        internal DeviceFeatureTemperatureStatus() : base()

        { }



        #region Public method



        /// <summary>

        /// This function returns the current temperature status.

        /// </summary>

        /// <param name="temperatureStatus">The remaining temperature.</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS or IS_INVALID_PARAMETER</returns>

        public unsafe uEye.Defines.Status Get(out Defines.TemperatureStatus temperatureStatus)

        {

            int nRet = 0;

            uint uiTemperatureStatus = 0;

            // Normal is the fallback when the query fails, so a caller that ignores the return
            // code sees Normal even when nothing was read.
            temperatureStatus = uEye.Defines.TemperatureStatus.Normal ;

            nRet = uEye.Interface.DeviceFeature.Func(m_CameraHandle,

                (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_TEMPERATURE_STATUS,

                (void*)(&uiTemperatureStatus),

                (uint)System.Runtime.InteropServices.Marshal.SizeOf(uiTemperatureStatus));

            if (nRet == (int)uEye.Defines.Status.Success)
            {
                // The raw driver value is cast straight to the enum without range checking, so an
                // unknown code comes through as an undefined enum value.
                temperatureStatus = (uEye.Defines.TemperatureStatus)uiTemperatureStatus;
            }
            return (uEye.Defines.Status)nRet;

        }





        /// <summary>

        /// This function determines whether temperature status is supported.

        /// </summary>

        /// <param name="supported">Reference to bool checking is function supported</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status GetSupported(out bool supported)

        {

            uEye.Defines.Status status = uEye.Defines.Status.Success;

            supported = false;

            uint caps = 0;

            status = (uEye.Defines.Status)uEye.Interface.DeviceFeature.Func(m_CameraHandle,

                        (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES,

                        (void*)(&caps),

                        (uint)System.Runtime.InteropServices.Marshal.SizeOf(caps));

            if ((status == uEye.Defines.Status.Success))

            {

                // The temperature status uses its own bit, separate from the 0x00002000 bit used
                // for the temperature reading, so one can be supported without the other.
                if ((caps & (uint)uEye.Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_TEMPERATURE_STATUS) == (uint)uEye.Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_TEMPERATURE_STATUS) supported = true;

            }

            return status;

        }



        /// <summary>

        /// This function is a Value of Get Supported Function.

        /// </summary>

        public bool Supported

        {

            // A failed query is reported as false; callers who need the reason should call
            // GetSupported.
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
