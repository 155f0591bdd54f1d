using System;
using uEye.Interface;
using uEye.Defines;
using uEye.Types;
using uEye.Types.AutoFeature;

namespace uEye
{
    /// <summary>
    /// Contrast feature correction speed.
    /// </summary>
    public class AutoFeaturesSensorContrastCorrection : IBaseSubCamera
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AutoFeaturesSensorContrastCorrection class.
        /// </summary>
        /// <param name="parent">hCam handle.</param>
        public AutoFeaturesSensorContrastCorrection(Camera parent)
            : base(parent)
        {
        }

        internal AutoFeaturesSensorContrastCorrection()
        {
        }
        #endregion Constructors

        #region Functions
        /// <summary>
        /// Sets the auto contrast correction speed. 
        /// </summary>
        /// <param name="correction">Correction speed value</param>
        /// <returns></returns>
        public unsafe Status Set(double correction)
        {
            // The value is passed by address straight from the parameter copy.
            return SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_SET_SENS_AUTO_CONTRAST_CORRECTION, &correction);
        }

        /// <summary>
        /// Gets the current auto contrast correction mode
        /// </summary>
        /// <param name="correction">Correction speed value</param>
        /// <returns></returns>
        public unsafe Status Get(out double correction)
        {
            double dbValue = 0;
            // 0 is reported when the call fails.
            correction = 0;
            Status ret = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_SENS_AUTO_CONTRAST_CORRECTION, &dbValue);
            if (ret == Status.Success)
            {
                correction = dbValue;
            }
            return ret;
        }

        /// <summary>
        /// Gets the range of the auto contrast correction.
        /// </summary>
        /// <param name="min">Minimum value</param>
        /// <param name="max">Maximum value</param>
        /// <param name="inc">Increment value</param>
        /// <returns></returns>
        public unsafe Status GetRange(out double min, out double max, out double inc)
        {
            Status ret = Status.Success;
            // The out parameters are pinned so the native side can write into them directly.
            fixed (double* pMin = &min, pMax = &max, pInc = &inc)
            {
                // This single command fills both min and max.
                ret = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_SENS_AUTO_CONTRAST_CORRECTION_RANGE, pMin, pMax);
				if ( ret != Status.Success)
					return ret;

                // Skipped if the min/max query failed. In that case inc keeps whatever state the
                // pinned memory held.
                ret = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_SENS_AUTO_CONTRAST_CORRECTION_INC, pInc);
                if (ret != Status.Success)
                    return ret;
            }
            return ret;
        }

        /// <summary>
        /// Gets the range of the auto contrast correction.
        /// </summary>
        /// <param name="range">Defines the limits, minimum, maximum and increment, of the value.</param>
        /// <returns></returns>
        public Status GetRange(out Range<double> range)
        {
            range = new Range<double>();
            double min = 0;
            double max = 0;
            double inc = 0;
            Status ret = GetRange(out min, out max, out inc);
            range.Minimum = min;
            range.Maximum = max;
            range.Increment = inc;
            return ret;
        }

        /// <summary>
        /// Gets the default value of the sensor contrast correction
        /// </summary>
        /// <param name="correction">Contains the default auto contrast correction value.</param>
        /// <returns></returns>
        public unsafe Status GetDefault(out double correction)
        {
            Status ret;
            // The default is written directly into the pinned out parameter.
            fixed (double* pCorrection = &correction)
            {
                ret = SetAutoParameter.Func(m_CameraHandle, (int)SetAutoParameter.Command.IS_GET_SENS_AUTO_CONTRAST_CORRECTION_DEF, pCorrection);
            }
            return ret;
        }

        

        /// <summary>
        /// Retrieves information about the supported auto contrast correction.
        /// </summary>
        /// <param name="supported">True in case the feature is supported. False otherwise.</param>
        /// <returns></returns>
        public Status GetSupported(out bool supported)
        {
            // Stays false if the info block cannot be read.
            supported = false;
            Types.AutoFeature.Information info;
            Status ret = m_CamParent.AutoFeatures.GetInfo(out info);
            if (ret == Status.Success)
            {
                supported = (info.AutoAbility & AutoAbilityMode.SensorAutoContrastCorrection) == AutoAbilityMode.SensorAutoContrastCorrection;
            }

            return ret;
        }

        /// <summary>
        /// Gets the supported state of the auto contrast correction
        /// </summary>
        public bool Supported
        {
            get
            {
                bool returnValue;
                // The status is discarded, so a failure reads as unsupported.
                GetSupported(out returnValue);
                return returnValue;
            }
        }
        #endregion
    }
}
