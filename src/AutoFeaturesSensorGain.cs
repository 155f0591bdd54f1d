using System;
using uEye.Defines.Whitebalance;
using uEye.Interface;
using uEye.Defines;
using uEye.Types;
using uEye.Types.AutoFeature;

namespace uEye
{
    /// <summary>
    /// Class that are responsible for the gain control functions.
    /// </summary>
    public class AutoFeaturesSensorGain : IBaseSubCamera
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AutoFeaturesSensorGain class.
        /// </summary>
        /// <param name="parent">hCam handle.</param>
        public AutoFeaturesSensorGain(Camera parent)
            : base(parent)
        {
        }

        internal AutoFeaturesSensorGain()
        {
        }
        #endregion Constructors

        #region Functions
        /// <summary>
        /// Enables or disables the automatic gain control.
        /// </summary>
        /// <param name="enable">State of the automatic gain control.</param>
        /// <returns></returns>
        public unsafe Status SetEnable(bool enable)
        {
            double dbValue = 0;
            // The camera expects 1 for on and 0 for off, passed as a double.
            dbValue = enable ? 1 : 0;

            return SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_SET_ENABLE_AUTO_SENSOR_GAIN, &dbValue);
        }

        /// <summary>
        /// Gets the current state of the automatic gain control.
        /// </summary>
        /// <param name="enable">State of the automatic gain control.</param>
        /// <returns></returns>
        public unsafe Status GetEnable(out bool enable)
        {
            Status statusRet = Status.Success;

            double dbEnable = 0;
            statusRet = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_ENABLE_AUTO_SENSOR_GAIN, &dbEnable);
            // True only on success with exactly 1, so a failed call looks like disabled.
            enable = statusRet == Status.Success && dbEnable == 1;

            return statusRet;
        }

        /// <summary>
        /// Sets the gain photom mode.
        /// </summary>
        /// <param name="mode">Gain photom mode.</param>
        /// <returns></returns>
        public unsafe Status SetPhotom(GainPhotomMode mode)
        {
            double dbValue;
            // The enum is passed through int into the double the parameter call expects.
            dbValue = (int)mode;

            return SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_SET_SENS_AUTO_GAIN_PHOTOM, &dbValue);
        }

        /// <summary>
        /// Gets the current gain photom mode.
        /// </summary>
        /// <param name="mode">Current gain photom mode.</param>
        /// <returns></returns>
        public unsafe Status GetPhotom(out GainPhotomMode mode)
        {
            double dbValue = 0;
            // None is reported when the query fails.
            mode = GainPhotomMode.None;
            Status ret = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_SENS_AUTO_GAIN_PHOTOM, &dbValue);
            if (ret == Status.Success)
            {
                // The raw double is cast back to the enum without range checks.
                mode = (GainPhotomMode)dbValue;
            }
            return ret;
        }

        /// <summary>
        /// Gets the default gain photom mode.
        /// </summary>
        /// <param name="mode">Default gain photom mode.</param>
        /// <returns></returns>
        public unsafe Status GetDefaultPhotom(out GainPhotomMode mode)
        {
            double dbValue = 0;
            // None is reported on failure. The default query uses its own command, separate from
            // the current-mode query.
            mode = GainPhotomMode.None;
            Status ret = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_SENS_AUTO_GAIN_PHOTOM_DEF, &dbValue);
            if (ret == Status.Success)
            {
                mode = (GainPhotomMode)dbValue;
            }
            return ret;
        }

        /// <summary>
        /// Retrieves information about the supported gain control.
        /// </summary>
        /// <param name="supported">True in case the feature is supported. False otherwise.</param>
        /// <returns></returns>
        public Status GetSupported(out bool supported)
        {
            // Stays false when the info block is unavailable.
            supported = false;
            Types.AutoFeature.Information info;
            Status ret = m_CamParent.AutoFeatures.GetInfo(out info);
            if (ret == Status.Success)
            {
                // Every bit of SensorGain must be present, not just any of them.
                supported = (info.AutoAbility & AutoAbilityMode.SensorGain) == AutoAbilityMode.SensorGain;
            }

            return ret;
        }

        /// <summary>
        /// Gets or sets the current state of the automatic gain control.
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
                // The setter cannot report failure.
                SetEnable(value);
            }
        }

        /// <summary>
        /// Gets the supported state of the automatic gain control.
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
