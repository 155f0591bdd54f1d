using System;
using uEye.Defines.Whitebalance;
using uEye.Interface;
using uEye.Defines;
using uEye.Types;
using uEye.Types.AutoFeature;

namespace uEye
{
    /// <summary>
    /// Class that contains whitebalance features
    /// </summary>
    public class AutoFeaturesSensorWhitebalance : IBaseSubCamera
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AutoFeaturesSensorWhitebalance class.
        /// </summary>
        /// <param name="parent">hCam handle.</param>
        public AutoFeaturesSensorWhitebalance(Camera parent)
            : base(parent)
        {
        }

        internal AutoFeaturesSensorWhitebalance()
        {
        }

        #endregion Constructors

        #region Functions
        /// <summary>
        /// Enables or disables the sensor's auto white balance
        /// </summary>
        /// <param name="wbMode">Enumeration of white balance modes</param>
        /// <returns></returns>
        public unsafe Status SetEnable(WhiteBalanceMode wbMode)
        {
            double dbValue;
            // The mode is sent as-is, so modes other than on and off pass straight through to the
            // camera.
            dbValue = (double)wbMode;
            return SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_SET_ENABLE_AUTO_SENSOR_WHITEBALANCE, &dbValue);
        }

        /// <summary>
        /// Enabled or disables the sensor's auto white balance
        /// </summary>
        /// <param name="enable">true to enable, false to disable</param>
        /// <returns></returns>
        public Status SetEnable(bool enable)
        {
            // Maps false to mode 0 and true to mode 1.
            return SetEnable((WhiteBalanceMode)(enable ? 1 : 0));
        }

        /// <summary>
        /// Gets the current state of the sensor auto white balance
        /// </summary>
        /// <param name="wbMode">Enumeration of white balance modes</param>
        /// <returns></returns>
        public unsafe Status GetEnable(out WhiteBalanceMode wbMode)
        {
            Status statusRet = Status.Success;

            double dbValue = 0;
            statusRet = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_ENABLE_AUTO_SENSOR_WHITEBALANCE, &dbValue);
            // Off is reported whenever the call fails.
            wbMode = statusRet == Status.Success ? (WhiteBalanceMode)dbValue : WhiteBalanceMode.Disable;

            return statusRet;
        }

        /// <summary>
        /// Gets the current state of the sensor auto white balance
        /// </summary>
        /// <param name="enable">true if on, false if off</param>
        /// <returns></returns>
        public Status GetEnable(out bool enable)
        {
            Status statusRet = Status.Success;

            WhiteBalanceMode wbMode;
            statusRet = GetEnable(out wbMode);
            // Any mode other than Off counts as enabled. Failure yields false.
            enable = statusRet == Status.Success ? wbMode != WhiteBalanceMode.Disable : false;

            return statusRet;
        }

        /// <summary>
        /// Retrieves information about the supported sensor auto white balance.
        /// </summary>
        /// <param name="supported">True in case the feature is supported. False otherwise.</param>
        /// <returns></returns>
        public Status GetSupported(out bool supported)
        {
            Status statusRet = Status.Success;

            Types.AutoFeature.Information info;
            statusRet = m_CamParent.AutoFeatures.GetInfo(out info);
            // Evaluated only after a successful read, because of the short-circuit.
            supported = statusRet == Status.Success && (info.AutoAbility & AutoAbilityMode.SensorWhitebalance) == AutoAbilityMode.SensorWhitebalance;

            return statusRet;
        }

        /// <summary>
        /// Gets or sets the current state of the automatic sensor white balance control.
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool returnValue;
                // The status is discarded, so a failure shows as false.
                GetEnable(out returnValue);
                return returnValue;
            }
            set
            {
                // The setter routes through the bool overload, so it always sends mode 1 or 0.
                SetEnable(value);
            }
        }

        /// <summary>
        /// Gets the supported state of the automatic sensor white balance control.
        /// </summary>
        public bool Supported
        {
            get
            {
                bool returnValue;
                GetSupported(out returnValue);
                return returnValue;
            }
        }
        #endregion Functions
    }
}
