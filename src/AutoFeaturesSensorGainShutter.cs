using System;
using uEye.Interface;
using uEye.Defines;
using uEye.Types;
using uEye.Types.AutoFeature;


namespace uEye
{
    /// <summary>
    /// Class containing gainshutter and cam speed controls
    /// </summary>
    public class AutoFeaturesSensorGainShutter : IBaseSubCamera
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AutoFeaturesSensorGainShutter class.
        /// </summary>
        /// <param name="parent">hCam handle.</param>
        public AutoFeaturesSensorGainShutter(Camera parent)
            : base(parent)
        {
        }

        internal AutoFeaturesSensorGainShutter()
        {
        }

        #endregion Constructors

        #region Functions
        /// <summary>
        /// Enables or disables the speed control.
        /// </summary>
        /// <param name="enable">State of the speed control.</param>
        /// <returns></returns>
        public unsafe Status SetEnable(bool enable)
        {
            double dbValue = 0;
            // The camera expects 1 for on and 0 for off, passed as a double.
            dbValue = enable ? 1 : 0;

            return SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_SET_ENABLE_AUTO_SENSOR_GAIN_SHUTTER, &dbValue);
        }

        /// <summary>
        /// Gets the current state of the speed control.
        /// </summary>
        /// <param name="enable">State of the speed control.</param>
        /// <returns></returns>
        public unsafe Status GetEnable(out bool enable)
        {
            Status statusRet = Status.Success;

            double dbEnable = 0;
            statusRet = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_ENABLE_AUTO_SENSOR_GAIN_SHUTTER, &dbEnable);
            // Reports false on failure, and also for any value other than exactly 1.
            enable = statusRet == Status.Success && dbEnable == 1;

            return statusRet;
        }

        /// <summary>
        /// Retrieves information about the supported gain/shutter control.
        /// </summary>
        /// <param name="supported">State of the gain/shutter control.</param>
        /// <returns></returns>
        public Status GetSupported(out bool supported)
        {
            // Stays false if the info block cannot be read.
            supported = false;
            Types.AutoFeature.Information info;
            Status ret = m_CamParent.AutoFeatures.GetInfo(out info);
            if (ret == Status.Success)
            {
                // Support requires every bit of the SensorGainShutter mask.
                supported = (info.AutoAbility & AutoAbilityMode.SensorGainShutter) == AutoAbilityMode.SensorGainShutter;
            }

            return ret;
        }

        /// <summary>
        /// Gets or sets the enabled state of gain shutter control.
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool returnValue;
                // The status is dropped, so a failure reads as false.
                GetEnable(out returnValue);
                return returnValue;
            }
            set
            {
                // The status from SetEnable is dropped.
                SetEnable(value);
            }
        }

        /// <summary>
        /// Gets the supported state of gainshutter control.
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
