using System;
using uEye.Interface;
using uEye.Defines;
using uEye.Defines.Whitebalance;
using uEye.Types;
using uEye.Types.AutoFeature;

namespace uEye
{
    /// <summary>
    /// Class that brings access to sensor based AntiFlicker functions.
    /// </summary>
    public class AutoFeaturesSensorAntiFlicker : IBaseSubCamera
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AutoFeaturesSensorAntiFlicker class.
        /// </summary>
        /// <param name="parent">hCam handle.</param>
        public AutoFeaturesSensorAntiFlicker(Camera parent) : base(parent)
        {
        }

        internal AutoFeaturesSensorAntiFlicker()
        {
        }
        #endregion Constructors

        #region Functions
        /// <summary>
        /// Sets the anti flicker mode
        /// </summary>
        /// <param name="mode">Anti Flicker mode to use.</param>
        /// <returns></returns>
        public unsafe Status Set(AntiFlickerMode mode)
        {
            // The parameter call takes a pointer to a double, so the enum value is widened to a
            // double through int.
            double dbVal;
            dbVal = (int)mode;
            return SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_SET_ANTI_FLICKER_MODE, &dbVal);
        }

        /// <summary>
        /// Gets the current anti flicker mode and assigns it to mode
        /// </summary>
        /// <param name="mode">Queried anti flicker mode</param>
        /// <returns></returns>
        public unsafe Status Get(out AntiFlickerMode mode)
        {
            double dbValue = 0;
            // Disable is the value reported when the query fails.
            mode = AntiFlickerMode.Disable;
            Status ret = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_ANTI_FLICKER_MODE, &dbValue);
            if (ret == Status.Success)
            {
                // The double is cast straight to the enum, so any value the camera returns maps to
                // a member or a raw number.
                mode = (AntiFlickerMode)dbValue;
            }
            return ret;
        }

        /// <summary>
        /// Gets the default auto anti flicker mode
        /// </summary>
        /// <param name="mode">Default anti flicker mode</param>
        /// <returns></returns>
        public unsafe Status GetDefault(out AntiFlickerMode mode)
        {
            double dbValue = 0;
            mode = AntiFlickerMode.Disable;
            Status ret = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_ANTI_FLICKER_MODE_DEF, &dbValue);
            if (ret == Status.Success)
            {
                mode = (AntiFlickerMode)dbValue;
            }
            return ret;
        }


        /// <summary>
        /// Gets the sensor supported anti flicker frequency/modes.
        /// Call this function after successfully allocating an image memory.
        /// </summary>
        /// <param name="mode">Contains the sensor supported anti flicker frequency modes</param>
        /// <returns></returns>
        public Status GetSupported(out AntiFlickerMode mode)
        {
            // 0 is reported when the info call fails.
            mode = 0;
            Types.AutoFeature.Information info;
            Status ret = m_CamParent.AutoFeatures.GetInfo(out info);
            if (ret == Status.Success)
            {
                mode = info.AAntiFlickerMode;
            }
            return ret;
        }
        #endregion Functions
    }
}
