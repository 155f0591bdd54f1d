using System;
using uEye.Interface;
using uEye.Defines;
using uEye.Types;
using uEye.Types.AutoFeature;

namespace uEye
{
    /// <summary>
    /// Class that contains framerate control functions.
    /// </summary>
    public class AutoFeaturesSensorFramerate : IBaseSubCamera
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the AutoFeaturesSensorFramerate class.
        /// </summary>
        /// <param name="parent">hCam handle.</param>
        public AutoFeaturesSensorFramerate(Camera parent)
            : base(parent)
        {
        }

        internal AutoFeaturesSensorFramerate()
        {
        }

        #endregion Constructors

        #region Functions

        /// <summary>
        /// Enables or disables the automatic framerate control.
        /// </summary>
        /// <param name="enable">State of the automatic framerate control.</param>
        /// <returns></returns>
        public unsafe Status SetEnable(bool enable)
        {
            double dbValue = 0;
            // The camera expects 1 for on and 0 for off, passed as a double.
            dbValue = enable ? 1 : 0;

            return SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_SET_ENABLE_AUTO_SENSOR_FRAMERATE, &dbValue);
        }

        /// <summary>
        /// Gets the current state of the automatic framerate control.
        /// </summary>
        /// <param name="enable">State of the automatic framerate control.</param>
        /// <returns></returns>
        public unsafe Status GetEnable(out bool enable)
        {
            Status statusRet = Status.Success;

            double dbEnable = 0;
            statusRet = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_ENABLE_AUTO_SENSOR_FRAMERATE, &dbEnable);
            // Reports false when the call fails, and also for any value other than exactly 1.
            enable = statusRet == Status.Success && dbEnable == 1;

            return statusRet;
        }

        /// <summary>
        /// Retrieves information about the supported framerate control.
        /// </summary>
        /// <param name="supported">Framerate Control support</param>
        /// <returns></returns>
        public Status GetSupported(out bool supported)
        {
            // Stays false if the info block cannot be read.
            supported = false;
            Types.AutoFeature.Information info;
            Status ret = m_CamParent.AutoFeatures.GetInfo(out info);
            if (ret == Status.Success)
            {
                // All bits of the SensorFramerate mask must be set for the feature to count as
                // supported.
                supported = (info.AutoAbility & AutoAbilityMode.SensorFramerate) == AutoAbilityMode.SensorFramerate;
            }

            return ret;
        }
        /// <summary>
        /// Gets the enabled state of the framerate control 
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool returnValue;
                // The status is discarded, so a failure reads as false.
                GetEnable(out returnValue);
                return returnValue;
            }
            set
            {
                // The setter swallows the returned status.
                SetEnable(value);
            }
        }

        /// <summary>
        /// Gets the supported state of the framerate control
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
