using System;
using uEye.Defines.Whitebalance;
using uEye.Interface;
using uEye.Defines;
using uEye.Types;
using uEye.Types.AutoFeature;

namespace uEye
{
    /// <summary>
    /// Class containing shutter control functions
    /// </summary>
    public class AutoFeaturesSensorShutter : IBaseSubCamera
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AutoFeaturesSensorShutter class.
        /// </summary>
        /// <param name="parent">hCam handle.</param>
        public AutoFeaturesSensorShutter(Camera parent)
            : base(parent)
        {
        }

        internal AutoFeaturesSensorShutter()
        {
        }

        #endregion Constructors

        #region Functions
        /// <summary>
        /// Enables or disables the automatic shutter control.
        /// </summary>
        /// <param name="enable">Automatic shutter control state</param>
        /// <returns></returns>
        public unsafe Status SetEnable(bool enable)
        {
            double dbValue = 0;
            // The camera expects 1 for on and 0 for off, passed as a double.
            dbValue = enable ? 1 : 0;

            return SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_SET_ENABLE_AUTO_SENSOR_SHUTTER, &dbValue);
        }

        /// <summary>
        /// Gets the current automatic shutter control state.
        /// </summary>
        /// <param name="enable">Current automatic shutter control state</param>
        /// <returns></returns>
        public unsafe Status GetEnable(out bool enable)
        {
            Status statusRet = Status.Success;

            double dbEnable = 0;
            statusRet = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_ENABLE_AUTO_SENSOR_SHUTTER, &dbEnable);
            // Only a successful call that returns exactly 1 counts as enabled.
            enable = statusRet == Status.Success && dbEnable == 1;

            return statusRet;
        }

        /// <summary>
        /// Sets the shutter photom mode
        /// </summary>
        /// <param name="mode">Shutter photom mode</param>
        /// <returns></returns>
        public unsafe Status SetPhotom(ShutterPhotomMode mode)
        {
            double dbValue;
            // The enum is passed through int into a double for the parameter call.
            dbValue = (int)mode;

            return SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_SET_SENS_AUTO_SHUTTER_PHOTOM, &dbValue);
        }

        /// <summary>
        /// Gets the current shutter photom mode.
        /// </summary>
        /// <param name="mode">Shutter photom mode</param>
        /// <returns></returns>
        public unsafe Status GetPhotom(out ShutterPhotomMode mode)
        {
            double dbValue = 0;
            // None is reported when the query fails.
            mode = ShutterPhotomMode.None;
            Status ret = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_SENS_AUTO_SHUTTER_PHOTOM, &dbValue);
            if (ret == Status.Success)
            {
                // The camera's double is cast back to the enum unchecked.
                mode = (ShutterPhotomMode)dbValue;
            }
            return ret;
        }

        /// <summary>
        /// Gets the default shutter photom mode.
        /// </summary>
        /// <param name="mode">Default shutter photom mode</param>
        /// <returns></returns>
        public unsafe Status GetDefaultPhotom(out ShutterPhotomMode mode)
        {
            double dbValue = 0;
            // None on failure. The default query is a separate command from the current-mode
            // query.
            mode = ShutterPhotomMode.None;
            Status ret = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_SENS_AUTO_SHUTTER_PHOTOM_DEF, &dbValue);
            if (ret == Status.Success)
            {
                mode = (ShutterPhotomMode)dbValue;
            }
            return ret;
        }

        /// <summary>
        /// Retrieves information about the supported shutter control.
        /// </summary>
        /// <param name="supported">Contains true in case shuttter control is supported. False otherwise.</param>
        /// <returns></returns>
        public Status GetSupported(out bool supported)
        {
            // Stays false when the info block is unavailable.
            supported = false;
            Types.AutoFeature.Information info;
            Status ret = m_CamParent.AutoFeatures.GetInfo(out info);
            if (ret == Status.Success)
            {
                // Requires every bit of the SensorShutter mask.
                supported = (info.AutoAbility & AutoAbilityMode.SensorShutter) == AutoAbilityMode.SensorShutter;
            }

            return ret;
        }

        /// <summary>
        /// Gets or sets the enabled state of shutter control on the sensor
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool returnValue;
                // The status is discarded, so a failure reads as disabled.
                GetEnable(out returnValue);
                return returnValue;
            }
            set
            {
                // The setter cannot surface errors.
                SetEnable(value);
            }
        }

        /// <summary>
        /// Gets the supported state of shutter control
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
