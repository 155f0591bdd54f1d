using System;


using System.Linq;




namespace uEye

{
    /// <summary>
    /// Sub-object of a camera for reading its temperature; it also holds a status sub-object that
    /// shares the same camera parent.
    /// </summary>
    public class DeviceFeatureTemperature : IBaseSubCamera

    {

        /// <summary>

        /// Camera temperature values Status

        /// </summary>

        private DeviceFeatureTemperatureStatus _TemperatureStatus;







        #region Internal

        /// <summary>

        /// Constructor

        /// </summary>

        /// <param name="camParent">uEye Camera instance</param>

        public DeviceFeatureTemperature(uEye.Camera camParent) : base(camParent)

        {



            // The status object is built on the same camera parent, so both talk to the same
            // camera handle.
            _TemperatureStatus = new DeviceFeatureTemperatureStatus(camParent);

        }
        #endregion

        #region Internal method

        /// <summary>

        /// Internal constructor for internal usage from within the library

        /// </summary>

        internal DeviceFeatureTemperature() : base()

        {

            // The library-internal path builds the status object without a camera parent as well,
            // so the two constructors stay matched.
            _TemperatureStatus = new DeviceFeatureTemperatureStatus();

        }



        #region Public property

        /// <summary>

        /// Returns Device Feature Temperature Status class.

        /// </summary>

        public DeviceFeatureTemperatureStatus Status

        {

            get { return _TemperatureStatus; }

            set { _TemperatureStatus = value; }

        }

        #endregion

        #region Public methods



        /// <summary>

        /// This function retrieves the camera temperature (in degree Celsius).

        /// </summary>

        /// <param name="temperature">The temperature of the camera in degree Celsius</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS or IS_INVALID_PARAMETER</returns>

        public unsafe uEye.Defines.Status Get(out double temperature)

        {

            int nRet = 0;

            double dTemperature = 0;

            temperature = 0d;

            // The driver writes a double through this pointer; the size passed is 8 bytes, which
            // must match what the command expects.
            nRet = uEye.Interface.DeviceFeature.Func(m_CameraHandle,

                (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_TEMPERATURE,

                (void*)(&dTemperature),

                (uint)System.Runtime.InteropServices.Marshal.SizeOf(dTemperature));

            // The out value is only overwritten on success, so on any error the caller gets 0.0
            // and not a partial value.
            if (nRet == (int)uEye.Defines.Status.Success)

            {

                temperature = dTemperature;

            }

            return (uEye.Defines.Status)nRet;

        }



        /// <summary>

        /// This function retrieves the camera temperature in numerical form.

        /// Positive and negative values indicate that temperature is above and below. respectively.

        /// an optimal operating temperature of the camera.

        /// </summary>

        /// <param name="numerical">The remaining temperature in numerical form.</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS or IS_INVALID_PARAMETER</returns>

        public unsafe uEye.Defines.Status GetNumerical(out int numerical)

        {

            int nRet = 0;

            // Per the summary, a positive value means above and a negative value means below the
            // optimal operating temperature, so 0 is ambiguous on its own and the return status
            // must be checked.
            int iDiffToNominalNumerical = 0;

            numerical = 0;

            nRet = uEye.Interface.DeviceFeature.Func(m_CameraHandle,

                (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SENSOR_TEMPERATURE_NUMERICAL_VALUE,

                (void*)(&iDiffToNominalNumerical),

                (uint)System.Runtime.InteropServices.Marshal.SizeOf(iDiffToNominalNumerical));

            if (nRet == (int)uEye.Defines.Status.Success)

            {

                // The value is copied only on success; on failure the caller sees 0.
                numerical = iDiffToNominalNumerical;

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

                // The temperature capability is a single bit of the shared capability word. Other
                // features test other bits of the same word, for example 0x00800000 for the
                // temperature status.
                if ((caps & (uint)uEye.Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_TEMPERATURE) == (uint)uEye.Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_TEMPERATURE) supported = true;

            }

            return status;

        }



        /// <summary>

        /// This function is a Value of Get Supported Function.

        /// </summary>

        public bool Supported

        {

            // Any error status is discarded here, so a failed query reads the same as "not
            // supported".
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
