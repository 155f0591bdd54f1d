using System;
using uEye.Defines;
using uEye.Interface;
using uEye.Types;
using uEye.Types.AutoFeature;


namespace uEye
{
    /// <summary>
    /// Class that provides acess to backlight compensation features.
    /// </summary>
    public class AutoFeaturesSensorBacklightCompensation : IBaseSubCamera
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AutoFeaturesSensorBacklightCompensation class.
        /// </summary>
        /// <param name="parent">hCam handle.</param>
        public AutoFeaturesSensorBacklightCompensation(Camera parent)
            : base(parent)
        {
        }

        internal AutoFeaturesSensorBacklightCompensation()
        {
        }

        #endregion Constructors

        #region Functions
        /// <summary>
        /// Enables/Disables the backlight compensation.
        /// </summary>
        /// <param name="enable">Backlight compensation state.</param>
        /// <returns></returns>
        public unsafe Status SetEnable(bool enable)
        {
            double dbValue = 0;
            // The camera expects 1 for on and 0 for off, passed as a double.
            dbValue = enable ? 1 : 0;

            return SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_SET_SENS_AUTO_BACKLIGHT_COMP, &dbValue);
        }

        /// <summary>
        /// Gets the current backlight compensation state.
        /// </summary>
        /// <param name="enable">Backlight Compensation state.</param>
        /// <returns></returns>
        public unsafe Status GetEnable(out bool enable)
        {
            Status ret = Status.Success;

            double dbEnable = 0;
            ret = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_SENS_AUTO_BACKLIGHT_COMP, &dbEnable);

            // Reports false on failure, and also for any value other than exactly 1.
            enable = ret == Status.Success && dbEnable == 1;

            return ret;
        }

        /// <summary>
        /// Retrieves information about the supported backlight compensation.
        /// </summary>
        /// <param name="supported">Backlight Compensation support</param>
        /// <returns></returns>
        public Status GetSupported(out bool supported)
        {
            // Stays false when the info block cannot be read.
            supported = false;
            Types.AutoFeature.Information info;
            Status ret = m_CamParent.AutoFeatures.GetInfo(out info);
            if (ret == Status.Success)
            {
                // The flag name spells Blacklight. It is used as it stands in the enum.
                supported = (info.AutoAbility & AutoAbilityMode.SensorAutoBlacklightComp) == AutoAbilityMode.SensorAutoBlacklightComp;
            }

            return ret;
        }

        /// <summary>
        /// Gets or sets the enabled state of backlight compensation
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool returnValue;
                // The status is discarded, so a failed read shows as false.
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
        /// Gets the supported state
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
